/*
 * Decides when a vehicle has come to rest inside the spot. The center ParkTriger must hold a
 * target while all four Sides triggers are empty and the target's rigidbody moves slower than
 * minVelocity. Holding that state for completeTime seconds marks success once; when needDir is
 * set, the target must also face within minAngle of this transform's forward. On success the
 * component stops the body and sends ParkOK and a notification. A ParkInfo bar shows progress in
 * the meantime.
 */
using System.Collections;
using UnityEngine;

public class ParkArea : MonoBehaviour
{
	public ParkTriger [] Sides;
	public ParkTriger center;
	public float angle;

	public float time;
	public float progress;
	public bool succeed;
	public float completeTime = 2;
	public string ParkCompleteSendMessge = "ParkComplete";
	public float minAngle = 45;

	public GameObject parkinfo;

	public float minVelocity = 0.1f;


	public bool needDir;
	public bool supportInverDir;
	float targetSpeed;

	public bool showZeroProcessWhileAngleLimit;

	public ParkInfo bar;
	public int targetParkType;

	private void Start ()
	{
	}

	private void Update ()
	{


		// After success the check never runs again until succeed is reset.
		if (succeed) {
			return;
		}

		if (center.hitCount > 0) {
			if (center.target == null) {
				if (center.debugLog) {
					Debug.LogError (center.gameObject.name + " -> Error Hit Count with target  now target :" + (center.target == null ? " null" : center.target.name) + " -> " + center.hitCount + " -> " + Time.realtimeSinceStartup);
				}
				// ParkTriger clears target on any matching exit, so a count above zero can coexist
				// with a null target.
				return;
			}
            Rigidbody ri = center.target.root.gameObject.GetComponentInParent<Rigidbody>();
            Vector3 v = ri.velocity;
			// Vertical velocity is dropped, so only horizontal movement counts toward minVelocity.
			v.y = 0;
			targetSpeed = v.magnitude;


			if (Sides [0].hitCount == 0
			    && Sides [1].hitCount == 0
			    && Sides [2].hitCount == 0
			    && Sides [3].hitCount == 0
			    && center.hitCount > 0
 			    && targetSpeed < minVelocity) {


				if (needDir) {
					angle = Vector3.Angle (transform.forward, center.target.forward);
					// With supportInverDir an angle of 170° becomes 10°, so facing the opposite
					// way counts as aligned.
					if (angle > 90 && supportInverDir) {
						angle = 180 - angle;
					}
				

					if (angle > minAngle) {
						if (showZeroProcessWhileAngleLimit) {
							time = 0;
						} else {
							return;
						}
					}
				
				}
				if (!bar) {
					bar = GameObject.Instantiate (parkinfo).GetComponent<ParkInfo> ();
					bar.SetType (targetParkType);
				}
                // When the angle is over the limit with showZeroProcessWhileAngleLimit, time stays
                // at zero so the bar shows empty progress.
                if (!showZeroProcessWhileAngleLimit || angle <= minAngle)
                {
                    time += Time.deltaTime;

                }



                if (time >= completeTime) {
					time = completeTime;

					succeed = true;
					ri.velocity = Vector3.zero;
					new Hashtable ().Add ("fuck", gameObject);

					if (bar) {
						Destroy (bar.gameObject);
					}


					gameObject.SendMessage ("ParkOK", center.target.gameObject, SendMessageOptions.DontRequireReceiver);

				
					NotificationCenter.DefaultCenter.PostNotification (this, ParkCompleteSendMessge);
				}

				// Example: completeTime 2 and time 1.5 give progress 0.75.
				bar.SetBar (progress = time / completeTime);

			} else {
				// Leaving the stopped-and-clear state restarts the timer from zero.
				time = 0;
			}



			progress = time / completeTime;
		
		
		
		} else {
			if(bar){
				Destroy (bar.gameObject);
			}
		}

	}







}
