/*
 * Exercises the UI widget stack, tweens, dialogs, notifications, loading screens, scene loading
 * and time freezing on a simulated Unity host. Each test builds its objects with Make helpers and
 * registers prefabs as host resources under paths that the widget database points to. It then
 * advances time with Host.Frame, Host.Run or Host.RunUntil and checks object state. Most tests end
 * by requiring Host.exceptions to be empty, so an error raised during any simulated frame fails
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityHost;
using Xunit;

public class WidgetAndLoadingTests
{
	/// A scene object that answers dialogs and notifications by method name.
	class Answer : MonoBehaviour
	{
		/// <summary>
		/// Records calls in order. The methods are private, so the tests reach them only through
		/// name-based dispatch from dialogs, fades and the notification center.
		/// </summary>
		public List<string> got = new List<string>();
		void Buy() { got.Add("Buy"); }
		void Cancel() { got.Add("Cancel"); }
		void Unlocked() { got.Add("Unlocked"); }
		/// <summary>
		/// Includes the sender's object name, so a test can check which object posted, e.g.
		/// TipRead:Sender.
		/// </summary>
		void TipRead(NotificationCenter.Notification n) { got.Add("TipRead:" + n.sender.name); }
		void SetAllUnchoosed(NotificationCenter.Notification n) { got.Add("SetAllUnchoosed"); }
	}

	/// <summary>
	/// xUnit creates a new instance for every test, so this runs before each one. Both time scales
	/// go back to 1 because several tests set Time.timeScale to 0.
	/// </summary>
	public WidgetAndLoadingTests()
	{
		Make.Fresh();
		Time.timeScale = 1f;
		TimeManager.scale = 1f;
	}

	/// The UI canvas with the widget manager and its database of prefab paths, as the scene holds them.
	WidgetManager Widgets(params WidgetName[] ids)
	{
		// The manager sits under a Canvas, and the tests expect pushed widgets to become its
		// children.
		var manager = Make.Add<WidgetManager>("Widgets", Make.Add<Canvas>("Canvas").transform);
		manager.database = ScriptableObject.CreateInstance<WidgetDatabase>();
		// For each id, a bare prefab with Widget and UITween is registered at UI/Widgets/<id>, and
		// the database entry points to that same path. Ids that are not passed get no entry, which
		// lets Push fail on purpose.
		foreach (WidgetName id in ids)
		{
			var prefab = new GameObject(id.ToString());
			prefab.AddComponent<Widget>();
			prefab.AddComponent<UITween>();
			Host.RegisterResource("UI/Widgets/" + id, prefab);
			manager.database.Add(new WidgetData { Id = id, perfabPath = "UI/Widgets/" + id });
		}
		return manager;
	}

	/// <summary>
	/// Each button gets its own Canvas, named after the button, so buttons in one test never share
	/// a parent.
	/// </summary>
	static Button AButton(string name) => Make.Add<Button>(name, Make.Add<Canvas>("Canvas " + name).transform);

	// ---- widget stack ----

	[Fact]
	public void ManagerPushesByNameFromDatabasePathAndPops()
	{
		var m = Widgets(WidgetName.ShopPanle, WidgetName.DailyPanel);

		// The instance carries Unity's (Clone) suffix, which shows that Push instantiated the
		// prefab loaded from the database path.
		Widget shop = m.Push(WidgetName.ShopPanle);
		// The two extra flags on this push leave the shop widget inactive below it. The next test
		// pushes without them, and the shop stays active but loses input.
		Widget daily = m.Push(WidgetName.DailyPanel, false, true);

		Assert.Equal("ShopPanle(Clone)", shop.name);
		Assert.Same(m.transform, daily.transform.parent);
		Assert.Equal(2, m.nowStackSize);
		Assert.True(m.CheckTopWidget(WidgetName.DailyPanel));
		Assert.False(shop.gameObject.activeSelf);

		// Pop changes the top at once. Destroying the popped widget and restoring the one below
		// wait for the tween, so both are checked only after half a second, with the shop back at
		// full scale.
		m.Pop();
		Assert.Same(shop, m.GetTopWidget());
		Host.Run(0.5f);
		Assert.True(daily == null);
		Assert.True(shop.gameObject.activeSelf);
		Assert.Equal(Vector3.one, shop.transform.localScale);
		Assert.Equal(1, m.nowStackSize);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ManagerRules_UniqueMovesToTop_KeptPanelLosesInput_MissingPrefabIsNull()
	{
		var m = Widgets(WidgetName.ShopPanle, WidgetName.DailyPanel);
		Widget shop = m.Push(WidgetName.ShopPanle);
		Widget daily = m.Push(WidgetName.DailyPanel);
		Assert.True(shop.gameObject.activeSelf);
		// Pushing over a widget with default arguments keeps it active but makes its CanvasGroup
		// non-interactable.
		Assert.False(shop.CanvasGroup.interactable);

		// Pushing an id already on the stack returns the existing instance and moves it to the top
		// instead of creating a copy, so the count stays at 2.
		Assert.Same(shop, m.Push(WidgetName.ShopPanle));
		Assert.Equal(2, m.nowStackSize);
		Assert.True(m.CheckTopWidget(WidgetName.ShopPanle));
		Assert.Same(daily, m.GetWidget(WidgetName.DailyPanel));

		// GiftPanel has no database entry in this test, so Push returns null, logs a message
		// naming the id and leaves the stack unchanged.
		Assert.Null(m.Push(WidgetName.GiftPanel));
		Assert.Equal(2, m.nowStackSize);
		Assert.Contains(Host.log, l => l.Contains("GiftPanel"));

		// Destroying a widget outside the manager still removes it from the count. Unity's Destroy
		// takes effect at the end of the frame, so the check waits two frames.
		Object.Destroy(daily.gameObject);
		Host.Frame(2);
		Assert.Equal(1, m.nowStackSize);
	}

	[Fact]
	public void PushWithTabOpensThatTabOfTheCompositePanel()
	{
		// Starts with no database entries; a composite prefab with two child tab widgets is then
		// registered by hand.
		var m = Widgets();
		var prefab = new GameObject("CompositeShops");
		var composite = prefab.AddComponent<CompositieWidget>();
		foreach (WidgetName id in new[] { WidgetName.ShopPanle, WidgetName.SpecialOfferScroll })
		{
			var tab = Make.Add<Widget>(id.ToString(), prefab.transform);
			tab.Id = id;
			composite.tabs.Add(tab);
		}
		Host.RegisterResource("UI/CompositeShops", prefab);
		m.database.Add(new WidgetData { Id = WidgetName.CompositeShops, perfabPath = "UI/CompositeShops" });

		// The tab id follows the widget id, and the test expects the composite to open on
		// SpecialOfferScroll, parented under itself, with the other tab inactive.
		var shops = (CompositieWidget)m.Push(WidgetName.CompositeShops, WidgetName.SpecialOfferScroll, true, false, false, false, true);
		Assert.Same(shops.transform, shops.currentTab.transform.parent);
		Assert.Equal(WidgetName.SpecialOfferScroll, shops.currentTab.Id);
		Assert.False(shops.tabs[0].gameObject.activeSelf);

		// Toggling the current tab off switches to the remaining tab, ShopPanle, and reactivates
		// it.
		shops.ToggleTabWidget(shops.currentTab, false);
		Assert.Equal(WidgetName.ShopPanle, shops.currentTab.Id);
		Assert.True(shops.tabs[0].gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void WidgetButtonPushesItsWidgetOnClickAndPopsOnSecondClick()
	{
		var m = Widgets(WidgetName.DailyPanel);
		var button = AButton("DailyButton");
		var wb = button.gameObject.AddComponent<WidgetButton>();
		wb.button = button;
		// The ThreeStateButton's selectedObj is what the test watches to see the button drawn as
		// chosen.
		wb.widgetStateItem = button.gameObject.AddComponent<ThreeStateButton>();
		wb.widgetStateItem.selectedObj = new GameObject("Selected");
		// One frame lets the newly added components run before the first click.
		Host.Frame();

		// The push is delayed: the stack is still empty right after the click and holds DailyPanel
		// only after 0.35 seconds.
		Make.Click(button);
		Assert.Equal(0, m.nowStackSize);
		Host.Run(0.35f);
		Assert.True(m.CheckTopWidget(WidgetName.DailyPanel));
		Host.Frame();
		Assert.True(wb.widgetStateItem.choosed && wb.widgetStateItem.selectedObj.activeSelf);

		// A second click while its widget is on top pops it and clears the chosen state.
		Make.Click(button);
		Host.Run(0.8f);
		Assert.Equal(0, m.nowStackSize);
		Assert.False(wb.widgetStateItem.choosed);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MainBackButtonPopsThenHidesWhenNothingIsLeft()
	{
		var m = Widgets(WidgetName.SettingPanel);
		var listener = Make.Add<Answer>("TopBar");
		// The listener should see SetAllUnchoosed exactly once, when the back button empties the
		// stack.
		NotificationCenter.DefaultCenter.AddObserver(listener, NotificationName.SetAllUnchoosed.ToString());
		var button = AButton("Back");
		var back = button.gameObject.AddComponent<MainBackButton>();
		back.backButton = button;
		// With checkifNeedItem set, the button is at scale one and the conflict items are hidden
		// while a widget is open. Once the stack is empty, both flip back.
		back.checkifNeedItem = true;
		var conflict = new GameObject("Logo");
		back.conflitItems.Add(conflict);
		m.Push(WidgetName.SettingPanel);
		Host.Frame(2);
		Assert.Equal(Vector3.one, back.transform.localScale);
		Assert.False(conflict.activeSelf);

		Make.Click(button);
		Host.Run(0.5f);
		Assert.Equal(0, m.nowStackSize);
		Assert.Equal(Vector3.zero, back.transform.localScale);
		Assert.True(conflict.activeSelf);
		Assert.Equal(new[] { "SetAllUnchoosed" }, listener.got);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MainBackButtonLoadsBackSceneWhenStackIsEmpty_AndIgnoresADoubleClick()
	{
		Widgets();
		Host.SetScenes("Garage", "Loading", "Menu");
		// A ChangeScene prefab is registered as the resource named changer before any scene load
		// is requested.
		Host.RegisterResource("changer", new GameObject("changer").AddComponent<ChangeScene>().gameObject);
		Host.LoadScene("Garage");
		var button = AButton("Back");
		var back = button.gameObject.AddComponent<MainBackButton>();
		back.backButton = button;
		back.backSceneName = "Menu";
		// 1.5 seconds lets the Garage load settle before the back button is used.
		Host.Run(1.5f);

		// Two calls in a row: the second is logged exactly once as an ignored double click, and
		// only one load starts, aimed at Menu and passing through the Loading scene.
		back.OnBackClick();
		back.OnBackClick();
		Assert.Equal(1, Host.log.Count(l => l.Contains("Ignore Double Click")));
		Assert.Equal("Menu", Loading.loadName);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Loading", 2f));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void BackActionClosesShownOfferItemsBeforeLoadingTheBackScene()
	{
		Widgets();
		// Cleared so that the later null check proves this back press requested no scene load.
		Loading.loadName = null;
		var offer = Make.Add<SpecialOfferScroll>("Offer");
		offer.itemsRoot = new GameObject("Items");
		offer.timerRoot = new GameObject("Timer");
		Host.Frame();
		// The offer is put into its timer-showing state before its items are shown, giving the
		// back action open items to close.
		offer.inShowingTimer = true;
		offer.showSpecialOfferItems();
		// While offer items are shown, NeedBackButton reports true even for an empty name.
		Assert.True(MainBackButton.NeedBackButton(""));

		// The back action closes the items, shows the timer root and leaves Loading.loadName null.
		// This press is spent on the offer rather than on loading Menu, and NeedBackButton then
		// turns false.
		MainBackButton.OnBackAction(offer, "Menu");
		Assert.False(offer.itemsRoot.activeSelf);
		Assert.True(offer.timerRoot.activeSelf);
		Assert.Null(Loading.loadName);
		Assert.False(MainBackButton.NeedBackButton(""));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PopAndCacheButtonStashesTheStackAndRestoresItInOrder()
	{
		var m = Widgets(WidgetName.ShopPanle, WidgetName.GiftPanel);
		// cacheWidgetCount is static, so PushCacheWidgets is called before this test's own pushes
		// so that it starts from an empty cache.
		WidgetPopAndCacheButton.PushCacheWidgets();
		var button = AButton("Cache");
		var cache = button.gameObject.AddComponent<WidgetPopAndCacheButton>();
		cache.button = button;
		Host.Frame();
		m.Push(WidgetName.ShopPanle);
		m.Push(WidgetName.GiftPanel);

		// The first click moves both widgets off the stack into the cache, and with widgets cached
		// NeedBackButton is true.
		Make.Click(button);
		Host.Frame();
		Assert.Equal(0, m.nowStackSize);
		Assert.Equal(2, WidgetPopAndCacheButton.cacheWidgetCount);
		Assert.True(MainBackButton.NeedBackButton(""));

		// The second click restores them in their original order: GiftPanel is on top, ShopPanle
		// is inactive below it, and the cache count returns to 0.
		Make.Click(button);
		Assert.Equal(0, WidgetPopAndCacheButton.cacheWidgetCount);
		Assert.Equal(2, m.nowStackSize);
		Assert.True(m.CheckTopWidget(WidgetName.GiftPanel));
		Assert.False(m.GetWidget(WidgetName.ShopPanle).gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ConflictDetectSwitchesItemsWhileAListedWidgetIsOpen()
	{
		var m = Widgets(WidgetName.ShopPanle, WidgetName.GiftPanel);
		var detect = Make.Add<WidgetConflictDetect>("Hud");
		var shown = new GameObject("Joystick");
		detect.setActiveItems.Add(shown);
		detect.conflictWidgets.Add(WidgetName.ShopPanle);
		Host.Frame();
		// The listed items start active while no listed widget is open.
		Assert.True(shown.activeSelf);

		m.Push(WidgetName.ShopPanle);
		Host.Frame();
		Assert.False(shown.activeSelf);

		// With requireTopWidget left as is, only the top widget counts, so covering ShopPanle with
		// GiftPanel shows the items again. Clearing the flag makes any open listed widget count,
		// so they hide.
		m.Push(WidgetName.GiftPanel);
		Host.Frame();
		Assert.True(shown.activeSelf);
		detect.requireTopWidget = false;
		Host.Frame();
		Assert.False(shown.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TweenRules_AskedStateKeptUnlessIgnored_SetAtOnce_PlaysWhileFrozen()
	{
		var star = Make.Add<UITween>("Star");
		star.id = "Star";
		// The tween still completes within half a second while Time.timeScale is 0, so it runs on
		// unscaled time.
		Time.timeScale = 0f;
		UITween.ShowTween("Star");
		Host.Run(0.5f);
		Assert.Equal(Vector3.one, star.transform.localScale);

		// Asking again for the state already shown changes nothing. Passing true forces a replay,
		// which restarts below half scale.
		UITween.ShowTween("Star");
		Host.Frame();
		Assert.Equal(Vector3.one, star.transform.localScale);
		UITween.ShowTween("Star", true);
		Host.Frame();
		Assert.InRange(star.transform.localScale.x, 0f, 0.5f);

		// SetTweenHide deactivates immediately. SetTweenTarget activates the listed ids, marks
		// them shown and sets full scale in the same call, without any frames.
		UITween.SetTweenHide("Star");
		Assert.False(star.gameObject.activeSelf);
		UITween.SetTweenTarget(new List<string> { "Star" });
		Assert.True(star.gameObject.activeSelf && star.isShow);
		Assert.Equal(Vector3.one, star.transform.localScale);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void BtnTriggerShowsAndHidesEveryTweenOfItsIds()
	{
		var a = Make.Add<UITween>("PanelA");
		var b = Make.Add<UITween>("PanelB");
		// Both tweens share one id, so a single trigger drives them together.
		a.id = b.id = "Menu";
		var trigger = Make.Add<UITBtnTrigger>("Open");
		trigger.ids = new[] { "Menu" };

		Make.Click(trigger);
		Host.Run(0.5f);
		Assert.True(a.isShow && b.isShow);
		Assert.Equal(Vector3.one, b.transform.localScale);

		// With useShow false, the same click hides every tween with the id, ending at zero scale
		// and inactive.
		trigger.useShow = false;
		Make.Click(trigger);
		Host.Run(0.5f);
		Assert.False(b.isShow);
		Assert.False(a.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, a.transform.localScale);
		Assert.Empty(Host.exceptions);
	}

	// ---- dialogs and notifications ----

	InfoWindowsCtrl DialogPrefab()
	{
		// A FinalPosition of type FWindow must exist, because the tests expect dialogs to be
		// parented under the FWindow object.
		Make.Add<FinalPosition>("FWindow").positionType = FinalPosition.PositionType.FWindow;
		var dialog = Make.Add<InfoWindowsCtrl>("Dialog");
		dialog.gameObject.AddComponent<RectTransform>();
		dialog.info = Make.Add<Text>("Info", dialog.transform);
		dialog.ok = Make.Add<RectTransform>("Ok", dialog.transform).gameObject;
		dialog.yes = Make.Add<RectTransform>("Yes", dialog.transform).gameObject;
		dialog.no = Make.Add<RectTransform>("No", dialog.transform).gameObject;
		dialog.unlockTypePanels.Add(Make.Add<UnlockTypePanel>("Unlock", dialog.transform));
		// The configured dialog is registered as the Dialog resource used by the AddInfo family of
		// calls.
		Host.RegisterResource("Dialog", dialog.gameObject);
		return dialog;
	}

	[Fact]
	public void DialogShowsTheMessageAndAnswersTheCallerByName()
	{
		DialogPrefab();
		var caller = Make.Add<Answer>("Garage");

		// Buy is the method called on yes and Cancel the one called on no. false selects the
		// yes/no buttons, so ok stays at zero scale.
		var dialog = InfoWindowsCtrl.AddInfo(caller.gameObject, "Unlock this car?", "Buy", false, "Cancel");
		Assert.Equal("Unlock this car?", dialog.info.text);
		Assert.Equal("FWindow", dialog.transform.parent.name);
		Assert.Equal(Vector3.one, dialog.yes.transform.localScale);
		Assert.Equal(Vector3.zero, dialog.ok.transform.localScale);

		// Answering calls the named method on the caller and destroys the dialog by the next
		// frame.
		dialog.OnYes();
		Host.Frame();
		Assert.True(dialog == null);
		InfoWindowsCtrl.AddInfo(caller.gameObject, "Leave?", "Buy", false, "Cancel").OnNo();
		Assert.Equal(new[] { "Buy", "Cancel" }, caller.got);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DialogRules_TipShowsOk_NewDialogReplacesOld_WatchDialogAnswersOnSuccess()
	{
		DialogPrefab();
		var caller = Make.Add<Answer>("Garage");

		// With true the dialog is a tip: only ok shows. OnYes with an empty method name calls
		// nothing on the caller.
		var tip = InfoWindowsCtrl.AddInfo(caller.gameObject, "No network", "", true);
		Assert.Equal(Vector3.one, tip.ok.transform.localScale);
		Assert.Equal(Vector3.zero, tip.no.transform.localScale);
		tip.OnYes();
		Assert.Empty(caller.got);

		// Unlock dialogs keep the yes button at zero scale.
		var unlock = InfoWindowsCtrl.AddUnlockInfo(caller.gameObject, "Unlock?", "Buy", "Cancel", "Unlocked", null);
		Assert.Equal(Vector3.zero, unlock.yes.transform.localScale);
		// Opening another dialog removes the one already open by the next frame.
		var watch = InfoWindowsCtrl.AddWactchInfo(caller.gameObject, "Watch an ad?", "Unlocked");
		Host.Frame();
		Assert.True(unlock == null);
		// UnlockSuccess on the watch dialog's panel calls the caller's Unlocked method and closes
		// that dialog.
		watch.unlockTypePanels[0].UnlockSuccess();
		Host.Frame();
		Assert.Equal(new[] { "Unlocked" }, caller.got);
		Assert.True(watch == null);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void NotificationCenterCallsTheNamedMethodOfEveryObserver()
	{
		var a = Make.Add<Answer>("A");
		var b = Make.Add<Answer>("B");
		var sender = Make.Add<Answer>("Sender");
		NotificationCenter.DefaultCenter.AddObserver(a, "TipRead");
		NotificationCenter.DefaultCenter.AddObserver(b, "TipRead");
		// b registers twice for TipRead yet receives each post once, so duplicate registrations
		// must not double the calls.
		NotificationCenter.DefaultCenter.AddObserver(b, "TipRead");
		NotificationCenter.DefaultCenter.AddObserver(b, "Buy");

		NotificationCenter.DefaultCenter.PostNotification(sender, "TipRead");
		NotificationCenter.DefaultCenter.PostNotification(sender, "Buy");
		// After DestroyImmediate, a is a destroyed observer, and the next post must skip it
		// without raising an exception.
		Object.DestroyImmediate(a.gameObject);
		NotificationCenter.DefaultCenter.PostNotification(sender, "TipRead");

		Assert.Equal(new[] { "TipRead:Sender", "Buy", "TipRead:Sender" }, b.got);
		Assert.Empty(Host.exceptions);
	}

	// ---- loading screen ----

	Loading loadingScreen;

	/// <summary>
	/// The Loading scene is built when it loads: a Loading screen with percent text, a fill bar and
	/// a LoadingPos that moves an icon across up to 200 units. The screen is kept in loadingScreen
	/// for assertions, and isAsync chooses the mode under test.
	/// </summary>
	void LoadingScenes(bool isAsync)
	{
		Host.SetScenes("Garage", "Loading", "Level1");
		Host.RegisterResource("changer", new GameObject("changer").AddComponent<ChangeScene>().gameObject);
		Host.OnSceneLoad("Loading", () =>
		{
			loadingScreen = Make.Add<Loading>("Loading");
			loadingScreen.isAsync = isAsync;
			loadingScreen.keepTime = 2f;
			loadingScreen.LoadingText = Make.Add<Text>("Percent");
			loadingScreen.LoadingImage = Make.Add<Image>("Bar");
			var pos = Make.Add<LoadingPos>("Car");
			pos.loadvulae = loadingScreen;
			pos.MaxPos = 200f;
			pos.schledule = loadingScreen.LoadingImage;
			pos.rectpos = Make.Add<RectTransform>("CarIcon");
		});
		// Level1 gets a named root so tests can confirm the target scene really loaded.
		Host.OnSceneLoad("Level1", () => new GameObject("Level1 root"));
		Host.LoadScene("Garage");
	}

	[Fact]
	public void LoadSceneFadesIntoLoadingShowsPercentAndActivatesTarget()
	{
		LoadingScenes(true);
		// Level1 is the target scene, and Loading is the scene shown in between.
		Loading.LoadScene("Level1", "Loading");
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Loading", 2f));
		var texts = new List<string>();
		// Each frame records the percent text with the bar fill. At least one frame must read 50%
		// with fill 0.5, which ties the text to the same value as the bar.
		Assert.True(Host.RunUntil(() =>
		{
			if (loadingScreen != null) texts.Add(loadingScreen.LoadingText.text + " " + loadingScreen.LoadingImage.fillAmount);
			return SceneManager.GetActiveScene().name == "Level1";
		}, 5f));
		Assert.Contains("50% 0.5", texts);
		Assert.NotNull(GameObject.Find("Level1 root"));
		// ChangeScene records the scene that was left, here Garage.
		Assert.Equal("Garage", ChangeScene.lastSceneName);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LoadingPosFollowsTheLoadingValue()
	{
		LoadingScenes(false);
		Host.LoadScene("Loading");
		Host.Run(0.5f);
		var pos = Object.FindObjectOfType<LoadingPos>();
		// Half a second into a 2 second keepTime, the value sits between 0.2 and 0.3, near 0.5 / 2
		// = 0.25.
		Assert.InRange(loadingScreen.value, 0.2f, 0.3f);
		// The icon's x is MaxPos times the value, e.g. 200 × 0.25 = 50, and the bar fill equals
		// the value.
		Assert.Equal(200f * loadingScreen.value, pos.rectpos.anchoredPosition.x, 3);
		Assert.Equal(loadingScreen.value, pos.schledule.fillAmount, 3);
	}

	[Fact]
	public void NonAsyncLoadingWaitsKeepTimeThenFadesToTarget()
	{
		LoadingScenes(false);
		int loads = 0;
		// Counts Level1 loads to check the target is loaded exactly once.
		SceneManager.sceneLoaded += (scene, mode) => loads += scene.name == "Level1" ? 1 : 0;
		Loading.loadName = "Level1";
		Host.LoadScene("Loading");
		// At 1.9 seconds, just under keepTime, the Loading scene is still active. Level1 must
		// become active within the next second.
		Host.Run(1.9f);
		Assert.Equal("Loading", SceneManager.GetActiveScene().name);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Level1", 1f));
		// On arrival the fade image is fully opaque. Within another second it clears and stops
		// fading.
		var fade = Object.FindObjectOfType<FadeEffect>();
		Assert.Equal(1f, fade.image.color.a, 2);
		Host.Run(1f);
		Assert.Equal(0f, fade.image.color.a, 2);
		Assert.False(fade.isFading);
		Assert.Equal(1, loads);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FadeCallsTheReceiverByNameOnRealTimeAndIgnoresASecondFade()
	{
		var rider = Make.Add<Answer>("Rider");
		Time.timeScale = 0f;
		// Buy is not called at 0.9 seconds but is by 1.1, even though Time.timeScale is 0, so the
		// fade runs on real time.
		FadeEffect.DoFade(1f, rider.gameObject, "Buy", 0.5f);
		// This second DoFade starts while the first is still fading and is ignored, so Cancel is
		// never called.
		FadeEffect.DoFade(1f, rider.gameObject, "Cancel");
		Host.Run(0.9f);
		Assert.Empty(rider.got);
		Host.Run(0.2f);
		Assert.Equal(new[] { "Buy" }, rider.got);
		Assert.True(Object.FindObjectOfType<FadeEffect>().isFading);
		// The fade is still running after the callback and finishes within another 1.6 seconds.
		Host.Run(1.6f);
		Assert.False(Object.FindObjectOfType<FadeEffect>().isFading);
		Assert.Equal(new[] { "Buy" }, rider.got);
	}

	[Fact]
	public void SceneLoadingLoadsByNameWithProgressAndByIndex()
	{
		Host.SetScenes("Cover", "Level1");
		Host.LoadScene("Cover");
		var loader = Make.Add<SceneLoading>("Loader");
		loader.loadingProcessInfoRoot = Make.Add<RectTransform>("Progress");
		loader.loadingPercentText = Make.Add<Text>("Percent", loader.loadingProcessInfoRoot);
		Host.Frame();
		// The progress root starts hidden.
		Assert.False(loader.loadingProcessInfoRoot.gameObject.activeSelf);

		loader.LoadScene("Level1");
		// Four frames in, the percent text reads 30.00%, a two-decimal percentage, and the
		// progress root is visible.
		Host.Frame(4);
		Assert.Equal("30.00%", loader.loadingPercentText.text);
		Assert.True(loader.loadingProcessInfoRoot.gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => SceneLoading.GetCurrentSceneName() == "Level1", 2f));

		var plain = Make.Add<SceneLoading>("Plain");
		// Loading with an empty name returns to Cover, the first scene in the host's list.
		plain.LoadScene("");
		Host.Frame();
		Assert.Equal("Cover", SceneLoading.GetCurrentSceneName());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MultiSceneManageKeepsOneAdditiveAreaAtATime()
	{
		Host.SetScenes("Garage", "scene1", "scene2");
		foreach (string s in new[] { "scene1", "scene2" })
			Host.OnSceneLoad(s, () => Make.Add<SceneItem>("Area " + s).sceneName = s);
		Host.LoadScene("Garage");

		// Areas load additively: Garage stays the active scene while nowSceneName and nowScene
		// track scene2.
		MultiSceneManage.GetSingle().LoadScene("scene2");
		Host.Frame();
		Assert.Equal("scene2", MultiSceneManage.nowSceneName);
		Assert.Equal("scene2", MultiSceneManage.GetSingle().nowScene.sceneName);
		Assert.Equal("Garage", SceneManager.GetActiveScene().name);

		// Loading scene1 unloads scene2, leaving only scene1's item.
		MultiSceneManage.GetSingle().LoadScene("scene1");
		Host.Frame();
		Assert.Equal(new[] { "scene1" }, Object.FindObjectsOfType<SceneItem>().Select(i => i.sceneName));
		Assert.Empty(Host.exceptions);
	}

	// ---- tips and time freeze ----

	[Fact]
	public void TipFreezesTimeUntilATapAfterOneSecond()
	{
		var listener = Make.Add<Answer>("Rule");
		NotificationCenter.DefaultCenter.AddObserver(listener, "TipRead");
		var tip = Make.Add<Tip>("Tip");
		tip.message = "TipRead";
		// The tip freezes time on its first frame.
		Host.Frame();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(TimeManager.IsTimeFreeze);

		// A tap in the first second is ignored and the tip stays.
		Host.PressKey(KeyCode.Mouse0);
		Host.Frame();
		Host.ReleaseKey(KeyCode.Mouse0);
		Assert.True(tip != null);

		// After more than a second, a tap closes the tip, restores a time scale of 1 and posts its
		// message with the tip as sender.
		Host.Run(1.1f);
		Host.PressKey(KeyCode.Mouse0);
		Host.Frame();
		Assert.True(tip == null);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(new[] { "TipRead:Tip" }, listener.got);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TimeFreezeHoldsWhileAnyRequesterHoldsIt()
	{
		var a = new GameObject("a");
		var b = new GameObject("b");
		// Freezes are held per requester: releasing a alone keeps time at 0. A scale set while
		// frozen takes effect only when b releases, giving 2.
		TimeManager.scale = 0.5f;
		TimeManager.FreezeTime(a);
		TimeManager.FreezeTime(b);
		TimeManager.UnFreezeTime(a);
		Assert.Equal(0f, Time.timeScale);
		TimeManager.scale = 2f;
		Assert.Equal(0f, Time.timeScale);
		TimeManager.UnFreezeTime(b);
		Assert.Equal(2f, Time.timeScale);
	}

	[Fact]
	public void TipNodeStopsTimeWhileShownAndATapCompletesIt()
	{
		var handle = Make.Add<MissionHandle>("Mission");
		var node = Make.Add<TipNode>("TipNode", handle.transform);
		node.nodeName = "TipNode";
		node.type = MissionNode.MissionNodeType.Sequence;
		node.tip = new GameObject("TipPanel");
		node.tip.transform.SetParent(node.transform);
		node.startNextMission = true;
		var next = Make.Add<MissionNode>("Next", handle.transform);
		next.nodeName = "Next";
		next.type = MissionNode.MissionNodeType.Sequence;
		// InitNodes activates the first node. Its tip panel appears after about a second and then
		// stops time.
		handle.InitNodes();
		Assert.True(node.isActive);
		Assert.False(node.tip.activeSelf);

		Host.Run(1.1f);
		Assert.True(node.tip.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Host.Run(1.1f);
		Host.PressKey(KeyCode.Mouse0);
		Host.Frame();

		// The tap hides the panel and keeps it under the node. It also restores time and, because
		// startNextMission is set, activates the next node.
		Assert.False(node.tip.activeSelf);
		Assert.Same(node.transform, node.tip.transform.parent);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(next.isActive);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void GuiderRunsItsActionOnClickAndKeepsOnlyTheNewest()
	{
		var old = Make.Add<Guider>("OldGuide");
		var guider = Make.Add<Guider>("Guide");
		var button = Make.Add<Button>("Action", guider.transform);
		button.onClick.AddListener(guider.OnActionButtonClicked);
		int called = 0;
		// OnActionButtonClicked runs the callback stored by SetAction.
		guider.SetAction(() => called++);

		Make.Click(button);
		Host.Frame();
		Assert.Equal(1, called);
		// After one click the action has run exactly once, and both guider objects are gone by the
		// next frame.
		Assert.True(guider == null && old == null);
		Assert.Empty(Host.exceptions);
	}
}
