using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

//Bug 202003160801
//现象：急停强制下一个任务 会直接拉飞到目标地 导致 会出现多个船同时结算的情况

//执行内容：急停后，飞的过程中 强制重置速度为0；

public class TruckMissionManager : MonoBehaviour
{
    /// <summary>
    /// Sum of every delivery reward earned while this component lives; it is never saved.
    /// </summary>
    public int totalReward = 0;
    public MissionHandle missionHandle;

    public Transform sourcePointStartPosition;
    public float carUpOffset;
    public CargoRandomSkin cargoSkinPrefab;
    public GetBodyNode preTrail;

    public TruckMissionPoint currentTruckMission;
    public TruckMissionPoint preTruckMission;
    public int currentFinishCount;

    public AnimatorViewNode viewNode;
    public float viewDelayTime;

    public CraneAnimatorNode craneNode;
    public float craneDelayTime;

    #region CoreMission
    [Header("可以重新刷到的任务")]
    public int cullHistoryMissionCount = 1;
    public List<TruckMissionPoint> historyTruckMissionPoints = new List<TruckMissionPoint>();
    #endregion

    #region MissionDatas

    [Header("送货点")]
    public TruckMissionSourcePoint nearstTrailPoints = new TruckMissionSourcePoint();
    public List<TruckMissionSourcePoint> trailPoints = new List<TruckMissionSourcePoint>();

    [Header("交货点")]
    public List<TruckMissionPoint> truckMissionPoints = new List<TruckMissionPoint>();



    #endregion

