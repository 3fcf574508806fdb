/*
 * Runs the garage scene: it loads every car record, spawns one display model per car, and keeps
 * the on-screen car, its stats, lock state and paint and wheel choices in step with the index
 * `nowCar`. Awake builds the parallel `cars` and `carShows` lists and loads the saved scene. Start
 * refreshes the page, subscribes to notifications and scroller drag-end events, and after a 0.1 s
 * delay jumps to the saved car and decides which opening dialog to show. `currentState` moves
 * between Overview, Detail and the custom states. `OnCustom` is throttled by a cooldown that
 * Update counts down. Paint and wheel picks go through `ChangeCustomData`: unlocked items are
 * equipped, while locked ones are only held as a temporary preview that `CheckCarSurface` and
 * `CustomMenuWithoutUnlockCheck` revert.
 */
using milaTor.Widget;
using EnhancedUI.EnhancedScroller;
using DarkTonic.MasterAudio;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using Firebase.Analytics;

public class Garage : SDKComponent
{
    /// <summary>
    /// Static handle to the instance that ran Awake most recently.
    /// </summary>
    public static Garage garage;
    /// <summary>
    /// Index into `cars` and into `carShows`; both lists are filled in the same loop, so one index
    /// addresses the data and the model of the same car. `GetNowCar` does no range check, so this
    /// must stay within 0..cars.Count-1.
    /// </summary>
    public int nowCar = 0;
    /// <summary>
    /// Only read by the `TestCheckInitWidget` context-menu entry.
    /// </summary>
    public WidgetName testInitWidget = WidgetName.LevelSelectPanel;

    public List<GDECarData> cars = new List<GDECarData>();
    public List<GameObject> carShows = new List<GameObject>();
    public Transform busSpace;

    /// <summary>
    /// Mirrors whether the "CarLock" tween is currently shown, so `FreashPage` calls ShowTween or
    /// HideTween only when the lock state actually flips.
    /// </summary>
    private bool isnowPageLock = false;
    [Header("Vehicle Index Infos")]
    public List<Text> carNameShowText = new List<Text>();
    public PageSelect carPageSelect;
    public List<PropertyDisplayer> carIndexProperty = new List<PropertyDisplayer>();

    [Header("Vehicle Property Infos")]
    public int upgradeMaxLevel = 5;
    public List<PropertyDisplayer> upgradeProperty = new List<PropertyDisplayer>();
    /// <summary>
    /// Full value given to the speed bars, while the current value is filled against the car's own
    /// level-5 speed.
    /// </summary>
    public int fullSpeedValue = 70;
    public List<PropertyDisplayer> speedProperty = new List<PropertyDisplayer>();
    public int fullHandleValue = 60;
    public List<PropertyDisplayer> handleProperty = new List<PropertyDisplayer>();
    public List<PropertyDisplayer> vehicleLevelProperty = new List<PropertyDisplayer>();
    public List<PropertyDisplayer> vehicleLevelStarProperty = new List<PropertyDisplayer>();


    [Header("Vehicle Unlock And Upgrade Item")]
    public UnlockAnimate _UnlockAnimate;
    public UnlockTypePanel unlockPanel;
    public UiAnimation upgradeFullAnim;
    public List<UiAnimation> upgradeFullAnimAddition = new List<UiAnimation>();
    public UnlockTypePanel upgradePanel;


    [Header("Vechile State Infos")]
    public BuyCarControl CarControl;
    public PaintItemControl paintItemControl;
    public WheelItemControl wheelControl;


    /// <summary>
    /// Priority order that `OnCustomClick` walks; the first state that still has something to
    /// unlock or upgrade is opened.
    /// </summary>
    public List<GarageState> onCustomTypeOrder = new List<GarageState>();
    public float customItemTweeningDuration = 0.5f;
    /// <summary>
    /// Cooldown in unscaled seconds. Update decreases it, and `OnCustom` ignores calls while it is
    /// above zero, then resets it to `customItemTweeningDuration`.
    /// </summary>
    public float customItemTweeningTimeLeft;
    /// <summary>
    /// Double-click window. `AreaClickDown` sets it, and Update counts it down in unscaled seconds.
    /// </summary>
    public float nextClickTimeLeft;
    public List<CustomTypeConfig> customTypeConfigs = new List<CustomTypeConfig>();
    public float doubleClickMaxInterval = 0.5f;

    public Text describleText;
    public Image levelImg;

    /// <summary>
    /// Static, so it outlives a Garage instance. `CheckInitWidget` clears it before pushing, so a
    /// request opens its panel at most once.
    /// </summary>
    public static bool initWidgets = false;
    public static WidgetName initWidgetType = WidgetName.LevelSelectPanel;
    [ContextMenu("TestCheckInitWidget")]
    public void TestCheckInitWidget()
    {
        initWidgets = true;
        initWidgetType = testInitWidget;
        CheckInitWidget();
    }

