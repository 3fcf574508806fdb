using UnityEngine;

public class WheelFollow : MonoBehaviour {
    public WheelCollider wheel;

    Vector3 pos;
    Quaternion rot;

    // Use this for initialization
    void Start () {
    
    }
	
	// Update is called once per frame
	void Update () {
        // Copies the wheel collider's world pose each frame, so the visible wheel follows
        // suspension travel and spin.
        wheel.GetWorldPose(out pos, out rot);
        transform.position = pos;
        transform.rotation = rot;
    }
}
