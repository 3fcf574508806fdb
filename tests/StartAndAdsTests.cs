/*
 * Tests for the splash start-up, rewarded, interstitial and banner ads, analytics event naming,
 * rating prompts, promotion, the exit dialog, and small ad buttons. Each test first runs Setup,
 * which resets the services' static state through reflection and registers prefabs under the
 * resource paths that the services' Instance methods load. Ad supply is controlled by
 * Agent.fillAds. Results are read from Agent.shownAds, the promotion manager's shownAds,
 * FirebaseAnalytics.events, Host.openedURLs and the dialog text. Host.Restart followed by Setup
 * stands for a new run of the game, so anything that survives it must have been stored by the code
 * under test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Firebase.Analytics;
using PromotSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityHost;
using Xunit;

/// The start, the ad, analytics and promotion services, and the buttons that use them.
public class StartAndAdsTests
{
	/// <summary>
	/// Covers public and private, static and instance members, so Set and ResetServices can reach
	/// private static fields.
	/// </summary>
	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
	static IronSource Agent => IronSource.Agent;

	public StartAndAdsTests()
	{
		Make.Fresh();
		Setup();
	}

	/// What a run of the game starts with: fresh services, the prefabs in Resources, the dialog layer.
	static void Setup()
	{
		ResetServices();
		new GameObject("FWindow", typeof(RectTransform));
		// The ads manager prefab is given its events prefab.
		var ads = Prefab("IronSourceAdsManagers").AddComponent<IronSourceAdsManagers>();
		ads.ironSourceEventsPrefab = Prefab("IronSourceEventsPrefab").AddComponent<IronSourceEvents>();
		var sdk = Prefab("SDKManager").AddComponent<SDKManager>();
		// The publisher and app infos supply the publisher ID and social links that the rating and
		// promotion tests expect to be opened.
		sdk.publisherInfos = sdk.gameObject.AddComponent<PublisherInfos>();
		sdk.publisherInfos.AndroidPublisherID = "Pub";
		sdk.publisherInfos.facebookWebsiteLink = "https://facebook.com/pub";
		sdk.publisherInfos.twitterWebsiteLink = "https://twitter.com/pub";
		sdk.appInfos = sdk.gameObject.AddComponent<AppInfos>();
		// The dialog's text and its three buttons. Tip reads the message from this text.
		var dialog = Prefab("Dialog", typeof(RectTransform)).AddComponent<InfoWindowsCtrl>();
		dialog.info = Child<Text>(dialog.gameObject, "info");
		dialog.ok = Child<RectTransform>(dialog.gameObject, "ok").gameObject;
		dialog.yes = Child<RectTransform>(dialog.gameObject, "yes").gameObject;
		dialog.no = Child<RectTransform>(dialog.gameObject, "no").gameObject;
		var list = Prefab("PromotMoreGamesList").AddComponent<PromotMoreGamesList>();
		list.rootItem = Child<RectTransform>(list.gameObject, "root").gameObject;
		// The list's root item is kept inactive and used as a template.
		list.rootItem.SetActive(false);
	}

	/// Static state of the services that outlives Host.Reset, as a new run of the game has it.
	static void ResetServices()
	{
		// Delegate-typed fields of IronSourceEvents are set to null, so handlers subscribed during
		// an earlier test do not fire in this one.
		foreach (var f in typeof(IronSourceEvents).GetFields(All))
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		// The first-init flags are set back to true, so the next Instance call initializes again
		// as on a first start.
		Set(typeof(SDKManager), "firstInit", true);
		Set(typeof(IronSourceAdsManagers), "firstInit", true);
		Set(typeof(IronSourceAdsManagers), "isBannerWantShowNow", false);
		Set(typeof(IronSourceAdsManagers), "bannerLoaded", false);
		Set(typeof(IronSourceAdsManagers), "preBannerShowOptions", new BannerShowOptions());
		Set(typeof(SDKBannerAdComponent), "hasInitAdmob", false);
		Set(typeof(PromotSystemManagers), "bannerShowing", false);
		FirebaseAnalytics.events.Clear();
		// Closes any message box an earlier test left open, so the isShowing checks start from a
		// closed box.
		MessageBox.Instance().CloseMessageBox();
	}

	/// <summary>
	/// Writes a static field by name. A misspelled name gives a null FieldInfo and a
	/// NullReferenceException.
	/// </summary>
	static void Set(Type type, string field, object value) { type.GetField(field, All).SetValue(null, value); }

	static GameObject Prefab(string path, params Type[] types)
	{
		var go = new GameObject(path, types);
		// Registering the object under path makes Resources loads of that path return it.
		Host.RegisterResource(path, go);
		return go;
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent.transform, false);
		// For RectTransform the component already exists from the constructor, so it is returned
		// instead of adding a second one.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// An object of the scene: its fields are set before it wakes.
	static T Build<T>(Action<T> set) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		// The object is inactive while set runs, so the component wakes with its fields already
		// filled.
		go.SetActive(false);
		var c = go.AddComponent<T>();
		set(c);
		go.SetActive(true);
		return c;
	}

	static SDKManager Sdk() { return SDKManager.Instance(); }
	/// <summary>
	/// Sdk() is called first so the manager exists before ads are filled. The assertion fails if no
	/// rewarded video becomes available within 1 s.
	/// </summary>
	static void FillAds() { Sdk(); Agent.fillAds = true; Assert.True(Host.RunUntil(() => Agent.rewardedVideoAvailable, 1f)); }
	static List<string> Events() { return FirebaseAnalytics.events.Select(e => e.name).ToList(); }
	/// <summary>
	/// Sends pointer-up, which is what the buttons tested here react to.
	/// </summary>
	static void PointerUp(Component c) { ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler); }
	/// <summary>
	/// Returns the dialog's message, or null when no dialog is open.
	/// </summary>
	static string Tip() { var d = UnityEngine.Object.FindObjectOfType<InfoWindowsCtrl>(); return d == null ? null : d.info.text; }
	/// <summary>
	/// n game entries named g0, g1 and so on, enough for the promotion lists to count as loaded.
	/// </summary>
	static List<PromotGame> Games(int n) { return Enumerable.Range(0, n).Select(i => new PromotGame { name = "g" + i }).ToList(); }

	// ---------------------------------------------------------------- Start

	static void BuildSplash()
	{
		var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		var template = Child<Image>(canvas, "SplashImage");
		// The splash image is an inactive template under the canvas. The two logo animations are
		// made from it, the first one scaling.
		template.gameObject.SetActive(false);
		var splash = Make.Add<SplashScreen>();
		splash.splashImage = template;
		splash.firstStartUpScene = "Garage";
		splash.splashAnims = new[] { new SplashScreen.SplashImage { useScale = true }, new SplashScreen.SplashImage() };
	}

	[Fact]
	public void Start_SplashMakesServicesPlaysLogosThenActivatesFirstRunSceneAndLaterIndex1()
	{
		Host.SetScenes("Splash", "Cover", "Garage");
		Host.OnSceneLoad("Splash", BuildSplash);
		Host.LoadScene("Splash");
		Host.Frame(2);
		// Within two frames the splash has created each service and initialized the ad agent.
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<SDKManager>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<IronSourceAdsManagers>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<FirebaseSington>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<PromotSystemManagers>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<AppVersionAction>());
		Assert.True(Agent.inited);
		Assert.Equal(2, GameObject.Find("Canvas").GetComponentsInChildren<Image>().Length);
		// Two logos: 0.5 + 0.5 + 0.5 s, then 0.5 + 0.5 s; the loaded scene waits for them.
		Host.Run(2.3f);
		Assert.Equal("Splash", SceneManager.GetActiveScene().name);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name != "Splash", 2f));
		// On the first run the splash goes to firstStartUpScene.
		Assert.Equal("Garage", SceneManager.GetActiveScene().name);
		Assert.True(Time.time >= 2.5f);
		Assert.Empty(Host.exceptions);

		Host.Restart();
		Setup();
		Host.LoadScene("Splash");
		// On a later run it goes to Cover, which is build index 1 in the scene order given to
		// SetScenes. The first-run mark must therefore survive Host.Restart, while Setup rebuilds
		// the static service state.
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name != "Splash", 5f));
		Assert.Equal("Cover", SceneManager.GetActiveScene().name);
		Assert.Empty(Host.exceptions);
	}

	// ---------------------------------------------------------------- Ads

	[Fact]
	public void Ads_RewardedVideoEndsInTargetsOnRewardAdCompleted()
	{
		var button = Make.Add<RewardWatchAdButton>();
		int rewards = 0;
		button.finishWatchAdAction = () => rewards++;
		FillAds();
		Sdk().WatchRewardAd(button);
		// Ten frames give the ad time to show and report completion. Exactly one reward and one
		// rewarded ad result.
		Host.Frame(10);
		Assert.Equal(1, rewards);
		Assert.Equal(new[] { "RewardedVideo" }, Agent.shownAds);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Ads_NoVideoLoadedPaysNothing()
	{
		var button = Make.Add<RewardWatchAdButton>();
		int rewards = 0;
		button.finishWatchAdAction = () => rewards++;
		Sdk().WatchRewardAd(button);
		// With no fill, three seconds pass with neither a reward nor a shown ad.
		Host.Run(3f);
		Assert.Equal(0, rewards);
		Assert.Empty(Agent.shownAds);
	}

	[Fact]
	public void Ads_WatchAdGetRewardShowsNoAdTipThenWatchAndWaitsOutDoubleCompletion()
	{
		var panel = Make.Add<WatchAdGetReward>();
		panel.watchAdButton = Make.Add<Button>("watch", panel.transform);
		panel.noAdButton = Make.Add<Button>("noAd", panel.transform);
		panel.waitAdButton = Make.Add<Button>("wait", panel.transform);
		panel.isUseAnalytics = true;
		// The key contains a space, which becomes an underscore in the logged event names.
		panel.analyticsKey = "Free Coins";
		int rewards = 0;
		panel.OnReward.AddListener(() => rewards++);
		Host.Frame(2);
		Assert.False(panel.watchAdButton.gameObject.activeSelf);
		// Before any ad is ready, the no-ad button is shown, and clicking it opens the no-internet
		// tip.
		Assert.True(panel.noAdButton.gameObject.activeSelf);
		Make.Click(panel.noAdButton);
		Assert.Equal(InfoWindowsCtrl.notAdCheckinternet, Tip());

		FillAds();
		Host.Frame();
		Assert.True(panel.watchAdButton.gameObject.activeSelf);
		Assert.False(panel.noAdButton.gameObject.activeSelf);
		Make.Click(panel.watchAdButton);
		Host.Frame(10);
		// A second completion right after the ad's own one pays nothing. After 0.6 s another
		// completion pays again.
		panel.OnRewardAdCompleted();
		Assert.Equal(1, rewards);
		Assert.Equal(new[] { "Free_Coins_ByWatch_Ad_Clicked", "Free_Coins_ByWatch_Ad_Success" }, Events());
		Host.Run(0.6f);
		panel.OnRewardAdCompleted();
		Assert.Equal(2, rewards);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Ads_RewardButtonsFollowReadinessAndHandOnTheReward()
	{
		var plain = Build<RewardWatchAdButton>(b =>
		{
			b.adStateAvailableText = Make.Add<Text>("yes", b.transform);
			b.adStateNoAvailableText = Make.Add<Text>("no", b.transform);
		});
		var item = Build<RewardWatchAdButtonItem>(b =>
		{
			b.adStateImage = Make.Add<Image>("img", b.transform);
			b.availableSprite = Resources.Load<Sprite>("Ad/Watch");
		});
		var fly = Build<WatchAdWitchTwoStates_FlyReward>(b =>
		{
			b.availableObject = Make.Add<RectTransform>("flyYes", b.transform).gameObject;
			b.noAvailableObject = Make.Add<RectTransform>("flyNo", b.transform).gameObject;
		});
		var noWait = Build<WatchADsGetRewardNoWait>(b =>
		{
			b.watchAdButton = Make.Add<Button>("nwWatch", b.transform);
			b.noAdButton = Make.Add<Button>("nwNo", b.transform);
		});
		int got = 0;
		plain.finishWatchAdAction = () => got++;
		item.finishWatchAdAction = () => got++;
		fly.OnReward.AddListener(() => got++);
		noWait.OnReward.AddListener(() => got++);
		// The plain and item buttons start the ad only through this delegate.
		plain.availableActionButton = b => Sdk().WatchRewardAd(b);
		item.availableActionButton = b => Sdk().WatchRewardAd(b);
		int noAd = 0;
		plain.noAvailableAction = () => noAd++;
		fly.onNoAvailable.AddListener(() => noAd++);
		Host.Frame(2);
		Assert.True(plain.adStateNoAvailableText.gameObject.activeSelf);
		Assert.False(plain.adStateAvailableText.gameObject.activeSelf);
		Assert.False(fly.availableObject.activeSelf);
		Assert.True(noWait.noAdButton.gameObject.activeSelf);
		plain.OnClickWatchVideo();
		fly.OnClickWatchVideo();
		item.OnClickWatchVideo();
		// Only plain and fly have a no-ad callback, so the count is 2. The no-ad tip is open as
		// well.
		Assert.Equal(2, noAd);
		Assert.Equal(InfoWindowsCtrl.notAdCheckinternet, Tip());

		FillAds();
		Host.Frame();
		Assert.True(plain.adStateAvailableText.gameObject.activeSelf);
		Assert.Same(item.availableSprite, item.adStateImage.sprite);
		Assert.True(fly.availableObject.activeSelf && !fly.noAvailableObject.activeSelf);
		Assert.True(noWait.watchAdButton.gameObject.activeSelf);
		// Each show uses up the loaded video, so before each click the loop waits for the next
		// one, steps a frame to refresh the button, then gives the ad ten frames.
		foreach (Action click in new Action[] { plain.OnClickWatchVideo, item.OnClickWatchVideo, fly.OnClickWatchVideo, () => Make.Click(noWait.watchAdButton) })
		{
			Assert.True(Host.RunUntil(() => Agent.rewardedVideoAvailable, 1f));
			Host.Frame();
			click();
			Host.Frame(10);
		}
		Assert.Equal(4, got);
		Assert.Equal(4, Agent.shownAds.Count);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Ads_TwoStatesButtonDisabledAtAwakeShowsReadyStateAndLogsSuccessOnReward()
	{
		var go = new GameObject("skip");
		go.SetActive(false);
		var button = go.AddComponent<WatchAdButtonWithTwoStates>();
		// The component is disabled while its fields are set and the object is activated. It is
		// enabled only after ads are filled, and two frames later it is expected to show the ready
		// state.
		button.enabled = false;
		button.availableObject = Make.Add<RectTransform>("yes", go.transform).gameObject;
		button.noAvailableObject = Make.Add<RectTransform>("no", go.transform).gameObject;
		button.isUseAnalytics = true;
		button.analyticsKey = "Skip";
		go.SetActive(true);
		FillAds();
		button.enabled = true;
		Host.Frame(2);
		Assert.True(button.availableObject.activeSelf);
		Assert.False(button.noAvailableObject.activeSelf);
		int rewards = 0;
		button.OnReward.AddListener(() => rewards++);
		button.OnClickWatchVideo();
		Host.Frame(10);
		Assert.Equal(1, rewards);
		// Clicked and success events are both built from the analytics key.
		Assert.Equal(new[] { "Skip_ByWatch_Ad_Clicked", "Skip_ByWatch_Ad_Success" }, Events());
	}

	[Fact]
	public void Ads_InterstitialByTypeNativeOrHouseAd()
	{
		var promot = PromotSystemManagers.Instance();
		Sdk().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
		Sdk().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
		Host.Frame(3);
		// Without fill and without a game list, neither the native nor the house interstitial
		// shows.
		Assert.Empty(Agent.shownAds);
		Assert.Empty(promot.shownAds);

		FillAds();
		Assert.True(Host.RunUntil(() => Agent.interstitialReady, 2f));
		Sdk().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
		// The house interstitial needs a loaded game list, so the list is loaded before that call.
		promot.LoadGameList(Games(2));
		Sdk().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
		Assert.Equal(new[] { "Interstitial" }, Agent.shownAds);
		Assert.Equal(new[] { "Interstitial" }, promot.shownAds);
		Assert.True(Host.RunUntil(() => Agent.interstitialReady, 1f));   // reloaded after closing

		promot.enablePromot = false;
		// With promotion switched off, the house ad is blocked. After
		// CloseAdMobeInterstitialAllTheTime the native one is blocked too, so each list still
		// holds one ad.
		Sdk().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
		Sdk().CloseAdMobeInterstitialAllTheTime();
		Sdk().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
		Assert.Single(Agent.shownAds);
		Assert.Single(promot.shownAds);
		// The interstitial switch-off is stored as 0 under IsInterstitialOpen in PlayerPrefs.
		Assert.Equal(0, PlayerPrefs.GetInt("IsInterstitialOpen", 1));
	}

	[Fact]
	public void Ads_InterstitialFallsBackToTheHouseAdWhenAutoDetecting()
	{
		var promot = PromotSystemManagers.Instance();
		promot.LoadGameList(Games(1));
		// No native interstitial is loaded. With false nothing shows; with true it falls back to
		// the house ad.
		Sdk().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd, false);
		Assert.Empty(promot.shownAds);
		Sdk().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd, true);
		Assert.Equal(new[] { "Interstitial" }, promot.shownAds);
		Assert.Empty(Agent.shownAds);
	}

	[Fact]
	public void Ads_InterstitialStateButtonFollowsItsTypeAndShowsIt()
	{
		var button = Make.Add<InterstitialAdStateButton>();
		// Auto-detect is off, so the button follows only the house-ad state.
		button.autoDetectAdStateAndChangeType = false;
		button.adType = SDKManager.InterstitialAdsType.InterstitialHouseAd;
		var yes = new GameObject("yes");
		var no = new GameObject("no");
		button.availableStateItems.Add(yes);
		button.noAvailableStateItems.Add(no);
		FillAds();
		Assert.True(Host.RunUntil(() => Agent.interstitialReady, 2f));
		Host.Frame();
		Assert.False(yes.activeSelf);   // a native ad is ready, the house ad is not
		Assert.True(no.activeSelf);
		PromotSystemManagers.Instance().LoadGameList(Games(1));
		Host.Frame();
		Assert.True(yes.activeSelf && !no.activeSelf);
		// The fixed type also decides what is shown: the house ad, not the native one.
		button.ShowInterstitialAds();
		Assert.Equal(new[] { "Interstitial" }, PromotSystemManagers.Instance().shownAds);
		Assert.Empty(Agent.shownAds);
	}

	[Fact]
	public void Ads_BannerLoadsShowsLocksUnlocksAndHides()
	{
		Agent.fillAds = true;
		var banner = Make.Add<SDKBannerAdComponent>();
		banner.ShowOption = new BannerShowOptions(IronSourceBannerPosition.BOTTOM, PromotBannerType.Banner);
		// After three frames the banner is loaded and shown at the bottom in the standard banner
		// size.
		Host.Frame(3);
		Assert.True(Agent.bannerShowing);
		Assert.Equal(IronSourceBannerPosition.BOTTOM, Agent.bannerPosition);
		Assert.Same(IronSourceBannerSize.BANNER, Agent.bannerSize);
		// Readiness is checked per option set: the shown options count as ready, default options
		// do not.
		Assert.True(Sdk().IsBannerAdReady(banner.ShowOption));
		Assert.False(Sdk().IsBannerAdReady(new BannerShowOptions()));

		var toggler = new GameObject("shop");
		toggler.SetActive(false);
		var lockBy = toggler.AddComponent<BannerToggler>();
		lockBy.autoLockBanner = lockBy.autoUnLockBanner = true;
		// Activating an auto-locking toggler hides the banner and registers a lock. Deactivating
		// it unlocks, and the banner returns.
		toggler.SetActive(true);
		Assert.False(Agent.bannerShowing);
		Assert.True(IronSourceAdsManagers.HasLockByItems());
		toggler.SetActive(false);
		Assert.True(Agent.bannerShowing);

		// Disabling the banner component hides the banner and clears the wish to show it.
		banner.enabled = false;
		Assert.False(Agent.bannerShowing);
		Assert.False(IronSourceAdsManagers.IsWantShowShowBanner());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Ads_LockWhileHiddenStaysHiddenAndBannerSwitchOffPersists()
	{
		Agent.fillAds = true;
		var owner = new GameObject("popup");
		// The lock is taken before the banner is requested.
		SDKManager.LockBanner(owner);
		Sdk().ShowBannerAd(new BannerShowOptions());
		Host.Frame(3);
		Assert.True(Agent.bannerLoaded);
		Assert.False(Agent.bannerShowing);   // loaded during the lock, still held back
		UnityEngine.Object.DestroyImmediate(owner);
		Assert.False(IronSourceAdsManagers.HasLockByItems());   // a destroyed owner no longer locks

		// Setup after the restart resets the static banner flags, so the switch-off must come from
		// storage that Host.Restart keeps. Loading and showing afterwards leaves the banner
		// closed.
		Sdk().CloseAdMobeBannerAllTheTime();
		Host.Restart();
		Setup();
		Agent.fillAds = true;
		Sdk().LoadBannerAd(new BannerShowOptions());
		Sdk().ShowBannerAd();
		Host.Frame(3);
		Assert.False(Sdk().isAdmobBannerOpen);
		Assert.False(IronSourceAdsManagers.IsWantShowShowBanner());
	}

	[Fact]
	public void Ads_HouseBannerStandsInWhileTheBannerIsLoading()
	{
		// No fill is set, so the agent's banner never loads, and the house banner takes its place
		// at the matching position.
		PromotSystemManagers.Instance().LoadGameList(Games(1));
		Sdk().ShowBannerAd(new BannerShowOptions(IronSourceBannerPosition.BOTTOM, PromotBannerType.Banner));
		Host.Frame(2);
		Assert.True(PromotSystemManagers.IsInShowingBanner());
		Assert.Equal(PromotBannerPosition.Bottom, PromotSystemManagers.preBannerShowOptions.Position);
		// Hiding the banner also takes the house banner down.
		Sdk().HideBannerAd();
		Host.Frame();
		Assert.False(PromotSystemManagers.IsInShowingBanner());
	}

	[Fact]
	public void Ads_SkipLevelButtonsUnlockAndReloadWithTheNextLevel()
	{
		Host.SetScenes("ingame", "Loading");
		Host.LoadScene("ingame");
		Prefab("changer").AddComponent<ChangeScene>();
		// The level reached is read from the Main singleton at the start, and each skip is checked
		// against it.
		var main = Main.Sington();
		int level = main.nowlevel;
		var watch = Make.Add<RewardWatchAdButton>();
		Make.Add<WatchADsToSkipLevel>().watchADToSkipLevel = watch;
		FillAds();
		Host.Frame();
		watch.OnClickWatchVideo();
		Host.Frame(10);
		// The skip advances the level by one, unlocks it and routes through the Loading scene with
		// ingame as the target.
		Assert.Equal(level + 1, main.nowlevel);
		Assert.True(main.GetNowLevelData(level + 1).isunlock);
		Assert.Equal("ingame", Loading.loadName);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Loading", 2f));

		var control = Make.Add<WatchAdToSkipLevelControl>();
		var skip = Make.Add<WatchAdButtonWithTwoStates>("skip", control.transform);
		// The array is empty, yet the child two-states button is expected to be found and wired by
		// the control.
		control.skipButtons = new WatchAdButtonWithTwoStates[0];
		Host.Frame(2);
		Assert.True(Host.RunUntil(() => Agent.rewardedVideoAvailable, 1f));
		Host.Frame();
		skip.OnClickWatchVideo();
		Host.Frame(10);
		Assert.Equal(level + 2, main.nowlevel);
		Assert.True(main.GetNowLevelData(level + 2).isunlock);
		// After paying a skip, the control disables itself.
		Assert.False(control.enabled);
		Assert.Empty(Host.exceptions);
	}

	// ---------------------------------------------------------------- Analytics

	[Fact]
	public void Analytics_EventNamesAreBuiltFromTheirPartsAndLogged()
	{
		// Event names join their parts with underscores. An empty item id drops its part, as in
		// the expected "Unlock_Car_ByWatch_Ad_Success".
		AnalyticsEvent.LogUnlockItemClickEvent(AnalyticsEvent._vehicle, "3", AnalyticsEvent._byCoins);
		AnalyticsEvent.LogUnlockItemSuccessEvent("Car", "", AnalyticsEvent._byWatchAd);
		AnalyticsEvent.LogItemShowMenuEvent("add oil");
		AnalyticsEvent.LogUnlockGameModeShowMenu("3", AnalyticsEvent._byDollar);
		AnalyticsEvent.LogUnlockGameModeClick("3", AnalyticsEvent._byDollar);
		Assert.Equal(new[] { "Unlock_Vehicle_3_ByCoins_Clicked", "Unlock_Car_ByWatch_Ad_Success", "add_oil_Show_Menu",
			"Unlock_GameMode3_ByDollar_Show_Menu", "Unlock_GameMode_3_ByDollar_Clicked" }, Events());
	}

	[Fact]
	public void Analytics_NamesStartWithALetterAndEmptyOrSwitchedOffEventsAreDropped()
	{
		// A name is trimmed, spaces become underscores, and a leading digit gets an "Event_"
		// prefix. A name of only spaces is dropped and logs "Error Empty Event Name".
		AnalyticsEvent.LogEventName(" 3 Coins ");
		AnalyticsEvent.LogEventName("   ");
		// A hit event keeps its parameter name and logs the int 4 as the long 4L.
		AnalyticsEvent.LogEventHit("Level End", "level", 4);
		var quiet = Make.Add<AnalyticsEvent>();
		// A component with sending switched off logs nothing. A null component passed to
		// CheckLogEvent also keeps its action from running.
		quiet.sendAnalyticsEvnet = false;
		quiet.LogAnalyticsEvent("Off");
		AnalyticsEvent.CheckLogEvent((AnalyticsEvent)null, () => AnalyticsEvent.LogEventName("Null"));
		Assert.Equal(new[] { ("Event_3_Coins", (string)null, (object)null), ("Level_End", "level", (object)4L) }, FirebaseAnalytics.events);
		Assert.Contains(Host.log, l => l.Contains("Error Empty Event Name"));
	}

	[Fact]
	public void Analytics_FirebaseSingtonStartsAnalyticsOnce()
	{
		var first = FirebaseSington.Sington();
		Assert.Same(first, FirebaseSington.Sington());
		// Collection is switched off before initialization finishes. Once initialized, the
		// singleton is expected to have switched it back on.
		FirebaseAnalytics.SetAnalyticsCollectionEnabled(false);
		Host.Frame(2);
		// SpinWait waits in real time for up to 2 s, since initialization is awaited outside the
		// frame loop.
		Assert.True(SpinWait.SpinUntil(() => FirebaseSington.hasInitialize, 2000));
		Assert.True(FirebaseAnalytics.collectionEnabled);
		Assert.Equal("Google", FirebaseAnalytics.userProperties[FirebaseAnalytics.UserPropertySignUpMethod]);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<FirebaseSington>());
	}

	// ---------------------------------------------------------------- Rating, promotion, exit

	static RatemeLevelHandler Rateme(int interval, int limit, bool twoSteps)
	{
		// The prefab carries the settings, and GetInstance is expected to build the handler from
		// it.
		var r = Prefab("RatemeLevelHandler").AddComponent<RatemeLevelHandler>();
		r.showRatemeLevelInterval = interval;
		r.showRatemeCountLimit = limit;
		r.hasTwoLevel = twoSteps;
		return RatemeLevelHandler.GetInstance();
	}

	[Fact]
	public void Rateme_AsksAfterTheIntervalOfNewLevelsAtMostTheLimit()
	{
		Host.SetScenes("ingame");
		var rateme = Rateme(2, 1, true);
		int closed = 0;
		// Completions that bring no prompt call their callback at once, which is why closed is 2
		// before any click.
		rateme.CompleteLevel("1", () => closed++);
		Assert.False(MessageBox.Instance().isShowing);
		rateme.CompleteLevel("1", () => closed++);   // a replay does not count
		Assert.False(MessageBox.Instance().isShowing);
		Host.LoadScene("ingame");   // the next level is played in a freshly loaded scene
		Host.Frame();
		rateme.CompleteLevel("2", () => closed++);
		Assert.True(MessageBox.Instance().isShowing);
		Assert.Equal(2, closed);
		// The callback of the completion that prompted runs only when the box is clicked.
		MessageBox.Instance().Click(1);
		Assert.Equal(3, closed);
		rateme.CompleteLevel("3", null);
		rateme.CompleteLevel("4", null);
		Assert.False(MessageBox.Instance().isShowing);   // the limit of one prompt a play is reached
		// Four distinct levels have been counted; the replayed level 1 counts once.
		Assert.Equal(4, RatemeLevelHandler.PlayedLevelCount());

		Host.Restart();
		Setup();
		rateme = Rateme(2, 1, true);
		rateme.CompleteLevel("5", null);
		rateme.CompleteLevel("6", null);
		Assert.True(MessageBox.Instance().isShowing);   // a new play counts anew
	}

	[Fact]
	public void Rateme_RatingOpensTheStoreAndNeverAsksAgain()
	{
		// With interval 1, limit 5 and one step, the first new level prompts at once.
		var rateme = Rateme(1, 5, false);
		rateme.CompleteLevel("1", null);
		Assert.Equal("Would you like to rate us?", MessageBox.Instance().message);
		// Button 0 opens the store page built from the application identifier and disables the
		// prompt for good.
		MessageBox.Instance().Click(0);
		Assert.Equal(new[] { "market://details?id=" + Application.identifier }, Host.openedURLs);
		Assert.True(Sdk().IsRatemeDisabled());
		rateme.CompleteLevel("2", null);
		rateme.CompleteLevel("3", null);
		Assert.False(MessageBox.Instance().isShowing);
	}

	[Fact]
	public void Rateme_StorePublisherAndSocialButtonsOpenTheirPages()
	{
		// The expected URL list follows the order of these pointer-ups and clicks.
		PointerUp(Make.Add<RatemeButton>());
		PointerUp(Make.Add<FaceBookButton>());
		PointerUp(Make.Add<TwitterButton>());
		PointerUp(Make.Add<MoreGameButton>());   // no game list: the publisher page
		var app = Make.Add<OpenApp>();
		app.gameObject.AddComponent<Button>();
		// OpenApp turns this Play Store web link into the market link in the expected list.
		app.url = "https://play.google.com/store/apps/details?id=other";
		Host.Frame();
		Make.Click(app.GetComponent<Button>());
		// With a promotion flag set, RateShowScrpit opens the flag's game URL and OpenMoreGames
		// opens its account URL.
		PromotSystemManagers.Instance().promotFlag = new PromotFlag { game_url = "https://promo/game", account_url = "https://promo/pub" };
		PointerUp(Make.Add<RateShowScrpit>());
		Sdk().OpenMoreGames(true, MoreGameDialogType.NormalMoreGameList);
		Assert.Equal(new[] { "market://details?id=" + Application.identifier, "https://facebook.com/pub", "https://twitter.com/pub",
			"https://play.google.com/store/apps/dev?id=Pub", "market://details?id=other", "https://promo/game", "https://promo/pub" }, Host.openedURLs);
		// The Facebook button also logs an analytics event.
		Assert.Contains("OpenFacebookWebsite", Events());
	}

	[Fact]
	public void Promot_MoreGamesButtonShowsTheListWhenLoaded()
	{
		var button = Make.Add<MoreGameButton>();
		button.promotStateObject = new GameObject("promot");
		button.unPromotStateObject = new GameObject("plain");
		button.dialogType = MoreGameDialogType.NormalMoreGameList;
		Host.Frame(2);
		// Before a game list is loaded, the promoted state stays hidden.
		Assert.False(button.promotStateObject.activeSelf);
		PromotSystemManagers.Instance().LoadGameList(Games(3));
		Host.Frame();
		Assert.True(button.promotStateObject.activeSelf && !button.unPromotStateObject.activeSelf);
		// The Normal type shows the promoted more-games view. The Splash type shows the
		// PromotMoreGamesList. Neither opens a URL.
		PointerUp(button);
		Assert.True(PromotSystemManagers.Instance().InShowingPromotMoregames);

		button.dialogType = MoreGameDialogType.SplashMoreGameList;
		PointerUp(button);
		Host.Frame(2);
		Assert.True(PromotMoreGamesList.Instance().InShowingPromotMoregameList);
		Assert.Empty(Host.openedURLs);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Promot_MoreGamesListReportsFailureAfterTheTimeoutEvenWithTimeFrozen()
	{
		var list = PromotMoreGamesList.Instance();
		int ok = 0, failed = 0;
		Host.Run(1f);
		// The time scale is set to 0 before the timeout starts, yet the failure still comes
		// between 1.5 s and 2.5 s. The timeout therefore runs on unscaled time.
		Time.timeScale = 0;
		list.InitWithCheckTimeout(2f);
		list.ShowAndCheckAfterTimeout(() => ok++, () => failed++);
		Host.Run(1.5f);
		Assert.Equal(0, failed);
		Assert.True(list.gameObject.activeSelf);
		Host.Run(1f);
		Assert.Equal(1, failed);
		// The timed-out list reports failure once and hides itself.
		Assert.False(list.gameObject.activeSelf);

		list.InitWithCheckTimeout(2f);
		list.ShowAndCheckAfterTimeout(() => ok++, () => failed++);
		Host.Run(0.5f);
		// The list loads at 0.5 s, inside the 2 s timeout, so it shows. Closing it reports
		// success, which gives one success and one failure in total.
		PromotSystemManagers.Instance().LoadGameList(Games(1));
		Host.Frame(2);
		Assert.True(list.InShowingPromotMoregameList);
		list.CloseGameList();
		Assert.Equal((1, 1), (ok, failed));
		Host.Run(1f);
		Assert.True(list == null);   // destroyed after showing, a later call loads it anew
	}

	[Fact]
	public void Promot_HouseAdPanelShowsAndClosesOrFallsBackToMoreGames()
	{
		var panel = Make.Add<InterstitalHouseAdPanel>();
		panel.itemRoot = Make.Add<RectTransform>("root", panel.transform).gameObject;
		panel.newGamePanelImage = Make.Add<Image>("img", panel.itemRoot.transform);
		var notReady = new GameObject("notReady");
		notReady.SetActive(false);
		panel.newGameNoReadyItems.Add(notReady);
		Host.Frame(2);
		// The panel starts hidden.
		Assert.False(panel.itemRoot.activeSelf);
		int closed = 0;
		// Show opens the root and the not-ready items. It logs one event whose name concatenates
		// the panel name, the ready flag and the empty game link.
		InterstitalHouseAdPanel.Show("Pause", () => closed++, false);
		Assert.True(panel.itemRoot.activeSelf && notReady.activeSelf);
		Assert.Equal("HouseAdNewsPanel_Pauseready:FalseGameLink:_Clicked", Events().Single());
		panel.OnClickNewGame();
		Assert.Empty(Host.openedURLs);   // no link, nothing opens
		panel.CloseNewGamesPanel();
		Assert.False(panel.itemRoot.activeSelf);
		// Closing hides the root and runs the close callback once.
		Assert.Equal(1, closed);

		var button = Make.Add<InterstitalHouseAdPanelButton>();
		// With no game list the button leaves the panel hidden and opens the publisher page
		// instead.
		PointerUp(button);
		Assert.False(panel.itemRoot.activeSelf);
		Assert.Equal(new[] { "https://play.google.com/store/apps/dev?id=Pub" }, Host.openedURLs);
	}

	[Fact]
	public void Exit_BackOpensOneExitDialogThatQuitsOrStays()
	{
		Host.SetScenes("Garage", "Loading");
		Host.LoadScene("Garage");
		var prefab = Prefab("ExitGame").AddComponent<ExitGame>();
		var check = Make.Add<CheckExitGame>();
		check.exitGamePrefab = prefab.gameObject;
		// The Escape press and release open one ExitGame instance from the prefab.
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Host.ReleaseKey(KeyCode.Escape);
		Host.Frame();
		var dialog = UnityEngine.Object.FindObjectOfType<ExitGame>();
		Assert.NotNull(dialog);
		// A second Escape while the dialog is open adds no other instance.
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Host.ReleaseKey(KeyCode.Escape);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<ExitGame>());
		// No destroys the dialog after the frame. The next Escape opens a new one, and its Yes
		// quits.
		dialog.No();
		Host.Frame();
		Assert.Null(UnityEngine.Object.FindObjectOfType<ExitGame>());
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		UnityEngine.Object.FindObjectOfType<ExitGame>().Yes();
		Assert.True(Host.quit);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Small_PartsDoTheirPart()
	{
		Agent.fillAds = true;
		// The interstitial must be ready before showad starts, and showad then shows it once.
		Assert.True(Host.RunUntil(() => Sdk() != null && Agent.interstitialReady, 2f));
		Make.Add<showad>();
		var version = Make.Add<Text>("PluginVersionText");
		// The version script writes into the Text named PluginVersionText.
		Make.Add<GetPluginVersionScript>();
		var news = Build<NewGames>(n => n.NewsButton = n.gameObject.AddComponent<Button>());
		var effect = Make.Add<WatchAdGetRewardButtonEffect>();
		effect.IsAnimate = false;
		var anim = Make.Add<MoreGameAnimation>();
		Make.Add<MoreGameButton>("button", anim.transform).dialogType = MoreGameDialogType.NormalMoreGameList;
		anim.hasObject = new GameObject("has");
		anim.noObject = new GameObject("no");
		anim.yoAnimation = Make.Add<UiAnimation>("anim");
		anim.timeDuration = 1;
		Host.Frame(2);
		Assert.Equal(new[] { "Interstitial" }, Agent.shownAds);
		Assert.Equal("stand-in", version.text);
		// With no game list loaded, the animation shows its "no" object and does not play.
		Make.Click(news.NewsButton);
		Assert.True(anim.noObject.activeSelf && !anim.hasObject.activeSelf);
		Assert.False(anim.yoAnimation.isPlaying);
		// Once a list is loaded, the "has" object is shown and the animation plays.
		PromotSystemManagers.Instance().LoadGameList(Games(1));
		Host.Frame();
		Assert.True(anim.hasObject.activeSelf && anim.yoAnimation.isPlaying);
		// A press grows the button to scale 1.1 over the next second. The release brings it back
		// to 1.
		ExecuteEvents.Execute(effect.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
		Host.Run(1f);
		Assert.Equal(1.1f, effect.transform.localScale.x, 3);
		PointerUp(effect);
		Host.Run(1f);
		Assert.Equal(1f, effect.transform.localScale.x, 3);
		Assert.Empty(Host.exceptions);
	}
}