    public void CheckInitWidget()
    {
        if (initWidgets)
        {
            initWidgets = false;

            // Only ModesSelectPanel and LevelSelectPanel are handled; any other requested widget
            // just clears the flag.
            if (initWidgetType == WidgetName.ModesSelectPanel)
            {
                WidgetManager.Instance.Push(WidgetName.ModesSelectPanel, true, true, false, false, true);
                return;
            }

            if (initWidgetType == WidgetName.LevelSelectPanel)
            {
                WidgetManager.Instance.Push(WidgetName.LevelSelectPanel, true, true, false, false, true);
                return;
            }
        }
    }
    /// <summary>
    /// Shortcuts to the scrollers owned by the three item controls; Start subscribes to their
    /// DragEndEvent.
    /// </summary>
    public EnhancedScroller buyCarScroller { get { return CarControl.scroller; } }
    public EnhancedScroller paintScroller { get { return paintItemControl.scroller; } }
    public EnhancedScroller wheelScroller { get { return wheelControl.scroller; } }


    [Header("UI State")]
    public ToggleItem[] hideInDetailStateUI;
    public ToggleItem[] hideInCustomStateUI;
    public GarageState currentState = GarageState.Overview;
    public GarageCamera garageCamera;

    public UnlockAllItems_Cars unlockAllDatas;

    public CustomTypeConfig GetCustomConfig(GarageState targetCustomType)
    {
        return CustomTypeConfig.GetCustomConfig(customTypeConfigs, targetCustomType);
    }

    /// <summary>
    /// Example with `doubleClickMaxInterval` 0.5: the first press sets the timer to 0.5. A second
    /// press 0.3 s later finds 0.2 left and fires `OnDoubleClickEvent`. A press after 0.6 s finds a
    /// negative value and just restarts the window.
    /// </summary>
    public void AreaClickDown()
    {
        if (nextClickTimeLeft > 0)
        {
            OnDoubleClickEvent();
            return;
        }

        nextClickTimeLeft = doubleClickMaxInterval;
    }

    /// <summary>
    /// A double-click zooms from Overview into Detail, and from Detail back to Overview through
    /// `BuyCarClick`. In any custom state it does nothing.
    /// </summary>
    public void OnDoubleClickEvent()
    {
        if (currentState == GarageState.Overview)
        {
            Detail();
            return;
        }

        if (currentState == GarageState.Detail)
        {
            BuyCarClick();
            return;
        }
    }

    public void Awake()
    {
        garage = this;
        // Resets the game's time scale on entering the garage.
        TimeManager.scale = 1;
        cars = Main.Sington().GetAllCars();

        for (int i = 0; i < cars.Count; i++)
        {
            // Loads the prefab "ShowBus/" + toshow and parents it without keeping world position,
            // so the model takes `busSpace`'s transform.
            GameObject carShow = Instantiate(Resources.Load("ShowBus/" + cars[i].toshow)) as GameObject;
            carShow.transform.SetParent(busSpace, false);
            carShows.Add(carShow);

            // Selects the car whose key matches the saved `nowLoader`. If none matches, `nowCar`
            // keeps the value it already had.
            if (cars[i].Key == Main.Sington().GetUserData().nowLoader)
                nowCar = i;
        }

        if (unlockAllDatas)
        {
            unlockAllDatas.targetGarage = this;
            unlockAllDatas.SetDatas(cars);
        }

        if (carPageSelect != null)
        {
            // One page per car, so the page selector and the car index share a range.
            carPageSelect.maxPage = cars.Count;
        }

        MultiSceneManage.GetSingle().LoadScene(Main.Sington().GetUserData().nowScene);
    }

    public ToggleItem UiRoot;
    public GameObject giftRoot;
    void Start()
    {
        // Hides the lock overlay at start so it agrees with `isnowPageLock` being false before the
        // first `FreashPage`.
        UITween.SetTweenHide("CarLock");
        FreashPage();
        // Puts the state into Overview and refreshes the page a second time, now with the UI
        // toggles applied.
        BuyCarClick();
        // Observers are registered by message name.
        NotificationCenter.DefaultCenter
            .AddObserver(this, "ChangeColor");
        NotificationCenter.DefaultCenter
            .AddObserver(this, "ChangeWheel");
        NotificationCenter.DefaultCenter
            .AddObserver(this, "ChangeBoard");
        NotificationCenter.DefaultCenter
            .AddObserver(this, "FreashPage");

        // Each drag-end handler gets the index of the cell the scroller stopped on. For the car
        // scroller that index is used directly as the car index.
        buyCarScroller.DragEndEvent += BuyCarDragEnd;
        paintScroller.DragEndEvent += PaintDragEnd;
        wheelScroller.DragEndEvent += WheelDragEnd;

        AddCustomButtonEvent(GarageState.PaintCustom, PaintClick);
        AddCustomButtonEvent(GarageState.WheelCustom, WheelClick);
        AddCustomButtonEvent(GarageState.UpgradeCustom, UpgradeClick);


        // Invoke finds the method by its string name, so renaming `JumpToNowCar` breaks this call
        // without a compile error.
        Invoke("JumpToNowCar", 0.1f);

        DOVirtual.DelayedCall(0.1f, () =>
        {
            ShowClaimDialog();
        });
    }

