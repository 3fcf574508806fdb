/*
 * Thins out or densifies the control points of the splines listed in results. DecreaseSegmentCount
 * runs CullSegment on each non-null spline to delete near-straight points that sit too close to a
 * neighbour. IncreaseSegmentCount runs AddSegment to split long gaps, and both refresh the spline
 * before reading positions.
 */
using System.Collections.Generic;
using UnityEngine;
using FluffyUnderware.Curvy;

public class CurvySplineSegmentManager : MonoBehaviour {
    /// <summary>
    /// Largest bend, in degrees as returned by Vector3.Angle, at which an interior point still
    /// counts as straight.
    /// </summary>
    public float maxAngleOffset = 1;
    public float maxDistance;
    public float minDistance = 10;

    public List<CurvySpline> results = new List<CurvySpline>();
    public void Reset()
    {
        results.Clear();
        results.AddRange(gameObject.GetComponentsInChildren<CurvySpline>());
    }



    [ContextMenu("DecreaseSegmentCount")]
    public void DecreaseSegmentCount()
    {
        for (int i = 0; i < results.Count; i++)
        {
            CurvySpline spline = results[i];
            if (spline != null)
            {
                CullSegment(ref spline);
            }
        }
    }

    /// <summary>
    /// Only interior points are tested, so the first and last control points are never removed.
    /// </summary>
    public void CullSegment(ref CurvySpline targetCurvySpline)
    {
        CurvySplineAdapter.ForceRefresh(targetCurvySpline);
        for (int j = 1; j < targetCurvySpline.ControlPointCount - 1; j++)
        {
            if (Vector3.Angle((targetCurvySpline.ControlPoints[j + 1].position - targetCurvySpline.ControlPoints[j].position), (targetCurvySpline.ControlPoints[j].position - targetCurvySpline.ControlPoints[j - 1].position)) <= maxAngleOffset)
            {
                // For example, with points at x = 0, 5 and 20 in a straight line, the middle one
                // is 5 from its predecessor, below the default 10, so it is deleted.
                if (Vector3.Distance(targetCurvySpline.ControlPoints[j].position, targetCurvySpline.ControlPoints[j - 1].position) < minDistance)
                {
                    targetCurvySpline.Delete(targetCurvySpline.ControlPoints[j]);
                    // Steps back because Delete shifts later points down, so the point now at j is
                    // tested too.
                    j--;
                }
                else if (j == targetCurvySpline.ControlPointCount - 2)
                {
                    // For the second-to-last point the gap to the final point is checked instead,
                    // since that endpoint itself is never deleted.
                    if (Vector3.Distance(targetCurvySpline.ControlPoints[j + 1].position, targetCurvySpline.ControlPoints[j].position) < minDistance)
                    {
                        targetCurvySpline.Delete(targetCurvySpline.ControlPoints[j]);
                        j--;
                    }
                }
            }
        }
    }

    [ContextMenu("IncreaseSegmentCount")]
    public void IncreaseSegmentCount()
    {
        for (int i = 0; i < results.Count; i++)
        {
            CurvySpline spline = results[i];
            if (spline != null)
            {
                AddSegment(ref spline);
            }
        }
    }

    /// <summary>
    /// Inserts a control point after j when the gap is at least 1.5 × maxDistance. For example,
    /// with maxDistance 10, a gap of 15 or more gets a new point. The count grows during the loop,
    /// so the new point's gap is checked next. A maxDistance of zero or less inserts nothing.
    /// </summary>
    public void AddSegment(ref CurvySpline targetCurvySpline)
    {
        float distance = 0;
        CurvySplineAdapter.ForceRefresh(targetCurvySpline);
        for (int j = 0; j < targetCurvySpline.ControlPointCount - 1; j++)
        {
            distance = Vector3.Distance(targetCurvySpline.ControlPoints[j + 1].position, targetCurvySpline.ControlPoints[j].position);
            if (maxDistance > 0 && distance >= maxDistance * 1.5f)
            {
                CurvySplineSegment ctrl = targetCurvySpline.InsertAfter(targetCurvySpline.ControlPoints[j]);
                if (distance >= maxDistance * 2)
                {
                    // After the insert, the old neighbour sits at j + 2. For example, a gap of 25
                    // with maxDistance 10 puts the new point 10 along, leaving 15, which then gets
                    // a midpoint: steps of 10, 7.5 and 7.5.
                    ctrl.position = targetCurvySpline.ControlPoints[j].position + (targetCurvySpline.ControlPoints[j + 2].position - targetCurvySpline.ControlPoints[j].position).normalized * maxDistance;
                }
                else
                {
                    ctrl.position = (targetCurvySpline.ControlPoints[j + 2].position + targetCurvySpline.ControlPoints[j].position) / 2;
                }
            }
        }
    }
}
