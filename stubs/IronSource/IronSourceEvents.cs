// Stand-in for the ironSource plugin's IronSourceEvents component: the SDK's callbacks as static
// events, raised on the player loop. Its Update delivers the stand-in agent's due answers; while no
// active one exists, the agent makes one, so answers always arrive.
using System;
using UnityEngine;

public class IronSourceEvents : MonoBehaviour
{
    /// <summary>
    /// Clicks, screen presented or dismissed, left-application, interstitial rewarded and
    /// rewarded-video clicked are declared, but nothing in this stub raises them, so they never
    /// fire; ironSource raises them on user interaction.
    /// </summary>
    public static event Action onBannerAdLoadedEvent, onBannerAdClickedEvent, onBannerAdScreenPresentedEvent, onBannerAdScreenDismissedEvent, onBannerAdLeftApplicationEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static event Action onInterstitialAdReadyEvent, onInterstitialAdShowSucceededEvent, onInterstitialAdClickedEvent, onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent, onInterstitialAdRewardedEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent, onInterstitialAdLoadFailedEvent;
    public static event Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent, onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent, onRewardedVideoAdClickedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;

    internal static IronSourceEvents live;
    void OnEnable() => live = this;
    void OnDisable() { if (live == this) live = null; }
    void Update() => IronSource.Agent.Deliver();

    internal static void BannerAdLoaded() => onBannerAdLoadedEvent?.Invoke();
    internal static void BannerAdLoadFailed(IronSourceError e) => onBannerAdLoadFailedEvent?.Invoke(e);
    internal static void InterstitialAdReady() => onInterstitialAdReadyEvent?.Invoke();
    internal static void InterstitialAdLoadFailed(IronSourceError e) => onInterstitialAdLoadFailedEvent?.Invoke(e);
    internal static void InterstitialAdOpened() => onInterstitialAdOpenedEvent?.Invoke();
    internal static void InterstitialAdShowSucceeded() => onInterstitialAdShowSucceededEvent?.Invoke();
    internal static void InterstitialAdShowFailed(IronSourceError e) => onInterstitialAdShowFailedEvent?.Invoke(e);
    internal static void InterstitialAdClosed() => onInterstitialAdClosedEvent?.Invoke();
    internal static void RewardedVideoAvailabilityChanged(bool available) => onRewardedVideoAvailabilityChangedEvent?.Invoke(available);
    internal static void RewardedVideoAdOpened() => onRewardedVideoAdOpenedEvent?.Invoke();
    internal static void RewardedVideoAdStarted() => onRewardedVideoAdStartedEvent?.Invoke();
    internal static void RewardedVideoAdEnded() => onRewardedVideoAdEndedEvent?.Invoke();
    internal static void RewardedVideoAdRewarded(IronSourcePlacement p) => onRewardedVideoAdRewardedEvent?.Invoke(p);
    internal static void RewardedVideoAdClosed() => onRewardedVideoAdClosedEvent?.Invoke();
    internal static void RewardedVideoAdShowFailed(IronSourceError e) => onRewardedVideoAdShowFailedEvent?.Invoke(e);
}
