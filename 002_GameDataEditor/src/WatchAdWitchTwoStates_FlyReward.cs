/*
 * Mirrors rewarded-ad readiness onto two objects by polling SDKManager every frame and toggling
 * them only when readiness changes. A click starts the ad when one is ready, or invokes
 * onNoAvailable otherwise. Ad completion refreshes readiness and then invokes OnReward.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class WatchAdWitchTwoStates_FlyReward : SDKComponent
{
	public bool adStateFlag ;
	public bool preAdStateFalg = true;

	public GameObject availableObject;
	public GameObject noAvailableObject;

	[Serializable]
	public class WatchAdButton : UnityEngine.Events.UnityEvent {}

	public WatchAdButton onNoAvailable = new WatchAdButton ();
	public WatchAdButton OnReward = new WatchAdButton ();

	void Awake ()
	{
		// Applies the default false state before any polling, so the unavailable object shows
		// until the SDK reports a ready ad.
		SetAdState ();
	}

	void Update()
	{
		CheckVidwoAdPreloadState ();
	}

	[ContextMenu("CheckVidwoAdPreloadState")]
	public void CheckVidwoAdPreloadState()
	{
		adStateFlag = SDKManager.Instance().IsRewardAdReady ();
		if (preAdStateFalg != adStateFlag) {
			SetAdState ();
		}
	}

	[ContextMenu("SetAdState")]
	public void SetAdState()
	{
		if (availableObject) {
			availableObject.gameObject.SetActive (adStateFlag);
		}

		if (noAvailableObject) {
			noAvailableObject.gameObject.SetActive (!adStateFlag);
		}
		preAdStateFalg = adStateFlag;
	}

    /// <summary>
    /// 点击"WATCH"按钮
    /// </summary>
	public void OnClickWatchVideo()
	{
		if (adStateFlag) {
			SDKManager.Instance().WatchRewardAd (this);
		} else {
			if (onNoAvailable != null) {
				onNoAvailable.Invoke ();
			}
		}
	}

	public override void OnRewardAdCompleted ()
	{
		CheckVidwoAdPreloadState ();
		if (OnReward != null) {
			OnReward.Invoke ();
		}
	}
}
