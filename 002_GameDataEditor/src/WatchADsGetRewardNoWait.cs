using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Events;
using System;


/// <summary>
/// Watch ADS get reward.
/// </summary>
public class WatchADsGetRewardNoWait : SDKComponent
{

	/// <summary>
	/// 奖励关键词
	/// </summary>
	public string keyWord = "";

	[Serializable]
	public class WatchAdEvent : UnityEvent { }
	public WatchAdEvent OnReward = new WatchAdEvent();

	public bool isUseAnalytics;
	public string analyticsKey;

	/// <summary>
	/// The watch ad button.
	/// </summary>
	[Header("观看广告的按钮.")]
	public Button watchAdButton;

	[Header("没广告的按钮.")]
	public Button noAdButton;

	//保存当前广告的状态
	private bool nowAdState = false;

	//存在的时间
	private float keepTime;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// Added in code, so wiring OnWatchVideo in the inspector as well would call it twice per
		// click.
		watchAdButton.onClick.AddListener(OnWatchVideo);

		//判断当前广告的状态.
		nowAdState = SDKManager.Instance().IsRewardAdReady();

		// Sets the buttons once in Start, so the right one shows before the first Update.
		if (nowAdState)
		{
			watchAdButton.gameObject.SetActive(true);
			noAdButton.gameObject.SetActive(false);
		}
		else
		{
			watchAdButton.gameObject.SetActive(false);
			noAdButton.gameObject.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update()
	{
		//判断当前广告的状态.

		if (SDKManager.Instance().IsRewardAdReady())
		{
			//说明此时广告已经好啦.
			nowAdState = true;
			// Re-evaluated every frame, so this overrides the hiding done in OnRewardAdCompleted
			// as soon as an ad is ready again.
			watchAdButton.gameObject.SetActive(true);
			noAdButton.gameObject.SetActive(false);
		}
		else
		{
			watchAdButton.gameObject.SetActive(false);
			noAdButton.gameObject.SetActive(true);
		}

		//当播放完广告后,在一定时间内禁用播放广告的按钮.
		if (keepTime > 0)
		{
			// Unscaled time, so the guard still expires while the game is paused.
			keepTime -= Time.unscaledDeltaTime;
		}
	}

	/// <summary>
	/// Raises the no AD event.
	/// </summary>
	public void OnNoAD()
	{
		InfoWindowsCtrl.AddInfo(gameObject, "没有广告 请检查您的网络连接.", "", true);
	}


	/// <summary>
	/// Raises the watch video event.
	/// </summary>
	public void OnWatchVideo()
	{
		SDKManager.Instance().WatchRewardAd(this);
		AnalyticsEvent.CheckLogEvent(isUseAnalytics, () =>
		{
			// Logged when the ad is requested, whether or not it is completed.
			AnalyticsEvent.LogItemClickEvent(analyticsKey, "ByWatch Ad");
		});

	}


	/// <summary>
	/// Raises the AD 1 completed event.
	/// </summary>
	public override void OnRewardAdCompleted()
	{
		// A second completion within 0.5 unscaled seconds is ignored, so one ad cannot grant the
		// reward twice.
		if (keepTime > 0)
		{
			return;
		}
		keepTime = 0.5f;

		nowAdState = false;

		watchAdButton.gameObject.SetActive(false);
		noAdButton.gameObject.SetActive(true);

		//通知外界信息
		if (OnReward != null)
		{
			OnReward.Invoke();
		}

        AnalyticsEvent.CheckLogEvent(isUseAnalytics, () =>
        {
            AnalyticsEvent.LogItemSuccessEvent(analyticsKey, "ByWatch Ad");

        });

    }

}
