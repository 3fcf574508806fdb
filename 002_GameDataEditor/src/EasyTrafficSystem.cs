/*
 * Spawns NPC cars along Curvy splines. In the editor, CreatPoints lays trigger points at fixed
 * distance steps along each allowed road, and CullForbiddenNpcRoads strips forbidden roads from
 * triggers and junction links. At runtime, triggers call CreatCar, which is gated by canUse, a
 * cooldown counted down in Update, a random roll and the maxNpc cap. FreashPoint stores a position
 * and angle, first filled from userCarTransform one second after Start.
 */
using FluffyUnderware.Curvy;
using System.Collections.Generic;
using UnityEngine;


public class EasyTrafficSystem : MonoBehaviour
{
    /// <summary>
    /// When set, every road in roads is deactivated 0.1 s after Start, so roads must already be
    /// filled.
    /// </summary>
    public bool inActiveRoadAfterInit = false;
    //在游戏开始后隐藏所有路 只让车通过触发器的时候生产NPC
    /*
    生成NPC的条件：
    0.是否已调整完成则是否可以生成
    1.生成型时间间隔达到要求
    2.达到生成概率
    3.Npc未达到设定的最大值
     */
    public List<CurvySpline> forbiddenNpcRoads = new List<CurvySpline>();
    //禁止刷新NPC车辆的路
    public List<NpcCar> npcPrefabLists = new List<NpcCar>(); //NPC种类
    /// <summary>
    /// Spawned cars that are still alive; destroyed ones are pruned before the cap is checked.
    /// </summary>
    public List<NpcCar> npcInstanceList = new List<NpcCar>();
    public int maxNpc = 10;


    #region saveNowPositionData
    public float creatPointDistance = 10;
    public Vector3 oldCarPosition = new Vector3(-535.71f, -14.11899f, 778.52f);
    public Vector3 oldCarAngle = new Vector3(0, 85.42484f, 0);
    #endregion

    public float createProbality = 0.3f;
    public float createCarIntervalLimit = 1f;
    /// <summary>
    /// Seconds left before another spawn may happen; any value of 0 or below means ready.
    /// </summary>
    public float createCarLimitLeft = -1;

    public Transform roadsParent;
    public CurvySpline[] roads;
    /// <summary>
    /// CreatCar returns at once while this is false. SetCanUse sets it, and both Start and
    /// OnLevelWasLoaded schedule that call one second out.
    /// </summary>
    public bool canUse = false;
    public Transform carTriggerPointParent;

    public Transform userCarTransform;

    void Start() {
        if (inActiveRoadAfterInit) {
            Invoke("SetAllRoadNoActive",  0.1f);
        }
        //这对load save bug进行了修补
        Invoke("SetCanUse", 1f);
        Invoke("IntOldPosition", 1f);
    }

