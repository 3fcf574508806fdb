/*
 * Tests the menu's mode select, level select, scene select and layout widgets by building each
 * scene's objects in code. Each test drives them with Host frames, restarts and pointer events,
 * then checks active flags, texts, money and the scene that Loading goes on to. The constructor
 * gives each test a fresh player, resets the static first-show flag and loading target, declares
 * the four scenes, and registers a "changer" prefab that carries ChangeScene. Helpers build the
 * widget stack, mode buttons, the message box and the level panel. Host.Restart checks what
 * survives a restart: the chosen mode, unlocks and rewards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameDataEditor;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityHost;
using Xunit;

public class ModeAndLevelSelectTests
{
	public ModeAndLevelSelectTests()
	{
		Make.Fresh();
		// These values are static, so they are set here to give each test the first-show case and
		// an empty loading target.
		ModeSelect.isFirstShowUp = true;
		Loading.loadName = "";
		Host.SetScenes("Menu", "Loading", "ingame", "Garage");
		var changer = new GameObject("changer");
		changer.AddComponent<ChangeScene>();
		// After the crane mode first starts, its test expects to find an object named "changer" in
		// the scene.
		Host.RegisterResource("changer", changer);
	}

	static GameObject UI(string name, Transform parent = null)
	{
		// Passing RectTransform to the constructor makes it the object's transform, so the
		// RectTransform casts in the tests hold.
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	/// The panel stack of the menu, with a prefab for each named panel.
	static WidgetManager Widgets(params WidgetName[] ids)
	{
		// Each id gets a prefab registered at "UI/" plus the id and a database entry with that
		// path, so the manager can build the panel when it is pushed.
		var db = ScriptableObject.CreateInstance<WidgetDatabase>();
		foreach (var id in ids)
		{
			var prefab = UI(id.ToString());
			// The reward tip needs an ItemsTipW with an icon and a text, because the reward test
			// reads infoText from the top widget.
			if (id == WidgetName.OutletsTipPanel)
			{
				var tip = prefab.AddComponent<ItemsTipW>();
				tip.icons = new[] { Make.Add<Image>("icon", prefab.transform) };
				tip.infoText = Make.Add<Text>("info", prefab.transform);
			}
			else prefab.AddComponent<Widget>();
			Host.RegisterResource("UI/" + id, prefab);
			db.Add(new WidgetData { Id = id, perfabPath = "UI/" + id });
		}
		var manager = Make.Add<WidgetManager>("Widgets");
		manager.database = db;
		return manager;
	}

	/// Waits for the fade into "Loading" and gives the scene it goes on to.
	static string LoadedThroughLoading()
	{
		// RunUntil gives up at 3 and returns false, which fails the test if the fade to Loading
		// never happens.
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Loading", 3));
		return Loading.loadName;
	}

	// ---------- mode select ----------

	static T ModeButton<T>(ModeSelect panel, string name, float x) where T : ModeSelectBaseButton
	{
		var b = Make.Add<T>(name, panel.transform);
		b.transform.position = new Vector3(x, 0, 0);
		b.modeName = name;
		// One child per flag list lets Selected and the lock checks read index 0 of each.
		b.selectFlags.Add(UI(name + " on", b.transform));
		b.unSelectFlags.Add(UI(name + " off", b.transform));
		b.lockStateItems.Add(UI(name + " locked", b.transform));
		b.hasUnLockStateItems.Add(UI(name + " open", b.transform));
		b.unlockStateDescribleText = Make.Add<Text>(name + " state", b.transform);
		b.unLockType = Make.Add<UnlockTypePanel>(name + " price", b.transform);
		b.unLockType.coinUnlockRoot = UI(name + " coin", b.unLockType.transform);
		b.unLockType.coinPriceText = Make.Add<Text>(name + " coins", b.unLockType.transform);
		// Every button takes its price from the same GDE record, so the crane and the free ride
		// both show a price of 500.
		b.unLockItemPrice = GDEDataExtensions.TryGetCustom<GDEUnLockItemData>("carBoardUnlock");
		return b;
	}

	/// The mode panel with its buttons added out of order: level, crane and truck from left to right.
	static ModeSelect ModePanel(out ModeSelect_Level level, out ModeSelect_Crane crane, out ModeSelect_Truck truck, Action<ModeSelect> settings = null)
	{
		var panel = Make.Add<ModeSelect>("ModesSelectPanel");
		// The panel stays inactive until the buttons, the mode list and any settings are in place,
		// so it first runs with all of them set.
		panel.gameObject.SetActive(false);
		// The creation order differs from the x order 0, 1, 2. The first test expects modeList to
		// follow x: level, crane, truck.
		truck = ModeButton<ModeSelect_Truck>(panel, "Truck", 2);
		level = ModeButton<ModeSelect_Level>(panel, "Level", 0);
		crane = ModeButton<ModeSelect_Crane>(panel, "Crane", 1);
		panel.GetModeList();
		settings?.Invoke(panel);
		panel.gameObject.SetActive(true);
		return panel;
	}

	/// <summary>
	/// A button counts as selected only when its first select flag is on and its first unselect
	/// flag is off.
	/// </summary>
	static bool Selected(ModeSelectBaseButton b) { return b.selectFlags[0].activeSelf && !b.unSelectFlags[0].activeSelf; }

	/// The message box prefab "Dialog" and the window it opens in.
	static void RegisterDialog()
	{
		// The dialog opens under "FWindow"; the paid-unlock test finds the dialog's text beneath
		// it.
		UI("FWindow");
		var dialog = UI("Dialog").AddComponent<InfoWindowsCtrl>();
		dialog.info = Make.Add<Text>("info", dialog.transform);
		dialog.ok = UI("ok", dialog.transform);
		dialog.yes = UI("yes", dialog.transform);
		dialog.no = UI("no", dialog.transform);
		Host.RegisterResource("Dialog", dialog.gameObject);
	}

	[Fact]
	public void ModeSelectPlaysTheChosenTruckModeWhichStaysAfterARestart()
	{
		Widgets(WidgetName.ModesSelectPanel);
		var panel = ModePanel(out var level, out var crane, out var truck);
		// Truck is unlocked before the first frame so the panel shows it as open and it can be
		// played.
		ModeInfo.GetSington().TruckIsUnlock = true;
		Host.Frame();
		WidgetManager.Instance.Push(WidgetName.ModesSelectPanel, false);
		Assert.Equal(new ModeSelectBaseButton[] { level, crane, truck }, panel.modeList);
		// Before any choice, mission mode is current.
		Assert.True(ModeInfo.GetSington().IsInMissionMode);

		// Only the mode chosen last stays selected; the others show their unselect flag.
		panel.OnModeSelect(crane);
		panel.OnModeSelect(truck);
		Assert.True(Selected(truck) && !Selected(crane) && !Selected(level));
		Assert.True(truck.hasUnLockStateItems[0].activeSelf && !truck.lockStateItems[0].activeSelf);
		Assert.Equal("Truck Unlocked", truck.unlockStateDescribleText.text);
		// Playing removes the mode panel from the widget stack and fades through Loading to
		// "ingame".
		panel.OnPlayCurrentSeelctMode();
		Assert.Null(WidgetManager.Instance.GetWidget(WidgetName.ModesSelectPanel));
		Assert.Equal("ingame", LoadedThroughLoading());

		// After a restart these values stay: truck mode, the truck unlock, and index 2, which is
		// truck's place in modeList. Crane stays locked.
		Host.Restart();
		Assert.True(ModeInfo.GetSington().IsInTruckMode);
		Assert.True(ModeInfo.GetSington().TruckIsUnlock);
		Assert.False(ModeInfo.GetSington().CranesIsUnlock);
		Assert.Equal(2, panel.LastChooseModeIndex);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void InitSelectPicksTheFirstLockedModeOnFirstShowThenTheLastChosen()
	{
		// The panel's inspector ticks: lock mode on first show only, else the last chosen mode.
		Action<ModeSelect> settings = p =>
		{
			// These private fields are set by reflection before the panel turns active, so they
			// act as ticked inspector boxes.
			foreach (string f in new[] { "initWithLockMode", "onlyFirstShowInitWithLockMode", "initWithLastMode" })
				typeof(ModeSelect).GetField(f, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(p, true);
		};
		var panel = ModePanel(out var level, out var crane, out var truck, settings);
		Host.Frame();
		// Level at index 0 is passed over. Crane, at index 1, is the first locked mode, so it
		// becomes current and shows its lock items and unlock question.
		Assert.Same(crane, panel.currentModeButton);
		Assert.True(crane.lockStateItems[0].activeSelf);
		Assert.Equal("Unlock Crane Now?", crane.unlockStateDescribleText.text);

		panel.OnModeSelect(level);
		Assert.Equal(0, panel.LastChooseModeIndex);
		// The flag is turned off by hand and level is chosen again. The flag stays off, so
		// choosing the current mode again does not redraw it.
		level.selectFlags[0].SetActive(false);
		panel.OnModeSelect(level);
		Assert.False(level.selectFlags[0].activeSelf);

		Host.Restart();
		// This is a second panel after the restart. It picks level, the last chosen mode, instead
		// of the first locked one.
		panel = ModePanel(out level, out crane, out truck, settings);
		Host.Frame();
		Assert.Same(level, panel.currentModeButton);
		Assert.True(Selected(level) && !Selected(crane));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LevelOpensTheLevelPanelAndCraneLoadsIngameOnlyTheFirstTime()
	{
		Widgets(WidgetName.ModesSelectPanel, WidgetName.LevelSelectPanel, WidgetName.PipeLevel);
		var panel = ModePanel(out var level, out var crane, out var truck);
		Host.Frame();
		WidgetManager.Instance.Push(WidgetName.ModesSelectPanel, false);

		// The first crane play sets crane mode, makes the changer and sets the loading target,
		// while the mode panel stays on top.
		crane.PlayMode();
		Assert.True(ModeInfo.GetSington().IsInCraneMode);
		Assert.NotNull(GameObject.Find("changer"));
		Assert.Equal("ingame", Loading.loadName);
		Assert.True(WidgetManager.Instance.CheckTopWidget(WidgetName.ModesSelectPanel));

		// The second play pushes PipeLevel and removes the mode panel instead of loading a scene.
		crane.PlayMode();
		Assert.True(WidgetManager.Instance.CheckTopWidget(WidgetName.PipeLevel));
		Assert.Null(WidgetManager.Instance.GetWidget(WidgetName.ModesSelectPanel));

		WidgetManager.Instance.Push(WidgetName.ModesSelectPanel, false);
		// Level plays in mission mode by opening the level panel in place of the mode panel.
		level.PlayMode();
		Assert.True(ModeInfo.GetSington().IsInMissionMode);
		Assert.True(WidgetManager.Instance.CheckTopWidget(WidgetName.LevelSelectPanel));
		Assert.Null(WidgetManager.Instance.GetWidget(WidgetName.ModesSelectPanel));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ALockedModeOffersItsPriceAndUnlocksAndEntersWhenPaid()
	{
		var panel = ModePanel(out var level, out var crane, out var truck);
		// With this flag set, a paid unlock goes straight on to crane mode and loads "ingame".
		crane.autoEnterModeAfterUnlock = true;
		Host.Frame();
		panel.OnModeSelect(crane);
		Assert.True(crane.unLockType.coinUnlockRoot.activeSelf);
		Assert.Equal("500", crane.unLockType.coinPriceText.text);

		RegisterDialog();
		// 400 is less than the 500 price: crane stays locked, the money is untouched, and the
		// dialog shows the not-enough-money text.
		Main.Sington().GetUserData().money = 400;
		crane.unLockType.UnLockByCashBuy();
		Assert.False(ModeInfo.GetSington().CranesIsUnlock);
		Assert.Equal(400, Main.Sington().GetUserData().money);
		Assert.Equal(InfoWindowsCtrl.notenoughMoney, GameObject.Find("FWindow").GetComponentInChildren<InfoWindowsCtrl>().info.text);

		// 600 minus the 500 price leaves 100.
		Main.Sington().GetUserData().money = 600;
		crane.unLockType.UnLockByCashBuy();
		Assert.True(ModeInfo.GetSington().CranesIsUnlock);
		Assert.Equal(100, Main.Sington().GetUserData().money);
		Assert.Equal("Crane Unlocked", crane.unlockStateDescribleText.text);
		Assert.True(crane.hasUnLockStateItems[0].activeSelf && !crane.lockStateItems[0].activeSelf);
		Assert.True(ModeInfo.GetSington().IsInCraneMode);
		Assert.Equal("ingame", LoadedThroughLoading());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FreeRideUnlocksForItsPriceAndPlaysTheFreeModeInIngame()
	{
		Widgets(WidgetName.ModesSelectPanel);
		// The settings add FreeRide at x = 3 and rebuild the list, so FreeRide lands at index 3.
		var panel = ModePanel(out var level, out var crane, out var truck, p => { ModeButton<ModeSelect_FreeRide>(p, "FreeRide", 3); p.GetModeList(); });
		var free = (ModeSelect_FreeRide)panel.modeList[3];
		Host.Frame();
		WidgetManager.Instance.Push(WidgetName.ModesSelectPanel, false);
		panel.OnModeSelect(free);
		Assert.Equal("Unlock FreeRide Now?", free.unlockStateDescribleText.text);

		RegisterDialog();
		Main.Sington().GetUserData().money = 400;
		free.unLockType.UnLockByCashBuy();
		Assert.False(ModeInfo.GetSington().FreeIsUnlock);
		Assert.Equal(400, Main.Sington().GetUserData().money);

		Main.Sington().GetUserData().money = 600;
		free.unLockType.UnLockByCashBuy();
		Assert.True(free.isUnlock);
		Assert.Equal(100, Main.Sington().GetUserData().money);
		Assert.Equal("FreeRide Unlocked", free.unlockStateDescribleText.text);

		panel.OnPlayCurrentSeelctMode();
		Assert.True(ModeInfo.GetSington().IsInFreeMode);
		Assert.Null(WidgetManager.Instance.GetWidget(WidgetName.ModesSelectPanel));
		Assert.Equal("ingame", LoadedThroughLoading());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ModeItemsFollowTheCurrentModeAndEachModesLock()
	{
		var panel = ModePanel(out var level, out var crane, out var truck);
		var setter = Make.Add<ModeSelectUISetter>("setter");
		int inits = 0;
		foreach (ModeSelectBaseButton b in new ModeSelectBaseButton[] { level, crane, truck })
		{
			// Each mode gets its own hud item. Only truck's entry counts its initAction calls, so
			// the test can check the entry runs once when truck becomes current.
			var entry = new ModeSelectUISetter.ModeItems { modeType = b };
			entry.items.Add(UI(b.modeName + " hud"));
			if (b == truck) entry.initAction.AddListener(() => inits++);
			setter.modeItems.Add(entry);
		}
		var states = Make.Add<ModeUnlockStateItems>("states");
		states.modeList.AddRange(panel.modeList);
		// The shared object is a lock item for crane and an open item for truck. The test expects
		// it to stay active while either of those asks for it.
		var shared = UI("shared");
		crane.lockStateItems.Add(shared);
		truck.hasUnLockStateItems.Add(shared);
		ModeInfo.GetSington().TruckIsUnlock = true;
		Host.Frame();

		// In mission mode only level's hud is shown.
		Assert.Equal(new[] { true, false, false }, setter.modeItems.Select(m => m.items[0].activeSelf));
		Assert.True(crane.lockStateItems[0].activeSelf && !crane.hasUnLockStateItems[0].activeSelf);
		Assert.True(truck.hasUnLockStateItems[0].activeSelf && !truck.lockStateItems[0].activeSelf);
		Assert.True(shared.activeSelf);

		// Switching to truck moves the shown hud to truck and runs its initAction once.
		truck.SaveChangeMode();
		Assert.Equal(new[] { false, false, true }, setter.modeItems.Select(m => m.items[0].activeSelf));
		Assert.Equal(1, inits);
		ModeInfo.GetSington().CranesIsUnlock = true;
		Host.Frame();
		Assert.True(crane.hasUnLockStateItems[0].activeSelf && !crane.lockStateItems[0].activeSelf);
		Assert.True(shared.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	// ---------- level select ----------

	static LevelIcon IconTemplate(Transform parent)
	{
		// The template has a number, a lock root with its image, three hidden star images and one
		// reward slot. The level list is copied from it.
		var icon = UI("level", parent).AddComponent<LevelIcon>();
		var t = icon.transform;
		icon.levelText = Make.Add<Text>("levelText", t);
		icon.lockLevelText = Make.Add<Text>("lockLevelText", t);
		icon.lockedRoot = UI("lockedRoot", t);
		icon.lockimage = Make.Add<Image>("lock", icon.lockedRoot.transform);
		icon.star = UI("star", t);
		icon.stars = Enumerable.Range(0, 3).Select(i => Make.Add<Image>("star" + i, icon.star.transform)).ToArray();
		foreach (var s in icon.stars) s.gameObject.SetActive(false);
		icon.levelRewardRoot = UI("reward", t);
		icon.levelReward = new[] { new LevelRewardInfo { rewardRoot = UI("slot", icon.levelRewardRoot.transform) } };
		icon.levelReward[0].rewardImg = Make.Add<Image>("img", icon.levelReward[0].rewardRoot.transform);
		icon.levelReward[0].rewardText = Make.Add<Text>("text", icon.levelReward[0].rewardRoot.transform);
		return icon;
	}

	/// The level select panel as its scene holds it: a pager over the content, the icon template
	/// laid out 5 x 2 a page, and the select script.
	static LevelSelect LevelPanel(bool pipeIcons = false, int anchors = 0)
	{
		var panel = UI("LevelSelectPanel");
		panel.SetActive(false);
		var content = UI("content", panel.transform);
		var icon = IconTemplate(content.transform);
		icon.isPipMode = pipeIcons;
		var maker = panel.AddComponent<LevelListMaker>();
		maker.copyLevel = icon.gameObject;
		maker.useHor = true;
		// Tiles are 100 apart across and -100 apart down.
		maker.tileXDistance = 100;
		maker.tileYDistance = -100;
		var pager = panel.AddComponent<SelectType1>();
		pager.rectTransfrom = (RectTransform)content.transform;
		var select = panel.AddComponent<LevelSelect>();
		select.maker = maker;
		select.pageSelect = pager;
		for (int i = 0; i < anchors; i++)
		{
			var a = UI("anchor" + i, panel.transform);
			((RectTransform)a.transform).anchoredPosition = new Vector2(i * 7, i * 3);
			select.anchorPosition.Add(a);
		}
		panel.SetActive(true);
		return select;
	}

	static LevelIcon Icon(LevelSelect select, string key)
	{
		// Single throws unless exactly one icon holds the key, so a missing or doubled level fails
		// the test.
		return select.levelList.Select(g => g.GetComponent<LevelIcon>()).Single(i => i.data.Key == key);
	}

	static GDELevelDataData Level(string key) { return GDEDataExtensions.TryGetCustom<GDELevelDataData>(key); }

	[Fact]
	public void LevelSelectOpensOnThePageOfTheCurrentLevelAndHandsOutRewardsOnce()
	{
		Widgets(WidgetName.OutletsTipPanel);
		// Current level 15, with levels 5 and 10 completed but not yet rewarded.
		Main.Sington().nowlevel = 15;
		Level("level5").isCompleted = true;
		Level("level10").isCompleted = true;
		int money = Main.Sington().GetUserData().money;

		var select = LevelPanel();
		Host.Frame();

		Assert.Equal(40, select.levelList.Count);
		// The expected numbers fit pages of 10 that are 1280 wide, filled down two rows per
		// column. Level 15 is index 14: page 1, slot 4, column 2, row 0, so x = 1280 + 200 = 1480.
		Assert.Equal(new Vector2(1480, 0), ((RectTransform)Icon(select, "level15").transform).anchoredPosition);
		Assert.Equal(1, select.pageSelect.nowPage);
		Assert.True(Level("level5").hadRewarded);
		// Opening pays level 5's 100 coins, shows "100 Coins" in the tip, and hides that icon's
		// reward image.
		Assert.Equal(money + 100, Main.Sington().GetUserData().money);
		Assert.Equal("100 Coins", ((ItemsTipW)WidgetManager.Instance.GetTopWidget()).infoText.text);
		Assert.False(Icon(select, "level5").levelReward[0].rewardImg.gameObject.activeSelf);

		// Rewards come one after another. After running on, level 10 has paid too, with 200 more
		// for 300 in all.
		Host.Run(7);
		Assert.True(Level("level10").hadRewarded);
		Assert.Equal(money + 300, Main.Sington().GetUserData().money);
		Host.Restart();
		LevelPanel();
		Host.Frame();
		// After a restart, opening the panel again pays nothing, since both levels are marked
		// rewarded.
		Assert.Equal(money + 300, Main.Sington().GetUserData().money);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LevelSelectOpensWithACompletedPipeLevel()
	{
		Widgets(WidgetName.OutletsTipPanel);
		// A completed pipe level gives no reward while the mission levels are listed.
		Level("pipelevel5").isCompleted = true;
		LevelPanel();
		Host.Frame();
		Assert.False(Level("pipelevel5").hadRewarded);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LevelIconShowsLockStarsOrNumberAndLoadsOnlyUnlockedLevels()
	{
		// Level 3 is unlocked with 2 stars. Level 4 has 3 stars but stays locked.
		Level("level3").isunlock = true;
		Level("level3").nowStars = 2;
		Level("level4").nowStars = 3;
		var select = LevelPanel();
		Host.Frame();

		LevelIcon first = Icon(select, "level1"), locked = Icon(select, "level4"), starred = Icon(select, "level3");
		// Level 1 shows its number in the lock root, with no lock image and no stars.
		Assert.True(first.lockedRoot.activeSelf && !first.lockimage.enabled && !first.star.activeSelf);
		Assert.Equal("1", first.lockLevelText.text);
		Assert.True(locked.islock && locked.lockimage.enabled && !locked.star.activeSelf && !locked.levelText.enabled);
		Assert.False(starred.lockedRoot.activeSelf);
		Assert.Equal("3", starred.levelText.text);
		// Two of the three stars show, matching nowStars 2.
		Assert.Equal(new[] { true, true, false }, starred.stars.Select(s => s.gameObject.activeSelf));
		Assert.False(first.levelRewardRoot.activeSelf);
		Assert.True(Icon(select, "level5").levelReward[0].rewardRoot.activeSelf);
		Assert.Equal("100 Coins", Icon(select, "level5").levelReward[0].rewardText.text);

		// After a click on a locked icon, nothing loads. A click on an open icon sets nowlevel to
		// 3 and loads "ingame".
		locked.OnClick();
		Host.Run(1);
		Assert.Equal("", Loading.loadName);
		starred.OnClick();
		Assert.Equal(3, Main.Sington().GetUserData().nowlevel);
		Assert.Equal("ingame", LoadedThroughLoading());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CraneModeListsPipeLevelsAtTheirAnchorsWithoutRewards()
	{
		// Crane mode lists pipe levels, places them at the anchors and gives no rewards.
		ModeInfo.GetSington().nowModeType = ModeTypes.Crane;
		Main.Sington().nowlevel = 12;
		Level("pipelevel5").isCompleted = true;
		Level("pipelevel2").isunlock = true;
		var panel = LevelPanel(pipeIcons: true, anchors: 20);
		var unlockAll = Make.Add<UnlockAllItems_Levels>("unlockAll", panel.transform);
		unlockAll.unlockTypePanel = Make.Add<UnlockTypePanel>("price", unlockAll.transform);
		unlockAll.unlockSuccessMessages = new List<string> { "UnlockAllLevels" };
		panel.unlockAllLevels = unlockAll;
		Host.Frame();

		// The list holds 20 pipe levels in key order.
		Assert.Equal(Enumerable.Range(1, 20).Select(i => "pipelevel" + i), panel.levelList.Select(g => g.GetComponent<LevelIcon>().data.Key));
		Assert.Equal(5, Icon(panel, "pipelevel5").level);
		Assert.Equal(new Vector2(28, 12), ((RectTransform)Icon(panel, "pipelevel5").transform).anchoredPosition);
		Assert.Equal(1, panel.pageSelect.nowPage);
		Assert.False(Level("pipelevel5").hadRewarded);
		var plain = Icon(panel, "pipelevel2");
		Assert.True(!plain.lockedRoot.activeSelf && plain.levelText.enabled);
		Assert.Equal("2", plain.levelText.text);

		// The unlock-all list holds the 20 listed levels. Its success unlocks each icon but leaves
		// mission level 2 locked.
		Assert.Equal(20, unlockAll.allDatas.Count);
		unlockAll.UnlockAllSuccess();
		Assert.All(panel.levelList, g => Assert.False(g.GetComponent<LevelIcon>().islock));
		Assert.False(Level("level2").isunlock);

		plain.OnClick();
		// A pipe icon sets nowPipeLevel and leaves the mission level at 1.
		Assert.Equal(2, Main.Sington().GetUserData().nowPipeLevel);
		Assert.Equal(1, Main.Sington().GetUserData().nowlevel);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LevelListMakerMakesOnePageBackgroundPerPage()
	{
		var parent = UI("content");
		var maker = Make.Add<LevelListMaker>("maker", parent.transform);
		maker.copyLevel = UI("level", parent.transform);
		maker.pagebg = UI("page", parent.transform);
		maker.useHor = true;
		maker.tileXDistance = 100;
		maker.tileYDistance = -100;
		maker.positionOffset = new Vector2(5, 5);

		// 23 items on pages of 10 need three page backgrounds, named page_0 to page_2.
		var list = maker.MakeList(23);
		Host.Frame();

		Assert.Equal(23, list.Count);
		Assert.Equal(new[] { "page_0", "page_1", "page_2" }, parent.transform.Cast<Transform>().Where(t => t.name.StartsWith("page")).Select(t => t.name).OrderBy(n => n));
		// Item 20 is on page 2, slot 0: 2 × 1280 + 5 = 2565. Item 9 is on page 0, column 4, row 1:
		// (400 + 5, -100 + 5).
		Assert.Equal(new Vector2(2565, 5), ((RectTransform)list[20].transform).anchoredPosition);
		Assert.Equal(new Vector2(405, -95), ((RectTransform)list[9].transform).anchoredPosition);
		// Level numbers count from 1: level 21 is on page 2, and level 10 is the last on page 0.
		Assert.Equal(2, maker.GetLevelPage(21));
		Assert.Equal(0, maker.GetLevelPage(10));
		// After building, the template and page background are destroyed, so Unity compares them
		// equal to null.
		Assert.True(maker.copyLevel == null && maker.pagebg == null);
	}

	[Fact]
	public void SelectType1PagesByDragAndFlickWithinItsPagesAndPagePointMarksThePage()
	{
		var content = UI("content");
		content.SetActive(false);
		var pager = content.AddComponent<SelectType1>();
		pager.rectTransfrom = (RectTransform)content.transform;
		// Three pages, with fixLimit keeping the content within them. The dots make one point per
		// page.
		pager.maxPage = 3;
		pager.fixLimit = true;
		var dots = Make.Add<PagePoint1>("dots");
		dots.selector = pager;
		dots.choosePoint = Sprite.Create(null, default, default);
		content.SetActive(true);
		Host.Run(0.2f);
		Assert.Equal(3, dots.points.Count);

		var drag = new PointerEventData(EventSystem.current) { dragging = true, delta = new Vector2(-300, 0) };
		ExecuteEvents.Execute(content, drag, ExecuteEvents.pointerDownHandler);
		for (int i = 0; i < 3; i++) ExecuteEvents.Execute(content, drag, ExecuteEvents.dragHandler);
		Assert.Equal(-1687.5f, pager.rectTransfrom.anchoredPosition.x, 3);
		Assert.Equal(1, pager.nowPage);
		ExecuteEvents.Execute(content, drag, ExecuteEvents.endDragHandler);
		Assert.Equal(1, pager.nowPage);
		// Once the drag is released, the content settles on page 1 at -1280.
		Host.Run(2);
		Assert.Equal(-1280, pager.rectTransfrom.anchoredPosition.x, 0);

		// A short flick of -60 still moves on to page 2.
		drag.delta = new Vector2(-60, 0);
		ExecuteEvents.Execute(content, drag, ExecuteEvents.pointerDownHandler);
		ExecuteEvents.Execute(content, drag, ExecuteEvents.dragHandler);
		ExecuteEvents.Execute(content, drag, ExecuteEvents.endDragHandler);
		Assert.Equal(2, pager.nowPage);
		ExecuteEvents.Execute(content, drag, ExecuteEvents.pointerDownHandler);
		for (int i = 0; i < 30; i++) ExecuteEvents.Execute(content, drag, ExecuteEvents.dragHandler);
		// Further drags stop at -2560, the last page, and no next page is offered.
		Assert.Equal(-2560, pager.rectTransfrom.anchoredPosition.x, 3);
		ExecuteEvents.Execute(content, drag, ExecuteEvents.endDragHandler);
		Assert.Equal(2, pager.nowPage);
		Assert.False(pager.IsNextPageActionAble);

		Host.Run(2);
		Assert.Equal(-2560, pager.rectTransfrom.anchoredPosition.x, 0);
		// The chosen sprite marks only the current page's dot.
		Assert.Same(dots.choosePoint, dots.points[2].sprite);
		Assert.NotSame(dots.choosePoint, dots.points[0].sprite);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SceneSelectShowsTheChosenScenesCardAndGoesOnToTheGarage()
	{
		// The template button is copied once for the single scene. It starts chosen and unlocked
		// with "Scene 1" shown. A click sets nowScene, and OnNext fades through Loading to the
		// garage.
		var root = UI("SceneSelect");
		root.SetActive(false);
		var button = UI("scene", root.transform).AddComponent<SceneButton>();
		button.lockItem = UI("lock", button.transform);
		var maker = root.AddComponent<LevelListMaker>();
		maker.copyLevel = button.gameObject;
		var select = root.AddComponent<SceneSelect>();
		select.sceneCreator = maker;
		select.info = Make.Add<Text>("info", root.transform);
		root.SetActive(true);
		Host.Frame();

		var made = root.GetComponentsInChildren<SceneButton>();
		Assert.Single(made);
		Assert.Same(made[0], select.nowButton);
		Assert.Equal("Scene 1", select.info.text);
		Assert.False(made[0].lockItem.activeSelf);
		made[0].OnClick();
		Assert.Equal("scene1", Main.Sington().GetUserData().nowScene);
		select.OnNext();
		Assert.Equal("Garage", LoadedThroughLoading());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ApplyLayoutPlacesActiveItemsInOrderAndOnlyAgainWhenTheirCountChanges()
	{
		var layout = Make.Add<ApplyLayout>("layout");
		for (int i = 0; i < 3; i++)
		{
			// The slots sit at x 0, 50 and 100. Active items take them in order, so with item 0
			// off, items 1 and 2 use the first two.
			layout.items.Add(UI("item" + i, layout.transform));
			var slot = UI("slot" + i);
			((RectTransform)slot.transform).anchoredPosition = new Vector2(i * 50, 0);
			layout.layouts.Add((RectTransform)slot.transform);
		}
		layout.items[0].SetActive(false);
		Host.Frame();

		Assert.Equal(new Vector2(0, 0), ((RectTransform)layout.items[1].transform).anchoredPosition);
		Assert.Equal(new Vector2(50, 0), ((RectTransform)layout.items[2].transform).anchoredPosition);
		Assert.False(layout.GetIsChanged());
		// Turning item 0 on marks the layout changed. The next frame places all three, moving item
		// 2 to 100, and clears the mark.
		layout.items[0].SetActive(true);
		Assert.True(layout.GetIsChanged());
		Host.Frame();
		Assert.Equal(new Vector2(100, 0), ((RectTransform)layout.items[2].transform).anchoredPosition);
		Assert.False(layout.GetIsChanged());
	}
}
