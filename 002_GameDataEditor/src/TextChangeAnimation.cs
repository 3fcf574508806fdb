using System;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;


[RequireComponent(typeof(Text))]
public class TextChangeAnimation : MonoBehaviour {

	///<summary>
	///播放数值动画的时间.
	/// </summary>
	public float changeTime = 1;
	///<summary>
	///播放数值动画的速度.
	/// </summary>
	public float speed = 1;


	/// <summary>
	/// The is speed increase.
	/// 
	/// 该bool值表示是否是速度增长的数值动画.
	/// </summary>
	public bool isSpeedIncrease = false;

	/// <summary>
	/// The ignore time scale.
	/// 该bool值表示是否忽略TimeScale缩放.
	/// </summary>
	public bool ignoreTimeScale = true;

	/// <summary>
	/// The event end.
	/// </summary>
	public Action EndEvent;
	/// <summary>
	/// The change sound.
	/// </summary>
	public string soundName = String.Empty;

	/// <summary>
	/// 表示是否开始改变.
	/// 
	/// 该属性表示是否开始改变数值.
	/// 
	/// <summary>
	public bool isStartChange = false;

	private Text _text;   //表示当前Text的属性.

    /// <summary>
    /// The text.
    /// </summary>
    private Text text {
	    get
	    {
	        if (_text == null)
	        {
	            _text = GetComponent<Text>();
			}
	        return _text;
	    }
	    set
	    {
	        _text = value;
		}
	}

	/// <summary>
	/// The target number.
	/// </summary>

	private int targetNum;	//表示当前的目标数值.
	/// <summary>
	/// The current number.
	/// </summary>
	private int currentNum; //表示当前正在播放动画的数值所在的点.
	/// <summary>
	/// The start number.
	/// </summary>
	private int startNum;  //表示当前开始播放的动画的数值.

	/// <summary>
	/// The up change.
	/// </summary>
	private bool upChange = false;  //增加状态
	/// <summary>
	/// The down change.
	/// </summary>
	private bool downChange = false;   //减少状态

	private float addNum = 0;  //增量的默认值.

	/// <summary>
	/// The prefix.
	/// </summary>
	private string prefix;   //增加Text的前缀.

	/// <summary>
	/// The end flag.
	/// </summary>
	private bool isEnd = false;   //表示动画是否已经结束.

	/// <summary>
	/// The start time.
	/// </summary>
	private float nowTime;   //表示开始播放动画的时间.




    #region private method


    /// <summary>
    /// Gets the target number.
    /// </summary>
    /// <returns>The target number.</returns>
    private float GetTargetNum() {
		return (targetNum-startNum);
	}


	/// <summary>
	/// Changens the.
	/// </summary>
	/// <param name="prefix">Prefix.</param>
	/// <param name="num">Number.</param>
	/// <param name="eve">Eve.</param>
	/// <param name="isspeed">If set to <c>true</c> isspeed.</param>
	/// <param name="time">Time.</param>
	public void ChangeNum(String prefix, int num, Action eve = null, bool isspeed = false, float time = -1) {
		this.prefix = prefix;
		ChangeNum(num, eve, isspeed, time);
	}

	/// <summary>
	/// Changes the number.
	/// </summary>
	/// <param name="num">Number.</param>
	/// <param name="eve">Eve.</param>
	/// <param name="isspeed">If set to <c>true</c> isspeed.</param>
	/// <param name="time">Time.</param>
	public void ChangeNum(int num, Action eve = null, bool isspeed = false, float time = -1) {
		// Zero is treated as unknown, so the value is read back from the Text. The Text must then
		// hold a plain integer, optionally after the current prefix, or int.Parse throws.
		if (currentNum == 0) {
			string shown = text.text;
			if (!string.IsNullOrEmpty(prefix) && shown.StartsWith(prefix, StringComparison.Ordinal)) {
				shown = shown.Substring(prefix.Length);
			}
			currentNum = int.Parse(shown);
		}

		// When the value already equals num nothing is animated, and eve fires at once.
		if (currentNum == num) {
			if (eve != null) {
				eve();
			}
			return;
		}

		// This only blocks adding the exact delegate EndEvent already equals. Any other callback
		// accumulates until the animation ends.
		if (eve != null && EndEvent != eve) {
			EndEvent += eve;
		}

		if (currentNum < num) {
			upChange = true;
		} else {
			downChange = true;
		}

		// The start time resets on every call, including a retarget while running, so timed
		// progress restarts from zero.
		if (ignoreTimeScale) {
			nowTime = Time.unscaledTime;
		} else {
			nowTime = Time.time;
		}

		//正在播放时只更新目标数值.
		if (isStartChange) {
			// While running, the animation restarts from the shown value toward the new target.
			// changeTime and the sound stay as they were.
			startNum = currentNum;
			targetNum = num;
			return;
		}

		// A time of zero or less keeps the previous changeTime.
		if (time > 0) {
			changeTime = time;
		}

		if (soundName != String.Empty) {
			MasterAudio.PlaySound(soundName);
		}

		startNum = currentNum;
		targetNum = num;
		isStartChange = true;
	}

