/*
 * Runs one play session of the driving game: it loads the level content for the current mode
 * (free, mission, truck or crane), counts the elapsed time, turns that time into stars, and ends
 * the run with a win or fail screen. Game events arrive as named notifications registered in
 * Start, and each name matches one of the handler methods here. Other scripts reach the single
 * scene instance through Instance to switch vehicles, refresh the follow camera, and drive
 * navigation, pause and scene changes. The time field counts up, and the flags iswin, isFail and
 * isPause decide whether it keeps advancing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using milaTor.Widget;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using DG.Tweening;
using DarkTonic.MasterAudio;
using MobileScreenshot;

public class CarParkGameRule : MonoBehaviour {
    public VehicleType currentVehicleType;
    public float time = 100;
    public SmoothFollow followCamera;
    public CameraCullByDistanceWithLayer followCameraCull;
    public float hp = 3;
    /// <summary>
    /// PlayerPrefs key for the "menu was opened" flag; Start writes 0 to it and OpenMenue writes 1.
    /// </summary>
    public static string isOpenMenue = "IsOpenMenue";
    public GameObject player;
    public RCCCarControllerV2 userCar;

    private Rigidbody _userCarRigidbody;
    /// <summary>
    /// Each cached car component below is looked up again only when the player's car changes, not
    /// every time it is read.
    /// </summary>
    public Rigidbody userCarRigidbody { get { return GetUserCarComponent(ref _userCarRigidbody); } }

    private PartyBus _userCarPartyBus;
    public PartyBus userCarPartyBus { get { return GetUserCarComponent(ref _userCarPartyBus); } }

    private CarLightsCtrl _userCarLightsCtrl;
    public CarLightsCtrl userCarLightsCtrl { get { return GetUserCarComponent(ref _userCarLightsCtrl); } }

    /// <summary>
    /// Returns the cached component, or null when there is no user car. The cache is refreshed with
    /// GetComponent when it is empty, when Unity reports its object destroyed, or when it belongs
    /// to a different GameObject than the current userCar, so assigning a new car is enough to
    /// redirect the next read.
    /// </summary>
    public T GetUserCarComponent<T>(ref T cacheComponent) where T : Component
    {
        if (userCar == null)
            cacheComponent = null;
        else if (cacheComponent == null || cacheComponent.gameObject != userCar.gameObject)
            cacheComponent = userCar.GetComponent<T>();
        return cacheComponent;
    }

    public List<CargoZoneInVehicle> truckCargoZoneList = new List<CargoZoneInVehicle>();

    public VehicleType craneTruckVehicleType;
    public RCCCarControllerV2 userCraneTruck;
    public CraneControl userCraneTruckCrane;
    public VehicleTypeCameraList cameraList;
    public CarParkUICtrl uiCtrl;
    public int nowCameraIndex;

    /// <summary>
    /// Passes the request to the truck mission manager; with no manager it does nothing.
    /// </summary>
    public void ChangeCarPosiiton() {
        if (truckMissionManager != null)
            truckMissionManager.ChangeCarPosiiton();
    }

    /// <summary>
    /// Lets go of the crane's load in crane mode only.
    /// </summary>
    public void ForceReleaseWaterPipe() {
        if (!ModeInfo.GetSington().IsInCraneMode)
            return;
        CraneControl currentCrane = currentVehicleType.targetCrane;
        WaterPipeSegment currentCargo = null;
        if (currentCrane != null) {
            // The WaterPipeSegment is taken from the disc's current cargo before the forced
            // release, so the segment is still known after the crane drops it.
            currentCargo = currentCrane.disc.currentCargo != null ? currentCrane.disc.currentCargo.GetComponent<WaterPipeSegment>() : null;
            currentCrane.disc.ForceReleaseTarget();
        }
        if (currentCargo != null) {
            // The pipe mission manager handles the dropped segment one second after the release
            // rather than at once.
            DOVirtual.DelayedCall(1, () => {
                pipeMissionManager.DealWithWaterPipe(currentCargo);
            });
        }
    }

    public void StartSimulateFluid() {
        if (pipeSimulateNode == null)
            return;
        // The start button is hidden before the simulation starts, so it cannot be pressed a
        // second time.
        uiCtrl.ToggleStartFluidButton(false);
        pipeSimulateNode.StartSimulateFluid();
    }

    public TruckMissionManager truckMissionManager;
    public PipeMissionManager pipeMissionManager;
    public PipeSimulateFluidNode pipeSimulateNode;
    public bool loadExcelData;

    public bool isFail;
    public bool iswin;
    public int missionCount;
    public GameObject finalPoint;
    public bool EditorLevel;
    /// <summary>
    /// 在关卡中当前获得的总分
    /// </summary>
    int nowGoods = 0;
    float s1Time;
    float s2Time;
    float s3Time;
    /// <summary>
    /// The level number lives on Main; this property only reads it.
    /// </summary>
    public int level { get { return Main.Sington().nowlevel; } }

    /// <summary>
    /// Lazy singleton: Awake stores the instance, and a caller that comes earlier gets it from
    /// FindObjectOfType on first access.
    /// </summary>
    public static CarParkGameRule Instance
    {
        get
        {
            if (_instnce != null)
            {
                return _instnce;
            }
            else
            {
                _instnce = FindObjectOfType<CarParkGameRule>();
                return _instnce;
            }
        }
    }
    static CarParkGameRule _instnce;

    public enum GameState
    {
        starting = 0,
        running = 1,
        pause = 2,
        stop = 3,
        over = 4,
    }

    public GameState gameState;
    public Image startBlackImage;
    public bool isPause;

    public CraneControl CurrentCraneControl()
    {
        return userCraneTruckCrane;
    }

    void Awake()
    {
        // Set first, so that Instance does not need a scene search once this object is awake.
        _instnce = this;

        SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
        startBlackImage.gameObject.SetActive(true);
        // The black cover fades to clear over 3 seconds and is then deactivated so it no longer
        // covers the UI.
        startBlackImage.DOColor(Color.clear, 3).OnComplete(() => { startBlackImage.gameObject.SetActive(false); });
        // Loads the scene stored as the user's current scene, alongside this one.
        MultiSceneManage.GetSingle().LoadScene(Main.Sington().GetUserData().nowScene);
    }
    
    void OnDestroy()
    {
        // The navigation routes are cleared and the looping slime sound is stopped, so neither
        // outlives this object.
        if (trafficNavigation)
            trafficNavigation.ClearNavigations();
        MasterAudio.StopAllOfSound("Slime_Flow_Loop");
    }
    void Start()
    {
        // The truck manager must begin inactive, because LoadLevel activates it only in truck
        // mode. A scene saved with it active logs an error and is corrected here, before the
        // coroutine starts.
        if (truckMissionManager != null && truckMissionManager.gameObject.activeSelf) {
            Debug.LogError("truckMissionManager should Init With disactive");
            truckMissionManager.gameObject.SetActive(false);
        }
        StartCoroutine(LoadLevel());
        CityScene.CheckCityScene();
        NotificationCenter.DefaultCenter.AddObserver(this, "ParkComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "BusPeopleGoInOver");
        NotificationCenter.DefaultCenter.AddObserver(this, "MissionComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "OutSide");
        NotificationCenter.DefaultCenter.AddObserver(this, "GoodChange");
        // The two pipe notifications are registered only in crane mode, so their handlers never
        // run in other modes.
        if (ModeInfo.GetSington().IsInCraneMode) {
            NotificationCenter.DefaultCenter.AddObserver(this, "StartSimulateFluid");
            NotificationCenter.DefaultCenter.AddObserver(this, "ForceReleaseWaterPipe");
        }
        
        // Music starts 0.1 seconds after Start rather than inside it.
        Invoke("PlayMusic", 0.1f);
        PlayerPrefs.SetInt(isOpenMenue, 0);
    }
    /// <summary>
    /// 加载关卡  根据关卡类型加载关卡中的部分内容
    /// </summary>
    IEnumerator LoadLevel()
    {
        // Waits one frame at a time until Unity has finished loading the level, before any level
        // prefab is created.
        while (Application.isLoadingLevel)
        {
            Debug.Log("game start waiting...");
            yield return null;
        }
        if (!EditorLevel)
        {
            if (ModeInfo.GetSington().IsInCraneMode)
            {
                // Crane mode loads the pipe level prefab. Time starts at 1 because the fail check
                // in Update treats a time of zero or less as a time out.
                Instantiate(Resources.Load("Level/PipeMissionLevel"));
                time = 1;
            }
            else if (ModeInfo.GetSington().IsInTruckMode)
            {
                // A manager already placed in the scene is reused by activating it; otherwise the
                // prefab is created from Resources.
                if (truckMissionManager != null)
                    truckMissionManager.gameObject.SetActive(true);
                else
                    truckMissionManager = ((GameObject)Instantiate(Resources.Load("Level/TruckMissionManager"))).GetComponent<TruckMissionManager>();
            }
            else
            {
                // Mission levels come from a prefab named by the level number, for example
                // "Level/Level3" for level 3. The prefab's MissionHandle is handed to the mission
                // arrow so the arrow can point at it.
                MissionHandle missioin = ((GameObject)Instantiate(Resources.Load("Level/Level" +
                    Main.Sington().nowlevel))).GetComponent<MissionHandle>();

                missionArrow.GetComponentInParent<MissionArrow>().SetMissionHandle(missioin);
                // The mission branch of Update advances time only while it is above zero, so it
                // must begin above zero to count at all.
                time = 1;
            }
        }
        else
            time = 1;
        // The star countdown starts only after the level content and the starting time are set.
        StartCoroutine(DetactTime());

        if (ModeInfo.GetSington().IsInFreeMode)
        {
            // The free mode tip appears 2 seconds in, and ShowFreeModeTip hides it again 4 seconds
            // later.
            Invoke("ShowFreeModeTip", 2);
        }

        if (ModeInfo.GetSington().IsInFreeMode)
        {
            AnalyticsEvent.LogEventName(Main.Sington().GetUserData().nowScene, " Free Mode");
        } else {
            // Outside free mode, the event name is "Pipe Level" in crane mode and "Normal Level"
            // otherwise, with the level number as the value.
            AnalyticsEvent.LogEventName(ModeInfo.GetSington().IsInCraneMode ? ("Pipe Level") : "Normal Level", Main.Sington().nowlevel.ToString());
        }
    }

    public void ShowFreeModeTip()
    {
        milaTor.Widget.UITween.ShowTween("FreeModeTip");
        Invoke("HideFreeModeTip", 4);
    }

    public void HideFreeModeTip()
    {
        milaTor.Widget.UITween.HideTween("FreeModeTip");
    }

    /// <summary>
    /// 检测目前所用时间给于对应的星星
    /// </summary>
    IEnumerator DetactTime()
    {
        // The three thresholds are read from the current level's data. The best-time label first
        // shows the smallest one it waits for, s3Time.
        s1Time = Main.Sington().GetNowLevelData(Main.Sington().nowlevel).g1st;
        s2Time = Main.Sington().GetNowLevelData(Main.Sington().nowlevel).g2st;
        s3Time = Main.Sington().GetNowLevelData(Main.Sington().nowlevel).g3st;
        uiCtrl.bestTime.text = uiCtrl.GetTimeString(s3Time);
        // Each loop waits until the elapsed time reaches one threshold, lights a best-star marker,
        // and moves the label to the next threshold. For example, with g3st 30, g2st 60 and g1st
        // 90, the label shows 30, then 60 once 30 seconds have passed, then 90.
        while (time < s3Time)
            yield return null;
        milaTor.Widget.UITween.ShowTween("BestStar1");
        uiCtrl.bestTime.text = uiCtrl.GetTimeString(s2Time);
        while (time < s2Time)
            yield return null;
        milaTor.Widget.UITween.ShowTween("BestStar2");
        uiCtrl.bestTime.text = uiCtrl.GetTimeString(s1Time);
        while (time < s1Time)
            yield return null;
        milaTor.Widget.UITween.ShowTween("BestStar3");
        uiCtrl.bestTime.text = uiCtrl.GetTimeString(s1Time);
    }


    void ShowTip1()
    {
    }
    void ShowTip2()
    {
    }

    public void PlayMusic()
    {
        // Each mode is checked on its own, so each mode that reports true starts its own playlist.
        if (ModeInfo.GetSington().IsInCraneMode)
            MasterAudio.StartPlaylist("pipe");
        if (ModeInfo.GetSington().IsInMissionMode)
            MasterAudio.StartPlaylist("mission");
        if (ModeInfo.GetSington().IsInTruckMode)
            MasterAudio.StartPlaylist("truck");

    }
    public float minDistance = 10f;

    /// <summary>
    /// True when the user car is more than minDistance (10 by default) from the start point of the
    /// current truck mission, or from the manager's own start point when no mission is running. For
    /// example, at 12 units away it returns true.
    /// </summary>
    public bool GetCanChangePosition()
    {
        if (userCar == null)
            return false;
        return Vector3.Distance(userCar.transform.position, truckMissionManager.currentTruckMission != null ? truckMissionManager.currentTruckMission.sourcePointStartPosition.position : truckMissionManager.sourcePointStartPosition.position) > minDistance;
    }

    public bool notIngame = true;
    // Update is called once per frame
    void Update()
    {
        // Mirrors the static cargo zone list into this field every frame.
        truckCargoZoneList = CargoZoneInVehicle.truckCargoZoneList;
        if (truckMissionManager != null && ModeInfo.GetSington().IsInTruckMode) {
            // The time display is scaled to zero, and so hidden, while no truck mission is
            // running.
            uiCtrl.gameTimeTextParent.localScale = truckMissionManager.currentTruckMission != null ? Vector3.one : Vector3.zero;
            // The change-position button is enabled when no mission is running, or when more than
            // half of the mission time has passed, as long as the car is also far enough from the
            // start point. The second argument tells the UI whether a mission is in progress.
            uiCtrl.ToggleChangerCarPositionButton((truckMissionManager.currentTruckMission == null || time > truckMissionManager.currentTruckMission.missionTime / 2) && GetCanChangePosition(), truckMissionManager.currentTruckMission != null);
        }
        if (ModeInfo.GetSington().IsInFreeMode)
        {
            // Free mode always counts time, and returning here skips the time-out check below.
            time += Time.deltaTime;
            return;
        }
        else if (!EditorLevel)
        {
            // Time stops counting once the run is won, failed or paused.
            if (!iswin && !isFail && !isPause)
            {
                if (ModeInfo.GetSington().IsInCraneMode || ModeInfo.GetSington().IsInTruckMode)
                {
                    // Crane mode counts time only while the pipe mission reports it is unfinished.
                    // Truck mode counts time only while a truck mission is running.
                    if ((ModeInfo.GetSington().IsInCraneMode && pipeMissionManager != null && !pipeMissionManager.CheckFinish()) || ((truckMissionManager != null && truckMissionManager.currentTruckMission != null)))
                        time += Time.deltaTime;
                }
                else if (time > 0)
                    time += Time.deltaTime;
            }
        }
        else
            time += Time.deltaTime;

        // The time out fires only without a truck manager and only once, because isFail is set at
        // once. The fail screen follows 2 seconds later.
        if (truckMissionManager == null && time <= 0 && !isFail)
        {
            isFail = true;
            uiCtrl.ShowInfo("Time Out!");
            uiCtrl.infoText2.text = "Time Out!";
            DOVirtual.DelayedCall(2, ShowFail);
            MasterAudio.PlaySound("TimeOut");
        }
    }

    void ShowFail()
    {
        Debug.Log("ShowFail :" + Time.time);
        ShowAD();
        // A time scale of zero freezes the game behind the fail screen.
        TimeManager.scale = 0;
        uiCtrl.OpenFail();
    }

    void ParkComplete(NotificationCenter.Notification note)
    {
        // When parking completes, the camera switches to "Camera2" and the player loses control of
        // the vehicle.
        followCamera.ChangeCameraByName("Camera2", true);
        currentVehicleType.ToggleVehicleControl(false);
        if (Instance.userCarLightsCtrl != null)
        {
            Instance.userCarLightsCtrl.ChangeOtherView();
        }
    }

    void OutSide(NotificationCenter.Notification note)
    {
        followCamera.ChangeCameraByName("Dead", true);
        if (Instance.userCarLightsCtrl != null)
        {
            Instance.userCarLightsCtrl.ChangeOtherView();
        }
        currentVehicleType.ToggleVehicleControl(false);
        // The crash message is scheduled only on the first failure; isFail is set at the end, so a
        // later OutSide call changes the camera and physics again but schedules no second message.
        if (!isFail)
            Invoke("ShowOutSideOver", 1.5f);
        TimeManager.scale = .5f;
        // Raises the crashed vehicle's centre of mass to (0, 5, 0), which makes the body unstable
        // as the run ends.
        currentVehicleType.targetVehicle.GetComponent<Rigidbody>().centerOfMass = new Vector3(0, 5, 0);
        isFail = true;
    }

    void GoodChange(NotificationCenter.Notification note)
    {
        // The sender must be a GoodTriger. The label shows the goods left over the total, for
        // example "3/5".
        nowGoods = ((GoodTriger)note.sender).totleGoods;
        uiCtrl.FreashGoodData(((GoodTriger)note.sender).totleGoods + "/" + ((GoodTriger)note.sender).goods.Length);
        if (nowGoods == 0 && !isFail)
        {
            // The failure is delayed by one second, and ShowGoodLoseOver checks the count again
            // before failing.
            Invoke("ShowGoodLoseOver", 1);
        }
    }

    void ShowGoodLoseOver()
    {
        // Fails only if no goods were regained during the delay.
        if (nowGoods == 0)
        {
            isFail = true;
            uiCtrl.ShowInfo("All the goods lost!");
            uiCtrl.infoText2.text = "All the goods lost!";
            DOVirtual.DelayedCall(2, ShowFail);
            MasterAudio.PlaySound("TimeOut");
        }
    }
    void ShowOutSideOver()
    {
        // Keeps the half-speed time scale from OutSide while the crash message shows. ShowFail
        // then freezes time.
        TimeManager.scale = .5f;
        uiCtrl.ShowInfo("Your vehicle crashed!");
        uiCtrl.infoText2.text = "Your vehicle crashed!";
        DOVirtual.DelayedCall(2, ShowFail);
        MasterAudio.PlaySound("TimeOut");
    }
    void BusPeopleGoInOver(NotificationCenter.Notification note)
    {
        // Gives control and the first camera back after passengers board. missionCount counts the
        // pickups left: starting from 3, the final point appears after the third pickup.
        currentVehicleType.ToggleVehicleControl(true);
        followCamera.ChangeCameraByName(cameraList.GetCameraName(0), true);
        missionCount--;
        if (missionCount == 0)
            finalPoint.SetActive(true);
    }
    void MissionComplete(NotificationCenter.Notification note)
    {
        Debug.Log("MissionComplete :" + Time.time);
        // Slows time to half speed for the 2 seconds before the win screen.
        TimeManager.scale = 0.5f;
        MasterAudio.StopAllPlaylists();
        MasterAudio.PlaySound("LevelComplete");
        DOVirtual.DelayedCall(2, ShowWinUI);
        // Crane mode keeps its vehicles; every other mode closes all vehicles.
        if (!ModeInfo.GetSington().IsInCraneMode)
            VehicleType.ClosedAllVehicle();
    }
    [ContextMenu("showcomplete")]
    public void ShowComplete()
    {
        // Context-menu test: picks a random finish time between 10 and the level's Time value,
        // then shows the win screen as if the level were beaten.
        time = UnityEngine.Random.Range(10, Main.Sington().GetNowLevelData(Main.Sington().nowlevel).Time);
        ShowWinUI();
    }

    void ShowWinUI()
    {
        Debug.Log("ShowWinUI :" + Time.time);
        // Setting iswin stops Update from advancing the time, so the stars below use the final
        // value.
        iswin = true;
        ShowAD();
        TimeManager.scale = 0f;
        uiCtrl.OpenWin();
        // Every star and the end buttons are hidden first, so only the stars earned in this run
        // are shown again.
        milaTor.Widget.UITween.SetTweenHide("winOver");
        milaTor.Widget.UITween.SetTweenHide("winOverButton");
        milaTor.Widget.UITween.SetTweenHide("Star1");
        milaTor.Widget.UITween.SetTweenHide("Star2");
        milaTor.Widget.UITween.SetTweenHide("Star3");
        int starValue = 0;
        float ani = 1f;
        // A lower time earns more stars, with one per threshold beaten. ani starts at 1 and adds
        // 0.3 per star, so a 45-second finish against thresholds of 90, 60 and 30 gives 2 stars
        // and ani 1.6.
        if (time < Main.Sington().GetNowLevelData(Main.Sington().nowlevel).g1st)
        {
            ani += 0.3f;
            milaTor.Widget.UITween.ShowTween("Star1");
            starValue++;
        }
        if (time < Main.Sington().GetNowLevelData(Main.Sington().nowlevel).g2st)
        {
            milaTor.Widget.UITween.ShowTween("Star2");
            ani += 0.3f;
            starValue++;
        }
        if (time < Main.Sington().GetNowLevelData(Main.Sington().nowlevel).g3st)
        {
            milaTor.Widget.UITween.ShowTween("Star3");
            ani += 0.3f;
            starValue++;
        }
        //当前取得的星星数量 可判断 粒子特效播放
        int newStarCount = 0;
        //单纯大于再进行赋值奖励
        if (starValue > Main.Sington().GetNowLevelData(Main.Sington().nowlevel).nowStars)
        {
            // Only improvements count as new stars. With 2 stars stored and 3 earned, newStarCount
            // is 1 and the stored count becomes 3; earning 2 or fewer leaves both unchanged.
            newStarCount = starValue - Main.Sington().GetNowLevelData(Main.Sington().nowlevel).nowStars;
            Main.Sington().GetNowLevelData(Main.Sington().nowlevel).nowStars = starValue;
        }
        // Any win unlocks the next level, whatever the star count; the last level has none.
        if (Main.Sington().GetNowLevelData(Main.Sington().nowlevel + 1) != null)
            Main.Sington().GetNowLevelData(Main.Sington().nowlevel + 1).isunlock = true; //解锁后续关卡
        Main.Sington().GetNowLevelData(Main.Sington().nowlevel).isCompleted = true;
        // The reward panel receives whether new stars were earned, the level's money, the new star
        // count, a zero, the time as an integer, and the animation length.
        uiCtrl.SetRewardInfo(newStarCount > 0, Main.Sington().GetNowLevelData(level).money, newStarCount, 0, (int)time, ani);
        milaTor.Widget.UITween.HideTween("winOverButton");
        // The end buttons appear after ani seconds, once the star animations have had time to
        // play.
        DOVirtual.DelayedCall(ani, () =>
        {
            milaTor.Widget.UITween.ShowTween("winOverButton");
        });
    }

    public void ShowRateOver()
    {
        // The level number is passed to the rating handler, whose callback targets the "RateOver"
        // tween. The next-level buttons are set up immediately afterwards.
        RatemeLevelHandler.GetInstance().CompleteLevel(level.ToString(), delegate{
           UITween.SetTweenTarget("RateOver"); }
        );

        SetNextButton();
    }
    /// <summary>
    /// 任务模式结束的时候
    /// </summary>
    public void ExitMission()
    {
        
        SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
        uiCtrl.OpenResult();
        MasterAudio.StopAllPlaylists();
        MasterAudio.PlaySound("LevelComplete");
        // The career result combines the truck missions finished and their reward with the
        // free-mode checkpoints passed and their reward.
        uiCtrl.SetCareerRewardInfo(truckMissionManager.currentFinishCount, truckMissionManager.totalReward, FreeModeCheckPointManager.single.triggerInCount, FreeModeCheckPointManager.single.totalReward, 0);
    }

    public void SetNextButton()
    {
        bool canshowNextLevel = true;
        GameDataEditor.GDELevelDataData levelData = Main.Sington().GetNowLevelData(Main.Sington().nowlevel);
        // In mission mode, when the garage tip is due (ShowGarageTip1 still below 1 and the
        // first-purchase button state true), only the garage button is shown. Otherwise, a level
        // with unclaimed reward items shows only level select. In any other case the buttons are
        // left as they are.
        if (ModeInfo.GetSington().IsInMissionMode)
        {
            if (!(PlayerPrefs.GetInt("ShowGarageTip1", 0) < 1 && FirstPurchaseSingleton.instance.CheckButtonState()))
            {
                if (levelData.levelRewardItems.Count > 0 && !levelData.hadRewarded)
                {
                    uiCtrl.nextlevelButton.SetActive(false);
                    uiCtrl.levelSelectButton.SetActive(true);
                    uiCtrl.garageButton.SetActive(false);
                }
            }
            else
            {
                uiCtrl.nextlevelButton.SetActive(false);
                uiCtrl.levelSelectButton.SetActive(false);
                uiCtrl.garageButton.SetActive(true);
            }
        }
        // In crane mode only the next-level button is changed: it is hidden when the garage tip is
        // due and shown otherwise.
        if (ModeInfo.GetSington().IsInCraneMode)
        {
            if (PlayerPrefs.GetInt("ShowGarageTip1", 0) < 1 && FirstPurchaseSingleton.instance.CheckButtonState()) {
                canshowNextLevel = false;
            }
            if (uiCtrl.nextlevelButton != null)
                uiCtrl.nextlevelButton.SetActive(canshowNextLevel);
        }
    }
    /// <summary>
    /// 显示广告
    /// </summary>
    public void ShowAD()
    {
        SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
    }

    void HitSomeThing(NotificationCenter.Notification note)
    {

    }

    public void CameraNextChange()
    {
        // The camera may change when the vehicle can be driven, or when its crane can be operated.
        if (!currentVehicleType.canControl)
            if (currentVehicleType.targetCrane == null || !currentVehicleType.targetCrane.canControl)
                return;
        followCamera.ChangeCameraByName(cameraList.GetCameraName(1), true);
    }
    public void ShowPause()
    {
        // A second pause, or a pause while the vehicle cannot be controlled, is ignored.
        if (isPause)
            return;
        if (!currentVehicleType.canControl)
            return;
        SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
        TimeManager.scale = 0;
        uiCtrl.OpenPause();
        isPause = true;
    }

    public void HidePause()
    {
        if (!isPause)
            return;
        // Restores normal speed, which ShowPause had set to zero.
        TimeManager.scale = 1f;
        isPause = false;
        uiCtrl.ClosePause();
    }

    public void OnMenu()
    {
        OnGarage();
    }

    public void OnGarage()
    {
        // Time scale is reset to 1 before each scene change, since the win, fail and pause screens
        // leave it at 0.
        TimeManager.scale = 1f;
        Loading.LoadScene("Garage", "Loading");
    }

    public void OnLevelSelect()
    {
        TimeManager.scale = 1f;
        Loading.LoadScene("Garage", "Loading");
    }

    [ContextMenu("OnReset")]
    public void OnReset()
    {
        TimeManager.scale = 1f;
        Loading.LoadScene(Application.loadedLevelName, "Loading");
    }

    /// <summary>
    /// Moves to the next level number and reloads the current scene, without checking that the
    /// level exists.
    /// </summary>
    public void OnNextLevelPlay()
    {
        TimeManager.scale = 1f;
        Main.Sington().nowlevel++;
        Loading.LoadScene(Application.loadedLevelName, "Loading");
    }

    public void OpenMenue()
    {
        PlayerPrefs.SetInt(isOpenMenue, 1);
        TimeManager.scale = 1f;
        Loading.LoadScene("Garage", "Loading");
    }

    public void OnNextLevel()
    {
        // Past the last level, the game goes to "Cover". If the next level belongs to another
        // scene it goes to "SceneSelect" and leaves the level number unchanged. Otherwise it
        // advances the level and goes to the garage.
        if (Main.Sington().GetNowLevelData(Main.Sington().nowlevel + 1) == null)
        {
            Loading.LoadScene("Cover", "Loading");
            return;
        }
        if (Main.Sington().GetNowLevelData(Main.Sington().nowlevel + 1).belongscene != Main.Sington().GetUserData().nowScene)
        {
            Loading.LoadScene("SceneSelect", "Loading");
            return;
        }
        Main.Sington().nowlevel = Main.Sington().nowlevel + 1;
        Loading.LoadScene("Garage", "Loading");
    }

    public void OnBackGarage()
    {
        SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);

        Loading.LoadScene("Garage", "Loading");
    }

    /// <summary>
    /// Switches which vehicle the player drives or whose crane the player operates. A null
    /// vehicleType releases the current one but keeps it stored as currentVehicleType, giving its
    /// crane back control in crane mode.
    /// </summary>
    public void ChangeVehicle(VehicleType vehicleType, bool isCraneControl, float cameraDelay)
    {
        if (vehicleType == null) {
            if (currentVehicleType != null) {
                currentVehicleType.ToggleVehicleType(false);
                if (ModeInfo.GetSington().IsInCraneMode)
                    currentVehicleType.targetCrane.canControl = true;
                cameraList.GetCurrentVehicleCameraData().isCurrentVehicle = false;
                cameraList.ToggleTargetControl();
            }
            return;
        }
        // The requested type is resolved to the vehicle actually present in the scene, and the
        // change is aborted if none is found.
        VehicleType realVehicle = VehicleType.GetVehicle(vehicleType);
        if (realVehicle == null)
        {
            Debug.LogError("Can not find Target Vehicle");
            return;
        }
        // Re-selecting the current vehicle: without a crane, it only regains control if control
        // was lost; with a crane, control moves between driving and the crane according to
        // isCraneControl.
        if (realVehicle == currentVehicleType)
        {
            if (currentVehicleType.targetCrane == null)
            {
                if (!currentVehicleType.canControl)
                {
                    currentVehicleType.ToggleVehicleType(true);
                    FreshPlayerTarget(currentVehicleType, isCraneControl, cameraDelay);
                }
                return;
            }
            currentVehicleType.ToggleVehicleType(!isCraneControl, isCraneControl);
            FreshPlayerTarget(currentVehicleType, isCraneControl, cameraDelay);
            return;
        }
        if (realVehicle.targetCrane == null)
        {
            if (currentVehicleType != null)
                currentVehicleType.ToggleVehicleType(false);
            realVehicle.ToggleVehicleType(true);
        }
        else
        {
            if (currentVehicleType != null)
                currentVehicleType.ToggleVehicleType(false);
            realVehicle.ToggleVehicleType(!isCraneControl, isCraneControl);
        }
        // Only the new vehicle keeps its car controller enabled, so input drives one vehicle at a
        // time.
        if (currentVehicleType != null && currentVehicleType.GetComponent<RCCCarControllerV2>() != null)
            currentVehicleType.GetComponent<RCCCarControllerV2>().enabled = false;
        if (realVehicle != null && realVehicle.GetComponent<RCCCarControllerV2>() != null)
            realVehicle.GetComponent<RCCCarControllerV2>().enabled = true;
        currentVehicleType = realVehicle;
        ToggleWorkLight();
        FreshPlayerTarget(currentVehicleType, isCraneControl, cameraDelay);
        // Clears any held "Jump" input after the switch.
        CrossPlatformInputManager.SetButtonUp("Jump");
    }

    public void FreshPlayerTarget(VehicleType targetVehicle, bool isCraneControl, float delayTime)
    {
        // A delay of zero or less refreshes the camera immediately. Otherwise the camera name is
        // looked up now, and the refresh follows after the delay; the false argument makes
        // DOTween's delay follow the time scale rather than ignore it.
        if (delayTime <= 0)
        {
            FreshPlayerTarget(targetVehicle, isCraneControl);
            return;
        }
        cameraList.GetCameraName(0, targetVehicle, isCraneControl);
        DOVirtual.DelayedCall(delayTime, () => {
            FreshPlayerTarget(targetVehicle, isCraneControl);
        }, false);
    }

    public void FreshPlayerTarget(VehicleType targetVehicle, bool isCraneControl)
    {
        // Points the follow camera at the vehicle's driving or crane target and selects the
        // matching first camera.
        followCamera.target = targetVehicle.CameraTarget(isCraneControl);
        followCamera.ChangeCameraByName(cameraList.GetCameraName(0, targetVehicle, isCraneControl), true);
        if (userCar != null && userCarLightsCtrl != null)
        {
            userCarLightsCtrl.ChangeOtherView();

        }
        // The culling component is found under the camera only once and kept for later calls.
        if (followCameraCull == null)
            followCameraCull = followCamera.gameObject.GetComponentInChildren<CameraCullByDistanceWithLayer>();
        cameraList.CheckCameraCullConf(followCameraCull);
        // City water colliders are hidden while a crane is operated and shown again for driving.
        if (isCraneControl && currentVehicleType.targetCrane != null)
            NotificationCenter.DefaultCenter.PostNotification(this, "HideCityWaterSroundCollider");
        else
            NotificationCenter.DefaultCenter.PostNotification(this, "ShowCityWaterSroundCollider");
    }

    public void ChangeFreeModeVehicle(bool craneFlag)
    {
        // When the toggle is on and craneFlag is true, the player's own car is selected; every
        // other case selects the crane truck. The crane is never given control from here.
        if (changeVehicleButton.isOn & craneFlag)
            Instance.ChangeVehicle(userCar.GetComponent<VehicleType>().vehicleTypeId, false, 0);
        else
            Instance.ChangeVehicle(craneTruckVehicleType, false, 0);
    }

    public Toggle changeVehicleButton;

    public GameObject navigationGroup;
    public TrafficNavigation trafficNavigation;
    public MiniMap miniMap;
    public GameObject missionArrow;
    public GameObject onButton, offButton;

    public void ToggleTrafficNavigation()
    {
        // Every line reads the group's current state before the last line flips it. Showing
        // navigation hides the mission arrow and the other way round.
        missionArrow.transform.localScale = navigationGroup.gameObject.activeSelf ? Vector3.zero : Vector3.one;
        onButton.SetActive(navigationGroup.gameObject.activeSelf);
        offButton.SetActive(!navigationGroup.gameObject.activeSelf);
        trafficNavigation.worldNavigationPathConfigure.itemParent.gameObject.SetActive(!navigationGroup.gameObject.activeSelf);
        navigationGroup.gameObject.SetActive(!navigationGroup.gameObject.activeSelf);
    }

    public void AddNavigation(Transform target)
    {
        // The navigation instance and the mini map are attached on first use. Old routes and
        // targets are cleared, so only one route from the user car to target remains.
        if (trafficNavigation == null)
            trafficNavigation = TrafficNavigation.GetInstance();
        if (trafficNavigation.mapNavigationPathConfigure.map == null)
            trafficNavigation.mapNavigationPathConfigure.map = miniMap;
        trafficNavigation.ClearNavigations();
        trafficNavigation.targetNavigationList.Clear();
        trafficNavigation.AddNavigation(userCar.transform, target, NavigationOption.Both);
    }

    public void ClearNavigations()
    {
        if (trafficNavigation == null)
            trafficNavigation = TrafficNavigation.GetInstance();
        trafficNavigation.ClearNavigations();
    }

    public List<Camera> maincamera; //截图摄像机  
    public Button cameraButton;
    public void TakePhoto()
    {
        // Takes a screenshot through the listed cameras, passing the camera button along to the
        // screenshot manager.
        MobileScreenshotManager.Instance().GetScreenshot(maincamera, cameraButton);
    }

    public GameObject lightRoot;
    public GameObject lightWorking;
    public GameObject lightBreaking;
    ToggleFlare toggleFlare;

    public void ToggleWorkLight()
    {
        // Stores the current vehicle's ToggleFlare for ToggleFlare() to use. The light buttons are
        // shown only when the vehicle has one, with the working and breaking icons following its
        // isOpen state.
        toggleFlare = currentVehicleType.GetComponent<ToggleFlare>();
        if (toggleFlare != null)
        {
            lightRoot.SetActive(true);
            lightWorking.SetActive(toggleFlare.isOpen);
            lightBreaking.SetActive(!toggleFlare.isOpen);
        }
        else
            lightRoot.SetActive(false);
    }
    public void ToggleFlare()
    {
        // Uses the component stored by the last ToggleWorkLight call, which ChangeVehicle makes
        // after every vehicle switch; before any switch it does nothing.
        if (toggleFlare != null)
        {
            toggleFlare.ToggleLight();
            lightWorking.SetActive(toggleFlare.isOpen);
            lightBreaking.SetActive(!toggleFlare.isOpen);
        }
    }
}
