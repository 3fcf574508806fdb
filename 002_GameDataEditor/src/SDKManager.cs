/*
 * A persistent singleton that routes the game's ad, purchase-result, restore and promotion calls,
 * passing network ads to IronSourceAdsManagers and in-house promotions to PromotSystemManagers.
 * Awake keeps one instance across scene loads, reads the saved banner and interstitial switches
 * from PlayerPrefs and touches the SDK singletons. Update decides every frame whether the house
 * promotion banner should show, using a banner lock tied to one registered special banner object.
 * Interstitial requests can be redirected to a ready type, purchase results go to the last
 * requesting SDKComponent, and reward results go to the last requester of a reward ad.
 */
using System;
using UnityEngine;

using DG.Tweening;
using ExtensityMethodLibrary;
using PromotSystem;

/// <summary>
/// This Script Manage Game Ads Service
/// </summary>
public class SDKManager : MonoBehaviour
{
	/// <summary>
	/// Lets Instance() create a fallback manager at most once; after an instance is found or
	/// created this stays false, so a manager destroyed later is not recreated and Instance()
	/// returns null.
	/// </summary>
	private static bool firstInit = true;
	private static SDKManager instance;

	/// <summary>
	/// Only the latest requester is kept in each of these fields, so a second request made before a
	/// result arrives replaces the first.
	/// </summary>
	private SDKComponent purchaseResultMessTarget;
	private SDKComponent rewardResultMessTarget;

	private bool _canRestore;

    public enum InterstitialAdsType
	{
		InterstitialHouseAd,
		InterstitialAd,
		FullScreenInterstitialHouseAd
	}
	[Tooltip("Global Switch For Check House Ad For Interstitial Ad, turn it off only in very special case")]
	public bool alwayCloseAllAdsAfterPurchaseSuccess = true;
	/// <summary>
	/// These inspector values are only defaults: InitAd replaces them in Awake with any values
	/// saved in PlayerPrefs.
	/// </summary>
	public bool isAdmobBannerOpen = true;
	public bool isAdmobInterstitialOpen = true;
    public bool showHouseAdWhileNoInterstitialAds = false;

	public PublisherInfos publisherInfos;
	public AppInfos appInfos;

	/// <summary>
	/// Unity editor callback that renames the object to the type name, the same name Instance()
	/// gives created managers and uses as the Resources prefab key.
	/// </summary>
	public void Reset()
	{
		gameObject.name = typeof(SDKManager).ToString();
	}

