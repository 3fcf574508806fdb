/*
 * Drives a crane rig from player axis input. While the crane is open and controllable, each frame
 * reads four virtual axes, zeroes tiny or minor-axis values, and lets the disc's trigger combos
 * and any held cargo's combos zero blocked directions. It then turns the results into speed and
 * direction on the body, arm, stretch and cord joint items. Opening and closing run a joint
 * sequence and report through stored callbacks, and ChangeControl chains a caller's callback to
 * that finish. The disc does not move itself: every frame it copies the arm connector's rotation
 * and smooth-damps toward the cord item's position. State shared with DiscControl runs through
 * disc.crane, disc.currentCargo and inOpenState.
 */
using DG.Tweening;
using JointItems;
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// 起重机控制类与对话接口的实现；
/// <para>控制起重机展开，收起状态；</para>
/// <para>控制起重机运动；</para>
/// <para>控制爆炸盘；</para>
/// </summary>
public class CraneControl : MonoBehaviour
{
    /// <summary>
    /// Registered with SoundSetting in Start and started or stopped by ToggleMoveSound according to
    /// whether the joints are moving.
    /// </summary>
    public AudioSource moveSound;

    /// <summary>
    /// The x component of craneRotationInput drives this body rotation, and the y component drives
    /// hander.
    /// </summary>
    public RotateLocalItem body;
    /// <summary>
    /// Its current value is used as an angle in degrees by CaculateCordLengthLimit when a cargo is
    /// held.
    /// </summary>
    public RotateLocalItem hander;
    /// <summary>
    /// Optional: every use is null-checked, and without it the stretch x input has no effect.
    /// </summary>
    public LineItem stretchHander;
    /// <summary>
    /// While either sequence reports inSequenceActionState, IsCraneMoveing counts the crane as
    /// moving.
    /// </summary>
    public JointItemSequenceAction openCraneSequenceAction;
    public JointItemSequenceAction closeCraneSequenceAction;

    #region   时钟方向/伸缩/爆炸盘运动

    /// <summary>
    /// 控制盘垂直方向的最大位置与最小位置
    /// </summary>
    public Vector2 discCrodLimit = Vector2.zero;
    /// <summary>
    /// 控制盘垂直方向距离地面的最小位置，预留的容错
    /// </summary>
    public float discMinGroudOffset = 0.01f;
    /// <summary>
    /// 控制盘垂直方向距离手柄的最小位置
    /// </summary>
    public float discCrodOpenMinLength = 1;
    #endregion

    #region  控制参数
    /// <summary>
    /// 控制器输入的最小值，防止杂乱输入导致的问题
    /// </summary>
    public float controlInputMinOffset = 0.01f;
    /// <summary>
    /// 控制器输出矫正的倍数
    /// </summary>
    public float controlSingleInputMultiValue = 1.5f;
    /// <summary>
    /// 控制盘阻尼滞后的时间
    /// </summary>
    public float discSmoothDampDuration = 0.5f;
    /// <summary>
    /// 盘影随着buff的不同而出现旋转
    /// </summary>
    private bool isRotateCargo = true;
    #endregion

    #region   爆炸盘的指示阴影配置
    /// <summary>
    /// 探测爆炸盘的下方距离
    /// </summary>
    public float discDistance = 1.5f;
    /// <summary>
    /// 探测实体的高度，长度
    /// </summary>
    public float cargoHeight = 1.5f;
    /// <summary>
    /// 爆炸盘的位置，上下
    /// </summary>
    public int discCameraHeight = 10;
    #endregion

    #region    控制变量
    /// <summary>
    /// 机箱身体旋转输入
    /// </summary>
    public Vector2 craneRotationInput = Vector2.zero;
    /// <summary>
    /// 机箱身体旋转缩放
    /// </summary>
    public Vector2 craneRotationInputScale = Vector2.one;
    /// <summary>
    /// 身体旋转控制器，控制水平|垂直的旋转速度；
    /// </summary>
    public Vector2 craneRotationItemSpeed = Vector2.zero;

    /// <summary>
    /// 机箱手柄伸缩输入
    /// </summary>
    public Vector2 handerStretchInput = Vector2.zero;
    /// <summary>
    /// 机箱手柄伸缩缩放
    /// </summary>
    public Vector2 handerStretchInputScale = Vector2.one;
    /// <summary>
    /// 身体伸缩控制器，控制水平|垂直的移动速度；
    /// </summary>
    public Vector2 handerStretchItemSpeed = Vector2.zero;

