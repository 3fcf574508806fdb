/*
 * Scans a Curvy spline's control points for the one closest to paintedPosition, storing it, its
 * transform and the distance in public fields.
 */
using FluffyUnderware.Curvy;
using UnityEngine;
[DisallowMultipleComponent]
public class CurvySplineCustom : MonoBehaviour {
	public CurvySpline targetCurvySpline;
	public CurvySplineSegment nearstPoint;
	public Vector3 paintedPosition = new Vector3(-10000000, 0, 0);
	public float minDistance = 0;
	public Vector3 distanceVector3;
	public Transform temptransform;
	public void Reset() {
		targetCurvySpline = gameObject.GetComponent<CurvySpline>();
	}
	public void CheckNearestPoint() {
		// With no control points, nearstPoint stays null and minDistance stays float.MaxValue.
		minDistance = float.MaxValue;
		nearstPoint = null;
		for (int i = 0; i < targetCurvySpline.ControlPoints.Count; i++) {
			distanceVector3 = (targetCurvySpline.ControlPoints[i].position - paintedPosition);
			// Strict less-than keeps the earlier point on ties.
			if (distanceVector3.magnitude < minDistance) {
				minDistance = distanceVector3.magnitude;
				nearstPoint = targetCurvySpline.ControlPoints[i];
				temptransform = nearstPoint.transform;
			}
		}
	}
}
