/*
 * Moves a camera rig to follow a target, turning and placing a child named AnchorPoint at a set
 * distance and offset from it, with smoothing driven by the active SmoothFollowData. A named view
 * is chosen from cameraList and applied through GetCameraValue, which stores data.Copy() in
 * nowFollowData; UpdateCamera then changes that object each frame (angle and position offsets,
 * distance). UpdateCamera runs from whichever of Update, LateUpdate or FixedUpdate matches
 * updateType. Update also measures targetSpeed, which drives the jump tilt and is read by other
 * components. viewTarget resolves target to a named sub-point when the target has a
 * SmoothFllowTargetList.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class SmoothFollow : MonoBehaviour
{
    public delegate void SmoothFollowEvent(Transform starget, SmoothFollowData nowsfdata);

    public SmoothFollowUpdateType updateType;

    public Transform target;

    /// <summary>
    /// Resolves the point to look at: the list entry named after the current view, or the target
    /// itself. The lookup runs again only when the target, the list's transform or the view name
    /// changes; otherwise the cached point is returned.
    /// </summary>
    Transform viewTarget
    {
        get
        {
            //没有目标,无法获取
            if (target == null)
            {
                _viewTarget = null;
                cacheTarget = null;
                return _viewTarget;
            }
            //如果发生变化,则更新目标
            if (cacheTarget != target || ((targetList != null && targetList.transform != target) || cacheViewName != nowFollowData.name))
            {
                //只有目标物体变化了 ,负责只会更新视角目标点列表
                if (cacheTarget != target || (targetList != null && targetList.transform != target))
                {
                    cacheTarget = target;
                    targetList = cacheTarget.GetComponent<SmoothFllowTargetList>();
                }
                cacheViewName = nowFollowData.name;
                //获取视角目标点
                _viewTarget = targetList == null ? cacheTarget : targetList.GetTarget(nowFollowData.name);
                if (viewTarget == null)
                {
                    _viewTarget = cacheTarget;//缓存目标
                }
            }
            return _viewTarget; //目标视线
        }
    }
    [SerializeField]
    Transform _viewTarget;
    [SerializeField]
    SmoothFllowTargetList targetList;
    Transform cacheTarget;
    string cacheViewName;

    public List<SmoothFollowData> cameraList = new List<SmoothFollowData>();

    public Vector3 crossWallOffset = Vector3.zero;//贴墙后的偏移 好像没用到

    public SmoothFollowData nowFollowData;

    /// <summary>
    /// Smoothed Euler angles and anchor local position; frames that use smoothing lerp from these.
    /// </summary>
    Vector3 wantAngle;

    bool fixPosition = true;

    Vector3 wantPosition;

    /// <summary>
    /// Current jump tilt, added to the X angle.
    /// </summary>
    float jumpangleOffset = 0;

    Transform AnchorPoint;

    /// <summary>
    /// View data waiting to be applied when the fade calls FadeChange.
    /// </summary>
    SmoothFollowData sfdsave;

    Transform nextTarget;//下一个目标

    /// <summary>
    /// Distance from the view data at selection time, restored when wall detection finds nothing in
    /// the way.
    /// </summary>
    float oldDistance;//相机与物体距离

    float rayKeepTime;

    /// <summary>
    /// Holds the view target's position from the previous frame.
    /// </summary>
    Vector3 oldSpeed = Vector3.zero;

    public Vector3 targetSpeed = Vector3.zero;

    public SmoothFollowEvent OnChangeTarget;//改变目标

    public SmoothFollowEvent OnChangeCamera;

    void Start()
    {
        if (nowFollowData != null)
        {
            GetCameraValue(nowFollowData, false);
        }
    }

    //返回相机数据
    public SmoothFollowData ReturnCamera(string getCameraName)
    {
        // Returns the first entry with a matching name, or null.
        for (int i = 0; i < cameraList.Count; i++)
        {
            if (cameraList[i].name == getCameraName)
            {
                return cameraList[i];
            }
        }
        return null;
    }

    //换下一个目标
    public void ChangeTargetAtNext(Transform newTarget)
    {
        // Takes effect only at the next GetCameraValue call, which moves it into target.
        nextTarget = newTarget;
    }

    //当前目标,立马改变
    public void ChangeTargetNow(Transform newTarget)
    {
        target = newTarget;

        if (OnChangeTarget != null)
        {
            OnChangeTarget.Invoke(target, nowFollowData);
        }
    }

    //刷新相机数据
    public void FreashCameraData(string getCameraName, SmoothFollowData newData)
    {
        // Replaces every matching entry; the active view keeps its values until it is selected
        // again.
        for (int i = 0; i < cameraList.Count; i++)
        {
            if (cameraList[i].name == getCameraName)
            {
                cameraList[i] = newData;
            }
        }
    }

    //跳转视角
    public void ChangeCameraByNameWithFade(string getCameraName, float ftime = 0.5f, float keeptime = 0.0f)
    {
        sfdsave = ReturnCamera(getCameraName);
        // Passes this object and the name of FadeChange, which applies the stored view without
        // smoothing.
        FadeEffect.DoFade(ftime, this.gameObject, "FadeChange", keeptime);
    }

    void FadeChange()
    {
        GetCameraValue(sfdsave, false);
    }

    public void ChangeCameraByName(string getCameraName, bool smooth = true)
    {
        SmoothFollowData nsfd = ReturnCamera(getCameraName);//拿名字去找
        //没找到会有报错
        if (nsfd == null)
        {
            Debug.LogError(" can find camera view " + getCameraName);
        }

        // On a miss this still runs and receives null, which only logs.
        GetCameraValue(nsfd, smooth);
    }

    void GetCameraValue(SmoothFollowData data, bool smooth = true)
    {
        if (data != null)
        {
            nowFollowData = data.Copy();

            oldDistance = nowFollowData.distance;

            // A pending target is applied together with the view change, so listeners get the new
            // pair.
            if (nextTarget != null)
            {
                target = nextTarget;
                nextTarget = null;
            }

            if (!smooth)
            {
                // Snap calls: the first may only locate AnchorPoint, and the later ones place it.
                // wantAngle and wantPosition are then copied from the result, so the next smoothed
                // frames start from the snapped pose.
                UpdateCamera(true);
                UpdateCamera(true);
                UpdateCamera(true);

                wantAngle = this.transform.eulerAngles;
                // Needs a child named AnchorPoint.
                wantPosition = this.transform.Find("AnchorPoint").transform.localPosition;
            }
            Debug.Log("changeto" + nowFollowData.name);

            if (OnChangeCamera != null)
            {
                OnChangeCamera(target, nowFollowData);
            }
        }
        else
        {
            Debug.Log("没有这个名字的摄像头.");
        }
    }

    bool isShaking = false;
    //震动效果的调用值都写死
    public void ShakeCamera(
        float duration,
        float strength = 1, //震动强度
        int vibrato = 10, //震动次数
        float randmness = 90f,
        bool snapping = false
        )
    {
        // A new shake is ignored while one is running. AnchorPoint is set inside UpdateCamera, so
        // an update must have run first.
        if (!isShaking && nowFollowData.useShake)
        {
            //摄像头震动
            AnchorPoint.GetComponentInChildren<Camera>().transform.DOShakePosition(duration, strength, vibrato, randmness, snapping).OnComplete(ShakeOver);
            isShaking = true;
        }
    }
    ///震动还原
    void ShakeOver()
    {
        // Puts the camera back at the anchor's origin after the shake moved it.
        AnchorPoint.GetComponentInChildren<Camera>().transform.localPosition = Vector3.zero;
        isShaking = false;
    }

    public void UpdateCamera(bool ignoreTimedeltaTime = false)
    {
        if (!viewTarget)
        {
            return;
        }
        //旋转部分方式为平滑直接跟随,否者单轴平滑过渡
        if (nowFollowData.motionType == CameraMotionType.AxleLerpMode)
        {
            if (nowFollowData.rotationVec3Damping.x != 0)//判断是否是无效数字
            {
                wantAngle.x = Mathf.LerpAngle(wantAngle.x, viewTarget.eulerAngles.x + nowFollowData.angleOffset.x, nowFollowData.rotationVec3Damping.x * Time.deltaTime);
            }
            else
            {
                wantAngle.x = Mathf.LerpAngle(wantAngle.x, nowFollowData.angleOffset.x, 3 * Time.deltaTime);
            }
            if (nowFollowData.rotationVec3Damping.y != 0)
            {
                wantAngle.y = Mathf.LerpAngle(wantAngle.y, viewTarget.eulerAngles.y + nowFollowData.angleOffset.y, nowFollowData.rotationVec3Damping.y * Time.deltaTime);
            }
            else
            {
                wantAngle.y = Mathf.LerpAngle(wantAngle.y, nowFollowData.angleOffset.y, 3 * Time.deltaTime);
            }
            if (nowFollowData.rotationVec3Damping.z != 0)
            {
                wantAngle.z = Mathf.LerpAngle(wantAngle.z, viewTarget.eulerAngles.z + nowFollowData.angleOffset.z, nowFollowData.rotationVec3Damping.z * Time.deltaTime);
            }
            else
            {
                wantAngle.z = Mathf.LerpAngle(wantAngle.z, nowFollowData.angleOffset.z, 3 * Time.deltaTime);
            }
        }

        //是否使用弹跳带动角度效果
        if (nowFollowData.useJumpRoateEffect)
        {
            // Tilt follows vertical speed. With jumpRotateValue 2, speed.y 10 and a max of 15, the
            // value 20 clamps to 15 and is approached at 5 per second.
            jumpangleOffset = Mathf.Lerp(jumpangleOffset, Mathf.Clamp(nowFollowData.jumpRotateValue * targetSpeed.y, nowFollowData.jumpMinAngle, nowFollowData.jumpMaxAngle), 5 * Time.deltaTime);
        }
        else
        {
            jumpangleOffset = Mathf.Lerp(jumpangleOffset, 0, 5 * Time.deltaTime);
        }
        //单轴平滑 lerp视角
        if (nowFollowData.motionType == CameraMotionType.AxleSingleLerpMode)
        {
            // Whole-rotation mode: the target rotation composed with angleOffset, blended as a
            // quaternion.
            wantAngle = Quaternion.Lerp(Quaternion.Euler(wantAngle), Quaternion.Euler(viewTarget.eulerAngles) * Quaternion.Euler(nowFollowData.angleOffset), nowFollowData.singleRotationDamping * Time.deltaTime).eulerAngles;
        }

        // Local anchor goal, for example distance 5 with offset (0,1,0) gives (0,1,-5).
        wantPosition = Vector3.Lerp(wantPosition, new Vector3(0, 0, -nowFollowData.distance) + nowFollowData.positionOffset, nowFollowData.distanceDamping * Time.deltaTime);
        if (AnchorPoint)
        {
            if (ignoreTimedeltaTime)
            {
                AnchorPoint.localPosition = new Vector3(0, 0, -nowFollowData.distance) + nowFollowData.positionOffset;
            }
            else
            {
                AnchorPoint.localPosition = wantPosition;
            }
        }
        else
        {
            // The first pass only looks up the anchor, so it stays unplaced until the next call.
            AnchorPoint = this.transform.Find("AnchorPoint").transform;
        }

        //是否让相机一直旋转
        if (nowFollowData.useLineRotate && !ignoreTimedeltaTime)
        {
            // Skipped during snaps, so the repeated snap calls add no drift.
            nowFollowData.angleOffset.x += nowFollowData.rotateSpeed.x * Time.deltaTime;
            nowFollowData.angleOffset.y += nowFollowData.rotateSpeed.y * Time.deltaTime;
            nowFollowData.angleOffset.z += nowFollowData.rotateSpeed.z * Time.deltaTime;
        }

        //是否让相机一直移动
        if (nowFollowData.useLineMove && !ignoreTimedeltaTime)
        {
            nowFollowData.positionOffset.x += nowFollowData.lineMoveSpeed.x * Time.deltaTime;
            nowFollowData.positionOffset.y += nowFollowData.lineMoveSpeed.y * Time.deltaTime;
            nowFollowData.positionOffset.z += nowFollowData.lineMoveSpeed.z * Time.deltaTime;
        }

        if (ignoreTimedeltaTime)//忽略时差
        {
            // Snap: exact rotation and the target's position, with no lag.
            this.transform.rotation = Quaternion.Euler(viewTarget.eulerAngles + nowFollowData.angleOffset);
            this.transform.position = viewTarget.position;
        }
        else
        {
            this.transform.rotation = Quaternion.Euler(wantAngle + new Vector3(jumpangleOffset, 0, 0));
            FixPosition(viewTarget.position);
        }

        //是否检测墙壁  
        if (nowFollowData.isDetectWall)
        {
            RaycastHit hit;
            // A line from the pivot to the anchor. A hit shortens distance to the hit point, and
            // the next frame's wantPosition uses it. Without a hit, distance goes back to
            // oldDistance.
            if (Physics.Linecast(this.transform.position, AnchorPoint.position, out hit, (int)nowFollowData.cullLayer))
            {
                nowFollowData.distance = Vector3.Distance(this.transform.position, hit.point);
            }
            else
            {
                nowFollowData.distance = oldDistance;
            }
        }
    }

    //位置矫正,此方法的目的:将position从世界坐标系转为相对世界坐标系
    void FixPosition(Vector3 position)
    {
        if (nowFollowData.usePositionDamping)
        {
            //将位置转换为以viewTorget为根节点的子节点的相对世界坐标
            Vector3 localPos = viewTarget.InverseTransformPoint(this.transform.position);
            if (nowFollowData.positionDamping.x == 0)
            {
                localPos.x = 0;
            }
            else
            {
                localPos.x = Mathf.Lerp(localPos.x, 0, nowFollowData.positionDamping.x * Time.deltaTime);
            }
            if (nowFollowData.positionDamping.y == 0)
            {
                localPos.y = 0;
            }
            else
            {
                localPos.y = Mathf.Lerp(localPos.y, 0, nowFollowData.positionDamping.y * Time.deltaTime);
            }
            if (nowFollowData.positionDamping.z == 0)
            {
                localPos.z = 0;
            }
            else
            {
                localPos.z = Mathf.Lerp(localPos.z, 0, nowFollowData.positionDamping.z * Time.deltaTime);
            }
            this.transform.position = viewTarget.TransformPoint(localPos);
        }
        else
        {
            this.transform.position = position;
        }
    }

    void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        if (updateType == SmoothFollowUpdateType.LateUpdate)
        {
            UpdateCamera();
        }
    }

    void Update()
    {
        if (!target)
        {
            return;
        }

        if (updateType == SmoothFollowUpdateType.Update)
        {
            UpdateCamera();
        }
        //每帧更新速度
        if (Time.deltaTime != 0)
        {
            // Measured in Update whatever updateType is.
            targetSpeed = (viewTarget.position - oldSpeed) / Time.deltaTime;
        }

        oldSpeed = viewTarget.position;//保存当前位置
    }

    void FixedUpdate()
    {
        if (!target)
        {
            return;
        }

        if (updateType == SmoothFollowUpdateType.FixedUpdate)
        {
            UpdateCamera();
        }
    }
}