    /// <summary>
    /// Read through CrossPlatformInputManager in UpdateControl. An empty cord axis name skips
    /// reading it, so handerStretchInput.y keeps whatever value it already holds.
    /// </summary>
    public string bodyRotationAxisName = "CraneHorizontal";
    public string armRotationAxisName = "CraneArmVertical";
    public string armStretchAxisName = "CraneStretchVertical";
    public string craneCordAxisName = "CraneCordVertical";
    #endregion

    /// <summary>
    /// Gates the whole input path in Update, including the Jump handling. Set true by
    /// OpenHandersFinish, false by CloseHanders, and directly by ChangeControl when the open state
    /// does not change.
    /// </summary>
    public bool canControl = true;

    /// <summary>
    /// 开启时的状态
    /// </summary>
    public bool inOpenState = false;

    /// <summary>
    /// 正在移动
    /// </summary>
    public bool inMoveingCrane = false;

    /// <summary>
    /// 这个标记，当自动动画操作时 - 锁定输入控制
    /// </summary>
    public bool inSequenceAtion = false;

    #region    全局控制脚本
    /// <summary>
    /// 盘控制类
    /// </summary>
    public DiscControl disc;

    /// <summary>
    /// 机械臂的连接目标
    /// </summary>
    public Transform discArmConnectTarget;
    /// <summary>
    /// Snapped to discArmConnectTarget every frame, and the disc copies its rotation.
    /// </summary>
    public Transform discArmConnectRoot;
    /// <summary>
    /// Cord item whose current value UpdateControl holds between discCrodLimit.x and
    /// discCrodLimit.y. It is also the point the disc smooth-damps toward.
    /// </summary>
    public MoveLocalItem discCrodItem;
    /// <summary>
    /// Velocity state for Vector3.SmoothDamp. It must persist between frames for the damping to be
    /// continuous.
    /// </summary>
    public Vector3 discNowSmoothDampSpeed;


    /// <summary>
    /// 当前已经装配的实体实例
    /// </summary>
    public Cargocontrol loadedCargo = null;

    /// <summary>
    /// 目标选择
    /// </summary>
    public Vector3 cargoTargetRotation;
    public float cargoTargetRotationY;

    public string firestCameraViewName;
    public string discCameraViewName;
    public string moveCameraViewName;
    public string godCameraViewName;

    #endregion

    #region 摄像机相关
    public Vector3 shadowPosition;
    public Transform craneCameraTarget;

    /// <summary>
    /// 根节点，用来进行开启关闭操作
    /// </summary>
    public Transform craneRootItem;

    #endregion

    /// <summary>
    /// 当前游戏控制
    /// </summary>
    public CarParkGameRule gamerule;

    #region righability
    /// <summary>
    /// Fetched in Start from this object. A positive Jump axis zeroes its velocity.
    /// </summary>
    Rigidbody rigidbody;
    #endregion

    // Use this for initialization
    void Awake()
    {
    }

