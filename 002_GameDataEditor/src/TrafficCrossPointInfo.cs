using FluffyUnderware.Curvy;
using System.Collections.Generic;
using UnityEngine;

// Sits on a road's end control point at a crossing and lists the control points a car may go on to.
public class TrafficCrossPointInfo : MonoBehaviour
{
    public List<CurvySplineSegment> nextPoints = new List<CurvySplineSegment>();

    // A random exit, or null when the crossing leads nowhere.
    public CurvySplineSegment GetNextTarget()
    {
        nextPoints.RemoveAll(p => p == null);
        if (nextPoints.Count == 0)
        {
            return null;
        }
        return nextPoints[Random.Range(0, nextPoints.Count)];
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(0, 0, 1, 0.5f);
        for (int i = 0; i < nextPoints.Count; i++)
        {
            if (nextPoints[i] != null)
            {
                Gizmos.DrawLine(transform.position, nextPoints[i].transform.position);
            }
        }
    }
}
