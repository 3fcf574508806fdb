/*
 * Moves this transform straight from one Curvy control point to the next at a fixed speed. At the
 * end of each spline it picks among the junction links. Context menu commands snap it onto the
 * nearest control point in the scene.
 */
using FluffyUnderware.Curvy;
using UnityEngine;

public class SimpleMoveDemo : MonoBehaviour {

    public CurvySplineSegment targetPoint;
    public float speed = 3;
    public float thresholdDistance = 0.5f;



    void Start()
    {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (targetPoint != null) {
            MoveStep();
        }
	}

    public void MoveStep() {
        // Speed is in units per second, so each frame's step is speed × deltaTime.
        MoveStep(speed * Time.deltaTime);
    }


    public void MoveStep(float stepDelta, bool checkDistance = true) {
        this.transform.position = Vector3.MoveTowards(this.transform.position, targetPoint.transform.position, stepDelta);
        // With checkDistance off the threshold test is skipped, so the target stays.
        if (checkDistance && Vector3.Distance(this.transform.position, targetPoint.transform.position) < thresholdDistance) {
            SetNextPoint();
        }
    }

    [ContextMenu("FixPosition")]
    public void FixPosition() {
        // A step of 1,000,000 lands exactly on the target, because MoveTowards never overshoots.
        MoveStep(1000000, false);
    }

    public void SetNextPoint() {
        if (targetPoint == null) {
            return;
        }
        // If the last control point has no TrafficCrossPointInfo, the target stays as it is and
        // the object waits on it.
        if (targetPoint.IsLastControlPoint) {
            var info = targetPoint.GetComponent<TrafficCrossPointInfo>();
            if (info != null) {
                SetTargetPoint(info.GetNextTarget());
            }
        }
        else {
            SetTargetPoint(targetPoint.NextControlPoint);
        }
    }

    public void SetTargetPoint(CurvySplineSegment segment) {
        this.targetPoint = segment;
    }

    [ContextMenu("SetNearstPointToTarget")]
    public void SetNearstPointToTarget() {
        var p = FindNearstPoint(this.transform.position);
        if (p != null) {
            this.targetPoint = p;
            FixPosition();
        }
    }

    /// <summary>
    /// Scans every control point in the scene by horizontal distance and returns null when there
    /// are none. From (0,0,0), points at (3,9,4) and (6,0,0) measure 5 and 6, so the first one
    /// wins.
    /// </summary>
    CurvySplineSegment FindNearstPoint(Vector3 position) {
        CurvySplineSegment result = null;
        var allPoints = GameObject.FindObjectsOfType<CurvySplineSegment>();
        var v = Vector3.zero;
        var distance = 0f;
        var nearstDistance = float.MaxValue;

        for (int i = 0; i < allPoints.Length; i++) {
            v = allPoints[i].transform.position - position;
            v.y = 0f;
            distance = v.magnitude;
            if (distance < nearstDistance) {
                nearstDistance = distance;
                result = allPoints[i];
            }
        }
        return result;
    }
}
