using UnityEngine;

/// <summary>
/// 该类用来实现三帧的引导 - 手放在起重机控制面板上；根据控制输入，实现不同的位置上面机关的操纵；
/// </summary>
class CraneOperator : MonoBehaviour
{
    public CraneControl targetCrane;

    /// <summary>
    /// 起重机输入；先赋值，然后进行连接
    /// </summary>
    public Vector2 craneRotationInput;

    /// <summary>
    /// 手柄伸缩输入
    /// </summary>
    public Vector2 handerStretchInput;

    /// <summary>
    /// 旋转机构部分
    /// </summary>
    public Transform rotationHandler;
    public Vector3 rotationHandlerTargetRotation;

    /// <summary>
    /// 手柄控制部分
    /// </summary>
    public Transform stretchHandler;
    public Vector3 stretchHandlerTargetRotation;

    /// <summary>
    /// 机械手柄动画播放时的最大幅度
    /// </summary>
    public float handlerAngle;

    public AnimatorIKControl craneOperatorAnimator;

    // Use this for initialization
    void Start()
    {
        if (targetCrane == null)
        {
            targetCrane = gameObject.GetComponentInParent<CraneControl>();
        }

        if (craneOperatorAnimator == null)
        {
            craneOperatorAnimator = gameObject.GetComponent<AnimatorIKControl>();
        }
    }

    /// <summary>
    /// 这么做就行了；
    /// </summary>
    void Update()
    {
        // The local copies follow the crane only while it is controllable. The animator runs only
        // when it is not: its object is hidden, or only the component is turned off when it is on
        // this object.
        if (targetCrane != null && targetCrane.canControl)
        {
            craneRotationInput = targetCrane.craneRotationInput;
            handerStretchInput = targetCrane.handerStretchInput;

            if (craneOperatorAnimator != null)
            {
                if (craneOperatorAnimator.gameObject == gameObject)
                    craneOperatorAnimator.enabled = false;
                else
                    craneOperatorAnimator.gameObject.SetActive(false);
            }
        }
        else
        {
            craneRotationInput = Vector2.zero;
            handerStretchInput = Vector2.zero;


            if (craneOperatorAnimator != null)
            {
                craneOperatorAnimator.enabled = true;
                craneOperatorAnimator.gameObject.SetActive(true);
            }

        }

        #region 手掌动画部分的控制

        // These read targetCrane directly, so the handles follow the crane's input even when the
        // local copies are zeroed. Example: handlerAngle 20 and input x 0.5 give 10° about local
        // x.
        if (rotationHandler != null && targetCrane != null)
        {
            rotationHandlerTargetRotation.x = handlerAngle * targetCrane.craneRotationInput.x;
            rotationHandlerTargetRotation.z = handlerAngle * targetCrane.craneRotationInput.y;
            rotationHandler.localRotation = Quaternion.Euler(rotationHandlerTargetRotation);
        }

        if (stretchHandler != null && targetCrane != null)
        {
            stretchHandlerTargetRotation.x = handlerAngle * targetCrane.handerStretchInput.x;
            stretchHandlerTargetRotation.z = handlerAngle * targetCrane.handerStretchInput.y;
            stretchHandler.localRotation = Quaternion.Euler(stretchHandlerTargetRotation);
        }
        #endregion
    }
}
