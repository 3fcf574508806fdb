/*
 * Wraps the IronSource SDK for banner, interstitial and rewarded-video ads behind a scene
 * singleton. Awake initializes the SDK once, subscribes to its static events and requests an
 * interstitial and a banner; a second copy of the component destroys its own object. Banner state
 * lives in static fields: whether a banner is wanted, whether one has loaded, and the last
 * requested position and size. A request with different options destroys and reloads the banner,
 * while a matching one only redisplays it. Game objects can lock the banner by joining a list;
 * while any live entry remains the banner stays hidden, and the last unlock shows it again if it
 * is still wanted.
 */
using System;
using System.Collections.Generic;
using PromotSystem;
using UnityEngine;

public class IronSourceAdsManagers : MonoBehaviour
{
    public IronSourceEvents ironSourceEventsPrefab;
    public string appKey;
    private bool inited;
    
    /// <summary>
    /// Set by ShowBannerAd and cleared by HideBannerAd and DestroyBannerAd; it records intent even
    /// while the banner is locked or still loading, which is what UnLockBanner and
    /// BannerAdLoadedEvent consult to decide between showing and hiding.
    /// </summary>
    private static bool isBannerWantShowNow = false;

    /// <summary>
    /// True only between a load-success callback and the next load failure or DestroyBannerAd;
    /// ShowBannerAd uses it to choose between reloading and simply displaying.
    /// </summary>
    private static bool bannerLoaded = false;
    /// <summary>
    /// Options of the most recent load request, shared across instances; IsBannerAdReady compares
    /// against it, so a banner counts as ready only for the position and size it was loaded with.
    /// </summary>
    private static BannerShowOptions preBannerShowOptions = new BannerShowOptions();
    public bool autoRefetchWhileFetchFail = true;
    
    public bool showDebugLog = true;

    /// <summary>
    /// Each object in the list keeps the banner hidden; a destroyed object stops counting the next
    /// time ClearNullLockBannerItems runs, but that alone does not show the banner again.
    /// </summary>
    [SerializeField] private List<GameObject> lockBannerItems = new List<GameObject>();


    /// <summary>
    /// True only when the given object is the sole lock: with list [popup], asking about popup
    /// gives true, while [popup, shop] gives false.
    /// </summary>
    private bool CheckIsOnlyLockBySpecialItem(GameObject item)
    {
        return item != null && lockBannerItems.Count == 1 && lockBannerItems[0] == item;
    }

    public bool CheckIsLockBanner()
    {
        bool isLockBanner = false;
        ClearNullLockBannerItems();
        if (lockBannerItems.Count > 0)
        {
            isLockBanner = true;
        }
        return isLockBanner;
    }
    
    private void ClearNullLockBannerItems()
    {
        // Stepping i back after RemoveAt keeps the element that shifted into slot i from being
        // skipped; [a, null, null, b] ends as [a, b]. Unity's overloaded == treats destroyed
        // objects as null here.
        for (int i = 0; i < lockBannerItems.Count; i++)
        {
            if (lockBannerItems[i] == null)
            {
                lockBannerItems.RemoveAt(i);
                i--;
            }
        }
    }

    public static IronSourceBannerPosition preBannerPosition
    {
        get { return preBannerShowOptions.Position; }
    }

    public static PromotBannerType preBannerSize
    {
        get { return preBannerShowOptions.Size; }
    }

    /// <summary>
    /// True when a banner is wanted and the given object is the only thing holding it back, so
    /// releasing that one object would let it appear.
    /// </summary>
    public static bool IsWaitingBySpecialItem(GameObject item)
    {
        return isBannerWantShowNow && Instance().CheckIsOnlyLockBySpecialItem(item);
    }

    public static bool HasLockByItems()
    {
        return Instance().CheckIsLockBanner();
    }
    
    public static bool IsWantShowShowBanner()
    {
        return isBannerWantShowNow;
    }

