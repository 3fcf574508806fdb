/*
 * Moves this object to a target local position and shifts each direct child back by the same world
 * offset, so the children keep their world positions. The anchor variant first scales the current
 * local position per axis by anchorValue. For example, (2,4,6) with (0.5,1,0) becomes (1,4,0).
 */
using UnityEngine;

public class AnchorLocalPosition : MonoBehaviour {

    void Reset()
    {
        targetPosition = transform.localPosition;
    }


    public Vector3 anchorValue = Vector3.one;
    public Vector3 targetPosition;

    [ContextMenu("SetToAnchorPositionWithoutChangeChildren")]
    public void SetToAnchorPositionWithoutChangeChildren()
    {
        targetPosition = transform.localPosition;
        targetPosition.x *= anchorValue.x;
        targetPosition.y *= anchorValue.y;
        targetPosition.z *= anchorValue.z;
        SetToTargetPositionWithoutChangeChildren();
    }

    [ContextMenu("SetToTargetPositionWithoutChangeChildren")]
    public void SetToTargetPositionWithoutChangeChildren()
    {
        Vector3 oldPos = transform.position;
        transform.localPosition = targetPosition;

        Vector3 newPos = transform.position;//The move ofset position to caculate children
        Vector3 offsetPos = newPos - oldPos;

        for (int i = 0; i < transform.childCount; i++)
        {
            // Only direct children are shifted. Deeper descendants move with their parent and so
            // also keep their world positions.
            transform.GetChild(i).transform.position -= offsetPos;
        }
    }
}
