/*
 * Holds the control points reachable from this point and returns one of them at random. A scene
 * gizmo draws a line to each of them.
 */
using FluffyUnderware.Curvy;
using System.Collections.Generic;
using UnityEngine;

public class TrafficPointInfo : MonoBehaviour
{
    public List<CurvySplineSegment> nextSegments = new List<CurvySplineSegment>();
    public CurvySplineSegment GetNextTarget()
    {
        // The int overload excludes its upper bound, so with three entries, indices 0, 1 and 2 are
        // equally likely.
        return nextSegments[Random.Range(0, nextSegments.Count)];
    }

    public CurvySpline GetNextPath()
    {
        return GetNextTarget().Spline;
    }


    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(0,1,0, 0.5f);
        for (int i = 0; i < nextSegments.Count; i++)
        {
            if (nextSegments[i] != null)
            {
                Gizmos.DrawLine(this.transform.position, nextSegments[i].transform.position);
            }
        }
    }
}
