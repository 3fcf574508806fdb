/*
 * Drives the driver character's animator from horizontal steering input while the parent
 * RCCCarControllerV2 allows control, cross-fading between DriveTurnRight, DriveTurnLeft and
 * IdleDrive. When control is off, it shrinks the model to 1% of the scale captured in Start, and
 * it restores that scale once control returns.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class DriverMan : MonoBehaviour {
	RCCCarControllerV2 targetVehicle;		//	Target vehicle.
	public Vector3 oldScale;				//	Current scale.
	Animator animator;
	float oldAxis;
	void  Start (){
		animator = GetComponent<Animator>();
		targetVehicle = gameObject.GetComponentInParent<RCCCarControllerV2>();
		oldScale = transform.localScale;
	}
	void  Update (){
		if (targetVehicle.canControl) {
			transform.localScale = oldScale;
			if (CrossPlatformInputManager.GetAxis ("Horizontal") > 0) {
				// The state check keeps a held input from restarting the 0.1 second cross-fade on
				// every frame.
				if (!animator.GetCurrentAnimatorStateInfo (0).IsName ("DriveTurnRight"))
					animator.CrossFade ("DriveTurnRight", 0.1f);
			}
			if (CrossPlatformInputManager.GetAxis ("Horizontal") < 0) {
				if (!animator.GetCurrentAnimatorStateInfo (0).IsName ("DriveTurnLeft"))
					animator.CrossFade ("DriveTurnLeft", 0.1f);
			}
			if (CrossPlatformInputManager.GetAxis ("Horizontal") == 0) {
				if (!animator.GetCurrentAnimatorStateInfo (0).IsName ("IdleDrive")) {
					animator.CrossFade ("IdleDrive", 0.1f);
				}
			}
			oldAxis = CrossPlatformInputManager.GetAxis ("Horizontal");
		} else {
			gameObject.transform.localScale = this.oldScale*0.01f;
		}
	}

}
