/*
 * Spawn point laid along a road by EasyTrafficSystem. It tracks the NPC cars currently inside its
 * trigger volume. When the object named CarMainTrigger enters, it prunes destroyed cars and asks
 * the system to spawn a car here only if none remain. When a ParkCube enters, this point's
 * position is recorded through FreashPoint.
 */
using FluffyUnderware.Curvy;
using System.Collections.Generic;
using UnityEngine;

public class CreatCarTrigger : MonoBehaviour
{
    public List<GameObject> occupyCars = new List<GameObject> ();
    public EasyTrafficSystem rootSystem;
    public CurvySplineSegment target;

    void Start()
    {
	
	}

    /// <summary>
    /// Takes the first control point whose TF is at or after tf. With TF values 0, 0.5 and 1 and a
    /// tf of 0.3, it picks the 0.5 point. If none qualifies, target is left unchanged.
    /// </summary>
    public void GetTarget(CurvySpline road,float tf) {
        for (int i = 0; i < road.ControlPoints.Count; i++) {
            if (road.ControlPoints[i].TF >= tf) {
                target = road.ControlPoints[i];
                break;
            }
        }

    }
    private void OnTriggerExit(Collider other)
    {
        if (!other.isTrigger && other.gameObject.layer == LayerMask.NameToLayer("NpcCar") && occupyCars.Contains(other.gameObject)) {
            occupyCars.Remove(other.gameObject);
        }
    }
    /// <summary>
    /// Destroyed cars compare equal to null. Stepping i back keeps the element that shifts into
    /// slot i from being skipped.
    /// </summary>
    void ClearEmpty() {
        for (int i =0;i< occupyCars.Count;i++ )
        {
            if (occupyCars[i] == null) {
                occupyCars.RemoveAt(i);
                i--;
            }

        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.isTrigger && other.gameObject.layer == LayerMask.NameToLayer("NpcCar") && !occupyCars.Contains (other.gameObject))
        {
            occupyCars.Add(other.gameObject);
        }

        if(other.gameObject.name == "CarMainTrigger")
        {

            ClearEmpty();
            if (occupyCars.Count == 0)
            {
                rootSystem.CreatCar(this);
            }

        }
        if( other.gameObject.name == "ParkCube") {
            Vector2 newAngle = new Vector3(this.transform.eulerAngles.x, other.transform.root.transform.eulerAngles.y, this.transform.eulerAngles.z);
            rootSystem.FreashPoint(this.transform.position, newAngle);
        }

    }
}
