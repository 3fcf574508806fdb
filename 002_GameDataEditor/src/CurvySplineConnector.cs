/*
 * Merges spline pieces whose ends lie close together into single splines. ConnectCurvySplines
 * walks sourceSplineList and asks SearchConnectableSpline for the first other spline whose
 * matching end lies within connectMaxOffset. AddConnectSpline then copies one spline's control
 * points onto the other, and the absorbed spline is destroyed. targetConnectType decides which
 * ends are compared and how the copied points are ordered, and each search force-refreshes the
 * splines so the visible control points it reads are current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtensityMethodLibrary;
using UnityEngine;
using FluffyUnderware.Curvy;

public class CurvySplineConnector : MonoBehaviour
{
    /// <summary>
    /// Match radius in world units; the gap between the compared end points must be strictly
    /// smaller than this.
    /// </summary>
    public float connectMaxOffset = 0.5f;
    /// <summary>
    /// When set, the vertical component of the gap is zeroed so only horizontal distance counts.
    /// </summary>
    public bool ignoreHeighOffset = true;
    /// <summary>
    /// Passed on as ignoreFirstPoint, so the coincident joint point of the absorbed spline is not
    /// copied twice.
    /// </summary>
    public bool combineTheTwoConnectPointToOnePoint = true;
    public CurvySplineConnectorType targetConnectType;
    public List<CurvySpline> sourceSplineList = new List<CurvySpline>();
    public List<CurvySpline> resultSplineList = new List<CurvySpline>();
    /// <summary>
    /// Collects every CurvySpline on this object and its active descendants.
    /// </summary>
    public void Reset()
    {
        sourceSplineList.AddRange(gameObject.GetComponentsInChildren<CurvySpline>());
    }

    [ContextMenu("ConnectCurvySplines")]
    public void ConnectCurvySplines()
    {
        CurvySpline targetSpline;
        CurvySpline connectSpline;
        for (int i = 0; i < sourceSplineList.Count; i++)
        {
            if (sourceSplineList[i] == null) continue;
            CurvySpline validSpline = SearchConnectableSpline(sourceSplineList[i], sourceSplineList, targetConnectType);
            if (validSpline != null)
            {
                targetSpline = sourceSplineList[i];
                connectSpline = validSpline;
                // In the two symmetric modes the spline with fewer control points is merged into
                // the larger one; LastConnectFirst keeps the order fixed because the target's last
                // point must meet the other spline's first point.
                if (targetSpline.ControlPoints.Count < connectSpline.ControlPoints.Count && targetConnectType != CurvySplineConnectorType.LastConnectFirst) 
                {
                    AddConnectSpline(ref connectSpline, ref targetSpline, combineTheTwoConnectPointToOnePoint, targetConnectType);
                    targetSpline.gameObject.DestroyObject();
                }
                else
                {
                    AddConnectSpline(ref targetSpline, ref connectSpline, combineTheTwoConnectPointToOnePoint, targetConnectType);
                    connectSpline.gameObject.DestroyObject();
                }
                // Revisits the same index so the merged spline is searched again; the index only
                // advances once no candidate lies within range.
                i--;//重新搜寻连接对象
            }
        }
        //清除null对象
        ExtensityMethod.ClearNullItem(ref sourceSplineList);
    }

    public void AddConnectSpline(ref CurvySpline target, ref CurvySpline additionConnectSpline, bool ignoreFirstPoint, CurvySplineConnectorType connectType = CurvySplineConnectorType.LastConnectFirst)
    {
        if (additionConnectSpline == null)
        {
            return;
        }
        List<Vector3> pointsLocalPosition = new List<Vector3>();
        // Appends the other spline's points in their own order after target's last point,
        // converted into target's local space.
        if (connectType == CurvySplineConnectorType.LastConnectFirst)
        {
            for (int i = 0; i < additionConnectSpline.ControlPointCount; i++)
            {
                if (ignoreFirstPoint && i == 0) continue;
                pointsLocalPosition.Add(target.transform.InverseTransformPoint(additionConnectSpline.ControlPoints[i].position));
            }
            target.Add(pointsLocalPosition.ToArray());
        }
        // Each point is added with InsertBefore(null) and its position copied directly, then the
        // spline is force-refreshed.
        if (connectType == CurvySplineConnectorType.FirstConnectFirst)
        {
            for (int i = 0; i < additionConnectSpline.ControlPointCount; i++)
            {
                if (ignoreFirstPoint && i == 0) continue;
                pointsLocalPosition.Add(additionConnectSpline.ControlPoints[i].position);
                target.InsertBefore(null).position = additionConnectSpline.ControlPoints[i].position;
            }
            CurvySplineAdapter.ForceRefresh(target);
        }
        // Reads the other spline from last to first so its end joins target's end; with
        // ignoreFirstPoint, i == 0 skips the other spline's last point. For example, with four
        // points the indices copied are 2, 1 and 0.
        if (connectType == CurvySplineConnectorType.LastConnectLast)
        {
            for (int i = 0; i < additionConnectSpline.ControlPointCount; i++)
            {
                if (ignoreFirstPoint && i == 0) continue;
                pointsLocalPosition.Add(target.transform.InverseTransformPoint(additionConnectSpline.ControlPoints[additionConnectSpline.ControlPointCount - 1 - i].position));
            }
            target.Add(pointsLocalPosition.ToArray());
        }
    }

    /// <summary>
    /// Returns the first spline in searchList, in list order, whose compared end lies within range,
    /// or null. For example, a gap of (0.3, 2, 0.2) with ignoreHeighOffset becomes (0.3, 0, 0.2),
    /// about 0.36, which matches under the default 0.5.
    /// </summary>
    public CurvySpline SearchConnectableSpline(CurvySpline target, List<CurvySpline> searchList, CurvySplineConnectorType connectType = CurvySplineConnectorType.LastConnectFirst)
    {
        CurvySpline resultSpline = null;
        // Refreshed first so LastVisibleControlPoint and FirstVisibleControlPoint reflect the
        // current control points.
        CurvySplineAdapter.ForceRefresh(target);
        Vector3 offset = Vector3.zero;
        Transform sourcePoint = target.LastVisibleControlPoint.transform;
        if (connectType == CurvySplineConnectorType.LastConnectFirst)
        {
            for (int i = 0; i < searchList.Count; i++)
            {
                if (searchList[i] == null || searchList[i] == target) continue;
                CurvySplineAdapter.ForceRefresh(searchList[i]);
                offset = (sourcePoint.position - searchList[i].FirstVisibleControlPoint.transform.position);
                if (ignoreHeighOffset)
                {
                    offset.y = 0;
                }
                if (offset.magnitude < connectMaxOffset)
                {
                    resultSpline = searchList[i];
                    Debug.Log("Connect : " + target.name + " --> " + searchList[i].name);
                    break;
                }
            }
        }
        if (connectType == CurvySplineConnectorType.LastConnectLast)
        {
            sourcePoint = target.LastVisibleControlPoint.transform;
            for (int i = 0; i < searchList.Count; i++)
            {
                if (searchList[i] == null || searchList[i] == target) continue;
                CurvySplineAdapter.ForceRefresh(searchList[i]);
                offset = (sourcePoint.position - searchList[i].LastVisibleControlPoint.transform.position);
                if (ignoreHeighOffset)
                {
                    offset.y = 0;
                }
                if (offset.magnitude < connectMaxOffset)
                {
                    resultSpline = searchList[i];
                    Debug.Log("Connect : " + target.name + " --> " + searchList[i].name);
                    break;
                }
            }
        }
        if (connectType == CurvySplineConnectorType.FirstConnectFirst)
        {
            sourcePoint = target.FirstVisibleControlPoint.transform;
            for (int i = 0; i < searchList.Count; i++)
            {
                if (searchList[i] == null || searchList[i] == target) continue;
                CurvySplineAdapter.ForceRefresh(searchList[i]);
                offset = (sourcePoint.position - searchList[i].FirstVisibleControlPoint.transform.position);
                if (ignoreHeighOffset)
                {
                    offset.y = 0;
                }
                if (offset.magnitude < connectMaxOffset)
                {
                    resultSpline = searchList[i];
                    Debug.Log("Connect : " + target.name + " --> " + searchList[i].name);
                    break;
                }
            }
        }
        return resultSpline;
    }
}
