/*
 * Holds public RPM, KMH and Gear floats, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class RCCDashboardInputs : MonoBehaviour {

	public float RPM = 0f;
	public float KMH = 0f;
	public float Gear = 0f;

}