    /// <summary>
    /// Wires a custom-type button from its config. A config without a button only logs an error, so
    /// that state can then be reached only through `OnCustomClick` or other code.
    /// </summary>
    public void AddCustomButtonEvent(GarageState customState, UnityAction call)
    {
        ThreeStateButton button = GetCustomConfig(customState).customButton;
        if (button != null)
        {
            button._button.onClick.AddListener(call);
            return;
        }

        Debug.LogError("Null Custom Button of " + customState);
    }

    private void Update()
    {
        // Uses unscaled time so both timers keep running whatever the time scale is. They may go
        // negative; only whether they are above zero is ever checked.
        customItemTweeningTimeLeft -= Time.unscaledDeltaTime;
        nextClickTimeLeft -= Time.unscaledDeltaTime;
    }

    /// <summary>
    /// Picks at most one opening panel, in priority order: a pending init-widget request, then the
    /// first-purchase tip, then the menu or offer panels.
    /// </summary>
    private void CheckPushDialog()
    {
        if (initWidgets)
        {
            CheckInitWidget();
            return;
        }

        if (NeedFirstPurchaseTip())
        {
            ShowGarageTip1();
            return;
        }

        // When this preference is 1: mission mode pushes LevelSelectPanel and carries on, and
        // crane mode additionally pushes PipeLevel.
        if (PlayerPrefs.GetInt(CarParkGameRule.isOpenMenue, 0) == 1)
        {
            if (ModeInfo.GetSington().IsInMissionMode)
            {
                WidgetManager.Instance.Push(WidgetName.LevelSelectPanel, true, true, false, false, true);
            }
            if (ModeInfo.GetSington().IsInCraneMode)
            {
                WidgetManager.Instance.Push(WidgetName.PipeLevel, true, true, false, false, true);
                return;
            }
        }
        else
        {
            // Without that preference, a running special-offer timer wins over the daily bonus,
            // which is shown only on the first entry of the day.
            if (SpecialOfferScroll.Instance.inShowingTimer)
            {
                WidgetManager.Instance.Push(WidgetName.CompositeShops, WidgetName.SpecialOfferScroll, true, false, false, false, true);
            }
            else if (DailyBonusControl.TodayIsFirstEnterGame())
            {
                WidgetManager.Instance.Push(WidgetName.DailyPanel, true, true, false, false, true);
            }
        }
    }

    /// <summary>
    /// True only while the tip counter is still 0 and the first-purchase button check passes.
    /// `ShowGarageTip1` raises the counter, so the automatic tip appears once.
    /// </summary>
    public static bool NeedFirstPurchaseTip()
    {
        return PlayerPrefs.GetInt("ShowGarageTip1", 0) < 1 && FirstPurchaseSingleton.instance.CheckButtonState();
    }

    [ContextMenu("ShowGarageTip1")]
    public void ShowGarageTip1()
    {
        // The spawned tip is not kept in a field.
        GameObject aObj = Instantiate(Resources.Load("Garege_Tip1")) as GameObject;

        PlayerPrefs.SetInt("ShowGarageTip1", PlayerPrefs.GetInt("ShowGarageTip1", 0) + 1);
    }

    public void Play()
    {
        if (GetNowCar().isunlock)
        {
            PlayWithoutUnlockCheck();
            return;
        }

        // The dialog gets this GameObject and method names as strings, so `PlayWithoutUnlockCheck`
        // and `UnlockSuccessAndPlay` must keep these exact names.
        InfoWindowsCtrl.AddUnlockInfo(gameObject,
            "解锁这辆车吗?"
            , "", "PlayWithoutUnlockCheck", "UnlockSuccessAndPlay", GetNowCar().unLockItem);
    }

    public void UnlockSuccessAndPlay()
    {
        // Unlocks first, so the `isunlock` check inside `PlayWithoutUnlockCheck` sees the new
        // state and keeps the selected car instead of falling back to the saved one.
        UnlockVehicleSuccess();
        PlayWithoutUnlockCheck();
    }

    private void PlayWithoutUnlockCheck()
    {
        // If the shown car is still locked, for example because the unlock was declined, the saved
        // `nowLoader` car is selected again and the scroller moves back to it. That saved key is
        // then written back unchanged.
        if (!GetNowCar().isunlock)
        {
            nowCar = cars.GetElementIndex(Main.Sington().GetUserData().nowLoader);
            JumpToCar(nowCar);
        }
        else {
            Main.Sington().GetUserData().nowLoader = GetNowCar().Key;
        }

        Main.Sington().GetUserData().nowLoader = GetNowCar().Key;

        // Drops any locked paint or wheel preview before leaving for mode selection.
        this.CheckCarSurface();

        WidgetManager.Instance.Push(WidgetName.ModesSelectPanel, true, true, false, false, true);
    }

    public void ChangeCarByLevelSelect(int index)
    {
        if (index != nowCar)
        {
            // `JumpToCar` wraps the index and already sets `nowCar` through `BuyCarDragEnd`; the
            // assignment stores the same wrapped value.
            nowCar = JumpToCar(index);
        }

        Main.Sington().GetUserData().nowLoader = GetNowCar().Key;
    }

