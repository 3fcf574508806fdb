/*
 * Each frame copies a target transform's position and rotation onto other transforms, one axis at
 * a time. Position and rotation are handled in two independent passes. Each pass runs only when
 * both of its transforms are assigned, works in local or world space according to its own flag,
 * and passes through GetTargetValue to pick, per axis, either the scaled target value or the
 * current value.
 */
using UnityEngine;

public class TransformTrack : MonoBehaviour
{
    /// <summary>
    /// 临时变量
    /// </summary>
    public Vector3 tempValue;

    /// <summary>
    /// 目标位置的Transform
    /// </summary>
    public Transform targetTrackPositionTransform;
    /// <summary>
    /// 当前位置的Transform
    /// </summary>
    public Transform currentPositionTransform;
    /// <summary>
    /// 内部变量 用来放入计算后的属性
    /// </summary>
    public Vector3 targetPositionValue;
    /// <summary>
    /// 是否使用位置是否用使用本地坐标来跟随
    /// </summary>
    public bool trackPositionUseLocalSpace = false;
    /// <summary>
    /// 跟随的位置标识 通过修改这个标识信息 来调整需要跟随那个方向的位置信息
    /// </summary>
    public Vector3 trackPositionFlag = Vector3.one;

    /// <summary>
    /// 目标旋转的Transform
    /// </summary>
    public Transform targetTrackRotationTransform;
    /// <summary>
    /// 当前旋转的Transform
    /// </summary>
    public Transform currentRotationTransform;
    /// <summary>
    /// 内部变量 用来放入计算后的属性
    /// </summary>
    public Vector3 targetRotaitionValue;
    /// <summary>
    /// 是否使用位置是否用使用本地坐标来跟随
    /// </summary>
    public bool trackRotationUseLocalSpace = false;
    /// <summary>
    /// 跟随的位置标识 通过修改这个标识信息 来调整需要跟随哪个方向的位置信息
    /// </summary>
    public Vector3 trackRotationFlag = Vector3.one;

    public void Reset()
    {
        // Defaults both followers to this object; the targets stay unset until assigned, so
        // nothing moves until then.
        currentPositionTransform = transform;
        currentRotationTransform = transform;
    }
    public void Update()
    {
        TrackInfo();
    }

    [ContextMenu("TrackInfo")]
    public void TrackInfo()
    {
        if (currentPositionTransform != null && targetTrackPositionTransform != null)
        {
            if (trackPositionUseLocalSpace)
            {
                targetPositionValue = targetTrackPositionTransform.localPosition;
                // tempValue is shared scratch for both passes, so after a frame it holds whatever
                // the rotation pass read last, if that pass ran.
                tempValue = currentPositionTransform.localPosition;
                targetPositionValue = GetTargetValue(targetPositionValue, tempValue, trackPositionFlag);
                currentPositionTransform.localPosition = targetPositionValue;
            }
            else
            {
                targetPositionValue = targetTrackPositionTransform.position;
                tempValue = currentPositionTransform.position;
                targetPositionValue = GetTargetValue(targetPositionValue, tempValue, trackPositionFlag);
                currentPositionTransform.position = targetPositionValue;
            }
        }

        if (currentRotationTransform != null && targetTrackRotationTransform != null)
        {
            if (trackRotationUseLocalSpace)
            {
                // Rotation is mixed axis by axis on Euler angles in 0 to 360, then rebuilt with
                // Quaternion.Euler.
                targetRotaitionValue = targetTrackRotationTransform.localRotation.eulerAngles;
                tempValue = currentRotationTransform.localRotation.eulerAngles;
                targetRotaitionValue = GetTargetValue(targetRotaitionValue, tempValue, trackRotationFlag);
                currentRotationTransform.localRotation = Quaternion.Euler(targetRotaitionValue); ;
            }
            else
            {
                targetRotaitionValue = targetTrackRotationTransform.rotation.eulerAngles;
                tempValue = currentRotationTransform.rotation.eulerAngles;
                targetRotaitionValue = GetTargetValue(targetRotaitionValue, tempValue, trackRotationFlag);
                currentRotationTransform.rotation = Quaternion.Euler(targetRotaitionValue);
            }
        }
    }

    static Vector3 GetTargetValue(Vector3 target, Vector3 source, Vector3 flag)
    {
        // A flag above zero copies the target axis multiplied by the flag, while zero or below
        // keeps the follower's own axis. Flag (1, 0, 2) with target (3, 5, 7) and current (1, 1,
        // 1) gives (3, 1, 14).
        target.x = flag.x > 0 ? target.x * flag.x : source.x;
        target.y = flag.y > 0 ? target.y * flag.y : source.y;
        target.z = flag.z > 0 ? target.z * flag.z : source.z;
        return target;
    }
}
