/*
 * Reward-ad button that polls SDKManager each frame and, when readiness changes, switches between
 * the available and unavailable text and sprite. A click runs the available or unavailable
 * callbacks, in both plain and button-passing forms, and logs an analytics event when an ad is
 * ready. OnRewardAdCompleted runs the finish callbacks and logs success. The callbacks are public
 * fields assigned by other scripts.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RewardWatchAdButton : SDKComponent {
    /// <summary>
    /// Last readiness state shown. It starts true while adStateFlag starts false, and Awake syncs
    /// both.
    /// </summary>
    public bool preAdStateFalg = true;

    public bool isUseAnalytics;
    public string analyticsKey;

    public bool showNoVailableAdDialog = true;

    public bool adStateFlag = false;
    public Text adStateAvailableText;
    public Text adStateNoAvailableText;

    public Image adStateImage;
    public Sprite availableSprite;

    public Sprite noAvailableSprite;
    
    public Action availableAction;
    public Action noAvailableAction;
    public Action finishWatchAdAction;

    public Action<RewardWatchAdButton> availableActionButton;
    public Action<RewardWatchAdButton> noAvailableActionButton;
    public Action<RewardWatchAdButton> finishWatchAdActionButton;

    void Awake()
    {
        SetAdState();
    }

    void Update()
    {
        // Polled every frame; the UI updates only when this differs from the state last shown.
        adStateFlag = SDKManager.Instance().IsRewardAdReady();
        if (preAdStateFalg!= adStateFlag)
        {
            SetAdState();
        }
    }

    [ContextMenu("SetAdState")]
    public void SetAdState()
    {
        if (adStateNoAvailableText != null)
        {
            adStateNoAvailableText.gameObject.SetActive(!adStateFlag);
        }
        if (adStateAvailableText != null)
        {
            adStateAvailableText.gameObject.SetActive(adStateFlag);
        }
        if (adStateImage != null)
        {
            if (adStateFlag)
            {
                adStateImage.sprite = availableSprite;
            }
            else
            {
                adStateImage.sprite = noAvailableSprite;
            }
        }
        // Records what is now shown, so Update refreshes again only on the next change.
        preAdStateFalg = adStateFlag;
    }

    public void OnClickWatchVideo()
    {
        // Uses the readiness from the last poll, not a fresh check.
        if (adStateFlag)
        {
            if (availableAction != null)
            {
                availableAction();
            }
            if (availableActionButton != null)
            {
                availableActionButton(this);
            }
            // Passes the flag and the logging call together as a lambda to CheckLogEvent.
            AnalyticsEvent.CheckLogEvent(isUseAnalytics, () => AnalyticsEvent.LogItemClickEvent(analyticsKey, "ByWatch Ad"));
        }
        else
        {
            if (noAvailableAction != null)
            {
                noAvailableAction();
            }
            if (noAvailableActionButton != null)
            {
                noAvailableActionButton(this);
            }
            if (showNoVailableAdDialog)
            {
                OnClickNoAvailableVideo();
            }
        }
    }

    public void OnClickNoAvailableVideo()
    {
    }

    /// <summary>
    /// Called through SDKComponent when the reward ad finishes.
    /// </summary>
    public override void OnRewardAdCompleted()
    {
        if (finishWatchAdAction != null)
        {
            finishWatchAdAction();
        }
        if (finishWatchAdActionButton != null)
        {
            finishWatchAdActionButton(this);
        }
        AnalyticsEvent.CheckLogEvent(isUseAnalytics, () => AnalyticsEvent.LogItemSuccessEvent(analyticsKey, "ByWatch Ad"));
    }
}
