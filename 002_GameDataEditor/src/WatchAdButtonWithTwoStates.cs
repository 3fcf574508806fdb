/*
 * Shows one of two GameObjects depending on whether a rewarded ad is ready, re-polling SDKManager
 * every frame. A click either starts the ad with this component as the callback target or shows an
 * info message and fires onNoAvailable. When the SDK reports completion through
 * OnRewardAdCompleted, readiness is re-checked and OnReward is invoked. preAdStateFalg holds the
 * last applied state, so the objects are only re-toggled when readiness changes.
 */
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
public class WatchAdButtonWithTwoStates : SDKComponent
{
    [System.Serializable]
    public class WatchAdButton : UnityEvent
    { }
    public bool isUseAnalytics=false;
    public string analyticsKey;

    /// <summary>
    /// Starts unlike adStateFlag's initial false. OnEnable applies the state whenever the button is
    /// enabled, even one disabled at Awake, so the first check after it applies readiness.
    /// </summary>
    public bool preAdStateFalg = true;
    public WatchAdButton onNoAvailable = new WatchAdButton();
    public WatchAdButton OnReward = new WatchAdButton();

    void OnEnable()
    {
        if(enabled==true)
            SetAdState();
    }

    void Update()
    {
        CheckVidwoAdPreloadState();
    }
    [ContextMenu("CheckVidwoAdPreloadState")]
    public void CheckVidwoAdPreloadState()
    {
        CheckAdState();
    }

    public bool adStateFlag=false;

    public void CheckAdState(bool ignorePreState=false)
    {
        adStateFlag = SDKManager.Instance().IsRewardAdReady();
        // With readiness true and preAdStateFalg already true, nothing is toggled; ignorePreState
        // forces the objects to be reapplied anyway.
        if(ignorePreState || preAdStateFalg != adStateFlag)
        {
            SetAdState();
        }
    }
    [ContextMenu("SetAdState")]
    public void SetAdState()
    {
        WatchAdButtonWithTwoStates.ToggleActive(availableObject, adStateFlag);
        WatchAdButtonWithTwoStates.ToggleActive(noAvailableObject, !adStateFlag);
        // Recording the applied state here is what lets CheckAdState skip later frames with no
        // change.
        preAdStateFalg = adStateFlag;
    }
    public static void ToggleActive(GameObject target, bool flag)
    {
        // A null target is skipped, and SetActive is only called when the active state actually
        // differs.
        if (target != null)
        {
            if (target.gameObject.activeSelf != flag)
                target.gameObject.SetActive(flag);
        }
    }


    public void OnClickWatchVideo()
    {
        // Uses the readiness from the most recent check rather than querying the SDK again.
        if (adStateFlag)
        {
            SDKManager.Instance().WatchRewardAd(this);
            AnalyticsEvent.CheckLogEvent(isUseAnalytics, () => AnalyticsEvent.LogItemClickEvent(analyticsKey, "ByWatch Ad"));
        }
        else
        {
            InfoWindowsCtrl.AddInfo(gameObject, "没有广告 请检查您的网络连接.");
            if (onNoAvailable != null)
                onNoAvailable.Invoke();
        }
    }

    public override void OnRewardAdCompleted()
    {
        // Re-checks right away so the objects reflect the ad having been used.
        CheckVidwoAdPreloadState();
        if (OnReward != null)
        {
            OnReward.Invoke();
            // The success event is only logged when OnReward is non-null.
            AnalyticsEvent.CheckLogEvent(isUseAnalytics, () => AnalyticsEvent.LogItemSuccessEvent(analyticsKey, "ByWatch Ad"));
        }
    }
    public void NoAd()
    {
        InfoWindowsCtrl.AddInfo(gameObject, "没有广告 请检查您的网络连接.");
    }

    public GameObject availableObject;
    public GameObject noAvailableObject;
}
