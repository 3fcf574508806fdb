/*
 * Handles the crane's gripping disc: which cargo it holds, the projector shadows under it, and a
 * per-frame yaw correction of the cargo toward a parking center. SetDisCargo swaps the held cargo,
 * clears trigger lists on the combos involved, refreshes the shadow and makes a new cargo
 * kinematic. ForceReleaseTarget drops the cargo through SetDisCargo and restores its physics. Each
 * frame Update flips the cargo's trigger directions by facing, and smooth-damps the rotation
 * root's yaw toward a parking center while the cargo is unblocked. CraneControl sets crane and
 * reads currentCargo and triggerCombos to clamp its input.
 */
using DG.Tweening;
using JointItems;
using UnityEngine;

public class DiscControl : MonoBehaviour
{
    /// <summary>
    /// Set by CraneControl.Start. FreshDiscShadow dereferences it to read inOpenState.
    /// </summary>
    public CraneControl crane;

    #region   描述手掌带动盘 - 应用于查找枢轴点上是否具有实体控制

    /// <summary>
    /// 旋转方向上的控制节点
    /// </summary>
    public Transform cargoRotationAdjustRoot;
    /// <summary>
    /// 链接旋转节点
    /// </summary>
    public Transform cargoConnectRoot;
    /// <summary>
    /// 实体的探测节点
    /// </summary>
    public Transform cargoAreaTrigger;
    /// <summary>
    /// 是否获取了实体
    /// </summary>
    public bool getCargo;
    /// <summary>
    /// 当前实物 - 当地上是实体是会被选中
    /// </summary>
    public Cargocontrol currentCargo;
    #endregion
    #region 爆炸盘

    public GameObject discGameobject;
    /// <summary>
    /// 当前节点 - 六个触发器组
    /// </summary>
    public CraneLimitTriggerCombos[] triggerCombos;
    #endregion

    #region old
    public float moveMaxSpeed = 1f;
    private float minDistance = 0.2f;
    #endregion

    #region new

    public ParkAreaCenterTrigger parkCenterTrigger;
    public Vector3 nowEuler;
    public float targetEuler;
    /// <summary>
    /// 进行微调，当脱离微调状态的时候，立马停止角度纠正；
    /// </summary>
    public bool stopRotation = true;
    public float adjustRotationDuration = 1f;
    public float adjustRotaitonMaxSpeed = 30f;

    /// <summary>
    /// SmoothDamp velocity for the yaw correction, kept across frames.
    /// </summary>
    public float adjustRotaitonVelocity;
    #endregion



    #region  阴影控制部分
    public Transform discShadowRoot;
    public Projector discShadow;
    public Projector discShadowCargo;
    /// <summary>
    /// 投影放缩比例矫正
    /// </summary>
    public float discShadowCargolengthRate = 0.5f;
    #endregion
    /// <summary>
    /// 设置盘的实体
    /// </summary>
    /// <param name="targetCargo"></param>
    public void SetDisCargo(Cargocontrol targetCargo)
    {
        #region 数据方面的转移，包括对当前已经加载的内存的清楚
        if (targetCargo == null)
        {
            if ((currentCargo) != null)
            {
                currentCargo.triggerCombos.ClearTriggerColliderList();
            }
        }
        else
        {
            // 准备获取实体，所以清除当前地面的六个触发器
            targetCargo.triggerCombos.ClearLimitTriggerUp();
            for (int i = 0; i < triggerCombos.Length; i++)
            {
                triggerCombos[i].ClearLimitTriggerDown();
            }
        }

        currentCargo = targetCargo;

        FreshDiscShadow();

        if (currentCargo != null)
        {
            currentCargo.ToggleIsKinematic(true);
        }

        #endregion
    }

    /// <summary>
    /// 强制释放实体
    /// </summary>
    public void ForceReleaseTarget()
    {
        // 强制释放 本质上就是 不进行任何检查，直接运算；
        Cargocontrol sourceCargo = currentCargo;
        // Returns early with nothing held. The cargo is captured first because SetDisCargo(null)
        // clears currentCargo.
        if (sourceCargo == null)
        {
            return;
        }

        #region rename| 矫正状态
        Transform parentRoot = null;
        SetDisCargo(null);

        // 放在平面上，不进行碰撞检查
        sourceCargo.transform.SetParent(parentRoot);
        // 炸弹的位置往上移动
        cargoAreaTrigger.Translate(Vector3.up * sourceCargo.height);

        // 重设状态
        sourceCargo.ToggleIsKinematic(false);
        #endregion
    }