	private void Awake()
	{
        // A duplicate destroys its whole GameObject at once and returns before InitAd, so the
        // saved settings are read and the SDK singletons touched only by the surviving manager.
        if (instance != null && instance != this)
        {
            //当前脚本所在的游戏物体已存在
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

		InitAd();
		CheckRequireItems();
	}

	private void Start()
	{
		// Invoke looks up the method by its string name, so renaming CheckAdState breaks this call
		// without any compile error.
		Invoke("CheckAdState", 0.5f);
	}

	private void Update()
	{
		// specialPromotBannerOptionBanenr is null until AddSpecialPromotBannerOptionComponent
		// registers a banner; while it is null the promotion banner is shown only while IronSource
		// is still loading its banner.
		CheckPromotBannerState(specialPromotBannerOptionBanenr);
	}

	/// <summary>
	/// Shows the house promotion banner when banners are enabled and wanted, and either IronSource
	/// is still loading its banner or the special item's promotion is ready while the lock is free
	/// or held for that item. If the promotion is not ready, the item's lock is released. In every
	/// case where no show is needed, a promotion banner that is showing gets hidden.
	/// </summary>
	private static void CheckPromotBannerState(GameObject specialitem)
	{
		bool needShowBanner = false;
		if (Instance().isAdmobBannerOpen)
		{
			if (!IronSourceAdsManagers.IsWantShowShowBanner())
			{
				//no show
			}
			else if (IronSourceAdsManagers.IsWaitingLoadingBanner())
			{
				needShowBanner = true;
			}
			else
			{
				if (specialitem != null)
				{
					if (PromotSystemManagers.Instance().IsPromotBannerReady())
					{
						bool hasLock = IronSourceAdsManagers.HasLockByItems();

						// A free lock is claimed for this item; a lock held by another item blocks
						// showing, while one already held by this item lets it keep showing.
						if (!hasLock || (hasLock && IronSourceAdsManagers.IsWaitingBySpecialItem(specialitem)))
						{
                            if (!hasLock) LockBanner(specialitem);

							needShowBanner = true;
						}
					}
					else
					{
						UnLockBanner(specialitem);
					}
				}
			}
		}

		//Check Show Banner
		if (needShowBanner)
		{
            // When the IronSource position or size differs from the shared preBannerShowOptions,
            // they are copied over and keepBannerLayout is false, so ShowBannerAd is called again
            // even while a promotion banner is already showing.
            var keepBannerLayout = CheckBannerOptions(IronSourceAdsManagers.preBannerPosition, IronSourceAdsManagers.preBannerSize, ref PromotSystemManagers.preBannerShowOptions);
			if ((!keepBannerLayout || (keepBannerLayout && !PromotSystemManagers.IsInShowingBanner()))
				&& PromotSystemManagers.Instance().IsPromotBannerReady())
			{
				PromotSystemManagers.Instance().ShowBannerAd();
			}
		}
		else
		{
			if (PromotSystemManagers.IsInShowingBanner())
			{
				PromotSystemManagers.Instance().HideBannerAd();
			}
		}
	}

	/// <summary>
	/// Maps IronSource TOP to Top and every other position to Bottom, writes position and size into
	/// the ref options, and returns true only when neither had to change. Example: options at
	/// Bottom with IronSource at TOP sets Top and returns false.
	/// </summary>
	private static bool CheckBannerOptions(IronSourceBannerPosition ironSourceBannnerPosition, PromotBannerType ironSourceBannerSize, ref PromotBannerShowOptions promotBannerOption)
	{
		var sameBannerLayout = true;
		var mixedPosition = ironSourceBannnerPosition == IronSourceBannerPosition.TOP ? PromotBannerPosition.Top : PromotBannerPosition.Bottom;
		if (promotBannerOption.Position != mixedPosition)
		{
			promotBannerOption.Position = mixedPosition;
			sameBannerLayout = false;
		}

		var promotBannerType = ironSourceBannerSize;
		if (promotBannerOption.Size != promotBannerType)
		{
			promotBannerOption.Size = promotBannerType;
			sameBannerLayout = false;
		}
		return sameBannerLayout;
	}

	private void CheckAdState()
	{
		Debug.Log("Check Ad State : " + alwayCloseAllAdsAfterPurchaseSuccess.ToString() + " --> " + Time.time);
		if (alwayCloseAllAdsAfterPurchaseSuccess)
		{
			//check purchase items
			TotalPurchaseCount();
		}
	}
	/// <summary>
	/// Records the component that OnBuy will notify.
	/// </summary>
	public void BillItem(SDKComponent target, string id)
	{
		purchaseResultMessTarget = target;
	}

	/// <summary>
	/// Notifies the stored purchase target, then after a 0.5-second DOTween delay refreshes every
	/// SDKComponent; the target is not cleared, so a later OnBuy notifies the same component again.
	/// </summary>
	public void OnBuy()
	{
        CheckAdState();
		if (purchaseResultMessTarget != null)
		{
			purchaseResultMessTarget.BuySucceeded();
		}
		else
		{
			Debug.LogError("Null Error purchaseResultMessTarget" + Time.time);
		}
		DOVirtual.DelayedCall(0.5f, () =>
		{
			FreashSDKComponents();
		});
	}

	#region 是否能恢復

	public bool canRestoreFlag
	{
		get { return _canRestore; }
		// The value is written to PlayerPrefs only when it changes; InitCanRestoreFlag sets the
		// backing field directly, so loading never triggers a write.
		private set
		{
			// 保存数据.
			if (_canRestore != value)
			{
				_canRestore = value;
				PlayerPrefs.SetInt("CanRestorePurchaseItem", _canRestore ? 1 : 0);
			}
		}
	}

	// 检查数据库获取是否可以恢复.
	public void InitCanRestoreFlag()
	{
		_canRestore = (PlayerPrefs.GetInt("CanRestorePurchaseItem", 0) == 1 ? true : false);
	}

	#endregion

	public int TotalPurchaseCount()
	{
		int count = 0;
		return count;
	}

	public void RestoreTransactions()
	{
	}

	/// <summary>
	/// Only a true result changes the flag; a false result leaves an earlier stored true in place.
	/// </summary>
	public void onTransactionsRestoredEvent(bool result)
	{
		if (result)
		{
			canRestoreFlag = result;
			MessageBox.ShowTip("Restore Purchase success!", "OK", null);
			
			Debug.Log("Can Be Restore items");
		}
		else
		{
			Debug.Log("Restore Transactions Fail");
		}
	}

	public bool IsInterstitialAdReady()
	{
		return IronSourceAdsManagers.IsInterstitialAdReady();
	}
	public bool IsInterstitialHouseAdReady()
	{
		return PromotSystemManagers.Instance().IsPromotInterstitialReady();
	}
	public bool IsFullScreenInterstitialHouseAdReady()
	{
		return PromotSystemManagers.Instance().IsPromotFullScreenInterstitialReady();
	}
    
	public bool IsBannerAdReady()
	{
		return IronSourceAdsManagers.IsBannerAdReady();
	}
	public bool IsBannerAdReady(BannerShowOptions options)
	{
		return IronSourceAdsManagers.IsBannerAdReady(options);
	}

    /// <summary>
    /// 激励视频是否可用
    /// </summary>
    /// <returns></returns>
	public bool IsRewardAdReady()
	{
		// A reward ad counts as ready only if the network has one and the global
		// AdAllowableControl.adAllowable switch is on.
		return IronSourceAdsManagers.IsRewardAdReady() && AdAllowableControl.adAllowable;
	}

	/// <summary>
	/// Calls the Firebase, IronSource and promotion singleton accessors, then creates a new
	/// GameObject carrying AppVersionAction on each call; Awake calls this once for the surviving
	/// manager.
	/// </summary>
	public void CheckRequireItems()
	{
		//check Firebase
		FirebaseSington.Sington();
		IronSourceAdsManagers.Instance();
		PromotSystemManagers.Instance();
		var obj = new GameObject(typeof(AppVersionAction).Name);
		obj.AddComponent<AppVersionAction>();
	}

	#region Banner And Interstitial 

	private void InitAd()
	{
		// A saved value overrides the inspector value, which is used only when the key is absent.
		// Example: the inspector has true and the saved value is 0, so the result is false; any
		// nonzero saved value reads as true.
		isAdmobBannerOpen = PlayerPrefs.GetInt("IsBannerOpen", isAdmobBannerOpen ? 1 : 0) == 0 ? false : true;
		isAdmobInterstitialOpen = PlayerPrefs.GetInt("IsInterstitialOpen", isAdmobInterstitialOpen ? 1 : 0) == 0 ? false : true;
	}
	/// <summary>
	/// These switches persist across runs because InitAd reads the same keys on the next Awake.
	/// </summary>
	public void CloseAdMobeBannerAllTheTime()
	{
		PlayerPrefs.SetInt("IsBannerOpen", 0);
		Debug.Log(GetType().ToString() + " - CloseAdMobeBannerAllTheTime() Fired");
		isAdmobBannerOpen = false;
	}

	public void OpenAdMobeBannerAllTheTime()
	{
		PlayerPrefs.SetInt("IsBannerOpen", 1);
		Debug.Log(GetType().ToString() + " - OpenAdMobeBannerAllTheTime() Fired");
		isAdmobBannerOpen = true;
	}

	public void CloseAdMobeInterstitialAllTheTime()
	{
		PlayerPrefs.SetInt("IsInterstitialOpen", 0);
		Debug.Log(GetType().ToString() + " - CloseAdMobeInterstitialAllTheTime() Fired");
		isAdmobInterstitialOpen = false;
	}

	public void OpenAdMobeInterstitialAllTheTime()
	{
		PlayerPrefs.SetInt("IsInterstitialOpen", 1);
		Debug.Log(GetType().ToString() + " - OpenAdMobeInterstitialAllTheTime() Fired");
		isAdmobInterstitialOpen = true;
	}

	public void FreashSDKComponents()
	{
		// Every active SDKComponent in the loaded scenes is asked to refresh its data.
		var components = FindObjectsOfType<SDKComponent>();
		foreach (var item in components)
		{
			item.FreashData();
		}
	}

	//Ad Api
	public void ShowInterstitialAds(InterstitialAdsType adType)
	{
        ShowInterstitialAds(adType, showHouseAdWhileNoInterstitialAds);
	}

    /// <summary>
    /// Does nothing when AdAllowableControl.adAllowable is false or interstitials are switched off,
    /// and the house types also need enablePromot. With auto-detect on, DetectTargetAdType may
    /// replace the requested type.
    /// </summary>
    public void ShowInterstitialAds(InterstitialAdsType adType, bool autoDetectAdStateAndChangeType)
    {
        if (!AdAllowableControl.adAllowable)
            return;

        Debug.Log(string.Format("ShowInterstitialAds : {0} --> ad type :{1}, interstital Ad State: {2}, autoDetectAdStateAndChangeType:{3}, --> Time : {4}", isAdmobInterstitialOpen, adType.ToString(), IsInterstitialAdReady(), autoDetectAdStateAndChangeType, Time.time));
        if (isAdmobInterstitialOpen)
        {
            if (autoDetectAdStateAndChangeType)
            {
                adType = DetectTargetAdType(adType);
            }
            switch (adType)
            {
                case InterstitialAdsType.InterstitialAd:
                    IronSourceAdsManagers.Instance().ShowInterstitialAds();
                    break;
                case InterstitialAdsType.InterstitialHouseAd:
                    {
                        if (PromotSystemManagers.Instance().enablePromot)
                        {
                            PromotSystemManagers.Instance().ShowInterstitialAds();
                        }
                    }
                    break;

                case InterstitialAdsType.FullScreenInterstitialHouseAd:
                    {
                        if (PromotSystemManagers.Instance().enablePromot)
                        {
                            PromotSystemManagers.Instance().ShowFullScreenInterstitialAds();
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
    
	/// <summary>
	/// When the requested type is not ready, the fallbacks are: network ad to windowed house ad,
	/// then full-screen house ad; windowed house ad to full-screen, then network; full-screen to
	/// windowed, then network. If nothing is ready, the requested type is kept. Example: a network
	/// ad is requested, none is ready and a windowed house ad is ready, so InterstitialHouseAd is
	/// chosen.
	/// </summary>
	private InterstitialAdsType DetectTargetAdType(InterstitialAdsType sourceAdType)
	{
		InterstitialAdsType targetAdType = sourceAdType;
		bool nativeAdState = IsInterstitialAdReady();
		bool adHouseAdState = IsInterstitialHouseAdReady();
		bool fullScreenAdHouseState = IsFullScreenInterstitialHouseAdReady();
		if (sourceAdType == InterstitialAdsType.InterstitialAd)
		{
			if (!nativeAdState)
			{
				if (adHouseAdState)
				{
					targetAdType = InterstitialAdsType.InterstitialHouseAd;
				}
				else if (fullScreenAdHouseState)
				{
					targetAdType = InterstitialAdsType.FullScreenInterstitialHouseAd;
				}
			}
		}
		else if (sourceAdType == InterstitialAdsType.InterstitialHouseAd)
		{
			if (!adHouseAdState)
			{
				if (fullScreenAdHouseState)
				{
					targetAdType = InterstitialAdsType.FullScreenInterstitialHouseAd;
				}
				else if (nativeAdState)
				{
					targetAdType = InterstitialAdsType.InterstitialAd;
				}
			}
		}
		else if (sourceAdType == InterstitialAdsType.FullScreenInterstitialHouseAd)
		{
			if (!fullScreenAdHouseState)
			{
				if (adHouseAdState)
				{
					targetAdType = InterstitialAdsType.InterstitialHouseAd;
				}
				else if (nativeAdState)
				{
					targetAdType = InterstitialAdsType.InterstitialAd;
				}
			}
		}
		//for shuffle ad
		if (targetAdType == InterstitialAdsType.FullScreenInterstitialHouseAd
			|| targetAdType == InterstitialAdsType.InterstitialHouseAd)
		{
            // Range(0, 100) on ints gives 0 to 99, so index <= 50 matches 51 of 100 values. That
            // gives a 51% chance to swap between the two house types when the other type is ready.
            // Example: full-screen is chosen, the roll is 30 and the windowed ad is ready, so
            // InterstitialHouseAd is chosen.
            var index = UnityEngine.Random.Range(0, 100);
            if (index <= 50)   //ChangeAdTypeRatio
            {
                if (targetAdType == InterstitialAdsType.FullScreenInterstitialHouseAd)
                {
                    if (adHouseAdState)
                    {
                        targetAdType = InterstitialAdsType.InterstitialHouseAd;
                    }
                }
                else if (targetAdType == InterstitialAdsType.InterstitialHouseAd)
                {
                    if (fullScreenAdHouseState)
                    {
                        targetAdType = InterstitialAdsType.FullScreenInterstitialHouseAd;
                    }
                }
            }
		}

        
		Debug.Log(string.Format("DetectTargetAdType: Ad State {0}, {1}, {2}, SourceType{3}, TargetType {4} -- -> Time : {5}", nativeAdState, adHouseAdState, fullScreenAdHouseState, sourceAdType, targetAdType, Time.time));
		return targetAdType;
	}
	public static bool GetPreLoadInterstitialAdsInfo(ref Sprite sprite, ref string link)
	{
		bool result = false;
		return result;
	}
	#endregion

    /// <summary>
    /// Holds the GameObject of the single registered banner component with a promotion option; a
    /// newer registration replaces it without unlocking the old one.
    /// </summary>
    private GameObject specialPromotBannerOptionBanenr;
    public void AddSpecialPromotBannerOptionComponent(SDKBannerAdComponent target)
    {
        Debug.Log("AddSpecialPromotBannerOption " + target.promotBannerOption + " --> Pre Special" + (specialPromotBannerOptionBanenr != null ? specialPromotBannerOptionBanenr.gameObject.name : " null") + " --> Time " + Time.time);
        // Components whose option is None are logged but never registered.
        if (target.promotBannerOption != SDKBannerAdComponent.PromotBannerOption.None)
        {
            specialPromotBannerOptionBanenr = target.gameObject;
        }
    }


    public void RemoveSpecialPromotBannerOptionComponent(SDKBannerAdComponent target)
    {
        Debug.Log("RemoveSpecialPromotBannerOption " + target.promotBannerOption + " --> Pre Special" + (specialPromotBannerOptionBanenr != null ? specialPromotBannerOptionBanenr.gameObject.name : " null") + " --> Time " + Time.time);
        // Only the object currently registered can be removed, and its banner lock is released
        // before the field is cleared.
        if (specialPromotBannerOptionBanenr != null && specialPromotBannerOptionBanenr == target.gameObject)
        {
            UnLockBanner(specialPromotBannerOptionBanenr);
            specialPromotBannerOptionBanenr = null;
        }
    }


	public void LoadBannerAd(BannerShowOptions options, bool hide = false)
	{
		Debug.Log("LoadBannerAd : " + isAdmobBannerOpen + " --> Hide : " + hide + " --> Time :" + Time.time);
		// Both the saved banner switch and the global allow flag must be on, or the call is only
		// logged; HideBannerAd and DestroyBannerAd ignore these switches.
		if (isAdmobBannerOpen && AdAllowableControl.adAllowable)
		{
			IronSourceAdsManagers.Instance().LoadBanner(options, hide);
		}

	}
	public void ShowBannerAd(BannerShowOptions options = null)
	{
		Debug.Log("ShowBanner : " + isAdmobBannerOpen + "--> Time :" + Time.time);
		if (isAdmobBannerOpen && AdAllowableControl.adAllowable)
		{
			IronSourceAdsManagers.Instance().ShowBannerAd(options);
		}
	}

	public void HideBannerAd()
	{
		Debug.Log("HideBannerAd : " + "--> Time :" + Time.time);
        if (IronSourceAdsManagers.Instance() != null)
        {
            IronSourceAdsManagers.Instance().HideBannerAd();
        }
	}

	public void DestroyBannerAd()
	{
		Debug.Log("DestroyBannerAd : " + "--> Time :" + Time.time);
		IronSourceAdsManagers.Instance().DestroyBannerAd();
	}

	/// <summary>
	/// Locking also hides the promotion banner; inside CheckPromotBannerState it is shown again in
	/// the same call because needShowBanner is then set.
	/// </summary>
	public static void LockBanner(GameObject item)
	{
		IronSourceAdsManagers.LockBanner(item);
		//hide promot Banner
        PromotSystemManagers.Instance().HideBannerAd();
	}

	public static void UnLockBanner(GameObject item)
	{
		IronSourceAdsManagers.UnLockBanner(item);
	}

	/// <summary>
	/// Keeps only the latest target; WatchRewardAdComplete, passed to IronSource as the callback,
	/// notifies it and does not clear it.
	/// </summary>
	public void WatchRewardAd(SDKComponent target)
	{
		rewardResultMessTarget = target;
		IronSourceAdsManagers.Instance().ShowRewardAd(WatchRewardAdComplete);
	}
	public void WatchRewardAdComplete()
	{
		if (rewardResultMessTarget != null)
		{
			rewardResultMessTarget.OnRewardAdCompleted();
		}
		else
		{
			Debug.LogError("Null Error rewardResultMessTarget" + Time.time);
		}
	}

	#region + SDK Manager Logical

	/// <summary>
	/// Lookup order is the cached field, then any SDKManager in the scene, then, only on the first
	/// miss, a Resources prefab named SDKManager, or else a new GameObject with the component
	/// added. The created object's Awake also sets instance.
	/// </summary>
	public static SDKManager Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType<SDKManager>();
			if (instance != null)
			{
				firstInit = false;
			}
		}
		if (instance == null && firstInit)
		{
			firstInit = false;
			var temp = Resources.Load<SDKManager>(typeof(SDKManager).ToString());
			if (temp != null)
			{
				instance = Instantiate(temp);
			}
			else
			{
				var go = new GameObject();
				go.AddComponent<SDKManager>();
				instance = go.GetComponent<SDKManager>();
			}
			instance.name = typeof(SDKManager).Name;
			return instance;
		}
		return instance;
	}
	#endregion

	#region  same with PromotSystemManagers
	/// <summary>
	/// The splash list's readiness comes from PromotMoreGamesList, and every other dialog type uses
	/// the promotion manager's loaded flag.
	/// </summary>
	public static bool CheckMoreGameHadLoadPromot(MoreGameDialogType dialogType)
	{
		if (dialogType == MoreGameDialogType.SplashMoreGameList)
		{
			return PromotMoreGamesList.Instance().readyToShow;
		}
		return PromotSystemManagers.Instance().hasLoadPromotGameList;
	}

	public void OpenMoreGames(bool publisherPageFlag, MoreGameDialogType dialogType, string keyWrod = "")
	{
		AnalyticsEvent.LogEventName(keyWrod + " Click OpenMoreGames  Button --> Publish Page ? " + publisherPageFlag.ToString());
        // The publisher page is used when requested, or when the promotion game list has not
        // loaded yet.
        if (publisherPageFlag || !PromotSystemManagers.Instance().hasLoadPromotGameList)
		{
			//jump api host
			GoToPublisherPage();
		}
		else
		{
			OpenGameList(dialogType);
		}
	}
	public void OpenGameList(MoreGameDialogType moreGameDialogType)
	{
		Debug.Log("OpenGameList");
		if (PromotSystemManagers.Instance().enablePromot)
		{
			if (moreGameDialogType == MoreGameDialogType.SplashMoreGameList)
			{
				PromotMoreGamesList.Instance().ShowAndCheck(null, GoToPublisherPage, false);
			}
			else
			{
				PromotSystemManagers.Instance().OpenPromotMoreGames(false);
			}
		}
	}
	/// <summary>
	/// The promotion system's page is opened only when it has an account_url and promotions are
	/// enabled; otherwise publisherInfos handles it.
	/// </summary>
	private void GoToPublisherPage()
	{
		if (!string.IsNullOrEmpty(PromotSystemManagers.Instance().promotFlag.account_url)
			&& PromotSystemManagers.Instance().enablePromot)
		{
			PromotSystemManagers.Instance().OpenPromotMoreGames(true);
		}
		else
		{
			publisherInfos.GoToPublisherPage();
		}
	}
	public void OpenTwitter()
	{
		AnalyticsEvent.LogEventName("OpenTwitterWebsite");
		publisherInfos.OpenTwitterWebsite();
	}

	public void OpenFacebook()
	{
		AnalyticsEvent.LogEventName("OpenFacebookWebsite");
		publisherInfos.OpenFacebookWebsite();
	}

	public void ShowGameRatePage()
	{
		AnalyticsEvent.LogEventName("ShowGameRatePage");
		// A game_url from the promotion flags takes precedence over appInfos, and GetGameMarketUrl
		// applies the same rule.
		if (!string.IsNullOrEmpty(PromotSystemManagers.Instance().promotFlag.game_url))
		{
			PromotSystemManagers.Instance().OpenGameMarketPage();
		}
		else
		{
			appInfos.ShowGameRatePage();
		}
	}
	public string GetGameMarketUrl()
	{
		if (!string.IsNullOrEmpty(PromotSystemManagers.Instance().promotFlag.game_url))
		{
			return PromotSystemManagers.Instance().promotFlag.game_url;
		}
		else
		{
			return appInfos.GetGameMarketUrl();
		}
	}
	public bool IsRatemeDisabled()
	{
		return appInfos.IsRatemeDisabled;
	}

	public void ResetRateme()
	{
		appInfos.ResetRateme();
	}

	

	#endregion
}
