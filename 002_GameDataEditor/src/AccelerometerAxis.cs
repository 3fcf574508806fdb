/*
 * Feeds the device's sideways tilt (acceleration x, scaled by gyroTiltMultiplier) into a named
 * virtual input axis that is registered only while the component is enabled.
 */
using UnityEngine;
using CnControls;

public class AccelerometerAxis : MonoBehaviour
{

	public string axisName = "Horizontal";

	public float gyroTiltMultiplier = 2f;

	VirtualAxis valueAxis;

	void Start()
	{
		
	}

	void OnEnable()
	{
		// Reuses the axis made on an earlier enable, so the same object is registered again.
		valueAxis = valueAxis ?? new VirtualAxis(axisName);
		CnInputManager.RegisterVirtualAxis(valueAxis);
	}

	void Update()
	{
		valueAxis.Value = Input.acceleration.x * gyroTiltMultiplier;
	}

	void OnDisable()
	{
		CnInputManager.UnregisterVirtualAxis(valueAxis);
	}

}