    /// <summary>
    /// Pushes the state of `nowCar` to every garage widget: page index, name labels, index bar, the
    /// three item lists, the active model, the unlock and upgrade panels, and the stat bars.
    /// </summary>
    public void FreashPage()
    {
        if (carPageSelect != null)
        {
            carPageSelect.nowPage = nowCar;
        }

        if (carNameShowText.Count > 0)
        {
            string aCarName = GetNowCar().unLockItem.info;
            for (int i = 0; i < carNameShowText.Count; i++)
            {
                carNameShowText[i].text = aCarName;
            }
        }

        // With 8 cars and `nowCar` 2, the index bar's full value is 8 and 3 segments are filled.
        PropertyDisplayer.SetFullValue(carIndexProperty, cars.Count);
        PropertyDisplayer.Fill(carIndexProperty, nowCar + 1);

        CarControl.FreshView(false);
        paintItemControl.FreshView(false);
        wheelControl.FreshView(false);

        for (int i = 0; i < carShows.Count; i++)
        {
            // Only the model of the current car stays active.
            UnlockTypePanel.ToggleOjectActive(carShows[i], i == nowCar);
        }

        unlockPanel.SetUnlockData(GetNowCar(), UnlockVehicleSuccess);
        if (GetNowCar().isunlock)
        {
            if (isnowPageLock)
            {
                UITween.HideTween("CarLock");
                isnowPageLock = false;
            }

            // At level 5 the upgrade panel is hidden; level 5 is the same cap used in
            // `FreshVehicleInfos` and `UpgradeVehicleSuccess`.
            if (GetNowCar().nowLevel >= 5)
            {
                upgradePanel.gameObject.SetActive(false);
            }
            else
            {
                upgradePanel.gameObject.SetActive(true);
            }
        }
        else
        {
            if (!isnowPageLock)
            {
                UITween.ShowTween("CarLock");
                isnowPageLock = true;
            }

            // The description text is changed only for locked cars, so unlocked cars keep whatever
            // text was set last.
            describleText.text = "解锁 " + cars[nowCar].unLockItem.info;

            NotificationCenter.DefaultCenter.PostNotification(this, "ResetCamera");
        }

        // The callback is re-set on every refresh. `UpgradeVehicleSuccess` reads `nowCar` when it
        // runs, so it upgrades whichever car is shown at that moment.
        upgradePanel.SetUnlockSuccessCallback(() =>
        {
            UpgradeVehicleSuccess();
            FreshVehicleInfos();
        });

        FreshVehicleInfos();
    }

    /// <summary>
    /// Stats grow linearly with level. Example: speed 30, speedAdd 4, level 2 gives a current value
    /// of 30 + 2*4 = 38 and a level-5 value of 30 + 5*4 = 50, drawn on bars whose full value is
    /// `fullSpeedValue`. Handling is computed the same way from handl and handlAdd.
    /// </summary>
    private void FreshVehicleInfos()
    {
        upgradeMaxLevel = 5;
        PropertyDisplayer.SetFullValue(upgradeProperty, upgradeMaxLevel);
        PropertyDisplayer.Fill(upgradeProperty, GetNowCar().nowLevel);

        float aSpeedValue = cars[nowCar].speed + cars[nowCar].nowLevel * cars[nowCar].speedAdd;
        float aFullSpeedValue = cars[nowCar].speed + 5 * cars[nowCar].speedAdd;
        PropertyDisplayer.SetFullValue(speedProperty, fullSpeedValue);
        PropertyDisplayer.Fill(speedProperty, aSpeedValue, aFullSpeedValue);

        float aHandleValue = cars[nowCar].handl + cars[nowCar].nowLevel * cars[nowCar].handlAdd;
        float aFullHandleValue = cars[nowCar].handl + 5 * cars[nowCar].handlAdd;
        PropertyDisplayer.SetFullValue(handleProperty, fullHandleValue);
        PropertyDisplayer.Fill(handleProperty, aHandleValue, aFullHandleValue);

        // Dividing by 5f keeps the division in floating point; level 3 gives 0.6, whereas integer
        // division would give 0.
        levelImg.fillAmount = cars[nowCar].nowLevel / 5f;
    }

    private void UpgradeVehicleSuccess()
    {
        // The level is raised before `FreashPage`, so the refresh already hides the upgrade panel
        // when the level reaches 5.
        cars[nowCar].nowLevel += 1;
        FreashPage();

        MasterAudio.PlaySound("upgrade");

        // The max-level animations play only on the step that lands exactly on 5.
        if (cars[nowCar].nowLevel == 5)
        {
            if (upgradeFullAnim != null)
            {
                upgradeFullAnim.PlayOnce(false);
            }
            for (int i = 0; i < upgradeFullAnimAddition.Count; i++)
            {
                upgradeFullAnimAddition[i].PlayOnce(false);
            }
        }
    }

    private void UnlockVehicleSuccess()
    {
        // Set before `FreashPage`, so the refresh hides the lock overlay and shows the upgrade
        // panel.
        cars[nowCar].isunlock = true;
        FreashPage();

        MasterAudio.PlaySound("Buy");

        NotificationCenter.DefaultCenter.PostNotification(this, "PurchaseRewardEvent");
    }

