/*
 * Copies target's position and facing onto this object in LateUpdate, after target has moved that
 * frame.
 */
using UnityEngine;

public class FixToTarget : MonoBehaviour {

	public Transform target;
	
	// Use this for initialization
	void  Start (){
	

	}

	void LateUpdate()
	{
		transform.position = target.position;
        transform.forward = target.forward;
    }
}
