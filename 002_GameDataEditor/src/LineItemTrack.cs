/*
 * Each frame, points rootItem at targetDot and stretches its scale along the chosen axis so the
 * item reaches the target. Direction is set first, then the length, which is measured in
 * rootItem's local space and divided by unitLength. The context menu helpers find or rename the
 * target using the object's name plus Target, and measure unitLength.
 */
using UnityEngine;

public class LineItemTrack : MonoBehaviour
{
    public enum LineAxis
    {
        X,
        Y,
        Z,
    }
    public LineAxis axis = LineAxis.Z;
    public Transform rootItem;
    public Transform targetDot;
    public Transform UpDirection;
    public float unitLength = 1;
    public Vector3 targetScale = Vector3.one;
    void Reset()
    {
        rootItem = transform;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        FreshLine();
    }
    [ContextMenu("AutoFindTarget")]
    public void AutoFindTarget()
    {
        // Looks first among rootItem's children, then among its siblings. The name comes from this
        // GameObject, not from rootItem.
        targetDot = rootItem.Find(gameObject.name + "Target");
        if (targetDot == null && rootItem.parent!=null)
        {
            targetDot = rootItem.parent.Find(gameObject.name + "Target"); 
        }
    }
    [ContextMenu("RenameTarget")]
    public void RenameTarget()
    {
        if (targetDot != null)
        {
            targetDot.name = gameObject.name + "Target";
        }
    }
    [ContextMenu("CaculateUnitLength")]
    public void CaculateUnitLength()
    {
        // Measured at the current scale; doing this with the axis scale at 1 matches what
        // SetLengthScale measures.
        unitLength = rootItem.InverseTransformPoint(targetDot.position).magnitude;
    }
    [ContextMenu("FreshLine")]
    public void FreshLine()
    {
        SetDirection();
        SetLengthScale();
    }
    private void SetLengthScale()
    {
        // Guards the division below.
        if (unitLength == 0)
        {
            unitLength = 1;
        }
        targetScale = rootItem.localScale;
        // The axis scale is set to 1 and applied before measuring, so the old stretch does not
        // shrink the local distance. With unitLength 2 and the target 6 local units away, the axis
        // scale becomes 3.
        SetValue(ref targetScale, axis, 1);
        rootItem.localScale = targetScale;
        SetValue( ref targetScale, axis, rootItem.InverseTransformPoint(targetDot.position).magnitude / unitLength);
        rootItem.localScale = targetScale;
    }
    private void SetDirection()
    {
        if(axis == LineAxis.X)
        {
            rootItem.right = (targetDot.position - rootItem.position).normalized;
        }
        else if(axis == LineAxis.Y)
        {
            rootItem.up = (targetDot.position - rootItem.position).normalized;
        }
        else
        {
            if (UpDirection == null)
            {
                // With no UpDirection, rootItem's own up is kept as the LookAt up vector.
                UpDirection = rootItem; 
            }
            rootItem.LookAt(targetDot,UpDirection.up);
        }
    }
    public float GetValue(Vector3 vector , LineAxis axis)
    {
        if (axis == LineAxis.X)
        {
            return vector.x;
        }
        else if (axis == LineAxis.Y)
        {
            return vector.y;
        }
        else if (axis == LineAxis.Z)
        {
            return vector.z;
        }
        else
        {
            Debug.LogError("Error Axis ");
            return 0;
        }
    }
    public void SetValue(ref Vector3 vector, LineAxis axis, float value)
    {
        if (axis == LineAxis.X)
        {
            vector.x = value;
        }
        else if (axis == LineAxis.Y)
        {
            vector.y = value;
        }
        else if (axis == LineAxis.Z)
        {
            vector.z = value;
        }
        else
        {
            Debug.LogError("Error Axis ");
        }
    }
}
