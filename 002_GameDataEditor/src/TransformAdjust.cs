/*
 * Applies one arithmetic step to a transform's position, Euler rotation or scale, and can swap
 * back to the value before the last step. CurrentValue routes reads and writes to the local or
 * world property picked by targetProperties and targetSpace. Adjust combines the current value
 * with adjustValue according to targetCaculation. The value read just before each write is kept so
 * UndoLastAdjust can restore it.
 */
using UnityEngine;

/// <summary>
/// 调整
/// </summary>
public class TransformAdjust : MonoBehaviour
{
    /// <summary>
    /// 方向
    /// </summary>
    public TransformAdjustSpace targetSpace = TransformAdjustSpace.Self;

    /// <summary>
    /// 调整方式
    /// </summary>
    public TransformProperties targetProperties = TransformProperties.Position;

    /// <summary>
    /// 调整的计算方式
    /// </summary>
    public TransformAdjustCalculation targetCaculation = TransformAdjustCalculation.plus;

    /// <summary>
    /// 调整的数值
    /// </summary>
    public Vector3 adjustValue = Vector3.zero;

    /// <summary>
    /// 当前的坐标信息
    /// </summary>
    public Vector3 CurrentValue
    {
        get
        {
            // Self and Local both address local values, and any other space addresses world
            // values; scale is always localScale whatever the space.
            if (targetProperties == TransformProperties.Position)
            {
                if (targetSpace == TransformAdjustSpace.Self|| targetSpace == TransformAdjustSpace.Local)
                {
                    return transform.localPosition;
                }
                else
                {
                    return transform.position;
                }
            }
            else if (targetProperties == TransformProperties.Rotaition)
            {
                if (targetSpace == TransformAdjustSpace.Self || targetSpace == TransformAdjustSpace.Local)
                {
                    // Rotations pass through Euler angles, so reads come back in 0 to 360 and
                    // every result is turned back into a quaternion on write.
                    return transform.localRotation.eulerAngles;
                }
                else
                {
                    return transform.rotation.eulerAngles;
                }
            }
            else
            {
                if (targetSpace == TransformAdjustSpace.Self)
                {
                    return transform.localScale;
                }
                else
                {
                    return transform.localScale;
                }
            }
        }
        set
        {
            if (targetProperties == TransformProperties.Position)
            {
                if (targetSpace == TransformAdjustSpace.Self || targetSpace == TransformAdjustSpace.Local)
                {
                    transform.localPosition = value;
                }
                else
                {
                    transform.position = value;
                }
            }
            else if (targetProperties == TransformProperties.Rotaition)
            {
                if (targetSpace == TransformAdjustSpace.Self || targetSpace == TransformAdjustSpace.Local)
                {
                    transform.localRotation = Quaternion.Euler(value);
                }
                else
                {
                    transform.rotation  = Quaternion.Euler(value);
                }
            }
            else
            {
                if (targetSpace == TransformAdjustSpace.Self || targetSpace == TransformAdjustSpace.Local)
                {
                    transform.localScale = value;
                }
                else
                {
                    transform.localScale = value;
                }
            }
        }
    }

    /// <summary>
    /// 上一次的调整信息
    /// </summary>
    private Vector3 oldValue = Vector3.zero;

    void Start()
    {

    }

    void Update()
    {

    }

    [ContextMenu("Adjust")]
    public void Adjust()
    {
        // Taken before the change; this is the only history, so an undo reaches back one step
        // only.
        oldValue = CurrentValue;
        Vector3 currentVector3;
        if (targetCaculation == TransformAdjustCalculation.plus)
        {
            // With rotation, adding (0, 30, 0) to a y angle of 350 gives 380, which
            // Quaternion.Euler stores as 20.
            currentVector3 = adjustValue + oldValue;
            CurrentValue = currentVector3;
        }
        else if (targetCaculation == TransformAdjustCalculation.multiply)
        {
            // Component-wise, so (2, 3, 4) times (1, 0.5, 2) gives (2, 1.5, 8).
            currentVector3.x = oldValue.x * adjustValue.x;
            currentVector3.y = oldValue.y * adjustValue.y;
            currentVector3.z = oldValue.z * adjustValue.z;
            CurrentValue = currentVector3;
        }
        else if (targetCaculation == TransformAdjustCalculation.Divide)
        {
            // Axes whose divisor is within float.Epsilon of zero keep their old value, so dividing
            // (6, 6, 6) by (2, 0, 3) gives (3, 6, 2).
            currentVector3 = oldValue;
            if (Mathf.Abs(adjustValue.x) > float.Epsilon)
            {
                currentVector3.x = oldValue.x / adjustValue.x;
            }
            if (Mathf.Abs(adjustValue.y) > float.Epsilon)
            {
                currentVector3.y = oldValue.y / adjustValue.y;
            }
            if (Mathf.Abs(adjustValue.z) > float.Epsilon)
            {
                currentVector3.z = oldValue.z / adjustValue.z;
            }
            CurrentValue = currentVector3;
        }
        else if (targetCaculation == TransformAdjustCalculation.SetValue)
        {
            // SetValue ignores the current value and writes adjustValue as is.
            currentVector3 = adjustValue;
            CurrentValue = currentVector3;
        }
    }

    [ContextMenu("UndoLastAdjust")]
    public void UndoLastAdjust()
    {
        // Swaps instead of overwriting, so a second undo reapplies the adjustment.
        Vector3 temp = CurrentValue;
        CurrentValue = oldValue;
        oldValue = temp;
    }

}
