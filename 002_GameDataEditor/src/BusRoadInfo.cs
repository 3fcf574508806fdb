using UnityEngine;

/// <summary>
/// Waypoints that passengers walk along to the bus.
/// </summary>
public class BusRoadInfo : MonoBehaviour
{
    public Transform[] list;
	// Use this for initialization
	void Start () {
	
	}
}