    /// <summary>
    /// 刷新投射阴影 -- 在状态切换之间更新视图；
    /// </summary>
    public void FreshDiscShadow()
    {
        // When closed, the shadow root is hidden. When open, the root is shown and exactly one
        // projector is active: the cargo projector while holding cargo, the plain disc shadow
        // otherwise.
        if (crane.inOpenState)
        {
            SetShadowObjectActive(discShadowRoot, true);

            if (currentCargo != null)
            {
                SetShadowObjectActive(discShadow, false);
                SetShadowObjectActive(discShadowCargo, true);

                discShadowCargo.orthographicSize = currentCargo.length *
                    discShadowCargolengthRate;
            }
            else
            {
                SetShadowObjectActive(discShadow, true);
                SetShadowObjectActive(discShadowCargo, false);
            }
        }
        else
        {
            SetShadowObjectActive(discShadowRoot, false);
        }
    }

    /// <summary>
    /// Skips a null component, then toggles the object it sits on.
    /// </summary>
    private void SetShadowObjectActive<T>(T targetComponent, bool activeFlag)
        where T : Component
    {
        if (targetComponent != null)
        {
            SetShadowObjectActive(targetComponent.gameObject, activeFlag);
        }
    }
    private void SetShadowObjectActive(GameObject targetObject, bool activeFlag)
    {
        // 两次含有一次触发器 - 却不进行重设，这个判断是有必要的；
        if (targetObject != null)
        {
            // Compares activeSelf first, so SetActive is only called on a real change.
            if (targetObject.activeSelf != activeFlag)
            {
                targetObject.SetActive(activeFlag);
            }
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// First sets the cargo's trigger reversal from facing. Then, if the cargo is unblocked, a
    /// parking center exists and it belongs to another root hierarchy, it damps yaw toward that
    /// center; otherwise it only marks stopRotation.
    /// </summary>
    private void Update()
    {
        // 矫正参照物
        nowEuler = cargoRotationAdjustRoot.transform.eulerAngles;

        #region  反向触发条件
        if (currentCargo != null)
        {
            // 叉车的正方向 - 夹角；计算盘的正方向与box的正方向之间的夹角
            if (Vector3.Angle(cargoRotationAdjustRoot.transform.forward, transform.forward) > 90)
            {
                currentCargo.triggerCombos.SetInverDiretion(true);
            }
            else
            {
                currentCargo.triggerCombos.SetInverDiretion(false);
            }
        }
        #endregion

        #region   强制转向微调矫正

        // 夹爪上存在实体 - 并且没有被机械限制 && 停车场中心存在 - 并且机械臂上方的节点，并不是停车箱子的位置；
        if (
                currentCargo != null &&
                !currentCargo.triggerCombos.LimitFlag() &&
                parkCenterTrigger.centerTrigger != null &&
                cargoRotationAdjustRoot != null &&
                // 并不属于同一个箱子，面向自己的箱子，都会计算
                (parkCenterTrigger.centerTrigger.transform.root != cargoRotationAdjustRoot.transform.root)
            )
        {
            // 8/17 --》重写该处的计算；参考计算速度的计算；DOT 的 SmoothDamp 作用的是 Position 我们需要在RadianAngle 上设置 -》默认情况下，父类含有了起重机器的 欧拉角度；所以这里作用与 y 的欧拉角度就行了；
            targetEuler = parkCenterTrigger.centerTrigger.transform.eulerAngles.y;

            // Moves the target by 360 so the damping takes the short way. Example: target 350 with
            // current 10 has a difference of 340, so the target becomes −10 and the turn is 20°.
            // Target 10 with current 350 becomes 370.
            if (Mathf.Abs(targetEuler - nowEuler.y) > 180)
            {
                if (targetEuler - nowEuler.y > 180)
                {
                    targetEuler -= 360;
                }
                else if (targetEuler - nowEuler.y < -180)
                {
                    targetEuler += 360;
                }
            }

            // Only yaw changes, while x and z are kept. The turn is limited by
            // adjustRotationDuration and by adjustRotaitonMaxSpeed in degrees per second.
            cargoRotationAdjustRoot.transform.rotation = Quaternion.Euler(
                nowEuler.x,
                Mathf.SmoothDamp(nowEuler.y, targetEuler, ref adjustRotaitonVelocity, adjustRotationDuration, adjustRotaitonMaxSpeed),
                nowEuler.z);

            stopRotation = false;
        }
        else
        {
            stopRotation = true;
        }

        #endregion
    }


    private Vector3 GetEulerAngles()
    {
        //欧拉角的转换 \ 旋转矫正
        Vector3 tempEluer = transform.localRotation.eulerAngles;

        tempEluer.x = Mathf.Repeat((tempEluer.x + 180), 359) - 180;
        tempEluer.y = Mathf.Repeat((tempEluer.y + 180), 359) - 180;
        tempEluer.z = Mathf.Repeat((tempEluer.z + 180), 359) - 180;

        return tempEluer;
    }

    /// <summary>
    /// 这里有一个很重要的地方，就是 - 如果 与我没有碰撞，则我的范围 - 我则需要重置我自己的范围 - 防止出现我触发了 - 却不运动的情况；
    /// </summary>
    public void ClearAllTriggerCombos()
    {
        for (int i = 0; i < triggerCombos.Length; i++)
        {
            triggerCombos[i].ClearTriggerColliderList();
        }
    }
}