    /// <summary>
    /// Wanted but not yet loaded with the current options and not locked.
    /// </summary>
    public static bool IsWaitingLoadingBanner()
    {
        return isBannerWantShowNow && !IsBannerAdReady() && !Instance().CheckIsLockBanner();
    }

    public static bool IsInShowingBanner()
    {
        return isBannerWantShowNow && IsBannerAdReady() && !Instance().CheckIsLockBanner();
    }

#region Singleton
    static IronSourceAdsManagers _instance = null;
    private static bool firstInit = true;

    /// <summary>
    /// Resolution order is the cached instance, then any instance already in the scene, then, only
    /// once per run, a prefab loaded from Resources under the class's full name. Because firstInit
    /// is cleared after either success, a lost instance is never respawned and this can return
    /// null.
    /// </summary>
    public static IronSourceAdsManagers Instance()
    {
        if (_instance == null)
        {
            _instance = GameObject.FindObjectOfType<IronSourceAdsManagers>();
            if (_instance != null)
            {
                firstInit = false;
            }

            RenameInstance();
        }

        if (_instance == null && firstInit)
        {
            firstInit = false;
            // Instantiate runs the new object's Awake before this assignment, so InitIronSource
            // there sees _instance null and registers itself; the assignment then stores the same
            // object.
            _instance = ((GameObject)Instantiate(Resources.Load(GetTargetName()))).GetComponent<IronSourceAdsManagers>();
            RenameInstance();
        }

        return _instance;
    }

    private static void RenameInstance()
    {
        if (_instance != null)
        {
            _instance.gameObject.name = GetTargetName();
        }
    }

    private static string GetTargetName()
    {
        return typeof(IronSourceAdsManagers).ToString();
    }

    #endregion

    /// <summary>
    /// The SDK must be initialized before FetchAds issues its load calls.
    /// </summary>
    void Awake()
    {
        InitIronSource();
        FetchAds();
    }

    void Start()
    {
    }

    /// <summary>
    /// Called only from InitIronSource behind the inited flag, so each handler is attached once per
    /// initialized instance.
    /// </summary>
    void AddListenerEvents()
    {
        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
        IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
        IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
        IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
        IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;

        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdRewardedEvent;

        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
    }

    public void validateIntegration()
    {
        Append("IronSource.Agent.validateIntegration");

        IronSource.Agent.validateIntegration();
    }

