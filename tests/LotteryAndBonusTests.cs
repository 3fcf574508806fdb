/*
 * Exercises lottery wheels, the daily bonus, gift panels, the top bar and the screenshot gallery
 * by building each scene's objects in code and driving time through Host.Frame, Host.Run and
 * Host.RunUntil. UI makes RectTransform objects, and Build adds a component to an inactive object,
 * runs a setter and then activates it, so the component wakes with its inspector fields already
 * filled. Panel registers prefabs in the shared static db, which Widgets then hands to a
 * WidgetManager, so db must be replaced and filled before Widgets is called. Shared static state
 * is reset in the constructor, and most tests end by requiring Host.exceptions to be empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameDataEditor;
using milaTor.Widget;
using MobileScreenshot;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

/// Lottery wheels, daily bonus, gifts, the top bar and screenshots.
public class LotteryAndBonusTests
{
	/// <summary>
	/// xUnit constructs the class once per test, so this constructor runs before every test and
	/// resets the statics that tests change.
	/// </summary>
	public LotteryAndBonusTests()
	{
		Make.Fresh();
		// The lottery tests treat -1 as the state with no got-reward index; the spin test later
		// checks it against a paid prize's repeatbility.
		DailyLotteryReward.HasGotRewardIndex = -1;
		TimeManager.scale = 1f;
		// Rewarded video starts unavailable; tests that need an ad call Ads, which turns it back
		// on.
		IronSource.Agent.rewardedVideoAvailable = false;
		// Handlers of earlier runs' top bars.
		typeof(DailyBonusControl).GetField("OnGetReward", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>
	/// The object is created with a RectTransform so Image, Text and Button sit on a rect;
	/// SetParent(parent, false) keeps the local values instead of the world position.
	/// </summary>
	static GameObject UI(string name, Transform parent = null)
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>
	/// The component is added to a fresh UI object and returned, so callers reach the object
	/// through its gameObject.
	/// </summary>
	static T UI<T>(string name, Transform parent = null) where T : Component { return UI(name, parent).AddComponent<T>(); }

	/// An object of the scene: its fields are set before it wakes.
	static T Build<T>(Action<T> set, Transform parent = null) where T : Component
	{
		// The object is named after the component type and deactivated before AddComponent, which
		// holds back Awake and OnEnable until set has run; SetActive(true) then wakes it. For
		// example, Daily's dayList must exist before DailyBonusControl wakes.
		var go = UI(typeof(T).Name, parent);
		go.SetActive(false);
		var c = go.AddComponent<T>();
		set(c);
		go.SetActive(true);
		return c;
	}

	// ---------------------------------------------------------------- Lottery

	static List<LotteryBaseElement.ViewData> Prizes(params string[] keys)
	{
		// The returned value is discarded; the call comes before any read of GDEDataManager, as in
		// the other tests that use game data.
		Main.Sington();
		var list = new List<LotteryBaseElement.ViewData>();
		foreach (var key in keys)
		{
			// The TryGetCustom result is not checked; the record goes to CheckAndGetTargetData,
			// which receives the list by ref and decides what to append, so keys and tiles may not
			// line up one to one.
			GDEDataManager.DataDictionary.TryGetCustom(key, out GDELotteryData record);
			LotteryBaseElement.ViewData.CheckAndGetTargetData(ref list, record);
		}
		return list;
	}

	/// <summary>
	/// The root Image is the tile's background, a child holds the ImageSpriteSizeSetter for the
	/// icon, and a child Text shows the name.
	/// </summary>
	static T Tile<T>(Transform parent) where T : LotteryBaseElement
	{
		var tile = UI<Image>("tile", parent).gameObject.AddComponent<T>();
		tile.itemBg = tile.GetComponent<Image>();
		var icon = UI<Image>("icon", tile.transform);
		tile.iconImage = icon.gameObject.AddComponent<ImageSpriteSizeSetter>();
		tile.nameText = UI<Text>("name", tile.transform);
		return tile;
	}

	/// <summary>
	/// The returned list grows in firing order, so "start" comes first, then a "tick" for each knot
	/// item, then "reward " plus the prize key.
	/// </summary>
	static List<string> Record(LotteryBaseControl c)
	{
		var seen = new List<string>();
		c.callbackEvents.startEvent.AddListener(() => seen.Add("start"));
		c.callbackEvents.knotItemEvent.AddListener(e => seen.Add("tick"));
		c.callbackEvents.rewardItemEvent.AddListener(e => seen.Add("reward " + e.data.key));
		return seen;
	}

	/// A reel wheel with its tile prefab under root.
	static LotteryAxisMoveControl Wheel(Transform root)
	{
		// One transform serves as both axisMoveRoot and itemsParent, and the tile prefab itself is
		// a child of it; the pivots and limits are siblings under root.
		var reel = UI("reel", root).transform;
		return Build<LotteryAxisMoveControl>(a =>
		{
			a.axisMoveRoot = a.itemsParent = reel;
			a.centerPivot = UI("center", root).transform;
			a.tempPivot = UI("pivot", root).transform;
			a.minLimit = UI("min", root).transform;
			a.maxLimit = UI("max", root).transform;
			a.itemPrefab = Tile<LotteryAxisMoveElement>(reel);
		}, root);
	}

	static LotteryAxisMoveControl Reel(List<LotteryBaseElement.ViewData> prizes)
	{
		// The wheel gets one frame to wake and start before SetDatas fills it with prizes.
		var c = Wheel(UI("wheel").transform);
		Host.Frame();
		c.SetDatas(prizes);
		return c;
	}

	[Fact]
	public void Lottery_ReelDrawsByProbabilityAndStopsOnTheDrawnPrize()
	{
		var c = Reel(Prizes("Lottery1", "Lottery2", "Lottery3", "Lottery14", "Lottery18"));
		var seen = Record(c);
		// Probabilities 14, 13, 12, 1, 0.5 out of 40.5.
		Assert.Equal(new Vector3(0, 14 / 40.5f, 14 / 40.5f), c.actionRateList[0]);
		// Each entry of actionRateList is a Vector3 per prize: the first is (0, 14/40.5, 14/40.5),
		// about (0, 0.346, 0.346), and y adds up along the list, so the fifth entry's y is
		// (14+13+12+1+0.5)/40.5 = 1 to five decimals.
		Assert.Equal(1f, c.actionRateList[4].y, 5);
		// A fixed seed makes the draw in StartAction repeat, so targetElementIndex is the same on
		// every run.
		UnityEngine.Random.InitState(7);
		c.StartAction();
		// The target is read straight after StartAction because it is chosen when the spin starts,
		// before the reel moves.
		int drawn = c.targetElementIndex;
		Assert.True(c.inAction);
		// The spin duration plus the reward delay plus 0.2 s of margin covers the motion and the
		// delayed reward callback.
		Host.Run(c.duration + c.delayInvokeRewardTime + 0.2f);
		Assert.False(c.inAction);
		Assert.Equal(c.items[drawn], c.GetCurrentPointElement());
		Assert.Equal("start", seen[0]);
		Assert.Contains("tick", seen);
		// The last event must be the reward for the drawn prize, so no tick fires after the
		// reward.
		Assert.Equal("reward " + c.viewDatas[drawn].key, seen.Last());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Lottery_ReelFasterThanOneRoundAFrameStillStopsOnThePrize()
	{
		var c = Reel(Prizes("Lottery1", "Lottery2", "Lottery3", "Lottery4", "Lottery5"));
		// A 0.01 s duration moves the reel far more than one round within a single frame;
		// StartAction(3) sets the target to index 3 instead of drawing one.
		c.duration = 0.01f;
		c.StartAction(3);
		Host.Run(c.delayInvokeRewardTime + 0.2f);
		Assert.Equal(c.items[3], c.GetCurrentPointElement());
		// Every tile's x must stay within ±1000, so the fast spin cannot push tiles off the reel.
		Assert.All(c.items, i => Assert.InRange(i.transform.position.x, -1000f, 1000f));
	}

	static LotteryFrameMoveControl FrameWheel(List<LotteryBaseElement.ViewData> prizes, int start)
	{
		var root = UI("frameWheel");
		var anchors = UI("anchors", root.transform).transform;
		// One anchor per prize, spaced 100 units apart on x, marks the frame's stops in order:
		// anchor i at x = i * 100.
		for (int i = 0; i < prizes.Count; i++) UI("a" + i, anchors).transform.localPosition = new Vector3(i * 100, 0, 0);
		var c = Build<LotteryFrameMoveControl>(f =>
		{
			f.itemsParent = UI("tiles", root.transform).transform;
			f.itemPrefab = Tile<LotteryFrameMoveElement>(f.itemsParent);
			f.itemPositionParents.Add(anchors);
			// GetItemPositions runs after the anchors are added and before the control wakes, so
			// the positions are ready in time.
			f.GetItemPositions();
			f.frameCanvasGroup = UI<CanvasGroup>("frame", root.transform);
			// Placing the frame at start * 100 puts it on tile start: with start 1 it sits at x =
			// 100, on the second tile.
			f.frameCanvasGroup.transform.localPosition = new Vector3(start * 100, 0, 0);
		}, root.transform);
		c.SetDatas(prizes);
		// Unlike Reel, the frame here comes after SetDatas.
		Host.Frame();
		return c;
	}

	[Fact]
	public void Lottery_FrameStepsRoundTheTilesAndStopsOnTheDrawnPrize()
	{
		var c = FrameWheel(Prizes("Lottery1", "Lottery2", "Lottery3", "Lottery4"), 1);
		var seen = Record(c);
		UnityEngine.Random.InitState(3);
		c.StartAction();
		int drawn = c.targetElementIndex;
		// RunUntil returns true once the last recorded event is a reward, or false if 20 s pass
		// first.
		Assert.True(Host.RunUntil(() => seen.Last().StartsWith("reward"), 20));
		Host.Run(1);
		// With four tiles, a start at tile 1 and, say, drawn = 2, the tick count checked below is
		// 2 + 2 * 4 - 1 = 9.
		Assert.Equal(c.items[drawn], c.GetCurrentPointElement());
		// Two whole rounds from tile 1, one tick a step.
		Assert.Equal(drawn + 2 * 4 - 1, seen.Count(e => e == "tick"));
		// Only one reward may fire; the extra second of running must not add another.
		Assert.Single(seen, e => e.StartsWith("reward"));
		Assert.Equal("reward " + c.viewDatas[drawn].key, seen.Last());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Lottery_SoldOutPrizeTurnsIntoItsBackupOrLeavesTheDrawAndAGotRewardRepeats()
	{
		Main.Sington();
		GDEDataManager.DataDictionary.TryGetCustom("carUnlock7", out GDEUnLockItemData car);
		// Once carUnlock7 is sold, the fourth tile (Lottery18, index 3) is expected to carry
		// LotteryRewardCoin1, titled "50 Coins", and to stay drawable.
		Main.SellUnlockItems(car);
		var c = Reel(Prizes("Lottery1", "Lottery2", "Lottery3", "Lottery18"));
		Assert.Equal("LotteryRewardCoin1", c.items[3].data.unLockItem.Key);
		Assert.Equal("50 Coins", c.items[3].nameText.text);
		Assert.True(c.items[3].isAvailable);

		// The backup itself sold out: the prize whose backup is its own item is out of the draw.
		GDEDataManager.DataDictionary.TryGetCustom("LotteryRewardCoin1", out GDEUnLockItemData coin);
		// With the backup coin item at zero stock, of the three prizes only Lottery1 at index 0 is
		// expected to drop out.
		coin.goodCount = 0;
		c.SetDatas(Prizes("Lottery1", "Lottery2", "Lottery3"));
		Assert.False(c.items[0].isAvailable);
		Assert.True(c.items[1].isAvailable);
		// In 300 draws index 0 never appears, so an unavailable prize gets no share of the
		// probability list.
		Assert.DoesNotContain(0, Enumerable.Range(0, 300).Select(_ => c.GetRandomActionListIndex()));

		DailyLotteryReward.HasGotRewardIndex = 3;
		// FreshProbabilityList rebuilds the rates from HasGotRewardIndex; with 3 set here, all 50
		// draws return index 2.
		c.FreshProbabilityList();
		Assert.All(Enumerable.Range(0, 50), _ => Assert.Equal(2, c.GetRandomActionListIndex()));
	}

	// ---------------------------------------------------------------- Daily bonus and gifts

	static void Ads()
	{
		// Ad fill is off while rewarded video counts as available, so a watch-ad button can pay
		// out.
		IronSource.Agent.fillAds = false;
		IronSource.Agent.rewardedVideoAvailable = true;
		var ads = new GameObject("ads");
		// The ads object is inactive while its events prefab is attached, so the manager wakes
		// with that field already set.
		ads.SetActive(false);
		ads.AddComponent<IronSourceAdsManagers>().ironSourceEventsPrefab = Make.Add<IronSourceEvents>();
		// The events prefab is also registered as the "events" resource, under the same object
		// that the manager holds.
		Host.RegisterResource("events", ads.GetComponent<IronSourceAdsManagers>().ironSourceEventsPrefab.gameObject);
		ads.SetActive(true);
		Make.Add<SDKManager>();
	}

	/// <summary>
	/// Seven CoinItem days are built, each inactive until filled; the normal reward animation lasts
	/// 0.5 s, which is why claims are followed by Run(0.6f). With adButton false,
	/// watchAdToGetMoreReward stays null.
	/// </summary>
	static DailyBonusControl Daily(bool adButton)
	{
		return Build<DailyBonusControl>(d =>
		{
			d.dayList = new List<OneDayItem>();
			for (int i = 0; i < 7; i++)
				d.dayList.Add(Build<CoinItem>(ci =>
				{
					ci.nomalReward = UI<Text>("normal", ci.transform);
					ci.nomalReward.gameObject.AddComponent<GetRewardAnim>().animTime = 0.5f;
					ci.ADReward = UI<Text>("ad", ci.transform);
					ci.ADReward.gameObject.AddComponent<GetRewardAnim>();
					ci.nomalRewardShow = UI("normalShow", ci.transform);
					ci.ADRewardShow = UI("adShow", ci.transform);
					ci.hasGotRewardShow = UI("got", ci.transform);
					ci.dayText = UI<Text>("day", ci.transform);
				}, d.transform));
			d.getRewardButton = UI<Button>("get", d.transform);
			d.tomorrowText = UI("tomorrow", d.transform);
			if (adButton) d.watchAdToGetMoreReward = UI<RewardWatchAdButtonItem>("watch", d.transform);
		});
	}

	[Fact]
	public void Daily_ClaimsTodaysRewardOnceAndTheAdRewardOnceAfterAWatchedAd()
	{
		Ads();
		var c = Daily(true);
		int normal = 0, ad = 0, raised = 0;
		c.dayList[0].todayReward.AddListener(() => normal++);
		c.dayList[0].watchADsReward.AddListener(() => ad++);
		// OnGetReward is static; the constructor clears it, so handlers from earlier tests do not
		// raise this count.
		DailyBonusControl.OnGetReward += () => raised++;
		Host.Frame(2);
		// Before any claim, the PlayerPrefs value under c.DayNumber is 0, the first day.
		Assert.Equal(0, PlayerPrefs.GetInt(c.DayNumber));
		Assert.Equal("今天", ((CoinItem)c.dayList[0]).dayText.text);
		Make.Click(c.getRewardButton);
		// The second click must not pay again: normal stays 1 and the button is hidden.
		Make.Click(c.getRewardButton);
		Host.Run(0.6f);
		Assert.Equal(1, normal);
		Assert.False(c.getRewardButton.gameObject.activeSelf);
		Assert.True(c.watchAdToGetMoreReward.gameObject.activeSelf);
		// Calling OnClickGetRewards directly, past the hidden button, still pays nothing more.
		c.OnClickGetRewards();
		Host.Run(0.6f);
		Assert.Equal(1, normal);

		c.watchAdToGetMoreReward.OnClickWatchVideo();
		// After the watched ad, raised is 2: one for the normal claim and one for the ad claim.
		Host.Run(2.5f);
		Assert.Equal(1, ad);
		Assert.Equal(2, raised);
		Assert.False(c.watchAdToGetMoreReward.gameObject.activeSelf);
		Assert.Equal(Vector3.one, c.tomorrowText.transform.localScale);
		Assert.True(DailyBonusControl.HasGotAdsReward());

		// The same day in a new run: both are claimed.
		Host.Restart();
		// The PlayerPrefs from the first run are what mark both rewards as claimed here, so
		// another call leaves normal at 1 and shows the got marker.
		c = Daily(false);
		c.dayList[0].todayReward.AddListener(() => normal++);
		Host.Frame(2);
		c.OnClickGetRewards();
		Host.Run(0.6f);
		Assert.Equal(1, normal);
		Assert.False(c.getRewardButton.gameObject.activeSelf);
		Assert.True(((CoinItem)c.dayList[0]).hasGotRewardShow.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Cases: a claim yesterday on day 2 moves on to day 3; a claim today stays on day 2; a gap of
	/// two days restarts at 0; after the seventh day (6), restart goes to 0 while continueLastDay
	/// stays on 6.
	/// </summary>
	[Theory]
	[InlineData(1, 2, DailyBonusControl.loopType.restart, 3)]
	[InlineData(0, 2, DailyBonusControl.loopType.restart, 2)]
	[InlineData(2, 2, DailyBonusControl.loopType.restart, 0)]
	[InlineData(1, 6, DailyBonusControl.loopType.restart, 0)]
	[InlineData(1, 6, DailyBonusControl.loopType.continueLastDay, 6)]
	public void Daily_NextDayItemOnlyAfterYesterdaysClaim(int daysAgo, int lastDay, DailyBonusControl.loopType loop, int day)
	{
		// NowDay is stored as a day of the year, so subtracting daysAgo must stay at 1 or above;
		// otherwise it would point into the year before.
		if (DateTime.Now.DayOfYear <= daysAgo) return; // the year's first days wrap
		PlayerPrefs.SetInt("NowDay", DateTime.Now.DayOfYear - daysAgo);
		PlayerPrefs.SetInt("DayNumber", lastDay);
		// Every case starts with the last stored day claimed; only the day offset, the stored day
		// number and the loop type vary.
		PlayerPrefs.SetInt("HasGotReward", 1);
		var c = Daily(false);
		c.dayLoop = loop;
		Host.Frame(2);
		Assert.Equal(day, PlayerPrefs.GetInt("DayNumber"));
		// Today's normal reward counts as already claimed only when the stored day is today.
		Assert.Equal(daysAgo == 0, c.HasGot_NomalReward());
		Assert.Equal(daysAgo == 0, ((CoinItem)c.dayList[day]).hasGotRewardShow.activeSelf);
		Assert.Equal("今天", ((CoinItem)c.dayList[day]).dayText.text);
	}

	/// <summary>
	/// db is shared by Panel and Widgets; every test that uses them first assigns a new
	/// WidgetDatabase.
	/// </summary>
	static WidgetDatabase db;

	/// <summary>
	/// The panel is built inactive, given the listed types and a Widget if none is among them,
	/// filled by build, then registered under "UI/&lt;id&gt;" with a database entry holding the
	/// same path, so the resource key and the path match.
	/// </summary>
	static GameObject Panel(WidgetName id, Action<GameObject> build = null, params Type[] types)
	{
		var go = UI(id.ToString());
		go.SetActive(false);
		foreach (var t in types) go.AddComponent(t);
		if (go.GetComponent<Widget>() == null) go.AddComponent<Widget>();
		build?.Invoke(go);
		Host.RegisterResource("UI/" + id, go);
		db.Add(new WidgetData { Id = id, perfabPath = "UI/" + id });
		return go;
	}

	/// <summary>
	/// Call this after the Panel calls, since the manager takes whatever db holds at that point.
	/// </summary>
	static WidgetManager Widgets()
	{
		var m = Make.Add<WidgetManager>("Widgets");
		m.database = db;
		return m;
	}

	[Fact]
	public void Gift_GarageShowsItOnceAndItGivesRandomCoinsThenTellsAndCloses()
	{
		Ads();
		db = ScriptableObject.CreateInstance<WidgetDatabase>();
		Panel(WidgetName.GiftPanel, go =>
		{
			var g = go.GetComponent<GiftPanel>();
			// Rewards range from 100 to 200, yet the check below accepts only 100 to 199, so the
			// upper bound is never paid.
			g.minReward = 100; g.maxReward = 200; g.animationTime = 1;
			g.animation = UI<UiAnimation>("anim", go.transform);
			g.getText = UI<Text>("get", go.transform);
		}, typeof(GiftPanel));
		Panel(WidgetName.OutletsTipPanel, go =>
		{
			var tip = go.GetComponent<ItemsTipW>();
			tip.icons = new[] { UI<Image>("icon", go.transform) };
			tip.infoText = UI<Text>("info", go.transform);
		}, typeof(ItemsTipW));
		var widgets = Widgets();
		// The main camera is tagged so the garage can find it; it is switched off while the gift
		// shows and must come back at the end.
		var camera = new GameObject("camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		var garageObject = new GameObject("Garage");
		garageObject.SetActive(false);
		var garage = Garage.garage = garageObject.AddComponent<Garage>();
		garage.giftRoot = UI("gift");
		garage.giftRoot.SetActive(false);
		garage.UiRoot = Make.Add<ToggleItem>();
		// FirstEnter and the FirstenterGame pref are the conditions under which the garage shows
		// the gift; after it shows, FirstEnter is false, so the gift shows only once.
		GiftPanel.FirstEnter = true;
		PlayerPrefs.SetInt("FirstenterGame", 1);
		var user = Main.Sington().GetUserData();
		int money = user.money;

		garage.ShowClaimDialog();
		Assert.False(camera.activeSelf);
		Assert.False(GiftPanel.FirstEnter);
		var gift = widgets.GetTopWidget().GetComponent<GiftPanel>();
		gift.GetReward();
		Assert.InRange(gift.getRewrd, 100, 199);
		Assert.Equal(money + gift.getRewrd, user.money);
		// With an animationTime of 1, 1.1 s after GetReward the tip panel is on top and shows the
		// amount paid.
		Host.Run(1.1f);
		Assert.True(widgets.CheckTopWidget(WidgetName.OutletsTipPanel));
		Assert.Equal(gift.getRewrd.ToString(), widgets.GetTopWidget().GetComponent<ItemsTipW>().infoText.text);
		// After a further 3.1 s the widget stack is empty, the camera is back and the gift root is
		// hidden.
		Host.Run(3.1f);
		Assert.Equal(0, widgets.nowStackSize);
		Assert.True(camera.activeSelf);
		Assert.False(garage.giftRoot.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	static FlyRewardControl FlyingGift()
	{
		// The playlist controller starts on "Game"; Music reads it to see the switch to "GIFT"
		// while the gift flies.
		new GameObject("PlaylistController").AddComponent<DarkTonic.MasterAudio.PlaylistController>().startPlaylistName = "Game";
		var path = Make.Add<FluffyUnderware.Curvy.CurvySpline>("path");
		// A two-point spline 100 units long is the gift's only flight path.
		path.Add(new[] { Vector3.zero, new Vector3(100, 0, 0) });
		var dialog = Build<DialogPanel_FlyReward>(d =>
		{
			d.info = UI<Text>("info", d.transform);
			d.ok = UI("ok", d.transform);
			d.yes = UI("yes", d.transform);
			d.no = UI("no", d.transform);
			d.closeButton = UI("close", d.transform);
			d.noADImage = UI<Image>("noAd", d.transform);
		});
		// Build leaves the dialog active after waking it, so it is switched off again to start
		// hidden.
		dialog.gameObject.SetActive(false);
		var watch = dialog.yes.AddComponent<WatchAdWitchTwoStates_FlyReward>();
		// The chain runs from the ad button's OnReward to the dialog's OnWatchAdSucceed; the
		// control's watchAdSucceedEvents then call InvokeRandomAction, and onNoAvailable goes to
		// OnNoAD.
		watch.OnReward.AddListener(dialog.OnWatchAdSucceed);
		var rewards = Make.Add<FlyRewards>();
		Make.Add<FlyRewardsDemo>().FlyRewardsAciton = rewards;
		var c = Build<FlyRewardControl>(f =>
		{
			f.intervalTime = 1;
			f.flyingGift = UI("gift", f.transform);
			var follow = f.flyingGift.AddComponent<FlyFollowSpline>();
			follow.Speed = 0.5f;
			// When the follower reaches the end of the path, ShowOver ends the flight.
			follow.overEvents.AddListener(f.ShowOver);
			f.pathList.Add(path);
			f.dialogPanel_FlyReward = dialog;
			f.watchAdSucceedEvents.AddListener(rewards.InvokeRandomAction);
		});
		watch.onNoAvailable.AddListener(c.OnNoAD);
		return c;
	}

	/// <summary>
	/// Returns the playlist now playing on the controller named "PlaylistController".
	/// </summary>
	static string Music() { return DarkTonic.MasterAudio.PlaylistController.InstanceByName("PlaylistController").PlaylistName; }

	[Fact]
	public void Gift_FliesEveryIntervalAndAWatchedAdGivesAWeightedReward()
	{
		Ads();
		var c = FlyingGift();
		var user = Main.Sington().GetUserData();
		int money = user.money;
		Host.Frame();
		Assert.False(c.flyingGift.activeSelf);
		// With intervalTime 1, the gift is hidden after the first frame and flying after 1.1 s.
		Host.Run(1.1f);
		Assert.True(c.flyingGift.activeSelf);
		Assert.Equal("GIFT", Music());
		// At speed 0.5 the flight ends within 3 s, the music goes back to "Game", and within the
		// next 1.2 s the gift flies again.
		Assert.True(Host.RunUntil(() => !c.flyingGift.activeSelf, 3));
		Assert.Equal("Game", Music());
		Assert.True(Host.RunUntil(() => c.flyingGift.activeSelf, 1.2f));

		c.OnClickGift();
		Host.Run(0.2f);
		var dialog = c.dialogPanel_FlyReward;
		Assert.True(dialog.gameObject.activeSelf && dialog.yes.activeSelf && !dialog.ok.activeSelf);
		// While the dialog is open, time stands still (scale 0); closing it after the ad sets the
		// scale back to 1.
		Assert.Equal(0f, TimeManager.scale);
		UnityEngine.Random.InitState(2);
		dialog.yes.GetComponent<WatchAdWitchTwoStates_FlyReward>().OnClickWatchVideo();
		Host.Run(0.5f);
		Assert.False(dialog.gameObject.activeSelf);
		Assert.Equal(1f, TimeManager.scale);
		Assert.False(c.flyingGift.activeSelf);
		// The payout is one of 2000, 4000 or 8000 coins, whichever the seeded draw picks.
		Assert.Contains(user.money - money, new[] { 2000, 4000, 8000 });
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Gift_WithoutAnAdTheDialogOnlyTellsSo()
	{
		var c = FlyingGift();
		// Here the gift is built before Ads, and video availability is then turned off again after
		// Ads turned it on.
		Ads();
		IronSource.Agent.rewardedVideoAvailable = false;
		var user = Main.Sington().GetUserData();
		int money = user.money;
		Host.Frame();
		c.OnClickGift();
		Host.Run(0.2f);
		var dialog = c.dialogPanel_FlyReward;
		dialog.yes.GetComponent<WatchAdWitchTwoStates_FlyReward>().OnClickWatchVideo();
		Host.Run(0.2f);
		Assert.True(dialog.ok.activeSelf && !dialog.yes.activeSelf);
		// With no ad, the dialog swaps the yes button for ok and says so; OnOK closes it and no
		// money changes.
		Assert.Contains("No Ad Available", dialog.info.text);
		dialog.OnOK();
		Host.Run(0.5f);
		Assert.False(dialog.gameObject.activeSelf);
		Assert.Equal(money, user.money);
	}

	[Fact]
	public void Gift_FirstPrizeComesOnceEverAndAZeroWeightRewardNever()
	{
		var got = new List<string>();
		// Each call makes a fresh FlyRewards with a first action and weights 3, 0 and 1.
		FlyRewards Rewards()
		{
			var r = Make.Add<FlyRewards>();
			r.firstRewardAction = new FlyRewards.ActionConfigure(() => got.Add("first"), 1);
			r.SetActionList(new FlyRewards.ActionConfigure(() => got.Add("a"), 3), new FlyRewards.ActionConfigure(() => got.Add("never"), 0), new FlyRewards.ActionConfigure(() => got.Add("b"), 1));
			return r;
		}
		var r1 = Rewards();
		// The first call runs "first"; the other 399 split 3 to 1, about 299 for "a", so 260 to
		// 340 allows for chance; weight 0 is never picked.
		for (int i = 0; i < 400; i++) r1.InvokeRandomAction();
		Assert.Equal("first", got[0]);
		Assert.DoesNotContain("never", got);
		Assert.InRange(got.Count(g => g == "a"), 260, 340);
		// A new instance does not run "first" again, so the first prize comes once across
		// instances, not once per instance.
		Rewards().InvokeRandomAction();
		Assert.Single(got, g => g == "first");
	}

	// ---------------------------------------------------------------- Top bar

	static ThreeStateButton Tab(string name, Transform parent)
	{
		// Each tab is a ThreeStateButton with its Button, a RedPoint image and a SelectedImage
		// marker that shows the chosen state.
		var b = UI<ThreeStateButton>(name, parent);
		b._button = b.gameObject.AddComponent<Button>();
		b.redPoint = UI<Image>("RedPoint", b.transform);
		b.selectedObj = UI("SelectedImage", b.transform);
		return b;
	}

	static TopBarW TopBar()
	{
		return Build<TopBarW>(t =>
		{
			t.dailyButton = Tab("daily", t.transform);
			t.dailySpinButton = Tab("spin", t.transform);
			t.photosButton = Tab("photos", t.transform);
			t.settingButton = Tab("setting", t.transform);
			t.newsButton = Tab("news", t.transform);
			t.infoButton = Tab("info", t.transform);
			t.cashButton = UI<Button>("cash", t.transform);
			t.golaButton = UI<Button>("gold", t.transform);
		});
	}

	static WidgetManager TopBarPanels()
	{
		// The database is replaced first; DailyPanel and SettingPanel get their scripts, the rest
		// are bare widgets.
		db = ScriptableObject.CreateInstance<WidgetDatabase>();
		Panel(WidgetName.DailyPanel, null, typeof(DailyPanelW));
		Panel(WidgetName.SettingPanel, go =>
		{
			var w = go.GetComponent<WidgetConflictTopBarW>();
			w.panelRootAdjustTopAnchor = UI<RectTransform>("root", go.transform);
			w.closeButton = UI("close", go.transform);
		}, typeof(WidgetConflictTopBarW));
		foreach (var id in new[] { WidgetName.SpinPrizeWheelPanel, WidgetName.ShopPanle, WidgetName.GoldShopPanel, WidgetName.PhotoPanel, WidgetName.NewsPanel, WidgetName.InfoContact })
			Panel(id);
		return Widgets();
	}

	[Fact]
	public void TopBar_OpensPanelsMarksTheOpenOneAndShowsTheDailyDot()
	{
		var w = TopBarPanels();
		// Pushed on its own, the setting panel shows its close button; opened from the bar it
		// hides the button and sets its root's top offset to -80.
		var alone = w.Push(WidgetName.SettingPanel).GetComponent<WidgetConflictTopBarW>();
		Assert.True(alone.closeButton.activeSelf);
		w.Pop(false);
		var bar = TopBar();
		Host.Frame(2);
		// The daily dot shows at the start because the ad reward has not been claimed.
		Assert.True(bar.dailyButton.redPoint.gameObject.activeSelf);

		Make.Click(bar.dailyButton._button);
		Assert.True(w.CheckTopWidget(WidgetName.DailyPanel));
		Make.Click(bar.dailySpinButton._button);
		Assert.True(w.CheckTopWidget(WidgetName.SpinPrizeWheelPanel));
		Make.Click(bar.settingButton._button);
		Assert.True(w.CheckTopWidget(WidgetName.SettingPanel));
		Assert.True(bar.settingButton.choosed && bar.settingButton.selectedObj.activeSelf);
		Assert.False(bar.dailyButton.choosed || bar.dailySpinButton.choosed);
		var room = w.GetTopWidget().GetComponent<WidgetConflictTopBarW>();
		Assert.False(room.closeButton.activeSelf);
		Assert.Equal(-80f, room.panelRootAdjustTopAnchor.offsetMax.y);

		Make.Click(bar.settingButton._button);
		// A second click on the chosen setting tab closes it; after 0.7 s the spin panel is back
		// on top and the tab is no longer chosen.
		Host.Run(0.7f);
		Assert.True(w.CheckTopWidget(WidgetName.SpinPrizeWheelPanel));
		Assert.False(bar.settingButton.choosed);
		Make.Click(bar.cashButton);
		Assert.True(w.CheckTopWidget(WidgetName.ShopPanle));
		Make.Click(bar.golaButton);
		Assert.True(w.CheckTopWidget(WidgetName.GoldShopPanel));

		PlayerPrefs.SetInt("HasGotADsReward", 1);
		// The pref marks the ad reward as claimed, and the notification makes the bar check again;
		// the dot is gone within 3.1 s.
		NotificationCenter.DefaultCenter.PostNotification(null, "FreshRedPointSymbol");
		Host.Run(3.1f);
		Assert.False(bar.dailyButton.redPoint.gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TopBar_DailySpinOpensTheLotteryWhoseWheelPaysThePrizeAndRepeatsItNextTime()
	{
		db = ScriptableObject.CreateInstance<WidgetDatabase>();
		// The wheel is built inside the panel prefab, so every push gets a wheel with its tiles.
		Panel(WidgetName.SpinPrizeWheelPanel, go => go.GetComponent<DailyLotteryReward>().lottery = Wheel(go.transform), typeof(DailyLotteryReward));
		var w = Widgets();
		var bar = TopBar();
		Host.Frame(2);
		Make.Click(bar.dailySpinButton._button);
		var wheel = w.GetTopWidget().GetComponent<DailyLotteryReward>().lottery;
		Assert.Equal(GDEDataExtensions.GetKeysList<GDELotteryData>(), wheel.viewDatas.Select(d => d.key));
		// The wheel lists every GDELotteryData key in order, 18 tiles in all.
		Assert.Equal(18, wheel.items.Count);

		var user = Main.Sington().GetUserData();
		int money = user.money;
		UnityEngine.Random.InitState(7);
		wheel.StartAction();
		var prize = wheel.viewDatas[wheel.targetElementIndex];
		Host.Run(wheel.duration + wheel.delayInvokeRewardTime + 0.2f);
		Assert.Equal(GDEItemTypeDataKeys.CashPack.ToString(), prize.unLockItem.itemType.Key);
		Assert.Equal(money + prize.unLockItem.coin, user.money);
		// The prize paid is a CashPack, its coin amount is added to money, and its repeatbility is
		// stored in HasGotRewardIndex.
		Assert.Equal(prize.repeatbility, DailyLotteryReward.HasGotRewardIndex);

		Make.Click(bar.dailySpinButton._button);
		Host.Run(0.7f);
		Assert.Null(w.GetTopWidget());
		Make.Click(bar.dailySpinButton._button);
		wheel = w.GetTopWidget().GetComponent<DailyLotteryReward>().lottery;
		// After reopening, the paid prize's rate is (0, 1, 1), so the whole draw goes to it and it
		// repeats.
		Assert.Equal(new Vector3(0, 1, 1), wheel.actionRateList[wheel.viewDatas.FindIndex(d => d.key == prize.key)]);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TopBar_NewsAndInfoMarkTheirOwnButtons()
	{
		var w = TopBarPanels();
		var bar = TopBar();
		Host.Frame(2);
		Make.Click(bar.newsButton._button);
		Assert.True(w.CheckTopWidget(WidgetName.NewsPanel));
		Assert.True(bar.newsButton.choosed);
		Assert.False(bar.photosButton.choosed);
		Make.Click(bar.photosButton._button);
		Assert.True(w.CheckTopWidget(WidgetName.PhotoPanel));
		Assert.False(bar.newsButton.choosed);
		Make.Click(bar.infoButton._button);
		Assert.True(w.CheckTopWidget(WidgetName.InfoContact));
		Assert.True(bar.infoButton.choosed);
		Assert.False(bar.photosButton.choosed);
		// Choosing a tab clears the last one, and a later click on news brings its panel back on
		// top.
		Make.Click(bar.newsButton._button);
		Assert.True(w.CheckTopWidget(WidgetName.NewsPanel));
	}

	// ---------------------------------------------------------------- Screenshots

	static MobileScreenshotElement Element(Transform parent)
	{
		// The element's image is the Image on its own object.
		var e = UI<Image>("element", parent).gameObject.AddComponent<MobileScreenshotElement>();
		e.image = e.GetComponent<Image>();
		return e;
	}

	static MobileScreenshotManager Shots()
	{
		// Files left from earlier runs are deleted and the static element count is reset, so
		// counts and pages start at zero.
		foreach (var f in Directory.GetFiles(MobileScreenshotManager.GetScreenshotFolder())) File.Delete(f);
		MobileScreenshotBrowerButton.elementCount = 0;
		var canvas = UI("Canvas").transform;
		var view = Build<MobileScreenshotScrollView>(v =>
		{
			v.pageRoot = UI<RectTransform>("pages", v.transform);
			v.elementPrefab = Element(v.pageRoot);
			v.elementPrefab.scrollView = v;
			v.showPosition = UI<RectTransform>("show", v.transform);
			v.loadingFlag = UI("loading", v.transform).transform;
			v.leftButton = UI<Button>("left", v.transform);
			v.rightButton = UI<Button>("right", v.transform);
			v.pageIndexText = UI<Text>("page", v.transform);
			v.emptyListTip = UI("empty", v.transform);
		}, canvas);
		var auto = Build<MobileScreenshotAutoShow>(a =>
		{
			a.canvasGroup = a.gameObject.AddComponent<CanvasGroup>();
			a.animationRoot = UI<RectTransform>("root", a.transform);
			a.showElement = Element(a.animationRoot);
			a.animationHidePosition = UI<RectTransform>("hide", a.transform);
			a.animationSaveInitPosition = UI<RectTransform>("saveInit", a.transform);
			a.bgMask = UI<Image>("mask", a.transform);
			a.buttons = new[] { UI("save", a.transform), UI("discard", a.transform) };
		}, canvas);
		Build<MobileScreenshotBrowerButton>(b =>
		{
			b.gameObject.AddComponent<Button>();
			b.dotFlag = UI("dot", b.transform).transform;
			b.targetElementCountText = UI<Text>("count", b.transform);
		}, canvas);
		var logo = new Texture2D(8, 8, TextureFormat.RGBA32, false);
		// All 8 x 8 = 64 logo pixels are pure red, so the logo's corner in the saved JPEG can be
		// told apart.
		logo.SetPixels(Enumerable.Repeat(Color.red, 64).ToArray());
		var m = Build<MobileScreenshotManager>(s =>
		{
			s.scrollViewCanvas = view;
			view.manager = s;
			s.screenshotAutoShow = auto;
			s.screenshotLogo = logo;
			s.screenshotTargetSize = new Vector2(320, 180);
		});
		Host.Frame();
		return m;
	}

	/// <summary>
	/// The badge is reached through its static Instance rather than a stored reference.
	/// </summary>
	static MobileScreenshotBrowerButton Badge() { return MobileScreenshotBrowerButton.Instance(); }

	[Fact]
	public void Screenshots_CaptureScalesStampsTheLogoAndSavesAJpgThatAutoShowKeepsOrDiscards()
	{
		var m = Shots();
		// The manager changes the requested 320 x 180 to 320 x 176 when it wakes.
		Assert.Equal(new Vector2(320, 176), m.screenshotTargetSize);
		ScreenshotData shot = null;
		// With null cameras the capture is handed to the callback; two frames let it finish and
		// write the file.
		m.GetScreenshot(null, d => shot = d);
		Host.Frame(2);
		Assert.EndsWith(".jpg", shot.path);
		Assert.True(File.Exists(shot.path));
		var auto = m.screenshotAutoShow;
		Assert.True(auto.gameObject.activeSelf);
		Assert.Equal(shot, auto.showElement.data);
		Assert.Equal(0f, TimeManager.scale);
		// A second request while the auto show is open does not invoke its callback, so shot stays
		// set.
		m.GetScreenshot(null, d => shot = null);
		Host.Frame(2);
		Assert.NotNull(shot);

		auto.DiscardCurrentScreenshot();
		Host.Run(1.1f);
		// Discarding deletes the file, hides the panel and leaves the badge count at 0.
		Assert.False(File.Exists(shot.path));
		Assert.False(auto.gameObject.activeSelf);
		Assert.Equal("0", Badge().targetElementCountText.text);

		m.GetScreenshot(null, d => shot = d);
		Host.Frame(2);
		auto.SaveCurrentScreenshot();
		Host.Run(2f);
		Assert.False(auto.gameObject.activeSelf);
		Assert.Equal(1f, TimeManager.scale);
		// Saving hides the panel, sets time back to 1, raises the badge count to 1 and shows the
		// dot at full scale.
		Assert.Equal("1", Badge().targetElementCountText.text);
		Assert.Equal(Vector3.one, Badge().dotFlag.localScale);
		var saved = new Texture2D(2, 2, TextureFormat.RGB24, false);
		saved.LoadImage(File.ReadAllBytes(shot.path));
		Assert.Equal((320, 176), (saved.width, saved.height));
		// The logo sits in the corner the anchor gives (LowerRight: the last columns, the first rows, row 0 the bottom).
		Assert.True(saved.GetPixel(316, 4).r > 0.8f && saved.GetPixel(316, 4).g < 0.2f);
		// Pixel (300, 4) lies left of the red logo and (316, 172) sits near the top edge; neither
		// is red.
		Assert.True(saved.GetPixel(300, 4).r < 0.2f && saved.GetPixel(316, 172).r < 0.2f);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Screenshots_CameraCaptureHandsTheCamerasBackAndWaitsForTheOneInFlight()
	{
		var m = Shots();
		var cameras = new List<Camera> { Make.Add<Camera>("a"), Make.Add<Camera>("b") };
		// Capturing from a camera list returns its data at once and clears every camera's
		// targetTexture afterwards.
		var shot = m.GetScreenshot(cameras);
		Assert.True(File.Exists(shot.path));
		Assert.All(cameras, c => Assert.Null(c.targetTexture));
		// While the auto show still holds the last capture, a new one returns null; after
		// Hide(true) the capture goes through.
		Assert.Null(m.GetScreenshot(cameras[0]));
		m.screenshotAutoShow.Hide(true);
		Assert.NotNull(m.GetScreenshot(cameras[0]));
	}

	static void SavedShots(int n)
	{
		// Shot i is 16 x 8 with red i/4, and the file names differ only in their final digit, so
		// shot 3 comes first in the gallery.
		for (int i = 1; i <= n; i++)
			MobileScreenshotManager.TextureToFile(TextureUtility.CreateColorTexture(new Color(i / 4f, 0, 0), new Vector2(16, 8)), MobileScreenshotManager.GetScreenshotFolder() + "2024010100000" + i + ".jpg");
	}

	[Fact]
	public void Screenshots_GalleryShowsTheSavedShotsNewestFirstPagesRoundAndClears()
	{
		var m = Shots();
		SavedShots(3);
		MobileScreenshotBrowerButton.AddElementCount(3);
		Make.Click(Badge());
		var view = m.scrollViewCanvas;
		Assert.True(view.gameObject.activeSelf);
		Assert.Equal("0", Badge().targetElementCountText.text);
		Assert.Equal("1 / 3", view.pageIndexText.text);
		Assert.EndsWith("3.jpg", view.currentData.path);
		Host.Frame();
		// Shot 3 has red 3/4 = 0.75, and 0.7 to 0.8 allows for JPEG loss.
		Assert.InRange(view.currentElement.image.sprite.texture.GetPixel(8, 4).r, 0.7f, 0.8f);
		view.PageStep(1);
		Host.Run(1.1f);
		Assert.Equal("2 / 3", view.pageIndexText.text);
		Assert.EndsWith("2.jpg", view.currentData.path);
		// From page 2, a step of -2 wraps round to the last page: 3 / 3, the oldest shot.
		view.PageStep(-2);
		Host.Run(1.1f);
		Assert.Equal("3 / 3", view.pageIndexText.text);
		Assert.EndsWith("1.jpg", view.currentElement.data.path);

		// Clearing empties the folder, shows "0 / 0" and the empty-list tip.
		m.ClearAllScreenshots();
		Assert.Empty(Directory.GetFiles(MobileScreenshotManager.GetScreenshotFolder()));
		Assert.Equal("0 / 0", view.pageIndexText.text);
		Assert.True(view.emptyListTip.activeSelf);
		m.Hide();
		Assert.False(view.gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Screenshots_BrowsingFromTheBadgeStartsAtTheEarliestNewShot()
	{
		var m = Shots();
		SavedShots(3);
		MobileScreenshotBrowerButton.AddElementCount(3);
		// With three new shots counted, browsing from the badge starts at page 3 / 3, the earliest
		// of them.
		Badge().ShowScreenshotBrowserWithIndex();
		Assert.Equal("3 / 3", m.scrollViewCanvas.pageIndexText.text);
		Assert.EndsWith("1.jpg", m.scrollViewCanvas.currentData.path);
	}

	[Fact]
	public void Screenshots_ClearingKeepsOtherFilesOfTheFolder()
	{
		var m = Shots();
		SavedShots(2);
		var save = MobileScreenshotManager.GetScreenshotFolder() + "save.dat";
		File.WriteAllText(save, "progress");
		Make.Click(Badge());
		// save.dat is not a screenshot: the gallery counts only the two JPEGs, and clearing leaves
		// that file in place.
		Assert.Equal("1 / 2", m.scrollViewCanvas.pageIndexText.text);
		m.ClearAllScreenshots();
		Assert.True(File.Exists(save));
	}
}
