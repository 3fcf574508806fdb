/*
 * Animates fluid running along one pipe segment's spline mesh and passes it on to neighbouring
 * segments. Each connect point owns a Connection that lists neighbour directions. StartFluid turns
 * the spline to face the entry point and tweens the mesh's end value from 0 to 1. When the tween
 * completes, EndFluid posts an optional notification and starts fluid in the neighbours reached
 * through the other connect points. Real runs set hasFluid so a segment fills once; simulated runs
 * leave it unset and spread only within the same WaterPipeSegment.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class WaterPipeSegmentDirection : MonoBehaviour
{
    public WaterPipeSegment waterPipe;

    public bool hasFluid;
    public CurvySplineRoadMaker fluidSimulate;
    public string endFluidMeshage;
    public GameObject endFluidStateItem;
    public float fluidSpeed = 12f;
    public List<Transform> connectPoints = new List<Transform>();
    public float endFluidStateItemPreShowTime = 0.2f;
    private Renderer _fluidRenderer;
    /// <summary>
    /// Lazily fetched from fluidSimulate and cached; stays null while fluidSimulate is unset.
    /// </summary>
    public Renderer fluidRenderer
    {
        get
        {
            if (_fluidRenderer == null && fluidSimulate != null)
            {
                _fluidRenderer = fluidSimulate.GetComponent<Renderer>();
            }
            return _fluidRenderer;
        }
    }

    /// <summary>
    /// Links one connect point of a direction to the neighbour directions that fluid reaches from
    /// it.
    /// </summary>
    [System.Serializable]
    public class Connection
    {
        public WaterPipeSegmentDirection pipe;
        public Transform connectPoint;
        public List<WaterPipeSegmentDirection> connectedPipeDirections = new List<WaterPipeSegmentDirection>();

        public void StartFluid(bool isSimulate = false)
        {
            for (int i = 0; i < connectedPipeDirections.Count; i++)
            {
                // In a simulated run, fluid only spreads to directions that belong to the same
                // WaterPipeSegment as the owner.
                if (isSimulate && connectedPipeDirections[i].waterPipe != pipe.waterPipe)
                {
                    continue;
                }
                // The neighbour is entered at whichever of its connect points lies closest to this
                // connection's point, and that point then sets its flow direction.
                Transform nearstPoint =
                    WaterPipeSegment.GetNearstItem(connectedPipeDirections[i].connectPoints
                    , connectPoint.position);
                connectedPipeDirections[i].StartFluid(nearstPoint, isSimulate);
            }
        }

        public void AddConnectedPipe(List<WaterPipeSegmentDirection> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Skips the owning direction itself and anything already listed, so repeated calls
                // add no duplicates.
                if (pipe != list[i] && (!connectedPipeDirections.Contains(list[i])))
                {
                    connectedPipeDirections.Add(list[i]);
                }
            }
        }
    }

    public List<Connection> connectedPipeDirections = new List<Connection>();

    public Connection GetConnection(Transform targetConnectPoint)
    {
        // A point outside connectPoints is only logged; a Connection is still found or created for
        // it.
        if (!connectPoints.Contains(targetConnectPoint))
        {
            Debug.LogError(gameObject.name + " didn't contain target connect point "
                + targetConnectPoint.name + " --> " + Time.time, gameObject);
        }
        Connection targetConnection = null;
        for (int i = 0; i < connectedPipeDirections.Count; i++)
        {
            if (connectedPipeDirections[i].connectPoint == targetConnectPoint)
            {
                targetConnection = connectedPipeDirections[i];
                break;
            }
        }
        // Connections are created on first request and kept, so later calls for the same point get
        // the same object.
        if (targetConnection == null)
        {
            targetConnection = new Connection();
            targetConnection.pipe = this;
            targetConnection.connectPoint = targetConnectPoint;
            connectedPipeDirections.Add(targetConnection);
        }
        return targetConnection;
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    [ContextMenu("Init")]
    public void Init()
    {
        hasFluid = false;
        // Resets the fluid to an almost empty length and hides its renderer until StartFluid runs.
        fluidSimulate.ToTF = 0.001f;
        fluidRenderer.enabled = false;
        fluidSimulate.UpdateMesh();
        // Outside play mode the spline is reoriented to the first connect point, so connectPoints
        // needs at least one entry there.
        if (!Application.isPlaying)
        {
            ResetFluidDirection();
        }
        if (null != endFluidStateItem && Application.isPlaying)
        {
            endFluidStateItem.SetActive(false);
        }
    }

    public void ResetFluidDirection()
    {
        CheckFluidDirection(connectPoints[0]);
    }

    public void StartFluid(Transform startPoint, bool isSimulate = false)
    {
        // A direction already filled in a real run ignores further starts, which ends propagation
        // when connected pipes form a loop.
        if (hasFluid)
        {
            return;
        }
        // Kills any running fill tween with this id without completing it, so its EndFluid
        // callback does not fire.
        DOTween.Kill(this, false);
        if (!isSimulate)
        {
            hasFluid = true;
        }
        if (startPoint != null)
        {
            CheckFluidDirection(startPoint);
        }
        fluidSimulate.ToTF = 0f;
        fluidRenderer.enabled = true;
        // Duration scales with spline length at a constant speed, e.g. a 24-unit spline at speed
        // 12 fills in 2 seconds.
        float fluidTime = fluidSimulate.targetCurvySpline.Length / fluidSpeed;
        // SetUpdate(true) runs the tween independent of Time.timeScale, and the mesh is rebuilt on
        // every update so the fluid visibly grows.
        DOTween.To(() => { return fluidSimulate.ToTF; }, x => fluidSimulate.ToTF = x, 1f, fluidTime)
            .OnUpdate(() => fluidSimulate.UpdateMesh()
            ).OnComplete(() => EndFluid(startPoint, isSimulate)).SetEase(Ease.Linear).SetUpdate(true).SetId(this);
        if (null != endFluidStateItem)
        {
            // Shows the end item slightly before the fill ends, e.g. at 2 - 0.2 = 1.8 seconds.
            DOVirtual.DelayedCall(fluidTime - endFluidStateItemPreShowTime, 
            () => { endFluidStateItem.SetActive(true); }, true).SetId(endFluidStateItem).SetUpdate(true);
        }
    }

    private void CheckFluidDirection(Transform targetStartPoint)
    {
        Vector3 curvyForward = CurvySplineAdapter.TfToForward(fluidSimulate.targetCurvySpline, 0);
        // If the spline's start tangent points more than 45 degrees away from the entry point's
        // forward, the spline is flipped and refreshed so the fill begins at that entry.
        if (Vector3.Angle(targetStartPoint.forward, curvyForward) > 45f)
        {
            fluidSimulate.targetCurvySpline.Flip();
            CurvySplineAdapter.ForceRefresh(fluidSimulate.targetCurvySpline);
        }
    }

    public void EndFluid(Transform startPoint, bool isSimulate)
    {
        // Simulated runs post no notification, and an empty message name posts nothing.
        if (!isSimulate && !string.IsNullOrEmpty(endFluidMeshage))
        {
            NotificationCenter.DefaultCenter.PostNotification(this, endFluidMeshage);
        }
        FluidConnectedPipe(startPoint, isSimulate);
    }

    public void FluidConnectedPipe(Transform startPoint, bool isSimulate)
    {
        for (int i = 0; i < connectedPipeDirections.Count; i++)
        {
            // Skips the connection that the fluid arrived through, so it flows onward only through
            // the other connect points.
            if (connectedPipeDirections[i].connectPoint == startPoint)
            {
                continue;
            }
            connectedPipeDirections[i].StartFluid(isSimulate);
        }
    }
}