    public GDECarData GetCarData(string id)
    {
        return cars.TryGetCustom(id);
    }

    public GDECarData GetNowCar()
    {
        return cars[nowCar];
    }

    /// <summary>
    /// For paint and then wheel: if the temporary preview is locked, the preview is reset to the
    /// equipped item and the list scrolls to it. The surface-refresh message is posted in every
    /// case.
    /// </summary>
    public void CheckCarSurface()
    {
        CheckCarSurface(paintItemControl, GetNowCar().paint_list, GetNowCar().nowpaint, GetNowCar().temppaint,
            x => GetNowCar().temppaint = x
            );
        CheckCarSurface(wheelControl, GetNowCar().wheel_list, GetNowCar().nowwheel, GetNowCar().tempwheel,
            x => GetNowCar().tempwheel = x
            );
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashPartyBusSurface");
    }

    /// <summary>
    /// Does nothing when the preview is already unlocked.
    /// </summary>
    public static void CheckCarSurface<T, T2>(T2 scroll, List<T> dataList, T nowData, T tempData, DG.Tweening.Core.DOSetter<T> tempDataSetter)
        where T : IGDEData, IGDEPropertyIsunlock, IGDEPropertyIcon, new()
        where T2 : CarItemsControlBase
    {
        if (!tempData.isunlock)
        {
            tempDataSetter(nowData);
            scroll.JumpTo(dataList.GetElementIndex(nowData));
        }
    }

    public void OnLeft()
    {
        ChangeCarByStepOffset(-1);
    }
    public void OnRight()
    {
        ChangeCarByStepOffset(1);
    }
    /// <summary>
    /// Example with 5 cars: `OnLeft` at index 0 gives (0 - 1 + 5) % 5 = 4. The returned index is
    /// discarded here because `JumpToCar` already updated `nowCar`.
    /// </summary>
    public void ChangeCarByStepOffset(int indexOffset)
    {
        JumpToCar(nowCar + indexOffset);
    }

    private void JumpToNowCar()
    {
        JumpToCar(nowCar);
    }

    private int JumpToCar(int targetCarIndex)
    {
        // Adding Count before the modulo keeps a one-step move left from 0 non-negative. An offset
        // below -Count would still give a negative index.
        targetCarIndex = (targetCarIndex + cars.Count) % cars.Count;
        CarControl.JumpTo(targetCarIndex);
        // Called directly so the page updates without waiting for a drag-end event from the
        // scroller.
        BuyCarDragEnd(targetCarIndex);
        return targetCarIndex;
    }

    /// <summary>
    /// Shared by real drag ends and programmatic jumps. It selects the car, refreshes everything,
    /// redraws both item lists with true, and plays the unlock shake if one is assigned.
    /// </summary>
    public void BuyCarDragEnd(int i)
    {
        nowCar = i;
        FreashPage();
        paintItemControl.FreshView(true);
        wheelControl.FreshView(true);

        if (_UnlockAnimate != null)
        {
            _UnlockAnimate.shake();
        }
    }

    public void PaintDragEnd(int i)
    {
        MasterAudio.PlaySound("paint");
        // `i` indexes the current car's `paint_list`; `WheelDragEnd` does the same with
        // `wheel_list`.
        CheckItemClick(cars[nowCar].paint_list[i], paintScroller, CarItemsView.ItemType.paint);
    }

    public void WheelDragEnd(int i)
    {
        MasterAudio.PlaySound("wheel");
        CheckItemClick(cars[nowCar].wheel_list[i], wheelScroller, CarItemsView.ItemType.wheel);
    }

    /// <summary>
    /// Looks for the cell showing `_data` in active cell 3 and then in cell 2, and simulates a
    /// click on the first match after setting its item type. If neither matches, nothing happens.
    /// The scroller needs at least four active cells.
    /// </summary>
    private static void CheckItemClick(GDEItemData _data, EnhancedScroller scroller, CarItemsView.ItemType targetType)
    {
        var middleCell = scroller.activeCellViews[3] as CarItemsView;
        var targetCell = middleCell;
        if (targetCell._data.Key == _data.Key)
        {
            targetCell.type = targetType;
            targetCell.OnClick();
            return;
        }

        var acitveCell = (scroller.activeCellViews[2] as CarItemsView);
        targetCell = acitveCell;
        if (targetCell._data.Key == _data.Key)
        {
            targetCell.type = targetType;
            targetCell.OnClick();
            return;
        }
    }

    /// <summary>
    /// The temporary paint is marked unlocked before `ChangeColor`, so `ChangeCustomData` equips it
    /// instead of only previewing it.
    /// </summary>
    public void UnlockTempColorAndFreshView()
    {
        UnlockTempDataAndFreshView(paintItemControl, GetNowCar().temppaint);
        ChangeColor(GetNowCar().temppaint);
        WatchAdToUnlockItem.CloseInfo();
    }

