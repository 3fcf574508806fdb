/*
 * Button handlers for a throttle: a press drives the named axis positive or negative depending on
 * the gears toggle, and a release returns it to zero.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class ThrottleCtrl1 : MonoBehaviour {

	public Toggle gears;
	public string  Name;
	void Start () {
	
	}
	public void OnThrottleDown()
	{
		if (gears.isOn) {
			CrossPlatformInputManager.SetAxisPositive (Name);
		} else 
			CrossPlatformInputManager.SetAxisNegative (Name);
		
	}
	public void OnThrottleUp()
	{
		CrossPlatformInputManager.SetAxisZero (Name);
	}
}
