/*
 * Drives the garage, the unlock panels, the shop and the special offers by calling their handlers
 * directly. The constructor resets the game data, turns rewarded video and ad fill off, and
 * registers the ad, SDK, dialog and unlock-prompt objects as loadable resources. Helper builders
 * put together scrollers, panels, stat bars and widget databases from bare GameObjects. Tests then
 * assert money, unlock flags, stock counts and which widget sits on top. Store purchases only pay
 * out when SDKManager.Instance().OnBuy() is called, so several tests check the balance both before
 * and after that call.
 */
using System;
using System.Linq;
using EnhancedUI.EnhancedScroller;
using GameDataEditor;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

public class GarageAndShopTests
{
	/// <summary>
	/// Rewarded video and ad fill start off; tests that need an ad turn it on themselves. The
	/// garage widget and gift-panel first-enter flags are cleared before any garage is built.
	/// </summary>
	public GarageAndShopTests()
	{
		Make.Fresh();
		Host.SetScenes("Garage", "scene1");
		IronSource.Agent.fillAds = false;
		IronSource.Agent.rewardedVideoAvailable = false;
		Garage.initWidgets = false;
		GiftPanel.FirstEnter = false;
		// The ads object is kept inactive until its prefab field is set, so Unity does not call
		// the component's Awake before the field has a value; the events prefab is also registered
		// under "events".
		var ads = new GameObject("ads");
		ads.SetActive(false);
		ads.AddComponent<IronSourceAdsManagers>().ironSourceEventsPrefab = Make.Add<IronSourceEvents>();
		Host.RegisterResource("events", ads.GetComponent<IronSourceAdsManagers>().ironSourceEventsPrefab.gameObject);
		ads.SetActive(true);
		Make.Add<SDKManager>();
		Make.Add<FirstPurchaseSingleton>();
		Make.Add<FinalPosition>("FWindow").positionType = FinalPosition.PositionType.FWindow;
		// The dialog gets its text, its three buttons and one unlock panel before it is registered
		// as "Dialog"; tests later reach the window that is shown through
		// FindObjectOfType<InfoWindowsCtrl>.
		var dialog = UI("Dialog").AddComponent<InfoWindowsCtrl>();
		dialog.info = Make.Add<Text>("info", dialog.transform);
		dialog.ok = UI("ok", dialog.transform); dialog.yes = UI("yes", dialog.transform); dialog.no = UI("no", dialog.transform);
		dialog.unlockTypePanels.Add(Make.Add<UnlockTypePanel>("unlock", dialog.transform));
		Host.RegisterResource("Dialog", dialog.gameObject);
		// The unlock prompt is built the same way and registered under its type name; the paint
		// purchase in the garage test reaches it through FindObjectOfType.
		var prompt = UI("WatchAdToUnlockItem").AddComponent<WatchAdToUnlockItem>();
		prompt.info = Make.Add<Text>("info", prompt.transform);
		prompt.unlockPanel = Make.Add<UnlockTypePanel>("unlock", prompt.transform);
		Host.RegisterResource("WatchAdToUnlockItem", prompt.gameObject);
	}

	/// <summary>
	/// Makes a GameObject with a RectTransform; parenting with worldPositionStays false keeps its
	/// local position, rotation and scale unchanged.
	/// </summary>
	static GameObject UI(string name, Transform parent = null)
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>
	/// Each widget id gets a prefab registered at UI/&lt;id&gt; and a database entry pointing to
	/// that path, and the database is handed to a new WidgetManager. Tests read CheckTopWidget on
	/// it to see which panel a handler opened.
	/// </summary>
	static WidgetManager Widgets(params WidgetName[] ids)
	{
		var db = ScriptableObject.CreateInstance<WidgetDatabase>();
		foreach (var id in ids)
		{
			var prefab = UI(id.ToString());
			prefab.AddComponent<Widget>();
			Host.RegisterResource("UI/" + id, prefab);
			db.Add(new WidgetData { Id = id, perfabPath = "UI/" + id });
		}
		var manager = Make.Add<WidgetManager>("Widgets");
		manager.database = db;
		return manager;
	}

