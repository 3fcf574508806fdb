/*
 * Switches between watch, wait and no-ad buttons based on rewarded-ad readiness and the wait flag,
 * refreshing each frame in Update. Clicking the watch button asks SDKManager to play an ad with
 * this component as the callback target. The no-ad button shows an info message. When the SDK
 * calls OnRewardAdCompleted, OnReward is invoked and keepTime starts a 0.5 second cooldown. Any
 * further completion callback during that cooldown returns without a second reward.
 */
using UnityEngine.Events;
using UnityEngine;
using System;
using UnityEngine.UI;
public class WatchAdGetReward:SDKComponent
{
    [System.Serializable]
    public class WatchAdEvent : UnityEvent
    { }

    public string keyWord = "";

    [Header("看多少次隔十分钟.")]
    public int watchTimes = 3;
    [Header("隔多少秒.")]
    public float waitTime = 600f;
    public WatchAdEvent OnReward = new WatchAdEvent();
    public bool autoAddWatchAdButtonEffect = true;
    public bool isUseAnalytics=false;
    public string analyticsKey;

    /// <summary>
    /// 广告状态.
    /// </summary>
    bool nowAdState = false;

    [Header("观看广告的按钮.")]
    public Button watchAdButton;
    [Header("等待广告的按钮.")]
    public Button waitAdButton;
    [Header("没广告的按钮.")]
    public Button noAdButton;
    [Header("剩余时间的文本对象.")]
    public Text text;

    double lastTime;

    void Start()
    {

        // The effect components are attached once at Start, and only the watch button's effect
        // keeps IsAnimate on.
        if(autoAddWatchAdButtonEffect)
        {
            if(watchAdButton!=null)
                watchAdButton.gameObject.AddComponent<WatchAdGetRewardButtonEffect>();
            if(waitAdButton!=null)
                waitAdButton.gameObject.AddComponent<WatchAdGetRewardButtonEffect>().IsAnimate=false;
            if(noAdButton!=null)
                noAdButton.gameObject.AddComponent<WatchAdGetRewardButtonEffect>().IsAnimate=false;
        }

        // Only the watch and no-ad buttons get click listeners; the wait button has none.
        watchAdButton.onClick.AddListener(OnWatchVideo);
        noAdButton.onClick.AddListener(NoAdDialog);
        nowAdState = SDKManager.Instance().IsRewardAdReady();
        FreshButtonState();
    }
    void Update()
    {
        nowAdState = SDKManager.Instance().IsRewardAdReady();
        FreshButtonState();
        // Counting down with unscaled delta time keeps the cooldown running even when timeScale is
        // zero.
        if (keepTime>0)
        {
            keepTime -= Time.unscaledDeltaTime;
        }
    }
    [ContextMenu("FreshButtonState")]
     void FreshButtonState()
    {
        // When wait is false, exactly one of watch or no-ad is shown, chosen by readiness. When
        // wait is true, only the wait button is visible.
        ToggleButton(watchAdButton, nowAdState && !wait);
        ToggleButton(noAdButton, !nowAdState && !wait);
        ToggleButton(waitAdButton, wait);
    }
    public static void ToggleButton(Button target, bool flag)
    {
        if(target!=null)
        {
            if(target.gameObject.activeSelf!=flag)
                target.gameObject.SetActive(flag);
        }
    }
    /// <summary>
    /// 当点击观看广告按钮，播放广告.
    /// </summary>
    public void OnWatchVideo()
    {
        SDKManager.Instance().WatchRewardAd(this);
        AnalyticsEvent.CheckLogEvent(isUseAnalytics, () => AnalyticsEvent.LogItemClickEvent(analyticsKey, "ByWatch Ad"));
    }
    /// <summary>
    /// 广告窗口.
    /// </summary>
    public void NoAdDialog()
    {
        InfoWindowsCtrl.AddInfo(gameObject, "没有广告 请检查您的网络连接.");
    }
    float keepTime = 0f;
    bool wait = false;
    public override void OnRewardAdCompleted()
    {
        Debug.Log(gameObject.name+ "OnRewardAdCompleted");
        Debug.Log(keepTime);
        // If two completion callbacks arrive within 0.5 seconds, the second one returns here, so
        // OnReward fires only once.
        if (keepTime > 0)
            return;
        keepTime = 0.5f;
        // Refreshes the buttons immediately instead of waiting for the next Update.
        nowAdState = SDKManager.Instance().IsRewardAdReady();
        FreshButtonState();
        Debug.Log("invoke");
        if(OnReward!=null)
            OnReward.Invoke();
        AnalyticsEvent.CheckLogEvent(isUseAnalytics, () => AnalyticsEvent.LogItemSuccessEvent(analyticsKey, "ByWatch Ad"));
    }


}
