using UnityEngine;

public class RotateFollow : MonoBehaviour {
    public Transform target;
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {
        // Mirrors only the target's world X angle onto local X and zeroes local Y and Z. target
        // must be assigned.
        transform.localEulerAngles=new Vector3(target.eulerAngles.x,0,0);
    }
}
