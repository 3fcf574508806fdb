// Stand-in for the ironSource ad SDK's agent (IronSource.Agent) and its small types. There is no ad
// network: a load is answered with a fill only while `fillAds` is on (off by default, so a plain run
// has no ads), otherwise with a load failure after `noFillDelay` seconds. A loaded ad reports ready;
// showing it raises the SDK's own callbacks: opened, (availability, started, ended, rewarded,) closed.
// Every answer arrives through IronSourceEvents on a later frame, as SDK callbacks do, so a retry on
// failure cannot recurse; shown ads are recorded in `shownAds`.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSource
{
    public static IronSource Agent { get; private set; } = new IronSource();
    // A fresh player (the host's reset or restart) starts with a fresh SDK.
    static IronSource() { UnityHost.Host.onReset += () => Agent = new IronSource(); }
    public static string pluginVersion() => "stand-in";
    public static string unityVersion() => Application.unityVersion;

    public bool fillAds;
    public float noFillDelay = 1f;
    public readonly List<string> shownAds = new List<string>();
    public string appKey;
    public string[] adUnits;
    public bool inited, adaptersDebug, integrationValidated, applicationPaused;
    public bool interstitialReady, rewardedVideoAvailable, bannerLoaded, bannerHidden;
    public IronSourceBannerSize bannerSize;
    public IronSourceBannerPosition bannerPosition;
    public bool bannerShowing => bannerLoaded && !bannerHidden;

    readonly List<(float time, Action raise)> answers = new List<(float, Action)>();
    int bannerRequest, deliveredFrame = -1;
    bool rewardedLoading, interstitialLoading;
    static readonly IronSourceError noFill = new IronSourceError(1, "No fill"), noAd = new IronSourceError(2, "No ad loaded");

    public void init(string appKey, params string[] adUnits) { this.appKey = appKey; this.adUnits = adUnits; inited = true; }
    public void validateIntegration() => integrationValidated = true;
    public void setAdaptersDebug(bool enabled) => adaptersDebug = enabled;
    public void onApplicationPause(bool isPaused) => applicationPaused = isPaused;
    public string getAdvertiserId() => "";

    // A load asked for while one is under way is dropped, so retries keep to one chain.
    public void loadInterstitial()
    {
        if (interstitialLoading) return;
        interstitialLoading = true;
        if (fillAds) Answer(0, () => { interstitialLoading = false; interstitialReady = true; IronSourceEvents.InterstitialAdReady(); });
        else Answer(noFillDelay, () => { interstitialLoading = false; IronSourceEvents.InterstitialAdLoadFailed(noFill); });
    }
    public bool isInterstitialReady() => interstitialReady;
    public void showInterstitial()
    {
        if (!interstitialReady) { Answer(0, () => IronSourceEvents.InterstitialAdShowFailed(noAd)); return; }
        interstitialReady = false;
        shownAds.Add("Interstitial");
        Answer(0, IronSourceEvents.InterstitialAdOpened);
        Answer(0, IronSourceEvents.InterstitialAdShowSucceeded);
        Answer(0, IronSourceEvents.InterstitialAdClosed);
    }

    // Rewarded videos load by themselves once the unit is initialised, and again after each show.
    public bool isRewardedVideoAvailable() => rewardedVideoAvailable;
    public void showRewardedVideo()
    {
        if (!rewardedVideoAvailable) { Answer(0, () => IronSourceEvents.RewardedVideoAdShowFailed(noAd)); return; }
        rewardedVideoAvailable = false;
        shownAds.Add("RewardedVideo");
        Answer(0, IronSourceEvents.RewardedVideoAdOpened);
        Answer(0, () => IronSourceEvents.RewardedVideoAvailabilityChanged(false));
        Answer(0, IronSourceEvents.RewardedVideoAdStarted);
        Answer(0, IronSourceEvents.RewardedVideoAdEnded);
        Answer(0, () => IronSourceEvents.RewardedVideoAdRewarded(new IronSourcePlacement("DefaultRewardedVideo", "Reward", 1)));
        Answer(0, IronSourceEvents.RewardedVideoAdClosed);
    }

    // A banner shows once loaded unless hidden; destroying it drops a load still under way.
    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        int request = ++bannerRequest;
        bannerSize = size; bannerPosition = position; bannerLoaded = bannerHidden = false;
        if (fillAds) Answer(0, () => { if (request == bannerRequest) { bannerLoaded = true; IronSourceEvents.BannerAdLoaded(); } });
        else Answer(noFillDelay, () => { if (request == bannerRequest) IronSourceEvents.BannerAdLoadFailed(noFill); });
    }
    public void displayBanner() => bannerHidden = false;
    public void hideBanner() => bannerHidden = true;
    public void destroyBanner() { bannerRequest++; bannerLoaded = bannerHidden = false; bannerSize = null; }

    void Answer(float delay, Action raise)
    {
        answers.Add((Time.unscaledTime + delay, raise));
        if (IronSourceEvents.live == null) UnityEngine.Object.DontDestroyOnLoad(new GameObject("IronSourceEvents").AddComponent<IronSourceEvents>().gameObject);
    }

    // Called by IronSourceEvents each frame: raises the answers that are due, at most once a frame;
    // answers queued meanwhile wait for a later frame.
    internal void Deliver()
    {
        if (deliveredFrame == Time.frameCount) return;
        deliveredFrame = Time.frameCount;
        if (fillAds && !rewardedVideoAvailable && !rewardedLoading && inited && (adUnits.Length == 0 || Array.IndexOf(adUnits, IronSourceAdUnits.REWARDED_VIDEO) >= 0))
        {
            rewardedLoading = true;
            Answer(0, () => { rewardedLoading = false; rewardedVideoAvailable = true; IronSourceEvents.RewardedVideoAvailabilityChanged(true); });
        }
        float now = Time.unscaledTime;
        var due = answers.FindAll(a => a.time <= now);
        answers.RemoveAll(a => a.time <= now);
        foreach (var a in due)
        {
            try { a.raise(); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}

public class IronSourceConfig
{
    public static IronSourceConfig Instance { get; } = new IronSourceConfig();
    public bool clientSideCallbacks;
    public void setClientSideCallbacks(bool status) => clientSideCallbacks = status;
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo", INTERSTITIAL = "interstitial", BANNER = "banner";
}

public enum IronSourceBannerPosition { TOP, BOTTOM }

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER"), SMART = new IronSourceBannerSize("SMART");
    readonly string description;
    IronSourceBannerSize(string description) { this.description = description; }
    public override string ToString() => description;
}

public class IronSourceError
{
    readonly int code;
    readonly string description;
    public IronSourceError(int code, string description) { this.code = code; this.description = description; }
    public int getCode() => code;
    public string getDescription() => description;
}

public class IronSourcePlacement
{
    readonly string placementName, rewardName;
    readonly int rewardAmount;
    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount) { this.placementName = placementName; this.rewardName = rewardName; this.rewardAmount = rewardAmount; }
    public string getPlacementName() => placementName;
    public string getRewardName() => rewardName;
    public int getRewardAmount() => rewardAmount;
}
