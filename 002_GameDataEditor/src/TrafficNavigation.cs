/*
 * Computes a driving route between two transforms over a network of crosses joined by Curvy
 * splines, and draws it as pooled items in the world and on a minimap. TrafficNavigationPath owns
 * a source and target TrafficNavigationPoint and a TrafficWorldPath; its CaculatePath runs
 * TrafficWorldPath.CaculatePath and then FreshPathNavigation, which redraws from worldPathPoints.
 * The world path copies the cross list, prunes crosses the endpoints can bypass, and joins start,
 * middle and end spline segments into world points. It reads each point's nearest road, cross,
 * control point and tf, so those must be set first. The static scratch fields in TrafficWorldPath
 * are shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ExtensityMethodLibrary;
using System;
using UnityEngine.Events;
using FluffyUnderware.Curvy;
using Random = UnityEngine.Random;

/// <summary>
/// Ordered list of crosses with a lazily cached length. Any cached value of zero or below counts as
/// not yet computed.
/// </summary>
[System.Serializable]
/// <summary>
/// 路口路径(只记录路口路径)
/// </summary>
public class TrafficCrossPath
{
    /// <summary>
    /// 两个路口间的路口路径
    /// </summary>
    public List<TrafficCross> path = new List<TrafficCross>();
    /// <summary>
    /// Cached result of TrafficNavigation.GetPathLenght over path. It is set to -1 by the
    /// constructors and Clear to mark it stale.
    /// </summary>
    [SerializeField]
    float crossPathLength = -1;
    /// <summary>
    /// 开始路口
    /// </summary>
    public TrafficCross startCross
    {
        get
        {
            // An empty path yields null here instead of throwing. endCross below follows the same
            // rule.
            if(path.Count <= 0)
            {
                return null;
            }
            return path[0];
        }
    }
    /// <summary>
    /// 结束路口
    /// </summary>
    public TrafficCross endCross
    {
        get
        {
            if(path.Count <= 0)
            {
                return null;
            }
            return path[path.Count - 1];
        }
    }

    /// <summary>
    /// 获得路口路径的长度
    /// </summary>
    /// <param name="forceCaculate"></param>
    /// <returns></returns>
    public float GetCrossPathLength(bool forceCaculate = false)
    {
        // Only values above zero count as cached, so a path whose computed length is 0 is measured
        // again on every call.
        if(forceCaculate || crossPathLength <= 0)
        {
            crossPathLength = TrafficNavigation.GetPathLenght(path);
        }
        return crossPathLength;
    }

    public TrafficCrossPath()
    {
        crossPathLength = -1;
    }
    /// <summary>
    /// The caller's list object becomes path itself, with no copy, so later edits to that list
    /// change this path. The length is measured at once.
    /// </summary>
    public TrafficCrossPath(List<TrafficCross> list)
    {
        crossPathLength = -1;
        path = list;
        GetCrossPathLength();
    }
    public TrafficCrossPath(TrafficCrossPath crossTargetPath)
    {
        // Clear is virtual, so for a TrafficWorldPath this also runs the override that empties its
        // segment lists.
        ResetToPresetPath(crossTargetPath);
    }
    public void ResetToPresetPath(TrafficCrossPath crossTargetPath)
    {
        // The elements are appended into this path's own list, but the source's cached length is
        // reused without being measured again.
        Clear();
        path.AddRange(crossTargetPath.path);
        crossPathLength = crossTargetPath.crossPathLength;
    }

    /// <summary>
    /// 检查路径标记端点是否与设定路径端点重合
    /// </summary>
    /// <param name="sourceTraffic"></param>
    /// <param name="targetTraffic"></param>
    /// <returns></returns>
    public bool CheckTrafficPath(TrafficCross sourceTraffic, TrafficCross targetTraffic)
    {
        // True only for a non-empty path whose first cross is sourceTraffic and whose last is
        // targetTraffic. A one-cross path needs both arguments to be that same cross.
        bool check = false;
        if(path.Count >= 1)
        {
            if(path[0] == sourceTraffic && path[path.Count - 1] == targetTraffic)
            {
                check = true;
            }
        }
        return check;
    }
    public virtual void Clear()
    {
        crossPathLength = -1;
        path.Clear();
    }
    public string GetCrossPathString()
    {
        // Every index is followed by " -->", so crosses 3 and 7 give "3 -->7 -->" with a trailing
        // arrow. An empty path gives "".
        string str = "";
        for (int i = 0; i < path.Count; i++)
        {
            str += path[i].crossIndex + " -->";
        }
        return str;
    }
}

/// <summary>
/// Adds the concrete route to the cross path. It holds start segments from the source point, middle
/// segments between the kept crosses, end segments to the target, and the flattened
/// worldPathPoints. availableCrossList is the pruned copy of path that is actually driven.
/// </summary>
[System.Serializable]
/// <summary>
/// 世界坐标下的路线
/// </summary>
public class TrafficWorldPath : TrafficCrossPath
{
    /// <summary>
    /// 路径长度
    /// </summary>
    [SerializeField]
    float pathLength = -1;
    /// <summary>
    /// 实际路径
    /// </summary>
    public List<TrafficCross> availableCrossList = new List<TrafficCross>();
    /// <summary>
    /// 起始路段
    /// </summary>
    public List<CurvySplineSegment> startSegmentPath = new List<CurvySplineSegment>();
    /// <summary>
    /// 中间路段
    /// </summary>
    public List<CurvySplineSegment> middleSegmentPath = new List<CurvySplineSegment>();
    /// <summary>
    /// 结束路段
    /// </summary>
    public List<CurvySplineSegment> endSegmentPath = new List<CurvySplineSegment>();
    /// <summary>
    /// 实际世界坐标点
    /// </summary>
    public List<Vector3> worldPathPoints = new List<Vector3>();

    public TrafficWorldPath() : base()
    {
        pathLength = -1;
    }
    public TrafficWorldPath(List<TrafficCross> list) : base(list)
    {
        pathLength = -1;
    }

    /// <summary>
    /// 获得路径长度
    /// </summary>
    /// <param name="forceCaculate"></param>
    /// <returns></returns>
    public float GetWorldPathLength(bool forceCaculate = false)
    {
        // Measures the world points when there are any. Otherwise it falls back to the cross path
        // length, as happens before CaculatePath has run or after it returned early for points
        // that are too close.
        if(forceCaculate || pathLength <= 0)
        {
            if(worldPathPoints.Count > 0)
            {
                pathLength = TrafficNavigation.GetPathLenght(worldPathPoints);
            }
            else
            {
                pathLength = GetCrossPathLength();
            }
        }
        return pathLength;
    }

    /// <summary>
    /// Also resets every route list and the world length, so GetWorldPathLength measures again
    /// after the next calculation.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        availableCrossList.Clear();
        startSegmentPath.Clear();
        middleSegmentPath.Clear();
        endSegmentPath.Clear();
        worldPathPoints.Clear();
        pathLength = -1;
    }

    /// <summary>
    /// Scratch list shared by all instances and refilled for each cross pair in the middle-segment
    /// loop of CaculatePath. Its contents are only meaningful inside one pass of that loop.
    /// </summary>
    static List<CurvySpline> tempRoads = new List<CurvySpline>();
    static bool inverseRoad = false;
    /// <summary>
    /// Builds the route from navigation's two points. It skips out if they are close, otherwise
    /// prunes path into availableCrossList when roadPathChanged is set or an end pair is ambiguous.
    /// It then fills start and end segments according to how many crosses remain, rebuilds the
    /// middle segments only when roadPathChanged, and assembles worldPathPoints. With
    /// staticUseInveRoadPoint set, it can move the source point onto another road.
    /// </summary>
    public void CaculatePath(TrafficNavigationPath navigation, bool roadPathChanged = false)
    {
        TrafficNavigationPoint point_1 = navigation.sourcePoint;
        TrafficNavigationPoint point_2 = navigation.targetPoint;
        // Endpoints closer than staticDistanceThreshold leave every route list empty, so nothing
        // is drawn. The path field itself keeps its crosses.
        if (Vector3.Distance(point_1.navigationPosition, point_2.navigationPosition) < TrafficNavigation.staticDistanceThreshold)
        {
            startSegmentPath.Clear();
            endSegmentPath.Clear();
            middleSegmentPath.Clear();
            availableCrossList.Clear();
            worldPathPoints.Clear();
            return;
        }
        bool inverse = navigation.supportInverse;
        bool inPoint1Connect = point_1.IsPointOutConnect();
        bool inPoint2Connect = point_2.IsPointInConnect();

        // An ambiguous first or last cross pair forces the pruning below to run, even when the
        // caller passed roadPathChanged false.
        bool startPairAmbiguous = path.Count >= 2 && path[0].AmbiguousConnectedCross(path[1]);
        bool endPairAmbiguous = path.Count >= 2 && path[path.Count - 1].AmbiguousConnectedCross(path[path.Count - 2]);
        if (startPairAmbiguous || endPairAmbiguous)
        {
            roadPathChanged = true;
        }
        if (roadPathChanged)
        {
            // Pruning works on a copy, so path keeps the full cross route and every recalculation
            // starts again from it.
            availableCrossList.Clear();
            availableCrossList.AddRange(path);
            // When the first cross reaches the last cross directly and links both endpoint roads,
            // the interior crosses are dropped. The loop's i--, i++ leaves i at 1, so each pass
            // removes index 1: [A,B,C,D] becomes [A,C,D] and then [A,D].
            if (availableCrossList.Count > 2 && availableCrossList[0].ConnectedCross(availableCrossList[availableCrossList.Count - 1]) && availableCrossList[0].ConnectedCross(point_1.nearstRoad, point_2.nearstRoad))
            {
                for (int i = 1; i < availableCrossList.Count - 1; i--, i++)
                {
                    availableCrossList.RemoveAt(i);
                }
            }
            // A lone cross that links both endpoint roads is removed, leaving zero crosses, so the
            // route is built from the endpoint roads alone in the zero-cross branch below.
            if (availableCrossList.Count == 1)
            {
                TrafficCross cp_01 = availableCrossList[0];
                if (cp_01.ConnectedCross(point_1.nearstRoad, point_2.nearstRoad))
                {
                    availableCrossList.Remove(cp_01);
                }
            }
            else if (availableCrossList.Count == 2 && availableCrossList[0].AmbiguousConnectedCross(availableCrossList[1]))
            {
                // radis[0] is the first road that ConnectedRoads returns between the two ambiguous
                // crosses. It is used as the detour through the other cross.
                List<CurvySpline> radis = availableCrossList[0].ConnectedRoads(availableCrossList[1], true);
                if (availableCrossList[0].ConnectedCross(point_1.nearstRoad, point_2.nearstRoad))
                {
                    if (availableCrossList[0].ConnectedCross(point_1.nearstRoad, radis[0]))
                    {
                        availableCrossList.Clear();
                    }
                    else if (Mathf.Abs(point_1.tf - point_2.tf) * point_1.nearstRoad.Length <= (1 - Mathf.Abs(point_1.tf - point_2.tf)) * point_1.nearstRoad.Length + radis[0].Length)
                    {
                        availableCrossList.Clear();
                    }
                }
                else
                {
                    // For each of the two crosses, sums the distance from point_1 along its road
                    // and the distance to point_2 along its road. tf times Length gives the
                    // distance from the road's start, and (1 - tf) times Length gives the distance
                    // to its end. Which one is used depends on how that cross reports each road.
                    float dt_01_01 = 0;
                    float dt_01_02 = 0;
                    float dt_02_01 = 0;
                    float dt_02_02 = 0;
                    if (availableCrossList[0].IsPointOutConnect(point_1.nearstRoad))
                    {
                        dt_01_01 = (1 - point_1.tf) * point_1.nearstRoad.Length;
                    }
                    else
                    {
                        dt_01_01 = point_1.tf * point_1.nearstRoad.Length;
                    }
                    if (availableCrossList[0].IsPointInConnect(point_2.nearstRoad))
                    {
                        dt_01_02 = point_2.tf * point_2.nearstRoad.Length;
                    }
                    else
                    {
                        dt_01_02 = (1 - point_2.tf) * point_2.nearstRoad.Length;
                    }

                    if (availableCrossList[1].IsPointOutConnect(point_1.nearstRoad))
                    {
                        dt_02_01 = (1 - point_1.tf) * point_1.nearstRoad.Length;
                    }
                    else
                    {
                        dt_02_01 = point_1.tf * point_1.nearstRoad.Length;
                    }
                    if (availableCrossList[1].IsPointInConnect(point_2.nearstRoad))
                    {
                        dt_02_02 = point_2.tf * point_2.nearstRoad.Length;
                    }
                    else
                    {
                        dt_02_02 = (1 - point_2.tf) * point_2.nearstRoad.Length;
                    }
                    // The nearer cross is kept alone only if it also links the other endpoint's
                    // road with radis[0]. Otherwise both crosses stay.
                    if (dt_01_01 + dt_01_02 < dt_02_01 + dt_02_02)
                    {
                        if (availableCrossList[0].ConnectedCross(point_2.nearstRoad, radis[0]))
                        {
                            availableCrossList.RemoveAt(1);
                        }
                    }
                    else
                    {
                        if(availableCrossList[1].ConnectedCross(point_1.nearstRoad, radis[0]))
                        {
                            availableCrossList.RemoveAt(0);
                        }
                    }
                }
            }
            else if (availableCrossList.Count == 2 && availableCrossList[0].directions.Count == 1)
            {
                availableCrossList.RemoveAt(0);
            }
            else if (availableCrossList.Count >= 2)
            {
                TrafficCross end_cross = availableCrossList[availableCrossList.Count - 2];
                TrafficCross end_cross_next = availableCrossList[1];

                bool endLock = false;
                if (point_2.ConnectedCross(end_cross))
                {
                    // The drop is accepted without measuring when the pair is unambiguous, or when
                    // point_2 already sits on the first road joining the two crosses.
                    if (!end_cross.AmbiguousConnectedCross(point_2.nearstCross) || point_2.nearstRoad == end_cross.ConnectedRoads(point_2.nearstCross, true)[0])
                    {
                        endLock = true;
                    }
                    if (!endLock)
                    {
                        float localTempTf = 0;
                        if (availableCrossList[availableCrossList.Count - 1].IsPointInConnect(point_2.nearstRoad))
                        {
                            localTempTf = point_2.tf * point_2.nearstRoad.Length;
                        }
                        else
                        {
                            localTempTf = (1 - point_2.tf) * point_2.nearstRoad.Length;
                        }

                        CurvySpline extraWayRoad = end_cross.ConnectedRoads(point_2.nearstCross, true)[0];
                        // localTempTf is the distance from point_2 to one end of its road. The
                        // cross is dropped when the other end is nearer than this end plus the
                        // extra road. With Length 100, localTempTf 70 and an extra road of 20, 30
                        // < 90, so endLock is set.
                        if (point_2.nearstRoad.Length - localTempTf < localTempTf + extraWayRoad.Length)
                        {
                            endLock = true;
                        }
                    }
                }
                if (endLock)
                {
                    availableCrossList.Remove(availableCrossList[availableCrossList.Count - 1]);
                }

                bool startLock = false;
                if (point_1.ConnectedCross(end_cross_next))
                {
                    // Same test for the source side, mirrored onto point_1, its nearest cross and
                    // the cross at index 1.
                    if (!point_1.nearstCross.AmbiguousConnectedCross(end_cross_next) || point_1.nearstRoad == point_1.nearstCross.ConnectedRoads(end_cross_next, true)[0])
                    {
                        startLock = true;
                    }
                    if (!startLock)
                    {
                        float localTempTf = 0;
                        if (availableCrossList[0].IsPointOutConnect(point_1.nearstRoad))
                        {
                            localTempTf = (1 - point_1.tf) * point_1.nearstRoad.Length;
                        }
                        else
                        {
                            localTempTf = point_1.tf * point_1.nearstRoad.Length;
                        }

                        CurvySpline extraWayRoad = end_cross_next.ConnectedRoads(point_1.nearstCross, true)[0];
                        if (point_1.nearstRoad.Length - localTempTf < localTempTf + extraWayRoad.Length)
                        {
                            startLock = true;
                        }
                    }
                }
                if (startLock)
                {
                    availableCrossList.Remove(availableCrossList[0]);
                }
            }
        }

        // Start and end segments are rebuilt on every call. Middle segments are cleared only when
        // no cross pair remains; otherwise the previous ones are reused unless roadPathChanged
        // rebuilds them below.
        startSegmentPath.Clear();
        endSegmentPath.Clear();
        if (availableCrossList.Count < 2)
        {
            middleSegmentPath.Clear();
        }
        if(availableCrossList.Count == 0)
        {
            // With no crosses left, the route stays on the endpoint roads. This test checks
            // whether point_1's road and point_2's road are connected the same way to point_1's
            // nearest cross.
            if(point_1.IsPointInConnect() == point_1.nearstCross.IsPointInConnect(point_2.nearstRoad))
            {
                Vector3 nearstPoint = Vector3.zero;
                float targetTf = point_1.tf;
                CurvySplineSegment targetSegment = point_1.nearstControlPoint;
                // On different roads, point_1's position is projected onto point_2's road, and
                // with staticUseInveRoadPoint the source point is moved onto that road. This
                // overwrites its nearest road, control point and tf.
                if (point_1.nearstRoad != point_2.nearstRoad)
                {
                    targetSegment = TrafficNavigation.GetNearestPoint(point_2.nearstRoad, point_1.navigationPosition, out nearstPoint, out targetTf);
                    if (TrafficNavigation.staticUseInveRoadPoint)
                    {
                        point_1.FreshInverRoadInfo(targetSegment, nearstPoint, targetTf);
                    }
                }

                // A projected tf at or below point_2's tf means the target lies ahead, so the
                // control points run upward from just after the projection to point_2's backward
                // index.
                if (targetTf <= point_2.tf)
                {
                    if (targetSegment.ControlPointIndex + 1 <= point_2.pointIndexBackward)
                    {
                        TrafficNavigation.AddPointToList(ref startSegmentPath, point_2.nearstRoad, targetSegment.ControlPointIndex + 1, point_2.pointIndexBackward);
                    }
                }
                else
                {
                    if (inverse)
                    {
                        if (targetSegment.ControlPointIndex >= point_2.pointIndexForward)
                        {
                            TrafficNavigation.AddPointToList(ref startSegmentPath, point_2.nearstRoad, targetSegment.ControlPointIndex, point_2.pointIndexForward);
                        }
                    }
                    else
                    {
                        // Without inverse travel the route cannot back up. It leaves along
                        // point_1's road, takes the road its cross reports as the inverse
                        // connection, and enters point_2's road from index 0.
                        TrafficNavigation.AddPointToList(ref startSegmentPath, point_1.nearstRoad, point_1.pointIndexForward, -1);
                        TrafficNavigation.AddPointToList(ref startSegmentPath, point_1.GetInverseConnectedRoad(), 0, -1);
                        TrafficNavigation.AddPointToList(ref startSegmentPath, point_2.nearstRoad, 0, point_2.pointIndexBackward);
                    }
                }
            }
            else
            {
                // Opposite orientation. With inverse travel the source is projected onto point_2's
                // road and walks it in whichever direction reaches the target; otherwise the route
                // runs from point_1's road straight into point_2's road.
                if (inverse)
                {
                    Vector3 nearstPoint = Vector3.zero;
                    float targetTf = point_1.tf;
                    CurvySplineSegment targetSegment = TrafficNavigation.GetNearestPoint(point_2.nearstRoad, point_1.navigationPosition, out nearstPoint, out targetTf);
                    if (TrafficNavigation.staticUseInveRoadPoint)
                    {
                        point_1.FreshInverRoadInfo(targetSegment, nearstPoint, targetTf);
                    }

                    if (targetTf <= point_2.tf)
                    {
                        if (targetSegment.ControlPointIndex + 1 <= point_2.pointIndexBackward)
                        {
                            TrafficNavigation.AddPointToList(ref startSegmentPath, point_2.nearstRoad, targetSegment.ControlPointIndex + 1, point_2.pointIndexBackward);
                        }
                    }
                    else
                    {
                        if (point_2.pointIndexForward <= targetSegment.ControlPointIndex)
                        {
                            TrafficNavigation.AddPointToList(ref startSegmentPath, point_2.nearstRoad, targetSegment.ControlPointIndex, point_2.pointIndexForward);
                        }
                    }
                }
                else
                {
                    TrafficNavigation.AddPointToList(ref startSegmentPath, point_1.nearstRoad, point_1.pointIndexForward, -1);
                    TrafficNavigation.AddPointToList(ref startSegmentPath, point_2.nearstRoad, 0, point_2.pointIndexBackward); 
                }
            }
        }
        else if (availableCrossList.Count == 1)
        {
            // Whether each endpoint road is an in or out connection is judged against the single
            // remaining cross rather than each point's own nearest cross. All segments here go
            // into startSegmentPath, and endSegmentPath stays empty.
            bool point_1_out = availableCrossList[0].IsPointOutConnect(point_1.nearstRoad);
            inPoint2Connect = availableCrossList[0].IsPointInConnect(point_2.nearstRoad);
            if (point_1_out)
            {
                TrafficNavigation.AddPointToList(ref startSegmentPath, point_1.nearstRoad, point_1.pointIndexForward, -1);
            }
            else
            {
                // An endpoint road with the wrong orientation either walks backward when inverse
                // travel is allowed, or detours through the road its cross reports as the inverse
                // connection.
                if (inverse)
                {
                    TrafficNavigation.AddPointToList(ref startSegmentPath, point_1.nearstRoad, point_1.pointIndexBackward, 0);
                }
                else
                {
                    TrafficNavigation.AddPointToList(ref startSegmentPath, point_1.nearstRoad, point_1.pointIndexForward, -1);
                    TrafficNavigation.AddPointToList(ref startSegmentPath, point_1.GetInverseConnectedRoad(), 0, -1);
                }
            }

            if (inPoint2Connect)
            {
                TrafficNavigation.AddPointToList(ref startSegmentPath, point_2.nearstRoad, 0, point_2.pointIndexBackward);
            }
            else
            {
                if (inverse)
                {
                    TrafficNavigation.AddPointToList(ref startSegmentPath, point_2.nearstRoad, -1, point_2.pointIndexForward);
                }
                else
                {
                    TrafficNavigation.AddPointToList(ref startSegmentPath, point_2.GetInverseConnectedRoad(), 0, -1);
                    TrafficNavigation.AddPointToList(ref startSegmentPath, point_2.nearstRoad, 0, point_2.pointIndexBackward);
                }
            }
        }
        else if (availableCrossList.Count >= 2)
        {
            // The first remaining cross decides how the source road is entered. The last remaining
            // cross below decides how the target road is left, and those segments go into
            // endSegmentPath.
            TrafficCross cp = availableCrossList[0];
            if (cp.IsPointOutConnect(point_1.nearstRoad))
            {
                TrafficNavigation.AddPointToList(ref startSegmentPath, point_1.nearstRoad, point_1.pointIndexForward, -1);
            }
            else
            {
                if (inverse)
                {
                    TrafficNavigation.AddPointToList(ref startSegmentPath, point_1.nearstRoad, point_1.pointIndexBackward, 0);
                }
                else
                {
                    TrafficNavigation.AddPointToList(ref startSegmentPath, point_1.nearstRoad, point_1.pointIndexForward, -1);
                    // The detour road comes from the first remaining cross instead of point_1's
                    // nearest cross, because after pruning these can differ.
                    TrafficNavigation.AddPointToList(ref startSegmentPath, cp.GetInverseConnectedRoad(point_1.nearstRoad), 0, -1);
                }
            }

            TrafficCross ep = availableCrossList[availableCrossList.Count - 1];
            if (ep.IsPointInConnect(point_2.nearstRoad))
            {
                TrafficNavigation.AddPointToList(ref endSegmentPath, point_2.nearstRoad, 0, point_2.pointIndexBackward);
            }
            else
            {
                if (inverse)
                {
                    TrafficNavigation.AddPointToList(ref endSegmentPath, point_2.nearstRoad, -1, point_2.pointIndexForward);
                }
                else
                {
                    TrafficNavigation.AddPointToList(ref endSegmentPath, ep.GetInverseConnectedRoad(point_2.nearstRoad), 0, -1);
                    TrafficNavigation.AddPointToList(ref endSegmentPath, point_2.nearstRoad, 0, point_2.pointIndexBackward);
                }
            }
        }

        if (roadPathChanged)
        {
            middleSegmentPath.Clear();
            // For each adjacent pair of kept crosses, the first road from ConnectedRoads(...,
            // true) is appended. With inverse travel and no such road, the call is repeated with
            // false and that road is added with its indices reversed.
            for (int i = 0; i < availableCrossList.Count; i++)
            {
                if (i != availableCrossList.Count - 1)
                {
                    inverseRoad = false;
                    tempRoads.Clear();
                    availableCrossList[i].ConnectedRoads(availableCrossList[i + 1], ref tempRoads, true);
                    if (inverse)
                    { 
                        if (tempRoads.Count == 0)
                        {
                            availableCrossList[i].ConnectedRoads(availableCrossList[i + 1], ref tempRoads, false);
                            inverseRoad = true;
                        }
                    }
                    if (tempRoads.Count <= 0)
                    {
                        // A pair with no joining road is logged with both cross names and skipped,
                        // so the middle segments have a gap there.
                        Debug.LogError(availableCrossList[i].gameObject.name + " --> " + availableCrossList[i + 1].gameObject.name + " --> Error Cross Direction", availableCrossList[i].gameObject);
                    }
                    else
                    {
                        CurvySpline temp = tempRoads[0];
                        if (inverseRoad)
                        {
                            TrafficNavigation.AddPointToList(ref middleSegmentPath, temp, -1, 0);
                        }
                        else
                        {
                            TrafficNavigation.AddPointToList(ref middleSegmentPath, temp, 0, -1);
                        }
                    }
                }
            }
        }

        worldPathPoints.Clear();
        // fullPoint_C stays true only when there are no segments at all and both road projections
        // are within the threshold. In that case the route is just the two navigation positions.
        bool fullPoint_C = true;
        if (startSegmentPath.Count > 0 || middleSegmentPath.Count > 0 || endSegmentPath.Count > 0 || Vector3.Distance(point_1.nearstWorldPosition, point_2.nearstWorldPosition) > TrafficNavigation.staticDistanceThreshold)
        {
            fullPoint_C = false;
        }
        // The off-road navigation positions bracket the route only when staticShowBlockToRoadPath
        // is set or no road points exist. The order is source position, source road point, start,
        // middle and end segments, target road point, target position.
        if (TrafficNavigation.staticShowBlockToRoadPath || fullPoint_C)
        {
            worldPathPoints.Add(point_1.navigationPosition);
        }
        if (!fullPoint_C)
        {
            TrafficNavigation.AddPointToList(ref worldPathPoints, point_1.nearstWorldPosition, 1);
        }
        if (startSegmentPath.Count > 0)
        {
            TrafficNavigation.AddPointToList(ref worldPathPoints, startSegmentPath);
        }
        if (middleSegmentPath.Count > 0)
        {
            TrafficNavigation.AddPointToList(ref worldPathPoints, middleSegmentPath);
        }
        if (endSegmentPath.Count > 0)
        {
            TrafficNavigation.AddPointToList(ref worldPathPoints, endSegmentPath);
        }
        if (!fullPoint_C)
        {
            TrafficNavigation.AddPointToList(ref worldPathPoints, point_2.nearstWorldPosition, 1);
        }
        if (TrafficNavigation.staticShowBlockToRoadPath || fullPoint_C)
        {
            TrafficNavigation.AddPointToList(ref worldPathPoints, point_2.navigationPosition, 1);
        }
        // When the path asks for it, points are culled using the lane width and threshold, with
        // the endpoints and fullPoint_C passed in.
        if (navigation.cullInversePointFlag)
        {
            TrafficNavigation.CullInversePoint(ref worldPathPoints, TrafficNavigation.staticLaneWidth, TrafficNavigation.staticCullInverseThreshold, fullPoint_C, point_1.navigationPosition, point_2.navigationPosition);
        }
    }
}

/// <summary>
/// One end of a route: a transform plus the road data it was snapped to. The old* fields and
/// prePosition hold the values from the last FreshInfo, and the Check* methods compare against them
/// to decide whether to recalculate.
/// </summary>
[System.Serializable]
/// <summary>
/// 临时出发点
/// </summary>
public class TrafficNavigationPoint
{
    /// <summary>
    /// 当前点
    /// </summary>
    public Transform point;
    /// <summary>
    /// 上一个位置
    /// </summary>
    public Vector3 prePosition;
    /// <summary>
    /// 出发点的位置
    /// 因为区域起始点的指示点在区域的边缘
    /// 所以使用导航点的位置作为出行点的位置信息
    /// </summary>
    public Vector3 navigationPosition
    {
        // A special area replaces the transform's position with its own navigationPoint, so that
        // point must be assigned, for example by GetNavigationPoint.
        get
        {
            if(specialArea != null)
            {
                return specialArea.navigationPoint.position;
            }
            return PointPosition;
        }
    }
    public Vector3 PointPosition
    {
        get
        {
            return point.position;
        }
    }
    /// <summary>
    /// 主要道路范围
    /// </summary>
    public TrafficNavigationSpecialRoads specialRoad;
    /// <summary>
    /// 区域范围
    /// </summary>
    public TrafficNavigationSpecialArea specialArea;
    /// <summary>
    /// 附近的Cross
    /// </summary>
    public TrafficCross nearstCross;
    /// <summary>
    /// 旧Cross
    /// </summary>
    public TrafficCross oldNearstCross;
    /// <summary>
    /// 附近的道路
    /// </summary>
    public CurvySpline nearstRoad;
    /// <summary>
    /// 旧道路
    /// </summary>
    public CurvySpline oldNearstRoad;
    /// <summary>
    /// 道路的索引点(索引点是道路上面的一个点，这个点包含了道路的更多信息)
    /// </summary>
    public CurvySplineSegment nearstControlPoint;
    /// <summary>
    /// 道路上离指针最近的点
    /// </summary>
    public Vector3 nearstWorldPosition;
    /// <summary>
    /// 道路上离指定最近的点在道路上面的质量位置
    /// </summary>
    public float tf;

    /// <summary>
    /// Backward is the nearest control point's index and forward is the next one: index 4 gives
    /// backward 4 and forward 5. Both need nearstControlPoint to be set.
    /// </summary>
    public int pointIndexForward
    {
        get
        {
            return pointIndexBackward + 1;
        }
    }
    public int pointIndexBackward
    {
        get
        {
            return nearstControlPoint.ControlPointIndex;
        }
    }

    /// <summary>
    /// Movement at or below this distance since the last FreshInfo counts as no movement in
    /// CheckPositionChange.
    /// </summary>
    public float moveOffset = 1;
    public List<TrafficCross> nearRangeCrossList = new List<TrafficCross>();

    public TrafficNavigationPoint(Transform pointTransform)
    {
        point = pointTransform;
    }
    public bool CheckNavigationCrossChange()
    {
        // A point with no nearest cross always reports a change, so an unsnapped point keeps
        // asking for recalculation.
        return nearstCross == null || nearstCross != oldNearstCross;
    }
    public bool CheckNavigationRoadChange()
    {
        return nearstRoad == null || nearstRoad != oldNearstRoad;
    }
    public bool CheckPositionChange()
    {
        // False when there is no transform. True while the point is not snapped to a road and
        // control point, whatever the movement; after that, true only after moving more than
        // moveOffset.
        bool check = true;
        if(point == null)
        {
            check = false;
        }
        if(check && nearstRoad != null && nearstControlPoint != null)
        {
            if(Vector3.Distance(prePosition, PointPosition) <= moveOffset)
            {
                check = false;
            }
        }
        return check;
    }

    /// <summary>
    /// 是否进人连接
    /// </summary>
    /// <returns></returns>
    public bool IsPointInConnect()
    {
        // These wrappers pass nearstRoad to nearstCross, so they need nearstCross to be set.
        return nearstCross.IsPointInConnect(nearstRoad);
    }
    /// <summary>
    /// 是否出人连接
    /// </summary>
    /// <returns></returns>
    public bool IsPointOutConnect()
    {
        return nearstCross.IsPointOutConnect(nearstRoad);
    }
    /// <summary>
    /// 获得连接面板的反转道路
    /// </summary>
    /// <returns></returns>
    public CurvySpline GetInverseConnectedRoad()
    {
        return nearstCross.GetInverseConnectedRoad(nearstRoad);
    }
    public bool ConnectedCross(TrafficCross nextCross)
    {
        return nearstCross.ConnectedCross(nextCross, nearstRoad);
    }
    public TrafficCross ConnectedCross()
    {
        return nearstCross.ConnectedCross(nearstRoad);
    }

    public void FreshInfo()
    {
        // Snapshots the current cross, road and position for the Check* methods. Calling it after
        // each recalculation stops later checks from reporting the same change again.
        oldNearstCross = nearstCross;
        oldNearstRoad = nearstRoad;
        prePosition = point.position;
    }

    public void FreshInverRoadInfo(CurvySplineSegment nearstPoint, Vector3 worldNearstPoint, float targetTf)
    {
        nearstControlPoint = nearstPoint;
        // When no road change was pending, the old road moves along with the new one, so this
        // switch does not itself count as a road change. A change that was already pending stays
        // pending.
        if(oldNearstRoad == nearstRoad)
        {
            oldNearstRoad = nearstPoint.Spline;
        }
        nearstRoad = nearstPoint.Spline;
        nearstWorldPosition = worldNearstPoint;
        tf = targetTf;
    }
}

/// <summary>
/// Prefabs, parent and spacing for the world-space route items. The copy constructor copies only
/// these settings, so each copy fills its own item lists.
/// </summary>
[System.Serializable]
/// <summary>
/// 世界导航相关数据
/// </summary>
public class TrafficWorldNavigationItems
{
    public TrafficWorldNavigationItems()
    {

    }
    public TrafficWorldNavigationItems(TrafficWorldNavigationItems prefab)
    {
        itemUnit = prefab.itemUnit;
        itemParent = prefab.itemParent;
        straightItemPrefab = prefab.straightItemPrefab;
        dotItemPrefab = prefab.dotItemPrefab;
    }
    /// <summary>
    /// 导航容器
    /// </summary>
    public Transform itemParent;
    /// <summary>
    /// 直线点
    /// </summary>
    public GameObject straightItemPrefab;
    /// <summary>
    /// 间隔点
    /// </summary>
    public GameObject dotItemPrefab;
    /// <summary>
    /// 导航单位
    /// </summary>
    public float itemUnit = 10;
    /// <summary>
    /// 直线点集合
    /// </summary>
    public List<GameObject> straightItems = new List<GameObject>();
    /// <summary>
    /// 间隔点集合
    /// </summary>
    public List<GameObject> dotItems = new List<GameObject>();
}
/// <summary>
/// Map-space counterpart of the world items. It also remembers the map scale from the last draw so
/// that a scale change can be detected.
/// </summary>
[System.Serializable]
/// <summary>
/// 地图导航相关数据
/// </summary>
public class TrafficMapNavigationItems
{
    /// <summary>
    /// 旧地图坐标尺度
    /// </summary>
    float old_mapScale;
    /// <summary>
    /// 地图导航容器
    /// </summary>
    public MiniMap map;
    /// <summary>
    /// 直线图片
    /// </summary>
    public Image straightItemPrefab;
    /// <summary>
    /// 间隔点图片
    /// </summary>
    public Image dotItemPrefab;
    /// <summary>
    /// 导航导航单位
    /// </summary>
    public float itemUnit = 10;
    /// <summary>
    /// 是否使用地图尺寸
    /// </summary>
    public bool useMapScale = true;
    /// <summary>
    /// 直线点集合
    /// </summary>
    public List<Image> straightItems = new List<Image>();
    /// <summary>
    /// 间隔点集合
    /// </summary>
    public List<Image> dotItems = new List<Image>();

    public TrafficMapNavigationItems()
    {

    }
    public TrafficMapNavigationItems(TrafficMapNavigationItems prefab)
    {
        itemUnit = prefab.itemUnit;
        map = prefab.map;
        useMapScale = prefab.useMapScale;
        straightItemPrefab = prefab.straightItemPrefab;
        dotItemPrefab = prefab.dotItemPrefab;
    }

    public bool MapScaleChange()
    {
        // True only when a map exists and its scale differs from the value stored by
        // FreshMapScale. With no map it is always false.
        if(map != null && map.scale != old_mapScale)
        {
            return true;
        }
        return false;
    }
    public void FreshMapScale()
    {
        if(map != null)
        {
            old_mapScale = map.scale;
        }
    }
}

/// <summary>
/// Pairs the source and target points with one computed route and the item pools that draw it.
/// matchPaths and matchPathCount hold alternative routes, and the flags here are read by
/// TrafficWorldPath.CaculatePath.
/// </summary>
[System.Serializable]
/// <summary>
/// 导航路径
/// </summary>
public class TrafficNavigationPath
{
    public TrafficNavigationPath(Transform sourceTransform, Transform targetTransform)
    {
        sourcePoint = new TrafficNavigationPoint(sourceTransform);
        targetPoint = new TrafficNavigationPoint(targetTransform);
    }
    /// <summary>
    /// 导航选项
    /// </summary>
    public NavigationOption navigationOption;
    /// <summary>
    /// 世界导航数据
    /// </summary>
    public TrafficWorldNavigationItems worldNavigation;
    /// <summary>
    /// 地图导航数据
    /// </summary>
    public TrafficMapNavigationItems mapNavigation;
    /// <summary>
    /// 出发点
    /// </summary>
    public TrafficNavigationPoint sourcePoint;
    /// <summary>
    /// 目标点
    /// </summary>
    public TrafficNavigationPoint targetPoint;
    /// <summary>
    /// 优先使用自己的方向(忽视失败反转)
    /// </summary>
    [HideInInspector]
    public bool supportInverse = false;
    /// <summary>
    /// 优先使用前向点反转
    /// </summary>
    public bool useForwardDirection;
    /// <summary>
    /// 剔除反转点
    /// </summary>
    public bool cullInversePointFlag = true;

    /// <summary>
    /// 两个路口间的路口路径
    /// </summary>
    public TrafficWorldPath crossPath = new TrafficWorldPath();
    /// <summary>
    /// 重新走位的数量
    /// </summary>
    public int matchPathCount = 5;
    /// <summary>
    /// 搜索与crossPath相同的次优路径的数目(并不是准确的次优路径，只是一部分次优路径)
    /// </summary>
    public List<TrafficWorldPath> matchPaths = new List<TrafficWorldPath>();

    /// <summary>
    /// 检查导航路口是否出现改变
    /// </summary>
    /// <returns></returns>
    public bool CheckNavigationCrossChange()
    {
        return sourcePoint.CheckNavigationCrossChange() || targetPoint.CheckNavigationCrossChange();
    }
    /// <summary>
    /// 检查导航道路是否出现改变
    /// </summary>
    /// <returns></returns>
    public bool CheckNavigationRoadChange()
    {
        return sourcePoint.CheckNavigationRoadChange() || targetPoint.CheckNavigationRoadChange();
    }
    /// <summary>
    /// 准备的最短路径是否适合实际路径
    /// </summary>
    /// <returns></returns>
    public bool CheckPointCrossError()
    {
        // True when a route exists but either endpoint's nearest cross no longer matches its first
        // or last cross. An empty route returns false.
        bool check = false;
        if(crossPath.path.Count > 0)
        {
            if(sourcePoint.nearstCross != crossPath.path[0] || targetPoint.nearstCross != crossPath.path[crossPath.path.Count - 1])
            {
                check = true;
            }
        }
        return check;
    }

    #region 计算路径

    /// <summary>
    /// 根据源路径计算世界坐标下的路径
    /// </summary>
    /// <param name="targetCrossPath"></param>
    /// <param name="caculateRoad"></param>
    public void CaculatePath(TrafficWorldPath targetCrossPath, bool caculateRoad = false)
    {
        // The argument is stored before it is checked, so a null or empty path still replaces
        // crossPath, logs an error and returns without redrawing.
        crossPath = targetCrossPath;
        if(targetCrossPath == null || targetCrossPath.path.Count == 0)
        {
            Debug.LogError("Empty Cross Path");
            return;
        }
        // With caculateRoad set the road pruning runs fully. Otherwise the existing
        // worldPathPoints of the new path are just redrawn.
        if(caculateRoad)
        {
            CaculatePath(true);
        }
        else
        {
            FreshPathNavigation();
        }
    }
    /// <summary>
    /// 重新计算起点和终点的最短距离，并进行重置导航
    /// </summary>
    /// <param name="roadPathChanged"></param>
    public void CaculatePath(bool roadPathChanged = false)
    {
        // The route must be computed before the redraw, because the drawing reads
        // crossPath.worldPathPoints.
        crossPath.CaculatePath(this, roadPathChanged);
        FreshPathNavigation();
    }
    #endregion

    #region 路径导航
    public void FreshPathNavigation()
    {
        FreshPathNavigation_World();
        FreshPathNavigation_Map();
    }
    public void FreshPathNavigation_World()
    {
        // World drawing runs only when the World option is set and a parent and straight prefab
        // exist. The straight items are drawn with true and the dot items with false. A missing
        // dot prefab clamps the dot pool to zero, and any failed condition clamps both pools.
        if ((navigationOption & NavigationOption.World) != 0 && worldNavigation.itemParent != null && worldNavigation.straightItemPrefab != null)
        {
            TrafficNavigation.DrawNavigationPathItems(crossPath.worldPathPoints, worldNavigation.itemParent, ref worldNavigation.straightItems, worldNavigation.straightItemPrefab, worldNavigation.itemUnit, true);
            if (worldNavigation.dotItemPrefab != null)
            {
                TrafficNavigation.DrawNavigationPathItems(crossPath.worldPathPoints, worldNavigation.itemParent, ref worldNavigation.dotItems, worldNavigation.dotItemPrefab, worldNavigation.itemUnit, false);
            }
            else
            {
                TrafficNavigation.ClampNavigationPathWorldItems(0, ref worldNavigation.dotItems, false);
            }
        }
        else
        {
            TrafficNavigation.ClampNavigationPathWorldItems(0, ref worldNavigation.straightItems);
            TrafficNavigation.ClampNavigationPathWorldItems(0, ref worldNavigation.dotItems, false);
        }
    }
    public void FreshPathNavigation_Map()
    {
        if ((navigationOption & NavigationOption.Map) != 0 && mapNavigation.map != null && mapNavigation.straightItemPrefab != null)
        {
            // The scale is stored before drawing, so MapScaleChange reports false until the map is
            // rescaled again.
            mapNavigation.FreshMapScale();
            TrafficNavigation.DrawNavigationPathItems(crossPath.worldPathPoints, mapNavigation.map, mapNavigation.useMapScale, ref mapNavigation.straightItems, mapNavigation.straightItemPrefab.gameObject, mapNavigation.itemUnit, true);
            if (mapNavigation.dotItemPrefab != null)
            {
                TrafficNavigation.DrawNavigationPathItems(crossPath.worldPathPoints, mapNavigation.map, mapNavigation.useMapScale, ref mapNavigation.dotItems, mapNavigation.dotItemPrefab.gameObject, mapNavigation.itemUnit, false);
            }
            else
            {
                TrafficNavigation.ClampNavigationPathItems<Image>(0, ref mapNavigation.dotItems, false);
            }
        }
        else
        {
            TrafficNavigation.ClampNavigationPathItems<Image>(0, ref mapNavigation.straightItems);
            TrafficNavigation.ClampNavigationPathItems<Image>(0, ref mapNavigation.dotItems, false);
        }
    }
    public void ClearNavigationPath()
    {
        // Clamps all four pools to zero whatever the options, passing an extra true that the
        // refresh methods do not pass.
        TrafficNavigation.ClampNavigationPathWorldItems(0, ref worldNavigation.straightItems, true, true);
        TrafficNavigation.ClampNavigationPathWorldItems(0, ref worldNavigation.dotItems, false, true);
        TrafficNavigation.ClampNavigationPathItems<Image>(0, ref mapNavigation.straightItems, true, true);
        TrafficNavigation.ClampNavigationPathItems<Image>(0, ref mapNavigation.dotItems, false, true);
    }

    public bool IsNullPoint()
    {
        // True if either transform is missing. Unity's null comparison also matches destroyed
        // objects.
        return sourcePoint.point == null || targetPoint.point == null;
    }
    #endregion
}

    public class TrafficNavigationRoadAdapter : CurvySplineAdapter
    {

    }

/// <summary>
/// Inspector fields for a spline and nearest-point values. Start is empty, so they hold only what
/// is assigned from outside.
/// </summary>
public class TrafficNavigationRoadAdapterTest : MonoBehaviour {
    public Transform targetPoint;

    public CurvySpline path;
    public float nearstTf;
    public int segmentCount = 8;
    public Vector3 nearstPoint = Vector3.zero;
	public CurvySplineSegment segmentPoint;
	void Start()
	{
	}
}

/// <summary>
/// 特殊区域
/// </summary>
public class TrafficNavigationSpecialArea : TrafficNavigationSpecialAreaRange
{
    /// <summary>
    /// 导航起始点
    /// </summary>
    public Transform navigationPoint;

    /// <summary>
    /// 获得导航起始点
    /// </summary>
    public void GetNavigationPoint()
    {
        // Takes the first direct child whose name starts with "navigationPoint", ignoring case
        // through ToUpper. Deeper descendants are not searched, and if no child matches,
        // navigationPoint keeps its previous value.
        for(int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if(child.name.ToUpper().StartsWith("navigationPoint".ToUpper()))
            {
                navigationPoint = child;
                break;
            }
        }
    }
}
