/*
 * Drives the car park game's in-scene UI: the pause, win, fail and result menus (shown through
 * named UITween tweens), the timer and mission texts, the action buttons with their first-level
 * tips, the guide prompts and the reward screens. On the reward path, SetRewardInfo or
 * SetCareerRewardInfo first fill a base row and a boosted row of RewardInfo texts. If a rewarded
 * ad is ready, a compare panel is shown, and GetReward or GetCareerReward later applies the chosen
 * row; otherwise the base row is applied at once. Money is credited by parsing the total back out
 * of those texts. Update fades the black background for the first two seconds, looks up the
 * vehicle nodes in free mode and refreshes the timer outside truck mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DG.Tweening;
using milaTor.Widget;

/// <summary>
/// Scene UI controller whose menus, texts and buttons are assigned in the inspector; other game
/// code calls its public toggles and reward methods.
/// </summary>
public class CarParkUICtrl : MonoBehaviour
{
    /// <summary>
    /// Factor applied to base prices and totals for the boosted row; at the default 1 the boosted
    /// row differs from the base only by addExtra.
    /// </summary>
    public int multipleNum = 1;
    public float showMenuDuration = 1f;
    public string changeCarPositionTweenName = "ChangeCarPosition";
    public string forceReleaseButtonTweenName = "forceReleaseButton";
    
    public CarParkGameRule gameRule;

    public Text gameTimeText;
    public Transform gameTimeTextParent;
    public Text goodText;
    public Text infoText;
    public Text infoText2;

    public GameObject pause;		//暂停菜单
    public GameObject win;			//胜利菜单
    public GameObject fail;			//失败菜单
    public GameObject result;       //结算菜单

    public RewardInfo rewardBase;		//指南针任务基础奖励
    public RewardInfo rewardAdd;		//指南针任务加成奖励
    public RewardInfo rewardGet;		//指南针任务实际获得奖励
    public RewardInfo rewardBaseCareer;	//生涯任务基础奖励
    public RewardInfo rewardAddCareer;	//生涯任务加成奖励
    public RewardInfo rewardGetCareer;	//生涯任务实际获得奖励
    /// <summary>
    /// Added once, unmultiplied, to each boosted price, good total and grand total; e.g. price 10,
    /// count 3, multipleNum 2, addExtra 5 gives a boosted good total of 3*10*2+5 = 65.
    /// </summary>
    public int addExtra;				//附加奖励金额数

    public GameObject compareRootLevel; //奖励对比面板

    public GameObject rewardRootLevel;  //奖励领取面板
    public GameObject watchAdItemLevel; //领取奖励看广告项

    public GameObject compareRootCareer;        //生涯奖励对比面板

    public GameObject rewardRootCareer; //生涯奖励领取面板
    public GameObject watchAdItemCareer;        //生涯领取奖励看广告项

    public GameObject nextlevelButton;  //通关界面下一关按钮
    public GameObject levelSelectButton;        //选择关按钮
    public GameObject garageButton;     //车库界面按钮
    public GameObject restartButton;    //重新开始按钮

    public Text starBonue;//胜利界面 星数奖励
    public Text timeBonus;//胜利界面 时间奖励
    public Text totalBonus;//胜利界面 总奖励

    public Text starInfo;//暂停界面 左上状态
    public Text timeInfo;//暂停界面 右下状态
    public Text bestTime;//暂停界面 最佳记录

    public GameObject blackmask;//游戏开场全黑的盖布

    /// <summary>
    /// Set by OpenFail so the fail menu opens only once; nothing in this class clears it.
    /// </summary>
    public bool isShowFail;
    /// <summary>
    /// Alternative control-scheme objects; FreashCtrl leaves just the saved one active.
    /// </summary>
    public GameObject[] ctrls;

    public int nowGameGetMoney;			//从任务中获得的货币总计
    public int nowGameGetMoney2;		//离开任务关后获得的货币总计

    public Text freeTotalReward;
    public Text freeRewardHas;

    public Toggle switchCar;

    public ChangeVehicleNode CarVehicalType;
    public ChangeVehicleNode CraneVehicalType;

    public Image blackBg;

    /// <summary>
    /// True from Start until BGFlase ends two seconds later; while true, Update fades blackBg.
    /// </summary>
    private bool isStart;
    public SoundSetting pauseSetting;

    //guider缓存住的button事件
    public UnityEngine.UI.Button changeCarPositionButton;		//改变车子位置
    public UnityEngine.UI.Button forceReleaseButton;			//强制放下
    public UnityEngine.UI.Button startFluidButton;

    /// <summary>
    /// Last showTween value seen by ToggleReleaseCargoButton (starts false), so the button tween is
    /// replayed or reset only when that value changes.
    /// </summary>
    private bool preForceReleaseButtonTweenState;
    /// <summary>
    /// Created lazily on level 1 and also used as its DOTween id, so a pending delayed reveal can
    /// be killed by object.
    /// </summary>
    private GameObject forceReleaseWaterPipeTip;
    private GameObject startSimulateFluidTip;
    /// <summary>
    /// PlayerPrefs keys counting how often ShowGuider ran for each destination.
    /// </summary>
    private const string showGuideFactory = "ShowGuideFactory";
    private const string showGuideDock = "ShowGuideDock";
    /// <summary>
    /// Counter value at which the dock guide appears; because the counter rises on every call, a
    /// value of 1 shows it on the second dock call only.
    /// </summary>
    public int showDockIndex = 1;
    public int showFactoryIndex;
    public bool isFree;
    public List<GameObject> hideinTruckGame = new List<GameObject>();
    public Text missionTargetTime;
    public Text missionReward;
    public Text currentTime;

    public Color badColor;
    /// <summary>
    /// timeRect's marker slides from startAnchorPosition.x across spriteWidth as ChangeInfo reports
    /// progress.
    /// </summary>
    public float spriteWidth;
    public Vector2 startAnchorPosition;
    public Vector2 currentAnchorPosition;
    public RectTransform timeRect;

    /// <summary>
    /// Last state applied to missionTargetTime's colour, so ChangeInfo recolours only on a change.
    /// </summary>
    private bool isBeyond;

    public List<RewardAnimType> rewardAnimTypes = new List<RewardAnimType>();

    /// <summary>
    /// Does nothing when the button already has the requested state, so guide counting and tweens
    /// run only on a real change.
    /// </summary>
    public void ToggleChangerCarPositionButton(bool flag, bool showTween)
    {
        if (changeCarPositionButton.gameObject.activeSelf != flag)
        {
            changeCarPositionButton.gameObject.SetActive(flag);
            if (flag)
            {            
                // A current truck mission selects the factory guide, none selects the dock guide;
                // either way ShowGuider bumps a persistent counter.
                ShowGuider(CarParkGameRule.Instance.truckMissionManager.currentTruckMission != null);
            }

            // The tween plays only when showing with animation; in every other case SetTweenShow
            // is called instead.
            if (flag && showTween )
            {
                UITween.ShowTween(changeCarPositionTweenName);
            }
            else
            {
                UITween.SetTweenShow(changeCarPositionTweenName);
            }
            
        }
    }

    /// <summary>
    /// Unlike the car-position toggle, the tip and tween logic here run on every call, not only
    /// when the button's state changes.
    /// </summary>
    public void ToggleReleaseCargoButton(bool flag, bool showTween)
    {
        if (forceReleaseButton.gameObject.activeSelf != flag)
        {
            forceReleaseButton.gameObject.SetActive(flag);
        }

        // The water pipe tip is made only on level 1, only while none exists, and only for an
        // animated show; it appears 0.5 s later.
        if (flag && showTween && forceReleaseWaterPipeTip == null && Main.Sington().nowlevel == 1)
        {
            forceReleaseWaterPipeTip = (GameObject)GameObject.Instantiate(Resources.Load("ForceReleaseWaterPipeTip"));
            forceReleaseWaterPipeTip.SetActive(false);
            DOVirtual.DelayedCall(0.5f, () =>
            {
                forceReleaseWaterPipeTip.SetActive(true);
            }).SetId(forceReleaseWaterPipeTip);
        }

        // Hiding cancels a pending reveal and deactivates the tip but keeps the instance, so the
        // check above will not create it again.
        if (!flag && forceReleaseWaterPipeTip != null) 
        {
            DOTween.Kill(forceReleaseWaterPipeTip);
           
            forceReleaseWaterPipeTip.gameObject.SetActive(false);
        }

        if (showTween != preForceReleaseButtonTweenState)
        {
            preForceReleaseButtonTweenState = showTween;
            if (showTween)
            {
                UITween.ShowTween(forceReleaseButtonTweenName);
            }
            else
            {
                UITween.SetTweenShow(forceReleaseButtonTweenName);
            }
        }
    }

    /// <summary>
    /// Returns whether a start-fluid button is assigned; the level 1 tip is still handled when it
    /// is not, appearing 2 s after being requested.
    /// </summary>
    public bool ToggleStartFluidButton(bool flag)
    {
        if (flag && startSimulateFluidTip == null && Main.Sington().nowlevel == 1)
        {
            startSimulateFluidTip = (GameObject)(GameObject.Instantiate(Resources.Load("StartSimulateFluidTip")));
            startSimulateFluidTip.SetActive(false);
            DOVirtual.DelayedCall(2f, () =>
            {
                startSimulateFluidTip.SetActive(true);
            }).SetId(startSimulateFluidTip);
        }

        if (!flag && startSimulateFluidTip != null)
        {
            DOTween.Kill(startSimulateFluidTip);
            startSimulateFluidTip.gameObject.SetActive(false);
        }

        if (startFluidButton != null && startFluidButton.gameObject.activeSelf != flag)
        {
            startFluidButton.gameObject.SetActive(flag);
        }

        return startFluidButton != null;
    }

    /// <summary>
    /// Moves the colour a deltaTime fraction of the remaining way to clear each frame, e.g. alpha 1
    /// becomes about 0.983 after one frame at 60 fps, so it only approaches transparency; BGFlase
    /// hides the image after 2 s anyway.
    /// </summary>
    void BlackBg()
    {
        blackBg.color = Color.Lerp(blackBg.color, Color.clear, Time.deltaTime);
    }

    /// <summary>
    /// Ends the fade: after 2 s the background is disabled and isStart cleared so Update stops
    /// lerping.
    /// </summary>
    IEnumerator BGFlase()
    {
        yield return new WaitForSeconds(2);
        blackBg.gameObject.SetActive(false);
        isStart = false;
    }

    /// <summary>
    /// Reward animation types are registered here before any ShowMoneyReward can use them; the
    /// mission info starts closed, passing false for hideinTruckGame.
    /// </summary>
    void Start()
    {
        isStart = true;
        StartCoroutine(BGFlase());
        Destroy(blackmask, 0.5f);
        FreashCtrl();
        ToggleStartFluidButton(false);

        RewardAnimType.Init(rewardAnimTypes);

        ToggleMissionInfo(false, 1,1000);
    }

    public void OpenPause()
    {
        pause.SetActive(true);
        UITween.ShowTween("Pause");
    }

    /// <summary>
    /// Re-reads the saved control scheme, which CtrlChoose (default keyId) writes under the same
    /// key, then deactivates the menu 0.5 s later once the hide tween has had time to run.
    /// </summary>
    public void ClosePause()
    {
        FreashCtrl();
        UITween.HideTween("Pause");
        DOVirtual.DelayedCall(0.5f, () =>
        {
            pause.SetActive(false);
        });
    }

    public void OpenFail()
    {
        if (!isShowFail)
        {
            fail.SetActive(true);
            UITween.ShowTween("Fail");
            isShowFail = true;
        }
    }

    /// <summary>
    /// All schemes are disabled first so a switch never leaves two active.
    /// </summary>
    public void FreashCtrl()
    {
        for (int i = 0; i < ctrls.Length; i++)
        {
            ctrls[i].SetActive(false);
        }
        // Exactly one control scheme is enabled, indexed by the saved "vehicleCtrlType" value (default
        // 0). An index outside ctrls throws.
        ctrls[PlayerPrefs.GetInt("vehicleCtrlType", 0)].SetActive(true);
    }

    public void OpenWin()
    {
        win.SetActive(true);
        UITween.ShowTween("win");
    }

    //离开任务回指南针界面的时候调用
    public void OpenQuiteInPause()
    {
        UITween.HideTween("Pause");
        DOVirtual.DelayedCall(1f, () =>
        {
            pause.SetActive(false);
            OpenWin();
        }).SetId("ClosePause");
    }

    //根据秒获取显示的时间
    public string GetTimeString(float mtime)
    {
        int min = (int)(mtime / 60f);
        int second = (int)(mtime - min * 60);

        string time = string.Format("{0:D2}:{1:D2}", min, second);
        return time;
    }

    public void OpenResult()
    {
        result.SetActive(true);
        UITween.ShowTween("result");
    }

    /// <summary>
    /// Base row: price times count per good, plus their sum; boosted row: each figure times
    /// multipleNum plus addExtra. E.g. good1 10x3 and good2 5x2 with multipleNum 2, addExtra 0 give
    /// base 30, 10, 40 and boosted 60, 20, 80.
    /// </summary>
    public void SetRewardInfo(bool showCompare, int good1Price, int good1Num, int good2Price, int good2Num, float delayTweenTime = 0f)
    {
        rewardBase.SetValue(good1Price, good1Num, good1Num * good1Price, good2Price, good2Num, good2Num * good2Price
         , good1Num * good1Price + good2Num * good2Price);
        rewardAdd.SetValue(good1Price * multipleNum + addExtra, good1Num, good1Num * good1Price * multipleNum + addExtra
        , good2Price * multipleNum + addExtra, good2Num, good2Num * good2Price * multipleNum + addExtra
        , (good1Num * good1Price + good2Num * good2Price) * multipleNum + addExtra);

        // With the compare panel the player picks later through GetReward; otherwise the base
        // total is credited immediately.
        if (showCompare && SDKManager.Instance().IsRewardAdReady())
        {
            compareRootLevel.SetActive(true);
            rewardRootLevel.SetActive(false);
        }
        else
        {
            CarParkGameRule.Instance.ShowRateOver();
            // Money is read back from the text SetValue just wrote, so rewardBase.rewardTotal must
            // be assigned and hold a plain integer or int.Parse throws.
            Main.Sington().GetUserData().money += int.Parse(rewardBase.rewardTotal.text);
            compareRootLevel.SetActive(false);
            rewardRootLevel.SetActive(true);
            rewardGet.CopyValue(rewardBase);
        }
        // The tween is reset now and replayed after delayTweenTime.
        UITween.SetTweenShow("winReward");
        DOVirtual.DelayedCall(delayTweenTime, () => { UITween.ShowTween("winReward"); });
    }

    /// <summary>
    /// Callers pass totals directly; prices are shown as 0, and only the boosted totals are scaled
    /// by multipleNum plus addExtra. The panel choice depends on ad readiness alone.
    /// </summary>
    public void SetCareerRewardInfo(int good1Num, int good1Total, int good2Num = 0, int good2Total = 0, float delayTweenTime = 0f)
    {
        rewardBaseCareer.SetValue(0, good1Num, good1Total, 0
            , good2Num, good2Total, good1Total + good2Total);
        rewardAddCareer.SetValue(0, good1Num, good1Total * multipleNum + addExtra, 0
            , good2Num, good2Total * multipleNum + addExtra, (good1Total + good2Total) * multipleNum + addExtra);

        if (SDKManager.Instance().IsRewardAdReady())
        {
            compareRootCareer.SetActive(true);
            rewardRootCareer.SetActive(false);
        }
        else
        {
            CarParkGameRule.Instance.ShowRateOver();
            rewardGetCareer.CopyValue(rewardBaseCareer);
            compareRootCareer.SetActive(false);
            rewardRootCareer.SetActive(true);
        }
        UITween.SetTweenShow("winReward");
        DOVirtual.DelayedCall(delayTweenTime, () => { UITween.ShowTween("winReward"); });
    }

    /// <summary>
    /// Applies the choice from the compare panel and must follow SetRewardInfo, since totals are
    /// parsed from its texts; isAdd credits the boosted total and hides the watch-ad item,
    /// otherwise the base total is credited and the item stays. Every call credits again.
    /// </summary>
    public void GetReward(bool isAdd = false)
    {
        CarParkGameRule.Instance.ShowRateOver();
        compareRootLevel.SetActive(false);
        rewardRootLevel.SetActive(true);
        UITween.SetTweenShow("winReward");
        UITween.ShowTween("winReward");
        if (isAdd)
        {
            watchAdItemLevel.SetActive(false);
            Main.Sington().GetUserData().money += int.Parse(rewardAdd.rewardTotal.text);
            MasterAudio.PlaySound("Buy");
            rewardGet.CopyValue(rewardAdd);
        }
        else
        {
            watchAdItemLevel.SetActive(true);
            Main.Sington().GetUserData().money += int.Parse(rewardBase.rewardTotal.text);
            MasterAudio.PlaySound("Buy");
            rewardGet.CopyValue(rewardBase);
        }
        // Hiding then showing restarts the button tween.
        UITween.HideTween("winOverButton");
        UITween.ShowTween("winOverButton");
    }

    /// <summary>
    /// Career counterpart of GetReward: switches to the reward panel, copies the chosen row into
    /// rewardGetCareer and sets the watch-ad item's visibility.
    /// </summary>
    public void GetCareerReward(bool isAdd = false)
    {
        CarParkGameRule.Instance.ShowRateOver();
        compareRootCareer.SetActive(false);
        rewardRootCareer.SetActive(true);
        UITween.SetTweenShow("winReward");
        UITween.ShowTween("winReward");
        if (isAdd)
        {
            watchAdItemCareer.SetActive(false);
            Main.Sington().GetUserData().money += int.Parse(rewardBaseCareer.rewardTotal.text);
            rewardGetCareer.CopyValue(rewardAddCareer);
        }
        else
        {
            watchAdItemCareer.SetActive(true);
            rewardGetCareer.CopyValue(rewardBaseCareer);
        }
        UITween.HideTween("winOverButton");
        UITween.ShowTween("winOverButton");
    }

    private void Update()
    {
        if (isStart)
            BlackBg();

        // The scene is scanned every frame until a truck node is found; nodes whose name contains
        // the literal go to CarVehicalType, all others to CraneVehicalType, the last match
        // winning.
        if (ModeInfo.GetSington().IsInFreeMode && CarVehicalType == null)
        {
            switchCar.gameObject.SetActive(true);

            ChangeVehicleNode[] vehicleNodes = GameObject.FindObjectsOfType<ChangeVehicleNode>();
            for (int i = 0; i < vehicleNodes.Length; i++)
            {
                if (vehicleNodes[i].name.Contains("卡车"))
                {
                    CarVehicalType = vehicleNodes[i];
                }
                else
                {
                    CraneVehicalType = vehicleNodes[i];
                }
            }
        }

        // Timer text is rebuilt from gameRule.time every frame outside truck mode.
        if (!ModeInfo.GetSington().IsInTruckMode)
            FreashTime();
    }

    public void ShowInfo(string info)
    {
        infoText.text = info;
        UITween.ShowTween("ShowInfo");
    }

    public void FreashGoodData(string info)
    {
        goodText.text = info;
    }

    void FreashTime()
    {
        gameTimeText.text = GetTimeString(gameRule.time);
    }

    //泵车和吊车模式之间切换SwitchCar按钮时触发
    public void OnChangeVehical()
    {
        if (CarVehicalType != null && CraneVehicalType != null)
        {
            if (switchCar.isOn)
            {
                CarVehicalType.MissionStart();
                FreashCtrl();
            }
            else
            {
                CraneVehicalType.MissionStart();
                FreashCtrl();
            }
        }
    }

    /// <summary>
    /// Money is credited in the animation's completion callback, not immediately.
    /// </summary>
    public void ShowMoneyReward(int count )
    {
         RewardAnimType.PlayRewardAnim(rewardAnimTypes, FinalPosition.PositionType.Money, null, "+" + count, ()=> { Main.EarnMoney(count); });
    }

    /// <summary>
    /// Each destination has a persistent counter raised on every call; the guide spawns only when
    /// the counter equals the configured index before the raise. With showDockIndex 1: first call
    /// 0, nothing; second call 1, guide; later calls never match.
    /// </summary>
    public void ShowGuider(bool isToFactory)
    {
        if (isToFactory)
        {
            if(PlayerPrefs.GetInt(showGuideFactory, 0) == showFactoryIndex)
            {
                isFree = true;
                GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Guide_ChangePosition"));
                Guider.instance.SetAction(new UnityEngine.Events.UnityAction(CarParkGameRule.Instance.ChangeCarPosiiton));
                obj.transform.SetParent(null);
            }
            PlayerPrefs.SetInt(showGuideFactory, PlayerPrefs.GetInt(showGuideFactory, 0) + 1);

         }
        else
        {
            if (PlayerPrefs.GetInt(showGuideDock, 0) == showDockIndex)
            {
                isFree = true;
                GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Guide_ChangePosition"));
                Guider.instance.SetAction(new UnityEngine.Events.UnityAction(CarParkGameRule.Instance.ChangeCarPosiiton));
                obj.transform.SetParent(null);
            }
            PlayerPrefs.SetInt(showGuideDock, PlayerPrefs.GetInt(showGuideDock, 0) + 1);
        }
    }

    /// <summary>
    /// Opening fills target time and reward at once, then after 3 s pushes the mission panel, whose
    /// callback toggles hideinTruckGame; closing toggles those objects immediately.
    /// </summary>
    public void ToggleMissionInfo(bool isOpen = true, float missionTime = 1, int missionReward = 1000)
    {        
        if (isOpen)
        {
            missionTargetTime.text = GetTimeString(missionTime);
            this.missionReward.text = "" + missionReward;            
            DOVirtual.DelayedCall(3f, () =>
            {
                (WidgetManager.Instance.Push(WidgetName.MissionPanel) as MissionW).SetInfo(missionReward, missionTime, 2, 1, () => 
                {
                    UnlockTypePanel.ToggleOjectActive(hideinTruckGame, isOpen);
                });
            });            
        }
        else
        {
            UnlockTypePanel.ToggleOjectActive(hideinTruckGame, isOpen);
        }       
    }

    /// <summary>
    /// Red marks the target time as exceeded, white otherwise; since isBeyond starts false, a first
    /// call with false leaves the colour alone.
    /// </summary>
    public void ChangeInfo(int reward, bool isCurrentBeyond)
    {
        missionReward.text = "" + reward;
        
        if(isCurrentBeyond != isBeyond)
        {
            isBeyond = isCurrentBeyond;
            missionTargetTime.color = isCurrentBeyond ? Color.red : Color.white;
        }
     
    }

    /// <summary>
    /// Marker fraction is nowTime/(2*targetTime) clamped to 0..1, so the target sits at the
    /// midpoint: target 60, now 30 gives x = start + 0.25*spriteWidth; 120 s or more gives the full
    /// width.
    /// </summary>
    public void ChangeInfo(int reward, float targetTime, float nowTime)
    {
        missionReward.text = "" + reward;
        currentTime.text = GetTimeString(nowTime);
        currentAnchorPosition.x = startAnchorPosition.x + Mathf.Clamp(nowTime/(targetTime*2), 0, 1) * spriteWidth;
        timeRect.anchoredPosition = currentAnchorPosition;
    }
}

/// <summary>
/// One row of reward texts, serialised so its Text references are set in the inspector.
/// </summary>
[System.Serializable]
public class RewardInfo
{
    public Text good1Price;
    public Text good1Num;
    public Text good1Total;

    public Text good2Price;
    public Text good2Num;
    public Text good2Total;

    public Text rewardTotal;

    /// <summary>
    /// Every Text is optional; prices and counts get an "x" prefix while totals stay bare numbers,
    /// which keeps rewardTotal parseable by int.Parse.
    /// </summary>
    public void SetValue(int _good1Price = 0, int _good1Num = 0, int _good1Total = 0
        , int _goood2Price = 0, int _good2Num = 0, int _good2Total = 0, int _rewardTotal = 0)
    {
        if (good1Price != null)
        {
            good1Price.text = "x" + _good1Price;
        }

        if (good1Num != null)
        {
            good1Num.text = "x" + _good1Num;
        }

        if (good1Total != null)
        {
            good1Total.text = "" + _good1Total;
        }



        if (good2Price != null)
        {
            good2Price.text = "x" + _goood2Price;
        }

        if (good2Num != null)
        {
            good2Num.text = "x" + _good2Num;
        }

        if (good2Total != null)
        {
            good2Total.text = "" + _good2Total;
        }


        if (rewardTotal != null)
        {
            rewardTotal.text = "" + _rewardTotal;
        }
    }

    /// <summary>
    /// Skips its own null fields, but the source row must have each matching Text; totals go
    /// through the animated copy.
    /// </summary>
    public void CopyValue(RewardInfo targetvalue)
    {
        if (good1Price != null)
        {
            good1Price.text = targetvalue.good1Price.text;
        }

        if (good1Num != null)
        {
            good1Num.text = targetvalue.good1Num.text;
        }

        if (good1Total != null)
        {
            CopyValueWithCheckTextAnimation(good1Total, targetvalue.good1Total);
        }


        if (good2Price != null)
        {
            good2Price.text = targetvalue.good2Price.text;
        }

        if (good2Num != null)
        {
            good2Num.text = targetvalue.good2Num.text;
        }

        if (good2Total != null)
        {
            CopyValueWithCheckTextAnimation(good2Total,targetvalue.good2Total);
        }

        if (rewardTotal != null)
        {
            CopyValueWithCheckTextAnimation(rewardTotal, targetvalue.rewardTotal);
        }
    }

    /// <summary>
    /// Animates only when current is active in the hierarchy and has a TextChangeAnimation: the
    /// target text is parsed at call time, the counter reset to 0, and ChangeNum fired 1 s later;
    /// otherwise the text is copied straight.
    /// </summary>
    public static void CopyValueWithCheckTextAnimation(Text current,Text targetValue)
    {
        if (current == null) return;

        TextChangeAnimation animation = current.gameObject.activeInHierarchy
            ? current.GetComponent<TextChangeAnimation>()
            : null;
        if (animation != null)
        {
            int count = int.Parse(targetValue.text);
            animation.ReInitState(0, true);
            DOVirtual.DelayedCall(1f, () => { animation.ChangeNum(count); });
        }
        else
        {
            current.text = targetValue.text;
        }
    }
}
