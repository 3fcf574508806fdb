/*
 * Each frame, turns this object to face a target transform, using the root's up vector, then rolls
 * it by rotationAdjust degrees around its own z axis. The target is found by the name of this
 * object plus "Target", first among its children and then among its siblings.
 */
using ExtensityMethodLibrary;
using UnityEngine;

public class AxisForward : MonoBehaviour
{
    public Transform targetTransform;
    public float rotationAdjust;

    public void Reset()
    {
        AutoFindTarget();
    }
    [ContextMenu("AutoFindTarget")]
    void AutoFindTarget()
    {
        targetTransform= transform.Find(name + "Target");
        if (targetTransform == null && transform.parent != null)
        {
            targetTransform = transform.parent.Find(name + "Target");
        }
    }

    [ContextMenu("RenameTarget")]
    void RenameTarget()
    {
        if(targetTransform!=null)
        {
            targetTransform.name = name + "Target";
        }
    }

    void Update()
    {
        LookForwardWithAxis();
    }

    [ContextMenu("LookForwardWithAxis")]
    public void LookForwardWithAxis()
    {
        if (targetTransform == null)
        {
            return;
        }
        transform.LookAt(targetTransform, transform.root.up);
        // The roll is applied after LookAt has reset the rotation, so it does not build up from
        // frame to frame.
        transform.Rotate(0, 0, rotationAdjust, Space.Self);
    }
}
