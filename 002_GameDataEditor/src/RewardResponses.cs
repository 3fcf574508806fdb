/*
 * Adds coin rewards to the user's money and animates the result. CoinReward adds the money after
 * the cash animation ends, or at once when no animation is set. CoinRewardWithAnim adds the money
 * at once, then counts the target texts up and doubles the multiplier label. Text fields it parses
 * must hold plain integers, or int.Parse throws.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System;

using DarkTonic.MasterAudio;
using UnityEngine.UI;

public class RewardResponses : MonoBehaviour {
	public GameObject cashAnim;
	public Text cashAnimText;

	public Text TargetText;
	public Text TargetTotalText;
	public Text TargetMultiText;

	void Start () {
		if (cashAnim != null) {
			cashAnim.SetActive (false);
		}
	}

	public void CoinReward(int coin) {
		Debug.Log ("asdf");
		if (cashAnimText != null && cashAnim != null) {
			cashAnimText.text = "+" + coin;

			cashAnim.GetComponent<GetRewardAnim> ().PlayAnim (); 

			// Money and sound wait for animTime, so the balance changes when the animation ends.
			DOVirtual.DelayedCall (cashAnim.GetComponent<GetRewardAnim> ().animTime, () => {
                MasterAudio.PlaySound("Buy");
                Main.Sington().GetUserData().money += coin;

			});
        } else {
			Debug.Log ("asdfasdf");
			Main.Sington ().GetUserData ().money += coin;
            MasterAudio.PlaySound("Buy");
        }

	}

	public void CoinRewardWithAnim(int coin) {
        // Reads the shown value before any change, so the count-up starts from the old number.
        int reward = TargetText != null ? int.Parse(TargetText.text.ToString()) : 0;
        Main.Sington().GetUserData().money += coin;//修改玩家数据
		if (cashAnimText != null) {
			cashAnimText.text = "+" + coin;
		}

		if (cashAnim != null) {
			cashAnim.GetComponent<GetRewardAnim> ().PlayAnim (); 
			DOVirtual.DelayedCall (cashAnim.GetComponent<GetRewardAnim> ().animTime, () => {
				MasterAudio.PlaySound("Buy");
                if (TargetText != null)
                {
                    MasterAudio.PlaySound("GetReward");
                    // When the count finishes, the watch-ad button on WatchAdGetReward is hidden
                    // and this object is turned off.
                    StartCoroutine(DoAnim(TargetText, reward, (reward + coin), 1f, () => {
                        transform.GetComponent<WatchAdGetReward>().watchAdButton.gameObject.SetActive(false);
                        gameObject.SetActive(false);
                    }));
                }
                if (TargetTotalText != null)
                {
                    int total = int.Parse(TargetTotalText.text.ToString());
                    StartCoroutine(DoAnim(TargetTotalText, total, (total + coin), 1f, () => {  transform.GetComponent<WatchAdGetReward>().watchAdButton.gameObject.SetActive(false); gameObject.SetActive(false); }));
                }
                if (TargetMultiText != null)
                {
                    // Drops the first character and doubles the rest, so "x3" becomes "x6".
                    int multi = int.Parse(TargetMultiText.text.Remove(0,1));
                    TargetMultiText.text = "x" + (2 * multi);
                }
			});
		}



	}




	/// <summary>
	/// Counts numberText linearly from one value to another. For example, 100 to 150 over 1 s shows
	/// 125 at 0.5 s. The exact final value is then written and callback runs.
	/// </summary>
	public IEnumerator DoAnim(Text numberText, int from, int to, float time = 2f, Action callback = null)
	{
		float timer = 0;
		while (timer <= time) {
            // When TimeManager.scale is zero, unscaled time is used so the count still moves
            // forward.
            if (TimeManager.scale == 0)
            {
                timer += Time.unscaledDeltaTime;
            }
            else
            {
                timer += Time.deltaTime;
            }
            numberText.text = ((int)(from + timer/time*(to-from))).ToString();
			yield return null;
		}
		numberText.text = to.ToString();
		if(callback != null)
			callback ();
	}
}