    /// <summary>
    /// Same sequence as the paint variant, applied to the temporary wheel.
    /// </summary>
    public void UnlockTempWheelAndFreshView()
    {
        UnlockTempDataAndFreshView(wheelControl, GetNowCar().tempwheel);
        ChangeWheel(GetNowCar().tempwheel);
        WatchAdToUnlockItem.CloseInfo();
    }

    public void UnlockTempDataAndFreshView<T, T2>(T2 scroller, T tempData)
        where T : IGDEData, IGDEPropertyIsunlock, IGDEPropertyIcon, new()
        where T2 : ScrollerControlBaseDelegate
    {
        tempData.isunlock = true;
        scroller.FreshView(false);
    }

    /// <summary>
    /// The sender is either an `ItemBuyButton`, whose `data` is used, or a `CarItemsView`. Any
    /// other sender type makes the cast throw.
    /// </summary>
    private void ChangeColor(NotificationCenter.Notification note)
    {
        ChangeColor(note.sender is ItemBuyButton b ? b.data : ((CarItemsView)note.sender)._data);
    }

    private void ChangeColor(GDEItemData targetData)
    {
        ChangeCustomData(targetData
            , GarageState.PaintCustom
            , GetNowCar().nowpaint
            , x => GetNowCar().nowpaint = x, x => GetNowCar().temppaint = x);
    }

    private void ChangeWheel(NotificationCenter.Notification note)
    {
        ChangeWheel(note.sender is ItemBuyButton b ? b.data : ((CarItemsView)note.sender)._data);
    }

    private void ChangeWheel(GDEItemData targetData)
    {
        ChangeCustomData(targetData
            , GarageState.WheelCustom
            , GetNowCar().nowwheel
            , x => GetNowCar().nowwheel = x, x => GetNowCar().tempwheel = x);
    }

    /// <summary>
    /// Reads the sound effect and the two message names for this custom type from its config, then
    /// runs the shared logic.
    /// </summary>
    public void ChangeCustomData<T>(T targetData, GarageState targetCustomType, T nowData, DG.Tweening.Core.DOSetter<T> nowDataSetter, DG.Tweening.Core.DOSetter<T> tempDataSetter)
        where T : IGDEData, IGDEPropertyIsunlock, IGDEPropertyIcon, new()
    {
        CustomTypeConfig config = GetCustomConfig(targetCustomType);

        ChangeCustomData(this, nowData, nowDataSetter, tempDataSetter, targetData, 
            config.changeDataSoundEffect, config.refreshDataMessage, config.refreshTempDataMessage);
    }

    /// <summary>
    /// The preview setter always takes `targetData`. Only unlocked targets are equipped through
    /// `nowDataSetter` and announced with `refreshMesshage`; locked ones only post
    /// `refreshTempMessage`.
    /// </summary>
    public static void ChangeCustomData<T>(Component aSender, T nowData, DG.Tweening.Core.DOSetter<T> nowDataSetter, DG.Tweening.Core.DOSetter<T> tempDataSetter, T targetData, string soundEffect, string refreshMesshage, string refreshTempMessage)
        where T : IGDEData, IGDEPropertyIsunlock
    {
        // The casts to object force a reference comparison, because T is not constrained to
        // classes. The sound plays only when a different item instance is picked.
        if ((object)nowData != (object)targetData)
        {
            if (!string.IsNullOrEmpty(soundEffect))
            {
                MasterAudio.PlaySound(soundEffect);
            }
        }

        // A null preview setter is allowed and skipped, but `nowDataSetter` is required.
        if (tempDataSetter != null)
        {
            tempDataSetter(targetData);
        }

        if (targetData.isunlock)
        {
            nowDataSetter(targetData);

            NotificationCenter.DefaultCenter
            .PostNotification(aSender, refreshMesshage);
        }
        else
        {
            NotificationCenter.DefaultCenter
            .PostNotification(aSender, refreshTempMessage);
        }
    }

    [ContextMenu("ShowCalimDialog")]
    public void TestClaim()
    {
        GiftPanel.FirstEnter = true;
        ShowClaimDialog();
    }

    /// <summary>
    /// The gift panel needs a ready reward ad, the static `FirstEnter` flag, and a nonzero
    /// "FirstenterGame" preference. That preference is set to 1 at the end of every call, so the
    /// very first launch always takes the other branch and goes to `CheckPushDialog`.
    /// </summary>
    public void ShowClaimDialog()
    {
        if (SDKManager.Instance().IsRewardAdReady() && GiftPanel.FirstEnter && PlayerPrefs.GetInt("FirstenterGame", 0) != 0)
        {
            Debug.LogError("ShowClaimDialog : " + Time.time);
            
            // The main camera is stored in `mainCamera` so that `CloseClaimDiaglog` can re-enable
            // it. `Camera.main` does not find a disabled camera.
            mainCamera = Camera.main.gameObject;
            mainCamera.SetActive(false);

            giftRoot.gameObject.SetActive(true);

            UiRoot.SetToHideValue();

            WidgetManager.Instance.Push(WidgetName.GiftPanel, true, true, false, false, true);
            GiftPanel.FirstEnter = false;
        }
        else
        {
            Debug.LogError("Un ShowClaimDialog : " + Time.time);
            CheckPushDialog();
        }
        PlayerPrefs.SetInt("FirstenterGame", 1);
    }

