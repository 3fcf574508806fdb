/*
 * Lets a player enter or leave a car. Pressing V while a collider is inside this trigger fades and
 * calls DoRide, while C at any time fades and calls DoUnRide. Each method sets the car's
 * VehicleController.isCanUse and posts RideCar or UnRideCar with this component under "RideCar".
 */
using System.Collections;
using UnityEngine;

public class RideTriger : MonoBehaviour
{
	public GameObject car;
	public bool havePeople;

	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (havePeople && Input.GetKeyDown (KeyCode.V)) {
			// DoRide and DoUnRide are reached only by name through these strings, so renaming them
			// breaks the link.
			FadeEffect.DoFade (1, gameObject, "DoRide");
			DarkTonic.MasterAudio.MasterAudio.PlaySound ("Ride");
		}

		if (Input.GetKeyDown (KeyCode.C)) {
			FadeEffect.DoFade (1, gameObject, "DoUnRide");
			DarkTonic.MasterAudio.MasterAudio.PlaySound ("Ride");
		}

	}

	void DoUnRide ()
	{
		Hashtable h = new Hashtable ();
		h.Add ("RideCar", this);

		if (car.GetComponent<VehicleController> ()) {
			car.GetComponent<VehicleController> ().isCanUse = false;
		}

		NotificationCenter.DefaultCenter.PostNotification (this, "UnRideCar", h);
	}

	void DoRide ()
	{
		
		// Here car must have a VehicleController; DoUnRide checks for one first.
		car.GetComponent<VehicleController> ().isCanUse = true;
		Hashtable h = new Hashtable ();
		h.Add ("RideCar", this);
		NotificationCenter.DefaultCenter.PostNotification (this, "RideCar", h);
	}

	private void OnTriggerEnter (Collider other)
	{
		havePeople = true;
	}

	private void OnTriggerExit (Collider other)
	{
		// Any collider leaving clears the flag, even if another is still inside.
		havePeople = false;
	}



}
