/*
 * Each frame writes the device's sideways tilt, scaled, into a named cross-platform virtual axis,
 * registering the axis on enable or reusing one that already exists under that name.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class AccelerometerAxis : MonoBehaviour {

		public string axisName = "Horizontal";
		public float gyroTiltMultiplier = 2f;

		private CrossPlatformInputManager.VirtualAxis valueAxis;

		void Start () {
		}

		private void OnEnable() {
			if (!CrossPlatformInputManager.AxisExists(axisName)) {
				valueAxis = new CrossPlatformInputManager.VirtualAxis(axisName);
				CrossPlatformInputManager.RegisterVirtualAxis(valueAxis);
			} else {
				valueAxis = CrossPlatformInputManager.VirtualAxisReference(axisName);  
			}
		}

		private void Update () {
			// A tilt reading of 0.3 with a multiplier of 2 gives an axis value of 0.6.
			valueAxis.Update (Input.acceleration.x * gyroTiltMultiplier);
		}
}