    /// <summary>
    /// Kept in PlayerPrefs, so the count carries over between sessions and decides which delivery
    /// point ShowUnlockArea picks.
    /// </summary>
    private int totalMissionFinishCount
    {
        get
        {
            return PlayerPrefs.GetInt(totalMissionFinishCountPrefsKey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(totalMissionFinishCountPrefsKey, value);
        }
    }

    string totalMissionFinishCountPrefsKey = "MissionFinishCount";


    void Start()
    {
        sourcePointStartPosition.gameObject.SetActive(false);

        missionHandle.LoadNode();
        missionHandle.InitNodes();

        changeVehicleNode = missionHandle.GetComponentInChildren<ChangeVehicleNode>();

        viewNode.MissionInit();
    }

    void Update()
    {
        CarParkGameRule currentGameRule = CarParkGameRule.Instance;

        if (currentGameRule.userCar == null) return;

        // No delivery under way: keep pointing the player at whichever pickup point is nearest
        // right now.
        if (currentTruckMission == null)
        {
            // Null only after a delivery finished, so the trailers have to be respawned before a
            // nearest point can be looked up.
            if (nearstTrailPoints == null)
            {
                ShowTrail();
            }

            nearstTrailPoints = GetNearstPoint();
            missionHandle.nowTarget = nearstTrailPoints.trailInstance;

            // Navigation is only re-added when the nearest point changes, not on every frame.
            if (prenearstTrailPoints == null || nearstTrailPoints != prenearstTrailPoints)
            {
                CarParkGameRule.Instance.AddNavigation(nearstTrailPoints.trailInstance.transform);
                prenearstTrailPoints = nearstTrailPoints;
            }

            // isActive going false while the object is still shown means the trailer was just
            // hooked up; hiding it first stops this from firing twice.
            if (!nearstTrailPoints.trailInstance.isActive && nearstTrailPoints.trailInstance.gameObject.activeSelf)
            {
                nearstTrailPoints.trailInstance.gameObject.SetActive(false);
                ShowUnlockArea();
                return;
            }
        }
        else
        {
            currentGameRule.uiCtrl.ChangeInfo(currentTruckMission.GetRewardValue(currentGameRule.time),
                currentTruckMission.missionTime, currentGameRule.time);

            // Same pattern for the drop zone: isActive false while still shown means the delivery
            // is complete.
            if (!currentTruckMission.unlockAreaInstance.isActive && currentTruckMission.unlockAreaInstance.gameObject.activeSelf)
            {
                nearstTrailPoints = null;
                currentTruckMission.unlockAreaInstance.gameObject.SetActive(false);
                ShowTrail();
            }
        }
    }

    TruckMissionSourcePoint prenearstTrailPoints;

    [ContextMenu("ShowCraneAnimator")]
    public void ShowCraneAnimator()
    {
        CarParkGameRule.Instance.ChangeVehicle(null, false, 0);


        if (craneNode.requireFinishAction)
        {
            craneNode.StartAction(EndShowCraneAnimator);
        }
        else
        {
            craneNode.StartAction(null);
            DOVirtual.DelayedCall(craneDelayTime, EndShowCraneAnimator);
        }


        // Runs apart from the crane timing, so the view can change before the crane is done.
        DOVirtual.DelayedCall(viewDelayTime, () =>
        {
            viewNode.ChangeView();
        });
    }

    /// <summary>
    /// Runs once the crane is done, either from the crane's own callback or after craneDelayTime.
    /// </summary>
    public void EndShowCraneAnimator()
    {
        nearstTrailPoints.ToggleCargo(true);
        FreshCargoInstance();
        CarParkGameRule.Instance.currentVehicleType = null;
        changeVehicleNode.ChangeVehicle();
    }

    /// <summary>
    /// Called both on startup and after a delivery; the reward part only runs when a mission was in
    /// progress.
    /// </summary>
    public void ShowTrail()
    {
        Debug.Log("ShowTrail" + Time.time);

        if (currentTruckMission != null)
        {
            currentFinishCount++;
            totalMissionFinishCount++;
            // Uses the elapsed time before ShowUnlockArea sets it back to zero for the next
            // mission.
            int addReward = currentTruckMission.GetRewardValue(CarParkGameRule.Instance.time);
            totalReward += addReward;
            CarParkGameRule.Instance.uiCtrl.ShowMoneyReward(addReward);
            CarParkGameRule.Instance.uiCtrl.ToggleMissionInfo(false);

            DOVirtual.DelayedCall(1f, () =>
            {
                SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
            });

            // Clearing the reference makes ToggleUnlockArea build a new random area the next time
            // this point is used.
            currentTruckMission.unlockAreaInstance = null;

            historyTruckMissionPoints.Add(currentTruckMission);
            truckMissionPoints.Remove(currentTruckMission);

            // Finished points wait in history until more than cullHistoryMissionCount have built
            // up, and the oldest goes back into the pool. With count 1, the point just finished
            // cannot come up again straight away.
            while (historyTruckMissionPoints.Count > cullHistoryMissionCount && historyTruckMissionPoints.Count > 0)
            {
                truckMissionPoints.Add(historyTruckMissionPoints[0]);
                historyTruckMissionPoints.RemoveAt(0);
            }
        }

        currentTruckMission = null;
        ToogleTrail(true,Vector3.zero);
        nearstTrailPoints = GetNearstPoint();

        missionHandle.nowTarget = nearstTrailPoints.trailInstance;
        CarParkGameRule.Instance.AddNavigation(nearstTrailPoints.trailInstance.transform);
    }

    public void ShowUnlockArea()
    {
        Debug.Log("ShowUnlockArea" + Time.time);
        ShowCraneAnimator();

        // Destroys the trailer from the previous delivery and keeps the one now hooked up, so only
        // one old trailer stays in the world.
        TruckMissionSourcePoint.DestoryTrail(preTrail);

        preTrail = nearstTrailPoints.trailInstance;
        nearstTrailPoints.trailInstance = null;

        // The first deliveries follow truckMissionPoints in list order, using the saved finish
        // count; once every point has been used, picks are random. Example: 3 points, count 1
        // with 1 finished this session gives index 0.
        if (totalMissionFinishCount < historyTruckMissionPoints.Count + truckMissionPoints.Count)
        {
            currentTruckMission = truckMissionPoints[totalMissionFinishCount - currentFinishCount];
        }
        else
        {
            currentTruckMission = truckMissionPoints[Random.Range(0, truckMissionPoints.Count)];
        }

        currentTruckMission.ToggleUnlockArea(true);
        currentTruckMission.unlockAreaInstance.isActive = true;
        missionHandle.nowTarget = currentTruckMission.unlockAreaInstance;

        CarParkGameRule.Instance.AddNavigation(currentTruckMission.unlockAreaInstance.transform);

        // The reward timer starts from zero each time a trailer is picked up.
        CarParkGameRule.Instance.time = 0;

        // Hides every pickup point except the nearest, whose trailer is the one that was just
        // hooked up.
        ToogleTrail(false ,CarParkGameRule.Instance.userCar.transform.position);

        CarParkGameRule.Instance.uiCtrl.ToggleMissionInfo(true, currentTruckMission.missionTime, currentTruckMission.maxReward);
    }

    public void ToogleTrail(bool flag,Vector3 carPosition)
    {
        // When showing, nearst stays null, so every point gets toggled.
        TruckMissionSourcePoint nearst = flag == false ? GetNearstPoint() : null;

        for (int i = 0; i < trailPoints.Count; i++)
        {
            if (flag)
            {
                var currentCargoCtrl = trailPoints[i].cargoSkin;

                FreshCargo(currentCargoCtrl);
            }

            if (trailPoints[i] != nearst)
            {
                trailPoints[i].ToogleTrail(flag);
            }
        }
    }

    public void FreshCargoInstance()
    {
        for (int i = 0; i < trailPoints.Count; i++)
        {
            FreshCargo(trailPoints[i].cargoSkinInstance);
        }
    }

    private void FreshCargo(CargoRandomSkin cargoSkin)
    {
        cargoSkin.meshIndex = cargoSkinPrefab.meshIndex;
        cargoSkin.materialIndex = cargoSkinPrefab.materialIndex;

        cargoSkin.FreshCargo();
    }

    public TruckMissionSourcePoint GetNearstPoint()
    {
        return GetNearstPoint(trailPoints, CarParkGameRule.Instance.userCar.transform.position);
    }

    /// <summary>
    /// Returns null for an empty list; callers use the result without checking it.
    /// </summary>
    public static TruckMissionSourcePoint GetNearstPoint(List<TruckMissionSourcePoint> list, Vector3 position)
    {
        float distance = float.MaxValue;
        float tempdistance = 0;
        TruckMissionSourcePoint nearstPoint = null;
        for (int i = 0; i < list.Count; i++)
        {
            tempdistance = Vector3.Distance(position, list[i].transform.position);

            if (tempdistance < distance)
            {
                distance = tempdistance;
                nearstPoint = list[i];
            }
        }

        return nearstPoint;
    }

    [ContextMenu("ChangeCarPosiiton")]
    public void ChangeCarPosiiton()
    {
        // One free teleport is used up first; after that the player has to watch an ad or pay.
        if (CarParkGameRule.Instance.uiCtrl.isFree)
        {
            CarParkGameRule.Instance.uiCtrl.isFree = false;
            ChangePositionBackAction();
        }
        else
        {
            if (SDKManager.Instance().IsRewardAdReady())
            {
                InfoWindowsCtrl.AddWactchInfo(gameObject, "看一段短视频去马上到达目的地?", "ChangePositionBackAction");
            }
            else
            {
                InfoWindowsCtrl.AddWactchInfo(gameObject, "使用代币去马上到达目的地?", "ChangePositionBackAction");
            }
        }
    }

    public void ChangePositionBackAction()
    {
        (milaTor.Widget.WidgetManager.Instance.Push(milaTor.Widget.WidgetName.ChangePositionAnimation, true, true, false, false, true) as ItemsTipW).backAction = () =>
        {
            // Without a delivery under way the car goes back to the general start position,
            // otherwise to the start of the current mission.
            var targetPosition = currentTruckMission != null
           ? currentTruckMission.sourcePointStartPosition
           : sourcePointStartPosition;

            ChangeCarPosiiton(targetPosition);
        };
    }

    public int testSourcePositionIndex;

    [ContextMenu("RandomTestChangeCarPosition")]
    void RandomTestChangeCarPosition()
    {
        // The extra index past the end picks the general start position in TestChangeCarPosition.
        testSourcePositionIndex = UnityEngine.Random.Range(0, truckMissionPoints.Count + 1);
        TestChangeCarPosition(testSourcePositionIndex);
    }

    [ContextMenu("TestNextCarPosition")]
    void TestNextCarPosition()
    {
        testSourcePositionIndex++;
        testSourcePositionIndex %= truckMissionPoints.Count + 1;
        TestChangeCarPosition(testSourcePositionIndex);
    }

    private void TestChangeCarPosition(int index)
    {
        if (index < 0 || index >= truckMissionPoints.Count)
        {
            ChangeCarPosiiton(sourcePointStartPosition);
        }
        else
        {
            ChangeCarPosiiton(truckMissionPoints[index].sourcePointStartPosition);
        }
    }

    public void ChangeCarPosiiton(Transform targetposition)
    {               
        Transform car = CarParkGameRule.Instance.userCar.transform;

        // The car is disabled and its speed cleared so it cannot carry momentum into the new spot,
        // which stops several deliveries from being settled at once after an emergency stop.
        CarParkGameRule.Instance.userCar.enabled = false;
        //重置速度座位Bug处理
        car.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;

        Vector3 position = targetposition.position;
        PartyBus partbus = car.GetComponent<PartyBus>();
        // The hooked-up trailer is parented to the car so it moves with it, then unparented after
        // being lined up with the target.
        if (partbus.nowConnetBody != null)
        {
            partbus.nowConnetBody.transform.parent = car;
        }
        // The car is lifted by carUpOffset but never put below the target's height.
        position.y = car.position.y + carUpOffset;

        if (position.y < targetposition.transform.position.y)
        {
            position.y = targetposition.transform.position.y;
        }

        car.transform.position = position;
        car.transform.forward = targetposition.forward;

        if (partbus.nowConnetBody != null)
        {
            partbus.nowConnetBody.transform.rotation = targetposition.rotation;
            partbus.nowConnetBody.transform.parent = null;
        }

        // SetUpdate(true) makes the delay run even when timeScale is 0, so control always comes
        // back.
        DOVirtual.DelayedCall(0.1f, () =>
        {
            CarParkGameRule.Instance.userCar.enabled = true;
        }).SetUpdate(true);
    }

    public ChangeVehicleNode changeVehicleNode;
}
