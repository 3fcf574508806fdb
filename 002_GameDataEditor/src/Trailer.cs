using UnityEngine;

public class Trailer : MonoBehaviour
{
    public Transform center;
    public Vector3 pos;
    public Vector3 angle;
    void Start()
    {
        GetComponent<Rigidbody>().centerOfMass = center.localPosition;
        // The body stays kinematic until it is connected (ConnectBodyToTruck.ParkOK), so physics
        // does not move it while it is being placed.
        GetComponent<Rigidbody>().isKinematic = true;
        transform.localPosition = pos;
        transform.localEulerAngles = angle;
        // After half a second the trailer is moved out from under the vehicle, keeping its world
        // pose.
        Invoke("Init", 0.5f);
    }
    void Init()
    {
        transform.SetParent(transform.root.parent, true);
    }
    public void Connect()
    {
       
    }

    [ContextMenu("SaveData")]
    void SaveData()
    {
        pos = transform.localPosition;
        angle = transform.localEulerAngles;
    }

}
