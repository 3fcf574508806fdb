/*
 * Holds a placed pipe piece built from WaterPipeSegmentDirection children. The static ConnectPipe
 * links each direction's connect points to every direction in the set that has a connect point
 * within 1 unit, either within each segment or across all of them. StartFluid then starts flow at
 * a random direction's first connect point. SetState switches colliders and materials between the
 * normal and frame look, and GetNearstItem is a shared nearest-by-distance helper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WaterPipeSegment : MonoBehaviour
{

    [SerializeField, ReadOnly] WaterPipeDirectionType _pipeDirectionType = WaterPipeDirectionType.Straight;

    //Show Info
    public Material frameMateril;
    public Material transparentMateril;
    public Material normalMaterial;
    public List<Renderer> transparentRenderers = new List<Renderer>();
    public List<Renderer> normalRenderers = new List<Renderer>();
    public GameObject additionItem;

    public List<WaterPipeSegmentDirection> pipeDirections = new List<WaterPipeSegmentDirection>();

    public WaterPipeDirectionType pipeDirectionType
    {
        get { return _pipeDirectionType; }
    }

    /// <summary>
    /// pipeDirections is filled only here; Init, StartFluid and the connect methods all work on
    /// this cached list.
    /// </summary>
    public void GetPipeDirections()
    {
        pipeDirections.Clear();
        pipeDirections.AddRange(GetComponentsInChildren<WaterPipeSegmentDirection>());
    }

    public void ClearConnect()
    {
        for (int i = 0; i < pipeDirections.Count; i++)
        {
            pipeDirections[i].connectedPipeDirections.Clear();
        }
    }

    public void Init()
    {
        for (int i = 0; i < pipeDirections.Count; i++)
        {
            pipeDirections[i].Init();
        }
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
    }

    public void StartFluid(bool isSimulate)
    {
        // A random direction is picked, and its connectPoints must not be empty because index 0 is
        // read.
        if (pipeDirections.Count < 1)
        {
            Debug.LogError(gameObject.name+ " Error PipeDirections " + Time.time, gameObject);
            return;
        }
        int random = UnityEngine.Random.Range(0, pipeDirections.Count);
        WaterPipeSegmentDirection targetPipeDirection = pipeDirections[random];
        targetPipeDirection.StartFluid(targetPipeDirection.connectPoints[0], isSimulate);
    }

    public void SetState(bool normalFlag)
    {
        // False disables every collider on this object and draws both renderer lists with the
        // frame material; true re-enables them and restores both materials.
        Collider[] colliders = GetComponents<Collider>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = normalFlag;
        }

        if (normalFlag)
        {
            SetMaterial(transparentRenderers, transparentMateril);
            SetMaterial(normalRenderers, normalMaterial);
        }
        else
        {
            SetMaterial(transparentRenderers, frameMateril);
            SetMaterial(normalRenderers, frameMateril);
        }
    }

    public void ToggleAdditionItem(bool flag)
    {
        UnlockTypePanel.ToggleOjectActive(additionItem, flag);
    }

    public void SetMaterial(List<Renderer> list, Material targetMaterial)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Assigning sharedMaterial changes the material used by the renderer without creating
            // a per-renderer copy.
            list[i].sharedMaterial = targetMaterial;
        }
    }

    public static T GetNearstItem<T>(List<T> list, Vector3 pivotPosition) where T : Component
    {
        // Linear scan: ties keep the earlier item, and an empty list returns null.
        T nearstItem = default(T);
        float nearstDistance = float.MaxValue;
        float currentDistance = 0;
        for (int i = 0; i < list.Count; i++)
        {
            currentDistance = Vector3.Distance(list[i].transform.position, pivotPosition);
            if (currentDistance < nearstDistance)
            {
                nearstDistance = currentDistance;
                nearstItem = list[i];
            }
        }
        return nearstItem;
    }

    #region Static Method 

    public static void ClearConnect(List<WaterPipeSegment> waterPipes)
    {
        for (int i = 0; i < waterPipes.Count; i++)
        {
            waterPipes[i].ClearConnect();
        }
    }

    public static void Init(List<WaterPipeSegment> waterPipes)
    {
        for (int i = 0; i < waterPipes.Count; i++)
        {
            waterPipes[i].Init();
        }
    }

    /// <summary>
    /// Inner mode links directions only within each segment; otherwise all directions from all
    /// segments are pooled so pieces link to each other.
    /// </summary>
    public static void ConnectPipe(List<WaterPipeSegment> waterPipes, bool onlyConnectInnerPipe)
    {
        int i;
        //只连接自己的立柱
        if (onlyConnectInnerPipe)
        {
            for (i = 0; i < waterPipes.Count; i++)
            {
                ConnectPipe(waterPipes[i].pipeDirections);
            }
        }
        //连接验证所有的立柱
        else
        {
            List<WaterPipeSegmentDirection> pipeDirections = new List<WaterPipeSegmentDirection>();
            for (int j = 0; j < waterPipes.Count; j++)
            {
                pipeDirections.AddRange(waterPipes[j].pipeDirections);
            }
            ConnectPipe(pipeDirections);

        }
    }

    public static void ConnectPipe(List<WaterPipeSegmentDirection> pipeDirections)
    {
        for (int i = 0; i < pipeDirections.Count; i++)
        {
            ConnectPipe(pipeDirections, pipeDirections[i]);
        }
    }

    //验证拿出管道半径小于最小连接值
    public static void ConnectPipe(List<WaterPipeSegmentDirection> pipeDirections, WaterPipeSegmentDirection currentPipeDirection)
    {
        // For each connect point, collects the matching directions and hands them to that point's
        // Connection. The current direction always matches itself, because its own point is 0
        // away.
        List<WaterPipeSegmentDirection> targetConnectDirections = new List<WaterPipeSegmentDirection>();
        for (int j = 0; j < currentPipeDirection.connectPoints.Count; j++)
        {
            targetConnectDirections.Clear();
            Transform connectPoint = currentPipeDirection.connectPoints[j];

            WaterPipeSegmentDirection.Connection connection = currentPipeDirection.GetConnection(connectPoint);
            GetConnectPipeDirection(currentPipeDirection, connectPoint, ref targetConnectDirections, pipeDirections);

            connection.AddConnectedPipe(targetConnectDirections);
        }
    }

    public static void GetConnectPipeDirection(WaterPipeSegmentDirection currentPipeDirection, Transform targetConnectPoint, ref List<WaterPipeSegmentDirection> targetConnectDirections, List<WaterPipeSegmentDirection> pipeDirections)
    {
        Vector3 pivotPosition = targetConnectPoint.position;
        // A direction matches when its nearest connect point is under 1 unit away: 0.6 matches,
        // while exactly 1.0 does not.
        float gameRule_MinPipeConnectDistance = 1;

        for (int i = 0; i < pipeDirections.Count; i++)
        {
            if (Vector3.Distance(GetNearstItem(pipeDirections[i].connectPoints, pivotPosition).transform.position, pivotPosition) < gameRule_MinPipeConnectDistance)
            {
                targetConnectDirections.Add(pipeDirections[i]);
            }
        }
    }

    #endregion Static Method 

}