	/// <summary>
	/// Assembles a list controller of type T whose cell prefab is TView, with the cell registered
	/// under cells/&lt;name&gt;. dynamic lets one helper fill the same-named view, lockObj,
	/// scroller and cellViewPrefab fields on the different controller and view types; car cells
	/// also get a gift image.
	/// </summary>
	static T Scroller<T, TView>(string name) where T : MonoBehaviour, IEnhancedScrollerDelegate where TView : EnhancedScrollerCellView
	{
		var root = UI(name);
		((RectTransform)root.transform).sizeDelta = new Vector2(113 * 5, 100);
		var cell = UI(name + "Cell").AddComponent<TView>();
		cell.cellIdentifier = name;
		dynamic view = cell;
		view.view = cell.gameObject.AddComponent<Image>();
		view.lockObj = UI("lock", cell.transform);
		if (cell is BuyCarItemView car) car.giftImage = UI("gift", cell.transform);
		Host.RegisterResource("cells/" + name, cell.gameObject);
		var control = root.AddComponent<T>();
		dynamic c = control;
		c.scroller = root.AddComponent<EnhancedScroller>();
		c.cellViewPrefab = cell;
		return control;
	}

	/// <summary>
	/// A stat bar with current and target text; the garage tests read these to check stat values
	/// after upgrades.
	/// </summary>
	static PropertyDisplayer Displayer(string name)
	{
		var d = Make.Add<PropertyDisplayer>(name);
		d.currentInfoText = Make.Add<Text>("current", d.transform);
		d.targetInfoText = Make.Add<Text>("target", d.transform);
		return d;
	}

	/// The garage scene: the three lists, the unlock and upgrade panels, the custom buttons, the stat bars.
	static Garage GarageScene()
	{
		// Each car's show model is registered under ShowBus/<toshow>; the browse test later checks
		// that only the current car's show is active.
		foreach (var car in Main.Sington().GetAllCars()) Host.RegisterResource("ShowBus/" + car.toshow, new GameObject(car.toshow));
		Make.Add<SpecialOfferScroll>();
		var go = new GameObject("Garage");
		// The Garage stays inactive until its lists, panels, texts and buttons are all set, so its
		// start-up code sees the full setup; the 0.3 s run afterwards lets the first selection
		// settle.
		go.SetActive(false);
		var g = go.AddComponent<Garage>();
		g.CarControl = Scroller<BuyCarControl, BuyCarItemView>("cars");
		g.paintItemControl = Scroller<PaintItemControl, CarItemsView>("paints");
		g.wheelControl = Scroller<WheelItemControl, CarItemsView>("wheels");
		g.CarControl.garage = g.paintItemControl.garage = g.wheelControl.garage = g;
		g.unlockPanel = Make.Add<UnlockTypePanel>("unlockPanel");
		g.upgradePanel = Make.Add<UnlockTypePanel>("upgradePanel");
		g.upgradePanel.unLockItem.coin = 400;   // the upgrade price the scene gives the panel
		// A stock of -1 keeps the upgrade item unlimited, so repeated upgrades never run out of
		// stock, only of money.
		g.upgradePanel.unLockItem.goodCount = -1;
		g.describleText = Make.Add<Text>("describe");
		g.levelImg = Make.Add<Image>("level");
		g.speedProperty.Add(Displayer("speed"));
		g.handleProperty.Add(Displayer("handle"));
		((CarItemsView)g.wheelControl.cellViewPrefab).changeDataMessage = "ChangeWheel";
		// One three-state button for each custom state; every config uses FreashPartyBusSurface
		// for both refresh messages.
		foreach (var state in new[] { GarageState.PaintCustom, GarageState.WheelCustom, GarageState.UpgradeCustom, GarageState.CustomMenu })
		{
			var button = Make.Add<ThreeStateButton>(state.ToString());
			button._button = button.gameObject.AddComponent<Button>();
			g.customTypeConfigs.Add(new CustomTypeConfig { customType = state, customButton = button, refreshDataMessage = "FreashPartyBusSurface", refreshTempDataMessage = "FreashPartyBusSurface" });
		}
		go.SetActive(true);
		Host.Run(0.3f);
		return g;
	}

	/// <summary>
	/// Finds the active cell view showing the given key; First throws if no active cell shows it.
	/// </summary>
	static CarItemsView Cell(CarItemsControlBase list, string key) =>
		Enumerable.Range(0, list.scroller.activeCellViews.Count).Select(i => (CarItemsView)list.scroller.activeCellViews[i]).First(c => c._data.Key == key);

