/*
 * Runs a pipe-placing mission. Load builds the layout from the prefab loader's child setters,
 * records which setters are missions and which are the start and end, and initialises the supply
 * platforms. Save captures the data and then clears the nodes and every cached list. Each frame,
 * Update reads the crane's cargo through currentCargoPipe, shows or hides the platform park areas
 * and the release button, tracks the nearest open mission, and shows a random hint after a spell
 * with no cargo. DealWithWaterPipe either tweens a released pipe into the nearest matching setter
 * and counts it as done, or sends it back to its platform. StartFluid links every placed segment
 * and starts flow at the start segment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class PipeMissionManager : MonoBehaviour
{
    public EasyPrefabNode prefabLoader;
    public AnimatorViewTargetPath fluidViewTargetPath;
    /// <summary>
    /// Supply platforms, filled by Load; GetWaterPipePlatform returns the first one whose type
    /// matches and logs an error when none does.
    /// </summary>
    public List<WaterPipePlatform> waterPipePlatforms = new List<WaterPipePlatform>();
    public List<WaterPipeSetter> waterPipeSetters = new List<WaterPipeSetter>();
    /// <summary>
    /// Holds the unfinished mission setters; UseWaterPipe removes each one as it is filled, so this
    /// list shrinks while totalMissionCount keeps the count from Load.
    /// </summary>
    public List<WaterPipeSetter> waterPipeSettersInMissions = new List<WaterPipeSetter>();
    /// <summary>
    /// Holds the setters whose trigger the cargo has entered; AddTriggerEnterMission adds them
    /// without duplicates, and no code here removes any.
    /// </summary>
    public List<WaterPipeSetter> triggerInPipeSetterList = new List<WaterPipeSetter>();
    public WaterPipeSetter startSegment;
    public WaterPipeSetter endSegment;
    [SerializeField, ReadOnly]
    WaterPipeSetter nearstPipeSetter;
    [Header("Mission Inf")]
    public int totalMissionCount;
    public int currentFinishMissionCount;
    public VehicleType currentVehicleType;
    [Header("Cell Grid Preview")]

    public float pipeCellSize = 6;
    public int maxHorizontalCount = 6;
    public int maxVerticalCount = 6;

    #region CurrentCargoPipe

    public WaterPipePlatform GetWaterPipePlatform(WaterPipeDirectionType targetType)
    {
        for (int i = 0; i < waterPipePlatforms.Count; i++)
        {
            if (waterPipePlatforms[i].pipeDirectionType == targetType)
            {
                return waterPipePlatforms[i];
            }
        }
        Debug.LogError(gameObject.name + "  Error Water Pipe Type " + targetType + " -> " + Time.time);
        return null;
    }

    [SerializeField]
    private WaterPipeSegment _preCargoPipe;
    /// <summary>
    /// Returns the current cargo while one is held and otherwise the last one held, so the
    /// nearest-setter search still has a position just after a pipe is released.
    /// </summary>
    public WaterPipeSegment preCargoPipe
    {
        get
        {
            WaterPipeSegment tempCurrentCargoPipe = currentCargoPipe;
            if (tempCurrentCargoPipe != null && tempCurrentCargoPipe != _preCargoPipe)
                _preCargoPipe = tempCurrentCargoPipe;
            return _preCargoPipe;
        }
    }
    [SerializeField]
    private WaterPipeSegment _currentCargoPipe;
    public WaterPipeSegment currentCargoPipe
    {
        get
        {
            CheckCurrentCargoPipe();
            return _currentCargoPipe;
        }
    }

    /// <summary>
    /// Syncs the vehicle from CarParkGameRule and takes the WaterPipeSegment off the crane disc's
    /// cargo. GetComponent runs again only when the cargo object changes, and a null anywhere in
    /// the vehicle, crane or cargo chain clears the cached pipe.
    /// </summary>
    private void CheckCurrentCargoPipe()
    {
        if (currentVehicleType != CarParkGameRule.Instance.currentVehicleType)
        {
            currentVehicleType = CarParkGameRule.Instance.currentVehicleType;
        }

        if (currentVehicleType != null && currentVehicleType.targetCrane != null && currentVehicleType.targetCrane.disc.currentCargo != null)
        {
            if (_currentCargoPipe == null || _currentCargoPipe.gameObject != currentVehicleType.targetCrane.disc.currentCargo.gameObject)
            {
                _currentCargoPipe = currentVehicleType.targetCrane.disc.currentCargo.GetComponent<WaterPipeSegment>();
            }
        }
        else
        {
            _currentCargoPipe = null;
        }
    }

    #endregion CurrentCargoPipe

    void Start()
    {
    }

    public bool CheckFinish()
    {
        return currentFinishMissionCount >= totalMissionCount;
    }

    /// <summary>
    /// Counts mission setters, filtered by type unless None is passed and by isFinish when
    /// requireFinish is set; for example, three Straight mission setters with one finished give 3
    /// without the flag and 1 with it.
    /// </summary>
    public static int CaculateMissionCount(List<WaterPipeSetter> list, bool requireFinish, WaterPipeDirectionType targetPipeType = WaterPipeDirectionType.None)
    {
        int count = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (targetPipeType == WaterPipeDirectionType.None || targetPipeType == list[i].pipeDirectionType)
            {
                if (list[i].isMissionSegment)
                {
                    if (!requireFinish || list[i].isFinish)
                    {
                        count++;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Logs setup errors: a platform holding fewer pipes than the missions of its type, setters
    /// that overlap, and non-mission setters with isHidePipeFrameMark set.
    /// </summary>
    public void CheckMissionError()
    {
        int pipeTypeAmount = Enum.GetValues(typeof(WaterPipeDirectionType)).Length;
        int targetCount = 0;
        int currentCount = 0;
        // Each enum value is taken by casting its index, and index 0 is skipped. For example, a
        // type needed by 2 missions whose platform count is 1 logs an error.
        for (int i = 1; i < pipeTypeAmount; i++)
        {
            WaterPipeDirectionType pipeType = (WaterPipeDirectionType)i;
            targetCount = CaculateMissionCount(waterPipeSettersInMissions, false, pipeType);
            if (targetCount > 0)
            {
                WaterPipePlatform tempCargoPipe = GetWaterPipePlatform(pipeType);
                currentCount = tempCargoPipe != null ? tempCargoPipe.count : 0;
                if (currentCount < targetCount)
                {
                    Debug.LogError("Error Mission Count Of " + pipeType + " target Count :" + targetCount + " exit count " + currentCount);
                }
            }
        }
        for (int i = 0; i < waterPipeSetters.Count; i++)
        {
            for (int j = i + 1; j < waterPipeSetters.Count; j++)
            {
                // With the default cell size of 6, any two setters less than 3 units apart are
                // reported, and the log names the later one.
                if (Vector3.Distance(waterPipeSetters[i].transform.position, waterPipeSetters[j].transform.position) < pipeCellSize / 2)
                {
                    Debug.LogError(waterPipeSetters[j].gameObject.name + "  in Error Position " + Time.time, waterPipeSetters[j].gameObject);
                }
            }
        }
        for (int i = 0; i < waterPipeSetters.Count; i++)
        {
            if (!waterPipeSetters[i].isMissionSegment && waterPipeSetters[i].isHidePipeFrameMark)
            {
                Debug.LogError(waterPipeSetters[i].gameObject.name + "  in Error isMissionSegment or isHidePipeFrameMark" + Time.time, waterPipeSetters[i].gameObject);
            }
        }
    }

    /// <summary>
    /// The order matters. Setters must create their pipe instances before the start and end are
    /// found by instance type and before SetViewPathPosition looks for their ViewPivot. Mission
    /// counts are reset from the rebuilt list.
    /// </summary>
    public void Load()
    {
        prefabLoader.LoadAsset();

        waterPipeSetters.Clear();
        waterPipeSetters.AddRange(GetComponentsInChildren<WaterPipeSetter>());
        fluidViewTargetPath = GetComponentInChildren<AnimatorViewTargetPath>();

        waterPipeSettersInMissions.Clear();
        for (int i = 0; i < waterPipeSetters.Count; i++)
        {
            waterPipeSetters[i].CreateWaterPipe();

            if (waterPipeSetters[i].isMissionSegment)
            {
                waterPipeSettersInMissions.Add(waterPipeSetters[i]);
            }

            // If several instances have the Start or End type, the last one in hierarchy order is
            // kept.
            if (waterPipeSetters[i].waterPipeInstance.pipeDirectionType == WaterPipeDirectionType.Start)
            {
                startSegment = waterPipeSetters[i];
            }
            else if (waterPipeSetters[i].waterPipeInstance.pipeDirectionType == WaterPipeDirectionType.End)
            {
                endSegment = waterPipeSetters[i];
            }
        }

        if (Application.isPlaying)
        {
            SetViewPathPosition();
        }

        currentFinishMissionCount = 0;
        totalMissionCount = waterPipeSettersInMissions.Count;


        if (Application.isPlaying)
        {
            // In play mode only mission setters keep their collider enabled, so only those can
            // register trigger entry.
            for (int i = 0; i < waterPipeSetters.Count; i++)
            {
                waterPipeSetters[i].GetComponent<Collider>().enabled = waterPipeSetters[i].isMissionSegment;
            }
        }

        waterPipePlatforms.Clear();
        waterPipePlatforms.AddRange((GetComponentsInChildren<WaterPipePlatform>()));
        for (int i = 0; i < waterPipePlatforms.Count; i++)
        {
            waterPipePlatforms[i].Init();
        }

        CheckMissionError();

        if (!Application.isPlaying)
        {
            // In edit mode the end, start and view path are moved to the top in that order, so the
            // view path ends up first and the start second.
            SetAsFirstSibling(endSegment);
            SetAsFirstSibling(startSegment);
            SetAsFirstSibling(fluidViewTargetPath);
        }

        if (Application.isPlaying)
        {
            // On level 1 a hint appears at once instead of waiting for the idle timer.
            if (Main.Sington().nowlevel == 1)
            {
                ShowMissionTipRandom();
            }
        }
    }

    public void SetAsFirstSibling<T>(T item) where T : Component
    {
        if (item != null)
        {
            item.transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// Places path points 0 and -1 at the ViewPivot children of the start and end instances, then
    /// forces a spline refresh before calling FreshPosition.
    /// </summary>
    public void SetViewPathPosition()
    {
        if (fluidViewTargetPath != null)
        {
            SetViewPathPosition(0, startSegment);
            SetViewPathPosition(-1, endSegment);

            CurvySplineAdapter.ForceRefresh(fluidViewTargetPath.spline);

            fluidViewTargetPath.FreshPosition();
        }
    }

    public void SetViewPathPosition(int pointIndex, WaterPipeSetter waterPipeSetter)
    {
        Transform targetTransform = null;
        if (waterPipeSetter != null && waterPipeSetter.waterPipeInstance != null)
        {
            targetTransform = waterPipeSetter.waterPipeInstance.transform.Find("ViewPivot");
            if (targetTransform != null)
            {
                fluidViewTargetPath.SetPosition(pointIndex, targetTransform.position);
            }
            else
            {
                Debug.LogError("Can't find ViewPivot In " + waterPipeSetter.waterPipeInstance.gameObject.name, waterPipeSetter.waterPipeInstance.gameObject);
            }
        }
        else
        {
            Debug.LogError("Null Item " + Time.time);
        }
    }

    /// <summary>
    /// Returns early when the object has no children, for example after an earlier Save cleaned the
    /// nodes. Otherwise it recounts every mission setter, finished or not, before the nodes and all
    /// cached references are cleared.
    /// </summary>
    public void Save()
    {
        if (transform.childCount == 0)
        {
            return;
        }
        prefabLoader.GetNowData();
        waterPipeSetters.Clear();
        waterPipeSetters.AddRange(GetComponentsInChildren<WaterPipeSetter>());
        totalMissionCount = CaculateMissionCount(waterPipeSetters, false);

        fluidViewTargetPath = null;

        prefabLoader.CleanNodes();
        startSegment = null;
        endSegment = null;
        waterPipeSetters.Clear();
        waterPipeSettersInMissions.Clear();
        waterPipePlatforms.Clear();
    }

    /// <summary>
    /// Requires Load first, so that every setter has a waterPipeInstance and startSegment is set.
    /// Directions are connected across all segments at once, not only within each one.
    /// </summary>
    public void StartFluid()
    {
        List<WaterPipeSegment> totalWaterPipes = new List<WaterPipeSegment>();
        for (int i = 0; i < waterPipeSetters.Count; i++)
        {
            waterPipeSetters[i].waterPipeInstance.Init();
            totalWaterPipes.Add(waterPipeSetters[i].waterPipeInstance);
        }

        WaterPipeSegment.ConnectPipe(totalWaterPipes, false);

        startSegment.waterPipeInstance.StartFluid(false);

        if (fluidViewTargetPath != null)
        {
            fluidViewTargetPath.StartMove();
        }
    }

    #region MissionLogic

    private void Update()
    {
        CheckCurrentCargoPipe();
        bool currentCargoPipeNull = currentCargoPipe == null;
        for (int i = 0; i < waterPipePlatforms.Count; i++)
        {
            // Platforms show their park area only while the crane holds nothing.
            waterPipePlatforms[i].ToggleParkArea(currentCargoPipeNull);
        }

        // The release button shows while a pipe is held off its platform. Its second flag is true
        // only when the pipe matches the nearest setter's type, that setter's trigger was entered,
        // and the pipe is within one cell of it.
        if (!currentCargoPipeNull && !IsInWaterPipePlatform())
        {
            if (CheckCondition(currentCargoPipe, true))
            {
                CarParkGameRule.Instance.uiCtrl.ToggleReleaseCargoButton(true, true);
            }
            else
            {
                CarParkGameRule.Instance.uiCtrl.ToggleReleaseCargoButton(true, false);
            }
        }
        else
        {
            CarParkGameRule.Instance.uiCtrl.ToggleReleaseCargoButton(false, false);
        }

        // Idle timer: with no cargo and missions left, a random hint appears after
        // maxEmptyCargoDuration (10 s by default) and only one at a time. Picking up cargo resets
        // the timer and hides the hint and its platform tip.
        if (currentCargoPipeNull && waterPipeSettersInMissions.Count > 0)
        {
            currentEmptyCargoDuration += Time.deltaTime;
            if (currentEmptyCargoDuration > maxEmptyCargoDuration && actionTipWaterPipeSetter == null)
            {
                ShowMissionTipRandom();
            }
        }
        else
        {
            currentEmptyCargoDuration = 0;
            if (actionTipWaterPipeSetter != null)
            {
                actionTipWaterPipeSetter.SetState(false, true, false, false);
                actionTipWaterPipeSetter = null;
                if (actionTipWaterPipePlatform != null)
                {
                    UnlockTypePanel.ToggleOjectActive(actionTipWaterPipePlatform.tip, false);
                    actionTipWaterPipePlatform = null;
                }
            }
        }

        SearchNearstPipeSetter();
    }

    /// <summary>
    /// Hold the hinted mission setter and its platform; both are null while no hint shows.
    /// </summary>
    public WaterPipeSetter actionTipWaterPipeSetter;
    public WaterPipePlatform actionTipWaterPipePlatform;
    public float maxEmptyCargoDuration = 10;
    public float currentEmptyCargoDuration;

    [ContextMenu("ShowMissionTipRandom")]
    void ShowMissionTipRandom()
    {
        // Picks uniformly among unfinished missions, so the list must not be empty.
        ShowMissionTip(waterPipeSettersInMissions[UnityEngine.Random.Range(0, waterPipeSettersInMissions.Count)]);
    }

    void ShowMissionTip(WaterPipeSetter targetTipSetter)
    {

        // The platform of the setter's type must exist, because its tip is shown without a null
        // check.
        actionTipWaterPipeSetter = targetTipSetter;
        actionTipWaterPipePlatform = GetWaterPipePlatform(actionTipWaterPipeSetter.pipeDirectionType);

        actionTipWaterPipeSetter.SetState(true, true, false, false);
        UnlockTypePanel.ToggleOjectActive(actionTipWaterPipePlatform.tip, true);
    }


    /// <summary>
    /// 放置管道任务逻辑
    ///   1，匹配任务  --》使用管道 + 放置正确数量上升
    ///   2，其他情况  --》直接收回
    /// </summary>
    public void DealWithWaterPipe(WaterPipeSegment pipeSegment)
    {
        // Uses the setter that is nearest at release time. The trigger check is skipped here, so a
        // pipe of the right type within a cell is accepted even without trigger entry.
        WaterPipeSetter targetPipeSetter = nearstPipeSetter;

        if (CheckCondition(pipeSegment, false))
        {
            UseWaterPipe(targetPipeSetter, pipeSegment);
        }
        else
        {
            RecycleWaterPipe(pipeSegment, targetPipeSetter);
        }
    }

    /// <summary>
    /// The types must match first; checkRequireTriggerIn also requires the nearest setter to be in
    /// the entered list before the distance test runs.
    /// </summary>
    bool CheckCondition(WaterPipeSegment pipeSegment, bool checkRequireTriggerIn)
    {
        bool isReady = false;

        //2，最近任务匹配
        if (nearstPipeSetter.pipeDirectionType == pipeSegment.pipeDirectionType)
        {
            //3，进入任务碰撞盒范围
            if (!checkRequireTriggerIn || triggerInPipeSetterList.Contains(nearstPipeSetter))
            {
                //0，检查任务是否匹配
                isReady = CheckPositionCondition(pipeSegment, nearstPipeSetter);
            }
        }

        return isReady;
    }

    bool CheckPositionCondition(WaterPipeSegment pipeSegment, WaterPipeSetter targetWaterPipeSetter)
    {
        bool isReady = false;

        // Height is ignored. With a cell of 6, a setter at (10,0,10) and a pipe at (5,2,3) give
        // offsets of 5 on x and 7 on z, so z fails and the result is false.
        Vector3 cargoPivotDirection = targetWaterPipeSetter.transform.position - pipeSegment.transform.position;
        cargoPivotDirection.y = 0;
        if (Mathf.Abs(cargoPivotDirection.x) <= pipeCellSize && Mathf.Abs(cargoPivotDirection.z) < pipeCellSize)
        {
            //1，检查距离
            isReady = true;
        }

        return isReady;
    }

    /// <summary>
    /// True while the held pipe is still some platform's instance; a platform drops that reference
    /// once the pipe leaves its trigger.
    /// </summary>
    public bool IsInWaterPipePlatform()
    {
        if (currentCargoPipe != null)
        {
            for (int i = 0; i < waterPipePlatforms.Count; i++)
            {
                if (waterPipePlatforms[i].waterPipeInstance == currentCargoPipe)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void AddTriggerEnterMission(WaterPipeSetter pipeSetter)
    {
        if (!triggerInPipeSetterList.Contains(pipeSetter))
        {
            triggerInPipeSetterList.Add(pipeSetter);
        }
        SearchNearstPipeSetter();
    }

    void SearchNearstPipeSetter()
    {
        // With a held or last-held pipe, picks the nearest unfinished mission; otherwise it only
        // clears a setter that has since finished. Mission states are then refreshed either way.
        if (preCargoPipe != null && waterPipeSettersInMissions.Count > 0)
        {
            nearstPipeSetter = WaterPipeSegment.GetNearstItem(waterPipeSettersInMissions, preCargoPipe.transform.position);
        }
        else if (nearstPipeSetter != null && nearstPipeSetter.isFinish)
        {
            nearstPipeSetter = null;
        }

        FreshMissionState();
    }

    /// <summary>
    /// For each entered setter, the first flag marks the hinted setter and the second marks any
    /// setter other than the nearest. The nearest gets the fourth flag when its type matches the
    /// last held pipe and the third flag when it does not.
    /// </summary>
    public void FreshMissionState()
    {
        bool inWorkingState = false;
        bool requireNextTipCondigtion = false;
        for (int i = 0; i < triggerInPipeSetterList.Count; i++)
        {
            inWorkingState = triggerInPipeSetterList[i] != nearstPipeSetter;
            requireNextTipCondigtion = !inWorkingState && triggerInPipeSetterList[i].pipeDirectionType == preCargoPipe.pipeDirectionType;
            //3，设置进入区域状态
            triggerInPipeSetterList[i].SetState(triggerInPipeSetterList[i] == actionTipWaterPipeSetter, inWorkingState, !inWorkingState && !requireNextTipCondigtion, requireNextTipCondigtion);
        }
    }

    #endregion MissionLogic

    #region WaterPipe Use Recycle

    /// <summary>
    /// 回收移动到几何中心点位置
    /// </summary>
    public void RecycleWaterPipe(WaterPipeSegment pipeSegment, WaterPipeSetter targetWaterPipeSetter)
    {
        // Tweens the pipe 3 units above its platform over 1 second, ignoring Time.timeScale
        // because of SetUpdate(true). On completion it refunds one pipe to that platform, resets
        // every setter, and hints the target setter if the pipe was within a cell of it, otherwise
        // a random one. Unity defers Destroy to the end of the frame, so the pipe's transform can
        // still be read afterwards.
        WaterPipePlatform recyclePlatform = GetWaterPipePlatform(pipeSegment.pipeDirectionType);
        pipeSegment.transform.DOMove(recyclePlatform.transform.position + Vector3.up * 3, 1).SetUpdate(true).OnComplete(delegate ()
        {
            recyclePlatform.AdjustCount(1);

            Destroy(pipeSegment.gameObject);

            ClearState();

            if (CheckPositionCondition(pipeSegment, targetWaterPipeSetter))
            {
                ShowMissionTip(targetWaterPipeSetter);
            }
            else
            {
                ShowMissionTipRandom();
            }
        });
    }

    /// <summary>
    /// 保存到任务区域中
    /// </summary>
    public void UseWaterPipe(WaterPipeSetter targetWaterPipeSetter, WaterPipeSegment pipeSegment)
    {
        // The position and rotation tweens both last 1 second. On completion the pipe is replaced
        // by the setter's own rebuilt pipe, the setter leaves the open list, and the finished
        // count rises.
        pipeSegment.transform.DOMove(targetWaterPipeSetter.waterPipeInstance.transform.position, 1);
        pipeSegment.transform.DORotate(targetWaterPipeSetter.waterPipeInstance.transform.eulerAngles, 1).SetUpdate(true).OnComplete(delegate ()
        {
            Destroy(pipeSegment.gameObject);
            targetWaterPipeSetter.isFinish = true;
            targetWaterPipeSetter.CreateWaterPipe();

            waterPipeSettersInMissions.Remove(targetWaterPipeSetter);

            currentFinishMissionCount++;

            ClearState();
        });
    }

    #endregion WaterPipe Use Recycle

    /// <summary>
    /// Calls SetState on every setter with its defaults, clearing the highlights set by
    /// FreshMissionState and ShowMissionTip.
    /// </summary>
    void ClearState()
    {
        for (int i = 0; i < waterPipeSetters.Count; i++)
        {
            waterPipeSetters[i].SetState();
        }
    }
}