    /// <summary>
    /// Only valid after `ShowClaimDialog` has stored `mainCamera`; otherwise the field is whatever
    /// the inspector holds.
    /// </summary>
    public void CloseClaimDiaglog()
    {
        mainCamera.SetActive(true);

        giftRoot.gameObject.SetActive(false);
        UiRoot.SetToShowValue();
    }


    #region Custom controll

    /// <summary>
    /// Example with order [Paint, Wheel, Upgrade]: if every paint is unlocked but one wheel is
    /// locked, WheelCustom opens. If nothing is left to unlock and the car is at level 5,
    /// CustomMenu opens.
    /// </summary>
    public void OnCustomClick()
    {
        GarageState targetType = GarageState.CustomMenu;

        for (int i = 0; i < onCustomTypeOrder.Count; i++)
        {
            if (DetectHasLockItemCustomType(onCustomTypeOrder[i]))
            {
                targetType = onCustomTypeOrder[i];
                break;
            }
        }

        InvokeCustomEvent(targetType);
    }

    /// <summary>
    /// Paint and wheel count as pending if their list has any locked item; upgrade counts while the
    /// level is below 5. Every false result, including unhandled types, also logs an error.
    /// </summary>
    public bool DetectHasLockItemCustomType(GarageState customType)
    {
        if (customType == GarageState.PaintCustom)
        {
            if (GetLockItemIndex(GetNowCar().paint_list) != -1)
            {
                return true;
            }
        }
        if (customType == GarageState.WheelCustom)
        {
            if (GetLockItemIndex(GetNowCar().wheel_list) != -1)
            {
                return true;
            }
        }
        if (customType == GarageState.UpgradeCustom)
        {
            if (GetNowCar().nowLevel < 5)
            {
                return true;
            }
        }
        Debug.LogError("DetectHasLockItemCustomType //TODO " + customType, gameObject);
        return false;
    }

