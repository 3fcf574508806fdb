/*
 * Lets a player get into or out of the car while something is inside this object's trigger. While
 * havePeople is set, V passes DoRide and C passes DoUnRide by name to FadeEffect.DoFade, and both
 * keys play the "Ride" sound. Each handler toggles the car's VehicleController.isCanUse and posts
 * a RideCar or UnRideCar notification whose table holds this component under "RideCar".
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 按V上车，按C下车
/// </summary>
public class GoUpTriger : MonoBehaviour {
    public GameObject car;
    public bool havePeople;
    // Use this for initialization
    void Start () {
		
	}
	// Update is called once per frame
	void Update () {
        // Key presses are ignored unless a collider is currently inside the trigger.
        if (!havePeople) return;
        if (Input.GetKeyDown(KeyCode.V))
        {
            FadeEffect.DoFade(1, this.gameObject, "DoRide", 0);
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Ride");

        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            FadeEffect.DoFade(1, this.gameObject, "DoUnRide", 0);
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Ride");

        }
    }
    void DoUnRide() {
        Hashtable table=new Hashtable();
        table.Add("RideCar",this);
        // isCanUse changes before the notification is posted, so listeners already see the updated
        // vehicle state.
        car.GetComponent<VehicleController>().isCanUse = false;
        NotificationCenter.DefaultCenter.PostNotification(this, "UnRideCar", table);
    }
    void DoRide()
    {
        car.GetComponent<VehicleController>().isCanUse = true;
        Hashtable table = new Hashtable();
        table.Add("RideCar", this);
        NotificationCenter.DefaultCenter.PostNotification(this, "RideCar", table);

    }
	/// <summary>
	/// Any collider counts here, because the code checks neither tag nor layer.
	/// </summary>
	void OnTriggerEnter(Collider other) {
        havePeople = true;
    }
	void OnTriggerExit(Collider other) {
        havePeople = false;
    }
}