    /// <summary>
    /// Registers the move sound and refreshes the disc shadow. It then links the disc back to this
    /// crane, so DiscControl can read inOpenState when it refreshes its shadow.
    /// </summary>
    void Start()
    {
        SoundSetting.AdditionSoundAudio(moveSound, true);
        disc.FreshDiscShadow();

        disc.crane = this;

        // Both the crane and the disc start with no cargo, whatever was set in the inspector.
        loadedCargo = null;
        disc.currentCargo = null;

        // Joint items start at their full configured speeds, before any input scales them.
        ResetJointItemActionSpeed();
        rigidbody = gameObject.GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Per frame, the input path runs first, and only while controllable and open. Then the moving
    /// flag and sound are updated. Last, the disc is moved to follow the arm connector and the cord
    /// item.
    /// </summary>
    void Update()
    {
        if (canControl)
        {
            if (inOpenState)
            {
                // Recomputed every frame before input is applied, so the clamps in UpdateControl
                // use the arm's current angle and the current cargo.
                CaculateCordLengthLimit();

                // While the cord item is moving, a held cargo is forced to the world rotation
                // cargoTargetRotation.
                if (discCrodItem.InActionState())
                {
                    if (isRotateCargo && loadedCargo != null)
                    {
                        loadedCargo.gameObject.transform.rotation = Quaternion.Euler(cargoTargetRotation);
                    }
                }
                else
                {
                    RaycastHit hit;
                    // With cargo, the ray starts cargoHeight below the disc so it begins under the
                    // load. Example: disc at y=5 with cargoHeight 1.5 casts from y=3.5 down by at
                    // most discDistance 1.5, to y=2.
                    float offset = 0f;
                    if (loadedCargo != null)
                    {
                        offset = cargoHeight;
                    }
                    // 本质上是发射了一条射线，探测垂直方向是否碰撞到了目标
                    Physics.Raycast(disc.gameObject.transform.position + Vector3.down * offset, Vector3.down, out hit, discDistance);
                }

                // Manual input is applied only while no automatic sequence has locked it.
                if (!inSequenceAtion)
                {
                    UpdateControl();
                }
            }

            if (CrossPlatformInputManager.GetAxis("Jump") > 0)
            {
                rigidbody.velocity = Vector3.zero;
            }

        }

        if (gamerule == null)
        {
            gamerule = CarParkGameRule.Instance;
        }

        // Moving only counts when this crane is the current vehicle's target crane. IsCraneMoveing
        // also writes inMoveingCrane, and this line overwrites it with the combined result.
        inMoveingCrane = (IsCraneMoveing() && CarParkGameRule.Instance.currentVehicleType != null && CarParkGameRule.Instance.currentVehicleType.targetCrane == this);

        // The sound plays while moving and when canControl equals inOpenState, so both true or
        // both false. Example: after CloseHanders both are false, so motion in the close sequence
        // still plays the sound.
        ToggleMoveSound(inMoveingCrane && canControl == inOpenState);

        discArmConnectRoot.position = discArmConnectTarget.position;
        disc.transform.rotation = discArmConnectRoot.transform.rotation;
        // Unlimited max speed, so discSmoothDampDuration alone sets the lag. At 0.5 the disc takes
        // roughly half a second to settle on the cord item's position.
        disc.transform.position = Vector3.SmoothDamp(disc.transform.position, discCrodItem.transform.position, ref discNowSmoothDampSpeed, discSmoothDampDuration, float.MaxValue);
    }

    /// <summary>
    /// Sets the cord range. The upper bound y is the connect target's world height minus
    /// discMinGroudOffset and minus any cargo height. Example: height 8, offset 0.01, cargo height
    /// 1.5 gives 6.49. The lower bound x is discCrodOpenMinLength. With cargo it becomes tan(arm
    /// angle) × (half cargo length + min length). Example: 30°, length 4, min 1 gives 0.577 × 3 ≈
    /// 1.73.
    /// </summary>
    private void CaculateCordLengthLimit()
    {
        discCrodLimit.y = discArmConnectTarget.transform.position.y - discMinGroudOffset;
        if (disc.currentCargo != null)
        {
            discCrodLimit.y -= disc.currentCargo.height;
        }

        discCrodLimit.x = discCrodOpenMinLength;
        if (disc.currentCargo != null)
        {
            //dist * tan(angle)
            discCrodLimit.x = Mathf.Tan(hander.GetCurrentValue() * Mathf.Deg2Rad) * (disc.currentCargo.length / 2 + discCrodOpenMinLength);
        }
    }

    private void CloseAllCamera()
    {
    }

    public System.Action changeControlFinishAction;
    /// <summary>
    /// Stores the callback, replacing any pending one. If the requested mode differs from
    /// inOpenState, it opens or closes the arm, and ChangeControlFinish runs when that sequence
    /// ends. Otherwise it only sets canControl and calls back at once.
    /// </summary>
    public void ChangeControl(bool isCraneMode, System.Action callback)
    {
        Debug.Log(gameObject.name + " --> ChangeControl " + isCraneMode + " --> call back :" + (callback != null ? callback.Method.Name : " null"));

        changeControlFinishAction = callback;

        // 进行开关机械臂操作
        if (isCraneMode != inOpenState)
        {
            if (isCraneMode)
            {
                OpenHanders(ChangeControlFinish);
            } else
            {
                CloseHanders(ChangeControlFinish);
            }
        } else
        {
            // 进行 -控制开关
            canControl = isCraneMode;

            // 控制器未改变 直接返回接口
            ChangeControlFinish();
        }

    }

    /// <summary>
    /// Does not clear the stored action, so a later call invokes the same callback again.
    /// </summary>
    public void ChangeControlFinish()
    {
        if (changeControlFinishAction != null)
        {
            changeControlFinishAction();
        }
    }

    public void OpenHanders()
    {
        OpenHanders(null);
    }

    public System.Action openHandersFinishAction;
    /// <summary>
    /// The parent and local pose are captured only on the first open, and later opens reuse those
    /// values.
    /// </summary>
    Transform targetParent;
    Vector3 craneItemLocalPosition;
    Vector3 craneItemLocalRotaiton;
    public Rigidbody craneRigid;

    /// <summary>
    /// Detaches and freezes the root, resets joint speeds and starts the open sequence. It then
    /// clears every disc trigger list so stale contacts do not block input. canControl and
    /// inOpenState only turn true when the sequence finishes.
    /// </summary>
    public void OpenHanders(System.Action callback)
    {
        // 设置父类 在动画开启的时候
        DealCraneParent(true);
        openHandersFinishAction = callback;

        // 重置机械臂的速度
        ResetJointItemActionSpeed();
        // 动画开启
        openCraneSequenceAction.BeginSequenceAction(OpenHandersFinish);

        // 清空-所有正在探测的触发器
        disc.ClearAllTriggerCombos();
    }

    /// <summary>
    /// When opening, it records the original parent and local pose once. It then adds a fully
    /// frozen Rigidbody and unparents the root into the scene. When closing, it destroys that
    /// Rigidbody and restores the parent together with the recorded local position and rotation.
    /// </summary>
    public void DealCraneParent(bool openFlag)
    {
        // 如果是开启的时候
        if (openFlag)
        {
            // root组件 的起始父类
            if (targetParent == null)
            {
                targetParent = craneRootItem.parent;

                // 这里注意，使用localposition很重要；lossyscale的伸缩，导致，最终我们获取到的位置是变化的；
                craneItemLocalPosition = craneRootItem.localPosition;
                craneItemLocalRotaiton = craneRootItem.localRotation.eulerAngles;
            }

            // FreezeAll keeps the added body from moving or rotating the detached root under
            // physics.
            craneRigid = craneRootItem.gameObject.AddComponent<Rigidbody>();
            craneRigid.constraints = RigidbodyConstraints.FreezeAll;
            craneRootItem.SetParent(null);
        }
        // 如果是关闭的时候
        else
        {
            // 销毁刚体
            if (craneRigid != null)
            {
                Destroy(craneRigid);
            }

            // 这个时候，我们需要强制还原rotation
            craneRootItem.SetParent(targetParent);

            // The local snapshot is written back after reparenting, so the pose matches the one
            // taken before detaching.
            craneRootItem.localPosition = craneItemLocalPosition;
            craneRootItem.localRotation = Quaternion.Euler(craneItemLocalRotaiton);
        }
    }

    /// <summary>
    /// The only place both flags turn true. The shadow refresh afterwards therefore sees the open
    /// state.
    /// </summary>
    public void OpenHandersFinish()
    {
        #region 开启
        canControl = true;
        inOpenState = true;
        #endregion

        disc.FreshDiscShadow();

        if (openHandersFinishAction != null)
        {
            openHandersFinishAction();
        }
    }

    public void CloseHanders()
    {
        CloseHanders(null);
    }

    public System.Action closeHandersFinishAction;
    /// <summary>
    /// Unlike opening, it restores the parent and clears both flags before the sequence starts.
    /// Input therefore stops and the shadow hides at once, and the callback only follows the
    /// sequence end.
    /// </summary>
    public void CloseHanders(System.Action callback)
    {
        // 设置父类 在动画开启的时候

        DealCraneParent(false);

        closeHandersFinishAction = callback;

        canControl = false;
        inOpenState = false;

        // 动画开启
        disc.FreshDiscShadow();
        ResetJointItemActionSpeed();
        closeCraneSequenceAction.BeginSequenceAction(CloseHandersFinish);
    }

    /// <summary>
    /// Changes no state; it only forwards to the stored callback.
    /// </summary>
    public void CloseHandersFinish()
    {
        if (closeHandersFinishAction != null)
        {
            closeHandersFinishAction();
        }
    }

    /// <summary>
    /// Pipeline: read and scale four axes, apply the dead zone, keep the dominant axis of each
    /// pair, and let trigger combos zero blocked directions. It then converts each value into a
    /// speed and a direction on its joint item, and stops a move that would push the cord item past
    /// its limits.
    /// </summary>
    public void UpdateControl()
    {
        if (canControl && inOpenState && !inSequenceAtion)
        {
            craneRotationInput.x = CrossPlatformInputManager.GetAxis(bodyRotationAxisName);
            craneRotationInput.x *= craneRotationInputScale.x;

            // y本质上和x一样，只是转动一个轴的时候，是不同的 当然，肯定要进行映射，不然的话 - 控制出现问题
            craneRotationInput.y = CrossPlatformInputManager.GetAxis(armRotationAxisName);
            craneRotationInput.y *= craneRotationInputScale.y;

            // 正对mac的相机控制器进行映射处理
            handerStretchInput.x = CrossPlatformInputManager.GetAxis(armStretchAxisName);
            handerStretchInput.x *= handerStretchInputScale.x;
            if (craneCordAxisName.Length > 0)
            {
                handerStretchInput.y = CrossPlatformInputManager.GetAxis(craneCordAxisName);
                // 上下方向，当按下DOWN -z 不变
                handerStretchInput.y = -handerStretchInput.y;
                handerStretchInput.y *= handerStretchInputScale.y;
            }

            //判断输入是否小于幅度 然后 输入 0;
            if (Mathf.Abs(craneRotationInput.x) < controlInputMinOffset)
            {
                craneRotationInput.x = 0;
            }
            if (Mathf.Abs(craneRotationInput.y) < controlInputMinOffset)
            {
                craneRotationInput.y = 0;
            }
            ClampSingleInput(ref craneRotationInput);

            if (Mathf.Abs(handerStretchInput.x) < controlInputMinOffset)
            {
                handerStretchInput.x = 0;
            }
            if (Mathf.Abs(handerStretchInput.y) < controlInputMinOffset)
            {
                handerStretchInput.y = 0;
            }

            ClampSingleInput(ref handerStretchInput);


            #region 矫正输入 -- 存在阻挡现象
            // Every disc combo, and then the held cargo's combo, can only zero components and
            // never enlarge them. The order of the loop therefore does not change the result.
            for (int i = 0; i < disc.triggerCombos.Length; i++)
            {
                // 修正输入
                disc.triggerCombos[i].ClampBodyRotationInput(ref craneRotationInput);
                disc.triggerCombos[i].ClampStretchInput(ref handerStretchInput);
            }

            if (disc.currentCargo != null)
            {
                disc.currentCargo.triggerCombos.ClampBodyRotationInput(ref craneRotationInput);
                disc.currentCargo.triggerCombos.ClampStretchInput(ref handerStretchInput);
            }

            #endregion

            #region 应用输入值来控制 -- 是否需要控制权限呢？

            // The sign gives -1, 0 or 1 and the magnitude sets the speed. Example: input 0.5 with
            // speed 40 gives actionSpeed 20. Multiplying the direction by float.MaxValue leaves
            // the item no reachable end point.
            int direction = Math.Sign(craneRotationInput.x);
            body.actionSpeed = Mathf.Abs(craneRotationInput.x * craneRotationItemSpeed.x);
            // 设置动画方向
            body.SetActionDirection(direction, direction * float.MaxValue);

            // 控制手臂上下位置
            direction = Math.Sign(craneRotationInput.y);
            hander.actionSpeed = Mathf.Abs(craneRotationInput.y * craneRotationItemSpeed.y);
            // Lowering the arm while the cord value is above its upper bound snaps the cord to
            // that bound and stops the arm this frame. Raising it while the cord value is below
            // the lower bound sends the cord to that bound and also stops the arm.
            if (direction < 0)
            {
                // fix 未监测完整系统层次 - 矫正rotationinput的输入 电机不转动，但是还是会运动；
                if (discCrodLimit.y < discCrodItem.GetCurrentValue())
                {
                    // 强制移动到下限位置
                    discCrodItem.SetTargetValue(discCrodLimit.y, true);
                    direction = 0;
                }

            }
            else if (direction > 0)
            {
                if (discCrodLimit.x > discCrodItem.GetCurrentValue())
                {
                    discCrodItem.SetTargetValue(discCrodLimit.x);
                    direction = 0;
                }

            }

            hander.SetActionDirection(direction, direction * float.MaxValue);

            #region rename| 机械臂伸缩
            if (stretchHander != null)
            {
                direction = Math.Sign(handerStretchInput.x);
                stretchHander.actionSpeed = Mathf.Abs(handerStretchInput.x * handerStretchItemSpeed.x);
                stretchHander.SetActionDirection(direction, direction * float.MaxValue);
            }
            #endregion

            // 控制爆炸盘上下位置
            direction = Math.Sign(handerStretchInput.y);
            discCrodItem.actionSpeed = Mathf.Abs(handerStretchInput.y * handerStretchItemSpeed.y);
            if (direction > 0)
            {
                // fix 未监测完整系统层次 - 矫正rotationinput的输入 电机不转动，但是还是会运动；
                if (discCrodLimit.y < discCrodItem.GetCurrentValue())
                {
                    // 强制移动到下限位置
                    discCrodItem.SetTargetValue(discCrodLimit.y, true);
                    direction = 0;
                }
            }
            else if (direction < 0)
            {
                if (discCrodLimit.x > discCrodItem.GetCurrentValue())
                {
                    discCrodItem.SetTargetValue(discCrodLimit.x);
                    direction = 0;
                }
            }
            discCrodItem.SetActionDirection(direction, direction * float.MaxValue);
            #endregion

        }
    }

    /// <summary>
    /// 鉴于可能手臂部分的存在的速度需求，故而独立出这个设置速度的接口
    /// </summary>
    public void ResetJointItemActionSpeed()
    {
        // Restores full configured speeds. Open and close call it before their sequences, and
        // UpdateControl overwrites these values every frame with input-scaled ones.
        body.actionSpeed = craneRotationItemSpeed.x;
        hander.actionSpeed = craneRotationItemSpeed.y;
        if (stretchHander != null)
        {
            stretchHander.actionSpeed = handerStretchItemSpeed.x;
        }
        discCrodItem.actionSpeed = handerStretchItemSpeed.y;
    }
    /// <summary>
    /// Keeps only a clearly dominant axis. With multiplier 1.5, (0.9, 0.5) loses y because 0.9 &gt;
    /// 0.75. For (0.6, 0.5), neither 0.6 &gt; 0.75 nor 0.5 &gt; 0.9 holds, so both are kept. The
    /// second test sees the already updated y.
    /// </summary>
    public void ClampSingleInput(ref Vector2 sourceInput)
    {
        if (Mathf.Abs(sourceInput.x) > Mathf.Abs(sourceInput.y) * controlSingleInputMultiValue)
        {
            sourceInput.y = 0;
        }
        if (Mathf.Abs(sourceInput.y) > Mathf.Abs(sourceInput.x) * controlSingleInputMultiValue)
        {
            sourceInput.x = 0;
        }
    }

    /// <summary>
    /// 读取并且判断当前机械是否在运行；
    /// </summary>
    /// <returns></returns>
    public bool IsCraneMoveing()
    {
        bool flag = false;
        if (!flag)
        {
            if (openCraneSequenceAction.inSequenceActionState ||
                closeCraneSequenceAction.inSequenceActionState)
            {
                flag = true;
            }
        }

        if (!flag)
        {
            if (body.InActionState())
            {
                flag = true;
            }
        }

        if (!flag)
        {
            if (hander.InActionState())
            {
                flag = true;
            }
        }

        if (stretchHander != null && !flag)
        {
            if (stretchHander.InActionState())
            {
                flag = true;
            }
        }

        if (!flag)
        {
            if (discCrodItem.InActionState())
            {
                flag = true;
            }
        }

        inMoveingCrane = flag;
        return flag;
    }

    /// <summary>
    /// 音效模块
    /// </summary>
    /// <param name="playFlag"></param>
    public void ToggleMoveSound(bool playFlag)
    {
        if (playFlag)
        {
            if (!moveSound.isPlaying)
            {
                moveSound.Play();
            }
        }
        else
        {
            if (moveSound.isPlaying)
            {
                moveSound.Stop();
            }
        }
    }
}