    /// <summary>
    /// BoardCustom only logs an error, and states not listed here are ignored.
    /// </summary>
    void InvokeCustomEvent(GarageState customType)
    {
        if (customType == GarageState.PaintCustom)
        {
            PaintClick();
            return;
        }
        if (customType == GarageState.WheelCustom)
        {
            WheelClick();
            return;
        }
        if (customType == GarageState.UpgradeCustom)
        {
            UpgradeClick();
            return;
        }
        if (customType == GarageState.CustomMenu)
        {
            CustomMenu();
            return;
        }
        if (customType == GarageState.BoardCustom)
        {
            Debug.LogError("InvokeCustomEvent //TODO " + customType, gameObject);
            return;
        }
    }
    /// <summary>
    /// Returns the index of the first locked item, or -1 when every item is unlocked or the list is
    /// empty.
    /// </summary>
    public int GetLockItemIndex<T>(List<T> itemList) where T : IGDEPropertyIsunlock
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].isunlock == false)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Textured locked paints come first. Example: [plain locked, textured locked] returns 1; with
    /// no locked textures it returns the first locked plain paint, and -1 if nothing is locked.
    /// </summary>
    public int GetPaintLockItemIndex(List<GDEItemData> itemList)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].isunlock == false && itemList[i].isTexture)
            {
                return i;
            }
        }
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].isunlock == false)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Restores the UI group hidden by the state being left: the detail group after Detail, the
    /// custom group after any custom state. It then switches to Overview and refreshes.
    /// </summary>
    public void BuyCarClick()
    {
        if (currentState != GarageState.Overview)
        {
            if (currentState == GarageState.Detail)
            {
                ToggleUI(true, true, false);
            }
            else
            {
                ToggleUI(true, false, true);
            }
        }
        WatchAdToUnlockItem.CloseInfo();
        ChangeState(GarageState.Overview);
        FreashPage();
    }

    /// <summary>
    /// Hides the detail group; `BuyCarClick` shows it again with the same group selection.
    /// </summary>
    public void Detail()
    {
        ChangeState(GarageState.Detail);
        ToggleUI(false, true, false);
    }

    /// <summary>
    /// Returns 0 when the equipped paint is not found in the list, so the scroller always gets a
    /// valid index. `GetNowWheelNumber` does the same for wheels.
    /// </summary>
    public int GetNowPaintNumber()
    {
        int aValue = GetNowCar().paint_list.GetElementIndex(GetNowCar().nowpaint);
        if (aValue != -1)
        {
            return aValue;
        }
        return 0;
    }

    /// <summary>
    /// Opens paint customising at the first locked paint, with textured ones preferred, or at the
    /// equipped paint when nothing is locked.
    /// </summary>
    public void PaintClick()
    {
        int aValue = GetPaintLockItemIndex(GetNowCar().paint_list);
        if (aValue == -1)
        {
            aValue = GetNowPaintNumber();
        }
        OnCustom(GarageState.PaintCustom, paintItemControl, aValue);
    }

    public int GetNowWheelNumber()
    {
        int aValue = GetNowCar().wheel_list.GetElementIndex(GetNowCar().nowwheel);
        if (aValue != -1)
        {
            return aValue;
        }
        return 0;
    }

    /// <summary>
    /// Wheels use the plain first-locked search, with no texture preference.
    /// </summary>
    public void WheelClick()
    {
        int aValue = GetLockItemIndex(GetNowCar().wheel_list);
        if (aValue == -1)
        {
            aValue = GetNowWheelNumber();
        }
        OnCustom(GarageState.WheelCustom, wheelControl, aValue);
    }

    /// <summary>
    /// Upgrading has no item list, so there is nothing to scroll.
    /// </summary>
    public void UpgradeClick()
    {
        OnCustom(GarageState.UpgradeCustom, null, -1);
    }

    /// <summary>
    /// Leaving paint or wheel customising with a locked preview asks for confirmation, but only
    /// when a reward ad is ready. In every other case it leaves at once. The method names passed as
    /// strings must match the methods on this component.
    /// </summary>
    public void CustomMenu()
    {
        if (currentState == GarageState.PaintCustom && GetNowCar().temppaint.isunlock == false && SDKManager.Instance().IsRewardAdReady())
        {
            InfoWindowsCtrl.AddUnlockInfo(gameObject, "放弃定制您的车辆吗?"
                , "CustomMenuWithoutUnlockCheck"
                , ""
                , "UnlockTempColorAndFreshView", GetNowCar().temppaint.unLockItem); ;
        }
        else if (currentState == GarageState.WheelCustom && GetNowCar().tempwheel.isunlock == false && SDKManager.Instance().IsRewardAdReady())
        {
            InfoWindowsCtrl.AddUnlockInfo(gameObject, "放弃定制您的车辆吗?"
                , "CustomMenuWithoutUnlockCheck"
                , ""
                , "UnlockTempWheelAndFreshView", GetNowCar().tempwheel.unLockItem); ;
        }
        else {
            CustomMenuWithoutUnlockCheck();
        }
    }


    /// <summary>
    /// Re-selects the equipped paint or wheel so the preview is dropped and the list scrolls back,
    /// then opens the custom menu. The revert runs even if the cooldown makes `OnCustom` ignore the
    /// state change.
    /// </summary>
    public void CustomMenuWithoutUnlockCheck()
    {
        Debug.Log("CustomMenuWithoutUnlockCheck" + customItemTweeningTimeLeft + " --> " + Time.time);
        if (currentState == GarageState.PaintCustom)
        {
            if (GetNowCar().temppaint.isunlock == false)
            {
                ChangeColor(GetNowCar().nowpaint);
                ListControlJump(paintItemControl, GetNowPaintNumber());
            }
        }
        else if (currentState == GarageState.WheelCustom)
        {
            if (GetNowCar().tempwheel.isunlock == false)
            {
                ChangeWheel(GetNowCar().nowwheel);
                ListControlJump(wheelControl, GetNowWheelNumber());
            }
        }
        OnCustom(GarageState.CustomMenu, null, -1);
    }

    /// <summary>
    /// While the cooldown runs, the call is dropped completely and the state stays as it was.
    /// Otherwise the state changes, the custom UI group is hidden, and the cooldown restarts.
    /// </summary>
    void OnCustom(GarageState targetState, CarItemsControlBase listControl, int _number)
    {
        Debug.Log("OnCustom : customItemTweeningTimeLeft" + customItemTweeningTimeLeft + " --> " + Time.time);
        if (customItemTweeningTimeLeft > 0)
        {
            return;
        }
        ChangeState(targetState);
        ToggleUI(false, false, true);
        customItemTweeningTimeLeft = customItemTweeningDuration;

        ListControlJump(listControl, _number);
    }

    /// <summary>
    /// A null list control is allowed (upgrade and menu). Otherwise the list jumps to the index,
    /// refreshes its active cells and snaps.
    /// </summary>
    private void ListControlJump(CarItemsControlBase listControl, int _number)
    {
        if (listControl != null)
        {
            listControl.JumpTo(_number);

            listControl.scroller.RefreshActive();
            listControl.scroller.Snap();
        }
    }

    /// <summary>
    /// Every state change closes any open watch-ad unlock info and lets the configs update for the
    /// new state.
    /// </summary>
    public void ChangeState(GarageState targetState)
    {
        currentState = targetState;

        WatchAdToUnlockItem.CloseInfo();
        CustomTypeConfig.ChangeToState(customTypeConfigs, targetState);
    }

    /// <summary>
    /// `flag` is applied to each group whose selector is true; groups whose selector is false are
    /// left untouched.
    /// </summary>
    public void ToggleUI(bool flag, bool viewDetial, bool customFlag)
    {
        if (viewDetial)
            ToggleItem.Toggle(hideInDetailStateUI, flag, false);
        if (customFlag)
            ToggleItem.Toggle(hideInCustomStateUI, flag, false);
    }

    #endregion

    /// <summary>
    /// Set by `ShowClaimDialog` and used by `CloseClaimDiaglog`.
    /// </summary>
    public GameObject mainCamera;

}