	// ---------- Garage ----------

	[Fact]
	public void GarageBrowsesUnlocksUpgradesPaintsAndPlays()
	{
		var widgets = Widgets(WidgetName.ModesSelectPanel);
		var g = GarageScene();
		var money = Main.Sington().GetUserData();
		// Loader1 is selected first and shows 40 as current and 60 as target speed.
		Assert.Equal("Loader1", g.GetNowCar().Key);
		Assert.Equal("40", g.speedProperty[0].currentInfoText.text);
		Assert.Equal("60", g.speedProperty[0].targetInfoText.text);

		// Browsing wraps around: left from Loader1 goes to Loader7, and two rights from there pass
		// Loader1 to reach Loader2.
		g.OnLeft();
		Assert.Equal("Loader7", g.GetNowCar().Key);
		g.OnRight(); g.OnRight();
		Assert.Equal("Loader2", g.GetNowCar().Key);
		Assert.True(g.carShows[1].activeSelf && !g.carShows[0].activeSelf);
		var list = g.CarControl.scroller.activeCellViews;
		var third = Enumerable.Range(0, list.Count).Select(i => (BuyCarItemView)list[i]).First(c => c._data.Key == "Loader3");
		// Clicking the Loader3 cell selects that car once the 0.3 s run is over; OnLeft then steps
		// back to Loader2 for the purchases below.
		third.OnClick();
		Host.Run(0.3f);
		Assert.Equal("Loader3", g.GetNowCar().Key);
		g.OnLeft();

		// Unlocking Loader2 through carUnlock2 costs 2000: 2500 leaves 500.
		money.money = 2500;
		g.unlockPanel.UnLockByCashBuy();
		Assert.True(g.GetNowCar().isunlock);
		Assert.Equal(500, money.money);

		money.money = 1000;
		// At 400 per upgrade, 1000 pays for two (1000 - 800 = 200); the third call finds only 200,
		// so the level stops at 2 and the bars show 53 speed and 36 handling.
		g.upgradePanel.UnLockByCashBuy();
		g.upgradePanel.UnLockByCashBuy();
		g.upgradePanel.UnLockByCashBuy();
		Assert.Equal(2, g.GetNowCar().nowLevel);
		Assert.Equal(200, money.money);
		Assert.Equal("53", g.speedProperty[0].currentInfoText.text);
		Assert.Equal("36", g.handleProperty[0].currentInfoText.text);

		// Clicking a paint only sets temppaint, and the owned nowpaint stays the same; the frame
		// lets the unlock prompt appear.
		g.PaintClick();
		Assert.Equal(GarageState.PaintCustom, g.currentState);
		var owned = g.GetNowCar().nowpaint;
		var paint = Cell(g.paintItemControl, g.GetNowCar().paint_list[1].Key);
		paint.OnClick();
		Assert.Same(paint._data, g.GetNowCar().temppaint);
		Assert.Same(owned, g.GetNowCar().nowpaint);
		Host.Frame();
		money.money = 1000;
		var prompt = UnityEngine.Object.FindObjectOfType<WatchAdToUnlockItem>();
		// Buying through the prompt's panel unlocks the paint and makes it the owned paint,
		// charging 200 (1000 to 800).
		prompt.unlockPanel.UnLockByCashBuy();
		Assert.True(paint._data.isunlock);
		Assert.Same(paint._data, g.GetNowCar().nowpaint);
		Assert.Equal(800, money.money);

		// After the 0.6 s wait, a wheel click sets tempwheel, and CustomMenu leaves nowwheel equal
		// to it.
		Host.Run(0.6f);
		g.WheelClick();
		var wheel = Cell(g.wheelControl, g.GetNowCar().wheel_list[2].Key);
		wheel.OnClick();
		Assert.Same(wheel._data, g.GetNowCar().tempwheel);
		g.CustomMenu();
		Assert.Same(g.GetNowCar().nowwheel, g.GetNowCar().tempwheel);

		// GarageUnlockCheck turns on a marker for each custom kind that can be bought now. With
		// the current balance the paint and upgrade markers show; at 100 all three go off after
		// 0.3 s without another FreshState call.
		var check = Make.Add<GarageUnlockCheck>();
		check.targetGarage = g;
		check.paintUnlockAvailable = new GameObject("p"); check.tyreUnlockAvailable = new GameObject("t"); check.upgradeAvailable = new GameObject("u");
		check.FreshState();
		Assert.True(check.paintUnlockAvailable.activeSelf && check.upgradeAvailable.activeSelf);
		money.money = 100;
		Host.Run(0.3f);
		Assert.False(check.paintUnlockAvailable.activeSelf || check.tyreUnlockAvailable.activeSelf || check.upgradeAvailable.activeSelf);

		// Play with the unlocked Loader2 opens the mode-select panel and stores the car as
		// nowLoader.
		g.Play();
		Assert.True(widgets.CheckTopWidget(WidgetName.ModesSelectPanel));
		Assert.Equal("Loader2", Main.Sington().GetUserData().nowLoader);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PlayWithLockedCarAsksToUnlockThenGoesOn()
	{
		var widgets = Widgets(WidgetName.ModesSelectPanel);
		var g = GarageScene();
		// OnRight selects the locked Loader2, so Play opens the dialog with carUnlock2's panel and
		// no widget. Buying it with exactly 2000 unlocks the car, and the flow then goes on to the
		// mode-select panel.
		g.OnRight();
		g.Play();
		Assert.Null(widgets.GetTopWidget());
		var dialog = UnityEngine.Object.FindObjectOfType<InfoWindowsCtrl>();
		Assert.Equal("carUnlock2", dialog.unlockTypePanels[0].unLockItem.Key);

		Main.Sington().GetUserData().money = 2000;
		dialog.unlockTypePanels[0].UnLockByCashBuy();
		Assert.True(g.GetNowCar().isunlock);
		Assert.True(widgets.CheckTopWidget(WidgetName.ModesSelectPanel));
		Assert.Equal("Loader2", Main.Sington().GetUserData().nowLoader);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void UpgradeStopsAtLevelFive()
	{
		var g = GarageScene();
		// From level 4 a single 400 purchase reaches level 5, the top level: the upgrade panel
		// hides, the level bar is full, speed shows 60, and the upgrade state no longer reports an
		// item to unlock.
		g.GetNowCar().nowLevel = 4;
		Main.Sington().GetUserData().money = 1000;
		g.upgradePanel.UnLockByCashBuy();
		Assert.Equal(5, g.GetNowCar().nowLevel);
		Assert.False(g.upgradePanel.gameObject.activeSelf);
		Assert.Equal(1f, g.levelImg.fillAmount);
		Assert.Equal("60", g.speedProperty[0].currentInfoText.text);
		Assert.False(g.DetectHasLockItemCustomType(GarageState.UpgradeCustom));
	}

	[Fact]
	public void ItemBuyButtonsChangePaintAndBoardInTheGarage()
	{
		var g = GarageScene();
		var button = Make.Add<ItemBuyButton>();
		button.paintColor = Make.Add<Image>("c", button.transform); button.button = Make.Add<Image>("b", button.transform);
		button.carlock = Make.Add<Image>("l", button.transform); button.needmoney = Make.Add<Text>("m", button.transform);
		button.type = ItemBuyButton.ItemType.paint;
		// A paint-type button sets the car's temppaint; after switching the same button to board,
		// clicking must not throw.
		button.LoadData(g.GetNowCar().paint_list[0]);
		button.OnClick();
		Assert.Same(g.GetNowCar().paint_list[0], g.GetNowCar().temppaint);
		button.type = ItemBuyButton.ItemType.board;
		button.OnClick();
		Assert.Empty(Host.exceptions);
	}

	// ---------- Unlock choices ----------

	static UnlockTypePanel Panel()
	{
		// Builds an unlock panel with a root for each way to unlock (coin, ad, dollar, gift), plus
		// a group root and a mask root, so tests can read which roots SetUnlockType turns on.
		var p = Make.Add<UnlockTypePanel>();
		p.unlockTypesRoot = UI("types", p.transform); p.unlockTypeMaskRoot = UI("mask", p.transform);
		p.coinUnlockRoot = UI("coin", p.transform); p.watchUnlockRoot = UI("watch", p.transform);
		p.dollarUnlockRoot = UI("dollar", p.transform); p.giftUnlockRoot = UI("gift", p.transform);
		p.coinPriceText = Make.Add<Text>("price", p.transform);
		return p;
	}

	/// <summary>
	/// Generic form of the lookup that returns the record directly.
	/// </summary>
	static GDEUnLockItemData Item(string key) => GDEDataExtensions.TryGetCustom<GDEUnLockItemData>(key);

	[Fact]
	public void UnlockTypePanelUnlocksByCoinsAdGiftOrStore()
	{
		var widgets = Widgets(WidgetName.CompositeShops);
		var panel = Panel();
		var item = Item("carUnlock2");
		int unlocked = 0;
		// For carUnlock2 only the coin and ad roots show, priced at 2000; the callback counts
		// successful unlocks.
		panel.SetUnlockType(item, () => unlocked++);
		Assert.True(panel.coinUnlockRoot.activeSelf && panel.watchUnlockRoot.activeSelf);
		Assert.False(panel.dollarUnlockRoot.activeSelf || panel.giftUnlockRoot.activeSelf || panel.unlockTypeMaskRoot.activeSelf);
		Assert.Equal("2000", panel.coinPriceText.text);

		var user = Main.Sington().GetUserData();
		user.money = 2500;
		// Stock is set to 3 so the coin buy visibly takes one (3 to 2), along with 2000 of the
		// 2500.
		item.goodCount = 3;
		panel.UnLockByCashBuy();
		Assert.Equal(1, unlocked);
		Assert.Equal(500, user.money);
		Assert.Equal(2, item.goodCount);

		// With rewarded video available, the ad path unlocks after 0.2 s.
		IronSource.Agent.rewardedVideoAvailable = true;
		panel.UnLockByWatchAd();
		Host.Run(0.2f);
		Assert.Equal(2, unlocked);

		// The gift path unlocks nothing; it opens the composite shop.
		panel.UnLockByOnGift();
		Assert.True(widgets.CheckTopWidget(WidgetName.CompositeShops));

		// A store purchase does not unlock on its own, even after a second has passed; only OnBuy
		// runs the callback, bringing the count to 3.
		panel.UnLockByPurchassItem();
		Host.Run(1);
		Assert.Equal(2, unlocked);
		SDKManager.Instance().OnBuy();
		Assert.Equal(3, unlocked);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void UnlockWithoutMoneyOffersShopAndWithoutAdOnlyTells()
	{
		var widgets = Widgets(WidgetName.CompositeShops);
		var panel = Panel();
		int unlocked = 0;
		panel.SetUnlockType(Item("carPaintUnlock"), () => unlocked++);
		// 100 is below carPaintUnlock's 200, so the dialog shows notenoughMoney, and Yes opens the
		// shop while no money is taken.
		Main.Sington().GetUserData().money = 100;
		panel.UnLockByCashBuy();
		var dialog = UnityEngine.Object.FindObjectOfType<InfoWindowsCtrl>();
		Assert.Equal(InfoWindowsCtrl.notenoughMoney, dialog.info.text);
		dialog.OnYes();
		Assert.True(widgets.CheckTopWidget(WidgetName.CompositeShops));
		Host.Frame();

		// With no rewarded video, the dialog shows notAdCheckinternet after a second; nothing
		// unlocks and the balance stays 100.
		panel.UnLockByWatchAd();
		Host.Run(1);
		Assert.Equal(InfoWindowsCtrl.notAdCheckinternet, UnityEngine.Object.FindObjectOfType<InfoWindowsCtrl>().info.text);
		Assert.Equal(0, unlocked);
		Assert.Equal(100, Main.Sington().GetUserData().money);

		// Passing false shows only the mask root and hides the group root and every unlock choice.
		panel.SetUnlockType(Item("carUnlock3"), null, false);
		Assert.True(panel.unlockTypeMaskRoot.activeSelf);
		Assert.False(panel.unlockTypesRoot.activeSelf || panel.coinUnlockRoot.activeSelf || panel.watchUnlockRoot.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	// ---------- Shop and offers ----------

	static BuyCashButton CashButton(Transform parent)
	{
		// A cash-pack button with icon, coin amount, price text and a hot flag.
		var b = UI("cash", parent).AddComponent<BuyCashButton>();
		b.icon = Make.Add<Image>("icon", b.transform); b.coinText = Make.Add<Text>("coin", b.transform);
		b.priceText = Make.Add<Text>("price", b.transform); b.hotFlag = UI("hot", b.transform);
		return b;
	}

	[Fact]
	public void ShopListsWatchAdItemsAndCashPackPaysOnlyWhenStoreAnswers()
	{
		// After one frame the cash-pack prefab is hidden and no cash packs are listed; the shop
		// has 1 + 5 + 1 children, the two prefabs plus five created entries.
		var shop = Make.Add<Shop>();
		shop.cashPackPrefab = CashButton(shop.transform);
		shop.watchAdItemPrefab = UI("watch", shop.transform);
		Host.Frame();
		Assert.False(shop.cashPackPrefab.gameObject.activeSelf);
		Assert.Empty(shop.cashPackList);
		Assert.Equal(1 + 5 + 1, shop.transform.childCount);

		var pack = shop.cashPackPrefab;
		// pack3 shows "$ 4.99" and its hot flag. ClickBuy leaves money at 1000 even after a
		// second, and OnBuy adds 8000 to reach 9000.
		pack.FillInfo(GDEDataExtensions.TryGetCustom<GDEShopData>("pack3"));
		Assert.Equal("$ 4.99", pack.priceText.text);
		Assert.True(pack.hotFlag.activeSelf);
		var user = Main.Sington().GetUserData();
		pack.ClickBuy();
		Host.Run(1);
		Assert.Equal(1000, user.money);
		SDKManager.Instance().OnBuy();
		Assert.Equal(9000, user.money);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FirstPurchaseItemsFillInOrderAndRewardOncePaid()
	{
		// CreateItems lists removead, then carUnlock2 to carUnlock7, in that order; the second
		// entry shows "$ 0.49" and "Loader 2".
		var control = new GameObject("control");
		var fill = control.AddComponent<FirstPurchaseFill>();
		fill.pageSelect = Make.Add<PageSelect>();
		fill.itemParent = UI("items").transform;
		var proto = UI("item", fill.itemParent).AddComponent<FirstPurchaseItem>();
		proto.gameObject.AddComponent<Button>();
		proto.addText = Make.Add<Text>("add", proto.transform); proto.priceText = Make.Add<Text>("price", proto.transform);
		proto.icon = Make.Add<Image>("icon", proto.transform);
		proto.unavailableFlags.Add(UI("soldOut", proto.transform));
		fill.itemPrefab = proto;
		fill.CreateItems();
		Assert.Equal(new[] { "removead", "carUnlock2", "carUnlock3", "carUnlock4", "carUnlock5", "carUnlock6", "carUnlock7" }, fill.items.Select(i => i.Key));
		var car = fill.itemButtons[1];
		Assert.Equal("$ 0.49", car.priceText.text);
		Assert.Equal("Loader 2", car.addText.text);

		// FirstPurchaseControl goes on an inactive object so Unity does not call its Awake; only
		// its FistPurchase method is used, as the reward listener.
		var idle = new GameObject("purchase");
		idle.SetActive(false);
		var purchase = idle.AddComponent<FirstPurchaseControl>();
		car.purchaseReward.AddListener(() => purchase.FistPurchase(car));
		// The click only starts the purchase. After OnBuy, Loader2 is unlocked, carUnlock2's stock
		// is 0 and the sold-out flag shows.
		car.OnPurchaseClick();
		Assert.False(GDEDataExtensions.TryGetCustom<GDECarData>("Loader2").isunlock);
		SDKManager.Instance().OnBuy();
		Assert.True(GDEDataExtensions.TryGetCustom<GDECarData>("Loader2").isunlock);
		Assert.Equal(0, Item("carUnlock2").goodCount);
		Assert.True(car.unavailableFlags[0].activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void RemoveAdOfferLocksOnceAdsAreOffAndKeepsMaskWhenAsked()
	{
		// While ads are on, SetState hides the mask (scale zero) and keeps the button and the buy
		// image enabled.
		var item = UI("removead").AddComponent<FirstPurchaseItem>();
		item.gameObject.AddComponent<Button>();
		item.mask = Make.Add<Image>("mask", item.transform);
		item.buyButton = Make.Add<Image>("buy", item.transform);
		item.isRemoveAdOption = true;
		item.SetState();
		Assert.Equal(Vector3.zero, item.mask.transform.localScale);
		Assert.True(item.GetComponent<Button>().enabled && item.buyButton.gameObject.activeSelf);

		// Once banners are off for good, the item locks: SetState(false) disables the button and
		// hides the buy image but keeps the mask at zero, while the default call scales the mask
		// to one.
		SDKManager.Instance().CloseAdMobeBannerAllTheTime();
		item.SetState(false);
		Assert.Equal(Vector3.zero, item.mask.transform.localScale);
		Assert.False(item.GetComponent<Button>().enabled || item.buyButton.gameObject.activeSelf);
		item.SetState();
		Assert.Equal(Vector3.one, item.mask.transform.localScale);
	}

	[Fact]
	public void SpecialOfferShowsAfterItsWaitAndRewardsItsItemsWhenPaid()
	{
		// The scroll gets a timer, an item root, one remaining-time text, a layout with two slots
		// and an unlock panel; two frames without a saved phase end leave the timer off.
		var scroll = Make.Add<SpecialOfferScroll>();
		scroll.timerRoot = UI("timer"); scroll.itemsRoot = UI("items");
		scroll.showingTimeRemains.Add(Make.Add<Text>("remain"));
		var layout = Make.Add<SpecialOfferItemsLayout>();
		for (int i = 0; i < 2; i++) layout.itemLayouts.Add(Make.Add<ItemsLayout>("slot", layout.transform));
		layout.itemLayouts[0].infoText = Make.Add<Text>("t", layout.itemLayouts[0].transform);
		scroll.layouts.Add(layout);
		scroll.unlockPanel = Panel();
		Host.Frame(2);
		Assert.False(scroll.inShowingTimer || scroll.timerRoot.activeSelf);

		// Saving the current time as the phase end starts the showing phase; the remaining text
		// reads one hour, with a tick or two allowed for drift.
		PlayerPrefs.SetInt(SpecialOfferScroll.phaseEndTimeKey, SpecialOfferTime.TotalSecondFormTimeStart());
		Host.Frame(2);
		Assert.True(scroll.inShowingTimer && scroll.timerRoot.activeSelf);
		Assert.Contains(scroll.showingTimeRemains[0].text, new[] { "01:00:00", "59:59", "59:58" });
		// The first offer's first slot shows 1000.
		scroll.showSpecialOfferItems();
		Assert.Equal("1000", layout.itemLayouts[0].infoText.text);

		// Paying through the panel adds 1000 only on OnBuy (1000 to 2000), unlocks Loader2, uses
		// up specialOfferUnlockItem1, ends the showing phase and moves to offer2, saving index 1.
		scroll.unlockPanel.UnLockByPurchassItem();
		Assert.Equal(1000, Main.Sington().GetUserData().money);
		SDKManager.Instance().OnBuy();
		Assert.Equal(2000, Main.Sington().GetUserData().money);
		Assert.True(GDEDataExtensions.TryGetCustom<GDECarData>("Loader2").isunlock);
		Assert.Equal(0, Item("specialOfferUnlockItem1").goodCount);
		Assert.False(scroll.inShowingTimer || scroll.itemsRoot.activeSelf);
		Assert.Equal("offer2", scroll.currentOffsetData.Key);
		Assert.Equal(1, PlayerPrefs.GetInt(SpecialOfferScroll.offerIndexKey));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SpecialOfferTimeCyclesHiddenAndShownPhases()
	{
		// First start is marked done and the last remain time is expired, so the first frame
		// starts a hidden phase: the show flag becomes 1, the scale becomes zero, and
		// lastRemainTime is stored about 5400 s ahead, counting time as day of year * 86400 plus
		// seconds of the day.
		PlayerPrefs.SetInt("fristStart_SpecialOffer", 1);
		PlayerPrefs.SetString(SpecialOfferTime.lastRemainTime, "0");
		var offer = Make.Add<SpecialOfferTime>();
		offer.special = new GameObject("special");
		offer.special.AddComponent<UITween>();
		offer.remainTime = Make.Add<Text>("remain");
		Host.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt(SpecialOfferTime.SpecialOfferTimerShowFlag));
		Assert.Equal(Vector3.zero, offer.transform.localScale);
		var now = DateTime.Now.DayOfYear * 86400 + DateTime.Now.TimeOfDay.TotalSeconds;
		Assert.InRange(double.Parse(PlayerPrefs.GetString(SpecialOfferTime.lastRemainTime)) - now, 5398, 5401);

		// The next frame shows the offer with a 30-minute countdown.
		Host.Frame();
		Assert.Equal(Vector3.one, offer.transform.localScale);
		Assert.Contains(offer.remainTime.text, new[] { "30:00", "29:59", "29:58" });

		// Expiring futureTime_30min ends the shown phase: the flag goes back to 0 and the scale to
		// zero.
		PlayerPrefs.SetString(SpecialOfferTime.futureTime_30min, "0");
		Host.Frame();
		Assert.Equal(0, PlayerPrefs.GetInt(SpecialOfferTime.SpecialOfferTimerShowFlag));
		Assert.Equal(Vector3.zero, offer.transform.localScale);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void UnlockAllAndRemoveAdsOffersStayHiddenYetRewardWhenPaid()
	{
		var g = GarageScene();
		// The unlock-all offer is hidden after SetGarage; once it is turned on and paid through
		// OnBuy, every car in the garage is unlocked.
		var all = Make.Add<UnlockAllItems_Cars>();
		all.unlockTypePanel = Panel();
		all.unlockTypePanel.unLockItem = Item("carUnlock7");
		all.SetGarage(g);
		Assert.False(all.gameObject.activeSelf);
		all.gameObject.SetActive(true);
		Host.Frame();
		all.unlockTypePanel.UnLockByPurchassItem();
		SDKManager.Instance().OnBuy();
		Assert.All(g.cars, c => Assert.True(c.isunlock));

		// While ads are still on, the remove-ad button hides itself, and a click without OnBuy
		// leaves the banner open.
		var removeButton = Make.Add<PurchaseRemoveAdButton>();
		Host.Frame();
		Assert.False(removeButton.gameObject.activeSelf);
		removeButton.OnPurchaseClick();
		Assert.True(SDKManager.Instance().isAdmobBannerOpen);

		// buyBtn and closeBtn are private fields, so reflection sets them before the first frame.
		Host.RegisterResource("RemoveAds/RemoveAdsTipPanel", UI("tip"));
		var removeAds = UI("removeAds").AddComponent<PurchaseToRemoceAds>();
		var buy = Make.Add<Button>("buy", removeAds.transform);
		typeof(PurchaseToRemoceAds).GetField("buyBtn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(removeAds, buy);
		typeof(PurchaseToRemoceAds).GetField("closeBtn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(removeAds, Make.Add<Button>("close", removeAds.transform));
		Host.Frame();
		int money = Main.Sington().GetUserData().money;
		// A click plus OnBuy turns off banner and interstitial ads, pays 60000 and destroys the
		// panel; Unity's == null check is what reports a destroyed object.
		Make.Click(buy);
		SDKManager.Instance().OnBuy();
		Host.Frame();
		Assert.False(SDKManager.Instance().isAdmobBannerOpen || SDKManager.Instance().isAdmobInterstitialOpen);
		Assert.Equal(money + 60000, Main.Sington().GetUserData().money);
		Assert.True(removeAds == null);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void RestoreAndRemoveAdButtonsShowTheirState()
	{
		// The restore button hides itself here; the remove-ad button stays white while ads are on,
		// and pressing it opens the shop.
		var widgets = Widgets(WidgetName.ShopPanle);
		var restore = Make.Add<RestorePurchaseButton>();
		var remove = UI("remove").AddComponent<RemoveAdButton>();
		remove.gameObject.AddComponent<Image>();
		Host.Frame();
		Assert.False(restore.gameObject.activeSelf);
		Assert.Equal(Color.white, remove.GetComponent<Image>().color);
		remove.OnPointerUp(null);
		Assert.True(widgets.CheckTopWidget(WidgetName.ShopPanle));

		// Once interstitials are off for good, a newly made button is tinted grey at 0.5.
		SDKManager.Instance().CloseAdMobeInterstitialAllTheTime();
		var greyed = UI("remove2").AddComponent<RemoveAdButton>();
		greyed.gameObject.AddComponent<Image>();
		Host.Frame();
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), greyed.GetComponent<Image>().color);
		Assert.Empty(Host.exceptions);
	}
}