    void InitIronSource()
    {
        // Only the first instance to get here, or the one already registered, initializes; any
        // other copy destroys its object.
        if (!inited && (_instance == null || _instance == this))
        {
            inited = true;
            _instance = this;
            DontDestroyOnLoad(gameObject);

            // Parented under this object so it shares the DontDestroyOnLoad lifetime and survives
            // scene loads with it.
            Instantiate(ironSourceEventsPrefab, Vector3.zero, Quaternion.identity)
                .transform.SetParent(transform, false);

            IronSourceConfig.Instance.setClientSideCallbacks(true);

            IronSource.Agent.getAdvertiserId();
            Append("unity-script: unity version" + IronSource.unityVersion());
            Append("unity-script: IronSource.Agent.init appKey: " + appKey);
            IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL,
                IronSourceAdUnits.BANNER);
            AddListenerEvents();
            if (showDebugLog)
            {
                IronSource.Agent.setAdaptersDebug(true);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void FetchAds()
    {
        FetchIntrstitialAd();
        FetchBannerAd();
    }

    public void FetchIntrstitialAd()
    {
        Append("Fetch IntrstitialAd");
        IronSource.Agent.loadInterstitial();
    }

    public void FetchBannerAd()
    {
        Append("Fetch FetchBannerAd");
        // A banner already loaded with the current options is left alone. When no banner is
        // wanted, the new one is loaded and hidden straight away, ready for a later ShowBannerAd
        // with the same options.
        if (!IsBannerAdReady())
        {
            LoadBanner(preBannerShowOptions, !isBannerWantShowNow);
        }
    }

    /// <summary>
    /// Equal when position and size both match; neither argument may be null.
    /// </summary>
    private static bool CompareShowOptions(BannerShowOptions option1, BannerShowOptions option2)
    {
        bool isSame = true;
        if (option1.Position != option2.Position || option1.Size != option2.Size)
        {
            isSame = false;
        }

        return isSame;
    }

    /// <summary>
    /// Copies the fields into the shared object instead of storing the caller's reference, so later
    /// changes to the caller's options do not alter the stored ones.
    /// </summary>
    private static void CopyShowOptions(ref BannerShowOptions oldOption, BannerShowOptions value)
    {
        oldOption.Position = value.Position;
        oldOption.Size = value.Size;
    }

    public static string GetOptionsInfo(BannerShowOptions options)
    {
        return string.Format("{0},{1}", options.Position, options.Size);
    }

    /// <summary>
    /// ShowBannerAd sets the wanted flag and HideBannerAd clears it, so hide = true amounts to a
    /// load with no intent to show.
    /// </summary>
    public void LoadBanner(BannerShowOptions options, bool hide = false)
    {
        ShowBannerAd(options);

        if (hide)
        {
            HideBannerAd();
        }
    }


    public void ShowBannerAd()
    {
        ShowBannerAd(preBannerShowOptions);
    }

    public void ShowBannerAd(BannerShowOptions options)
    {
        isBannerWantShowNow = true;
        if (options == null)
        {
            options = preBannerShowOptions;
        }

        Append("Show Banner Ad:" + GetOptionsInfo(options));

        // previousOptions is the same object as preBannerShowOptions, so the comparison must
        // happen before CopyShowOptions overwrites it. When options is that object itself, as with
        // a null argument or the parameterless overload, the comparison is always equal and only
        // bannerLoaded decides between reload and display.
        BannerShowOptions previousOptions = preBannerShowOptions;
        BannerShowOptions newOptions = options;

        if (!bannerLoaded || !CompareShowOptions(previousOptions, newOptions))
        {
            Append("DestroyBannerAd To Reload:Banner Loaded " + bannerLoaded + " --> PreOption :" +
                   GetOptionsInfo(preBannerShowOptions) + " --> now Option " + GetOptionsInfo(options));
            // The old banner is removed before loading one with the new size or position;
            // bannerLoaded stays as it was until the SDK reports the new load.
            IronSource.Agent.destroyBanner();
            CopyShowOptions(ref preBannerShowOptions, options);
            IronSource.Agent.loadBanner(options.GetBannerSize(), options.Position);
        }
        else
        {
            IronSource.Agent.displayBanner();
        }

        // Applies to both paths, so a locked banner is requested or displayed but immediately
        // hidden.
        if (CheckIsLockBanner())
        {
            IronSource.Agent.hideBanner();
        }
    }

    public void HideBannerAd()
    {
        isBannerWantShowNow = false;
        Append("HideBannerAd:");
        IronSource.Agent.hideBanner();
    }

    public void DestroyBannerAd()
    {
        Append("DestroyBannerAd:");
        isBannerWantShowNow = false;
        // Clearing bannerLoaded forces the next ShowBannerAd to reload instead of merely
        // displaying.
        bannerLoaded = false;
        IronSource.Agent.destroyBanner();
    }


    /// <summary>
    /// Hides at once whether or not a banner is wanted; a repeated lock by the same object is
    /// ignored. Instance() may create the manager here.
    /// </summary>
    public static void LockBanner(GameObject item)
    {
        if (!Instance().lockBannerItems.Contains(item))
        {
            IronSource.Agent.hideBanner();
            Instance().lockBannerItems.Add(item);
        }
    }

    public static void UnLockBanner(GameObject item)
    {
        // Checking _instance first avoids spawning the manager just to release a lock.
        if (_instance != null && Instance().lockBannerItems.Contains(item))
        {
            Instance().lockBannerItems.Remove(item);
            // Only the last unlock of a still-wanted banner shows it, using the stored options,
            // which either redisplays or reloads.
            if (isBannerWantShowNow && Instance().lockBannerItems.Count == 0)
            {
                Instance().ShowBannerAd();
            }
        }
    }

    void BannerAdLoadedEvent()
    {
        Append("BannerAdLoadedEvent:" + GetOptionsInfo(preBannerShowOptions));
        bannerLoaded = true;
        // Keeps a banner whose load finishes after LockBanner or HideBannerAd hidden.
        if (CheckIsLockBanner() || !isBannerWantShowNow)
        {
            IronSource.Agent.hideBanner();
        }
    }

    void BannerAdLoadFailedEvent(IronSourceError error)
    {
        Append("BannerAdLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
        bannerLoaded = false;
        // Retries at once through FetchBannerAd with the same stored options.
        if (autoRefetchWhileFetchFail)
        {
            FetchBannerAd();
        }
    }

    void BannerAdClickedEvent()
    {
        Append("BannerAdClickedEvent");
    }

    void BannerAdScreenPresentedEvent()
    {
        Append("BannerAdScreenPresentedEvent");
    }

    void BannerAdScreenDismissedEvent()
    {
        Append("BannerAdScreenDismissedEvent");
    }

    void BannerAdLeftApplicationEvent()
    {
        Append("BannerAdLeftApplicationEvent");
    }

    public void ShowInterstitialHouseAd()
    {
        Append("ShowInterstitialHouseAd");
    }

    /// <summary>
    /// When nothing is ready, only a load is requested; the caller must ask again later to actually
    /// show an ad.
    /// </summary>
    public void ShowInterstitialAds()
    {
        Append("ShowInterstitialAds");
        if (IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.showInterstitial();
        }
        else
        {
            FetchIntrstitialAd();
        }
    }

    void InterstitialAdReadyEvent()
    {
        Append("InterstitialAdReadyEvent");
    }

    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
        Append("InterstitialAdLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
        if (autoRefetchWhileFetchFail)
        {
            FetchIntrstitialAd();
        }
    }

    void InterstitialAdShowSucceededEvent()
    {
        Append("InterstitialAdShowSucceededEvent");
    }

    void InterstitialAdShowFailEvent(IronSourceError error)
    {
        Append("InterstitialAdShowFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
        // Requests a fresh interstitial so one can be ready for the next show attempt.
        FetchIntrstitialAd();
    }

    void InterstitialAdClickedEvent()
    {
        Append("InterstitialAdClickedEvent");
    }

    void InterstitialAdOpenedEvent()
    {
        Append("InterstitialAdOpenedEvent");
    }

    void InterstitialAdClosedEvent()
    {
        Append("InterstitialAdClosedEvent");
        // A closed interstitial is used up, so the next one is requested here.
        FetchIntrstitialAd();
    }

    void InterstitialAdRewardedEvent()
    {
        Append("InterstitialAdRewardedEvent");
    }

    public System.Action rewardVideoCompleteCallBack = null;
    public Action<string> additionLogInfo;

    /// <summary>
    /// The callback is stored before the availability check, so when no video is available nothing
    /// is shown, yet the callback stays pending until a rewarded event fires or the next call
    /// replaces it.
    /// </summary>
    public void ShowRewardAd(System.Action rewardCallback)
    {
        rewardVideoCompleteCallBack = rewardCallback;

        Append("ShowRewardVideo : " + IsRewardAdReady());
        if (IsRewardAdReady())
        {
            IronSource.Agent.showRewardedVideo();
        }
    }

    /// <summary>
    /// The field is cleared before invoking, so the callback runs at most once, and a callback that
    /// calls ShowRewardAd again keeps its newly stored callback.
    /// </summary>
    public void CompleteRewardVideo()
    {
        Append("ShowRewardVideo : Complete  ");
        if (rewardVideoCompleteCallBack != null)
        {
            System.Action temp = rewardVideoCompleteCallBack;
            rewardVideoCompleteCallBack = null;
            temp();
        }
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
    {
        Append("RewardedVideoAdRewardedEvent, amount = " + ssp.getRewardAmount() + " name = " + ssp.getRewardName());
        // Granting the reward happens on this SDK event, not on close.
        CompleteRewardVideo();
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        Append("RewardedVideoAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }

    void RewardedVideoAdClickedEvent(IronSourcePlacement ssp)
    {
        Append("RewardedVideoAdClickedEvent, name = " + ssp.getRewardName());
    }

    void RewardedVideoAvailabilityChangedEvent(bool canShowAd)
    {
        Append("RewardedVideoAvailabilityChangedEvent, value = " + canShowAd);
    }


    void RewardedVideoAdOpenedEvent()
    {
        Append("RewardedVideoAdOpenedEvent");
    }

    void RewardedVideoAdClosedEvent()
    {
        Append("RewardedVideoAdClosedEvent");
    }

    void RewardedVideoAdStartedEvent()
    {
        Append("RewardedVideoAdStartedEvent");
    }

    void RewardedVideoAdEndedEvent()
    {
        Append("RewardedVideoAdEndedEvent");
    }

    public static bool IsBannerAdReady()
    {
        return IsBannerAdReady(preBannerShowOptions);
    }

    /// <summary>
    /// Instance() makes sure the manager exists first. Ready needs both a loaded banner and
    /// matching options: loaded with TOP/BigBanner, asking for BOTTOM/BigBanner gives false.
    /// </summary>
    public static bool IsBannerAdReady(BannerShowOptions  targetShowOptions )
    {
        Instance();
        BannerShowOptions previousOptions = preBannerShowOptions;
        BannerShowOptions newOptions = targetShowOptions;
        return CompareShowOptions(previousOptions, newOptions) && bannerLoaded;
    }


    public static bool IsInterstitialAdReady()
    {
        Instance();
        return IronSource.Agent.isInterstitialReady();
    }

    public static bool IsRewardAdReady()
    {
        Instance();
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    /// <summary>
    /// Produces lines such as "IronSourceAdsManagers.Fetch IntrstitialAd --&gt; Time:12.5"; with
    /// showDebugLog false nothing is logged or forwarded to additionLogInfo.
    /// </summary>
    public void Append(string str)
    {
        if (showDebugLog)
        {
            str = String.Format("{0}.{1} --> Time:{2}", typeof(IronSourceAdsManagers), str,
                Time.realtimeSinceStartup);
            Debug.Log(str);
            if (additionLogInfo != null)
            {
                additionLogInfo(str);
            }
        }
    }

    void OnApplicationPause(bool isPaused)
    {
        Append("OnApplicationPause = " + isPaused);
        // Passes the pause state on to the SDK.
        IronSource.Agent.onApplicationPause(isPaused);
    }

    void OnApplicationQuit()
    {
    }
}

[System.Serializable]
public class BannerShowOptions
{
    public IronSourceBannerPosition Position;
    public PromotBannerType Size;


    /// <summary>
    /// BigBanner maps to SMART; every other size maps to BANNER.
    /// </summary>
    public IronSourceBannerSize GetBannerSize()
    {
        if(Size == PromotBannerType.BigBanner)
        {
            return IronSourceBannerSize.SMART;
        } 
        return IronSourceBannerSize.BANNER;
    }

    /// <summary>
    /// These defaults, TOP and BigBanner, are the initial shared banner options until the first
    /// ShowBannerAd with other values.
    /// </summary>
    public BannerShowOptions()
    {
        Position = IronSourceBannerPosition.TOP;
        Size = PromotBannerType.BigBanner;
    }

    public BannerShowOptions(IronSourceBannerPosition targetPosition, PromotBannerType targetSize)
    {
        Position = targetPosition;
        Size = targetSize;
    }
}
