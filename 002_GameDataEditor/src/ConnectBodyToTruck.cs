using UnityEngine;
using DarkTonic.MasterAudio;

public class ConnectBodyToTruck : MonoBehaviour
{
    public GameObject body;

    void Start()
    {

    }

    /// <summary>
    /// Snaps the body to the "Connect" child of the truck root and joins it there. That child has
    /// to exist.
    /// </summary>
    public void ParkOK(GameObject target)
    {                    
        Transform connect = target.transform.root.Find("Connect");

        body.transform.position = connect.position;

        // The body only becomes non-kinematic once the joint is connected.
        body.GetComponent<CharacterJoint>().connectedBody = target.transform.root.GetComponent<Rigidbody>();
        target.transform.root.GetComponent<PartyBus>().nowConnetBody = body;
        body.GetComponent<Rigidbody>().isKinematic = false;
        if (body.GetComponent<RCCTruckTrailer>() != null)
        {
            body.GetComponent<RCCTruckTrailer>().AddForce = true;
        }
    }
}
