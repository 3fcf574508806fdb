/*
 * Watches a rigidbody's isKinematic flag. Each time it changes to false, all wheel colliders are
 * disabled and then re-enabled after freshInterval seconds with a DOTween delayed call. The last
 * seen flag is kept in preIskinematicState.
 */
using UnityEngine;
using DG.Tweening;

public class RigidbodyisKinematicChecker : MonoBehaviour
{
    public Rigidbody targetRigidbody;
    public WheelCollider[] wheels;
    public bool preIskinematicState;
    public float freshInterval = 1;

    public void Reset()
    {
        targetRigidbody = gameObject.GetComponent<Rigidbody>();
        // Collects wheel colliders on the rigidbody's object and all of its children.
        wheels = targetRigidbody.gameObject.GetComponentsInChildren<WheelCollider>();
    }

    void Start()
    {

    }

    void Update()
    {
        if( targetRigidbody!=null)
        {
            // preIskinematicState starts false. A body that is kinematic on the first frame only
            // updates the stored flag; the refresh fires when it later turns non-kinematic.
            if(preIskinematicState!=targetRigidbody.isKinematic)
            {
                preIskinematicState = targetRigidbody.isKinematic;
                if(targetRigidbody.isKinematic==false)
                {
                    //rigidbody from Kinematic to isnormal 
                    FreshWheelCollider();
                }
            }
        }
    }

    [ContextMenu("FreshWheelCollider")]
    public void FreshWheelCollider()
    {
        FreshWheelEnable(false);
        // Each call schedules its own re-enable. Repeated calls within the interval leave several
        // pending callbacks.
        DOVirtual.DelayedCall(freshInterval, () => 
        {
            FreshWheelEnable(true);
        });
    }

    public void FreshWheelEnable(bool flag)
    {
        for (int i = 0; i < wheels.Length; i++)
        {
            if (wheels[i] != null)
            {
                wheels[i].enabled = flag;
            }
        }
    }
}