	/// <summary>
	/// Resets the data.
	/// </summary>
	private void ResetData() {
		if (EndEvent != null) {
			// Callbacks fire once; ReInitState then clears them.
			EndEvent();
		}
		ReInitState();
	}

	/// <summary>
	/// Reinitialize the state.
	/// </summary>
	/// <param name="value">Value.</param>
	/// <param name="setTextInfo">If set to <c>true</c> set text info.</param>
	public void ReInitState(int value = 0, bool setTextInfo = false) {
		EndEvent = null;
		addNum = 0;
		// With the default value of 0, the next ChangeNum re-reads the number from the Text.
		currentNum = value;
		if (setTextInfo) {
			text.text = currentNum.ToString();
		}
		prefix = "";
		isEnd = false;
		upChange = false;
		downChange = false;
		isStartChange = false;

		if (soundName != String.Empty) {
			MasterAudio.StopAllOfSound(soundName);
		}
	}

	/// <summary>
	/// Gets the number of the text.
	/// </summary>
	/// <returns>The number.</returns>
	public int GetNume() {
		return int.Parse(text.text);
	}

	void Start() {
		text = GetComponent<Text>();
	}

	[ContextMenu("测试转换")]
	void TestChange() {
		ChangeNum(1000);
	}

	void Update() {
		if (!isStartChange) {
			return;
		}

		if (!isSpeedIncrease) {
			TimerChange();
		} else {
			SpeedChange();
		}
	}

	/// <summary>
	/// 按速度改变数值.
	/// </summary>
	private void SpeedChange() {
		if (upChange) {
			// addNum grows by speed*dt every frame and the whole of it is added each frame, so the
			// steps speed up. Example: speed 60 at 60fps adds 1, 2, 3 and so on. The cast
			// truncates, so small values add 0 at first.
			currentNum += (int)GetAddNum();
			text.text = prefix + currentNum;
			if (currentNum >= targetNum) {
				text.text = prefix + targetNum;
				ResetData();
			}
		} else if (downChange) {
			currentNum -= (int)GetAddNum();
			text.text = prefix + currentNum;
			if (currentNum <= targetNum) {
				text.text = prefix + targetNum;
				ResetData();
			}
		}
	}

	/// <summary>
	/// 按时间改变数值.
	/// </summary>
	private void TimerChange() {
		float progress = GetAddNum();
		// progress is elapsed/changeTime. Example: start 100, target 200, changeTime 1, 0.25s
		// elapsed gives 125.
		currentNum = startNum + (int)(GetTargetNum() * progress);
		// Snaps to the target so truncation never leaves it short.
		if (progress >= 1) {
			currentNum = targetNum;
			isEnd = true;
		}
		text.text = prefix + currentNum;
		if (isEnd) {
			ResetData();
		}
	}

	/// <summary>
	/// Gets the add number.
	/// </summary>
	/// <returns>The add number.</returns>
	private float GetAddNum() {
		if (!isSpeedIncrease) {
			if (ignoreTimeScale) {
				return (Time.unscaledTime - nowTime) / changeTime;
			}
			return (Time.time - nowTime) / changeTime;
		}

		if (ignoreTimeScale) {
			addNum += speed * Time.unscaledDeltaTime;
		} else {
			addNum += speed * Time.deltaTime;
		}
		return addNum;
	}

    #endregion

}