    /// <summary>
    /// A reloaded scene resets the gate, so spawning waits another second.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        canUse = false;
        Invoke("SetCanUse", 1f);
        //在上一个场景再次LOAD场景的时候不会激活 修补
    }
    public void GetRoads() {
        if (roadsParent == null) {
            roadsParent = this.transform;
        }
        // Collects every CurvySpline under roadsParent, falling back to this transform when
        // roadsParent is unset.
        roads = roadsParent.GetComponentsInChildren<CurvySpline>();
    }

    public void IntOldPosition() {
        if (userCarTransform != null) {
            FreashPoint(userCarTransform.position, userCarTransform.eulerAngles);
        }
    }

    void SetCanUse() {
        canUse = true;
    }
    public void SetAllRoadNoActive()
    {
        for (int i = 0;i < roads.Length;i++)
        {
            roads[i].gameObject.SetActive(false);
        }
    }

    public void ClearPoints() {
        if (carTriggerPointParent == null) {
            carTriggerPointParent = this.transform;
        }
        var e = carTriggerPointParent.GetComponentsInChildren<CreatCarTrigger>();
        for (int i = 0; i < e.Length; i++) {
            // DestroyImmediate removes the old triggers right away, before new ones are laid.
            DestroyImmediate(e[i].gameObject);
        }
    }

    [ContextMenu("CreatPoint")]
    public void CreatPoints() {
        ClearPoints();
        // Here roads are read from this transform's children, not from roadsParent.
        roads = this.transform.GetComponentsInChildren<CurvySpline>();
        for (int i = 0; i < roads.Length; i++) {
            if (!forbiddenNpcRoads.Contains(roads[i])) {
                roads[i].Refresh();
                var distance = 0f;
                // With creatPointDistance 10, triggers go at distances 0, 10, 20 and so on, and
                // the loop stops once the TF for the next distance reaches 1.
                var tf = roads[i].DistanceToTF(distance);
                while (tf < 1f) {
                    var newPoint = GameObject.Instantiate(Resources.Load("CarTriggerPoint")) as GameObject;
                    newPoint.name = "CarTriggerPoint";
                    newPoint.transform.parent = carTriggerPointParent;
                    var creatCarTrigger = newPoint.GetComponent<CreatCarTrigger>();
                    creatCarTrigger.rootSystem = this;
                    // The trigger's target is the first control point at or past this TF, and
                    // spawned cars drive toward it.
                    creatCarTrigger.GetTarget(roads[i],tf);
                    newPoint.transform.position = roads[i].ToWorldPosition(roads[i].GetExtrusionPoint(tf,0,0));
                    // The trigger faces along the road's tangent, which CreatCar later uses as the
                    // spawned car's heading.
                    newPoint.transform.forward = roads[i].GetTangent(tf);
                    distance += creatPointDistance;
                    tf = roads[i].DistanceToTF(distance);
                }
            }
        }
    }

    public void CullForbiddenNpcRoads() {
        if (carTriggerPointParent == null) {
            carTriggerPointParent = this.transform;
        }
        var triggerList = carTriggerPointParent.GetComponentsInChildren<CreatCarTrigger>();
        for(int i =0; i < triggerList.Length; i++) {
            // Triggers whose target lies on a forbidden road are destroyed.
            if (forbiddenNpcRoads.Contains(triggerList[i].target.Spline)) {
                DestroyImmediate(triggerList[i].gameObject);
            }
        }

        for (int i = 0; i < roads.Length; i++) {
            if (!forbiddenNpcRoads.Contains(roads[i])) {
                //do cull
                var info = roads[i].FirstVisibleControlPoint.GetComponent<TrafficCrossPointInfo>();
                CullForbiddenNpcRoads(ref info.nextPoints);

                info = roads[i].LastVisibleControlPoint.GetComponent<TrafficCrossPointInfo>();
                CullForbiddenNpcRoads(ref info.nextPoints);
            }
        }
    }


    public void CullForbiddenNpcRoads(ref List<CurvySplineSegment> nextPoints) {
        for (int i = 0; i < nextPoints.Count; i++) {
            if (forbiddenNpcRoads.Contains(nextPoints[i].Spline)) {
                // Stepping i back after RemoveAt keeps the shifted element from being skipped.
                nextPoints.RemoveAt(i);
                i--;
            }
        }
    }

    public void FreashPoint(Vector3 targetPosition,Vector3 targetAngle) {
        oldCarPosition = targetPosition;
        oldCarAngle = targetAngle;
    }

    public void  CreatCar(CreatCarTrigger creatPoint) {
        if (!canUse) {
            return;
        }
        // Spawning needs both an expired cooldown and a roll below createProbality, so 0.3 passes
        // about three calls in ten. The cooldown restarts on any passing roll, even when the cap
        // then blocks the spawn.
        if (createCarLimitLeft <= 0 && Random.Range(0, 1f) < createProbality) {
            createCarLimitLeft = createCarIntervalLimit;

            for (int i = 0; i < npcInstanceList.Count; i++) {
                if (npcInstanceList[i] == null) {
                    npcInstanceList.RemoveAt(i);
                    i--;
                }
            }

            if (npcInstanceList.Count < maxNpc) {
                // Int Random.Range excludes its upper bound, so each prefab index is equally
                // likely.
                var carIndex = Random.Range(0, npcPrefabLists.Count);

                var pos = creatPoint.transform.position;
                var forward = creatPoint.transform.forward;
                var angle = Quaternion.LookRotation(forward);

                var newCar = Instantiate(npcPrefabLists[carIndex], 
                    pos,
                    angle);
                newCar.target = creatPoint.target;
                npcInstanceList.Add(newCar);
            }

            //生成NPC
        }
    }

    void Update()
    {

        // With createCarIntervalLimit 1, the countdown runs from 1 to 0 over one second. It is
        // then pinned at -1, which CreatCar treats as ready.
        if (createCarLimitLeft > 0)
        {
            createCarLimitLeft -= Time.deltaTime;
            if (createCarLimitLeft <= 0)
            {
                createCarLimitLeft = -1;
            }
        }
    }
}
