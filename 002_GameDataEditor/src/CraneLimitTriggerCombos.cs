/*
 * Manages a box of six CraneLimitTrigger children around a disc or cargo and uses their hit counts
 * to zero input components that would push further into a contact. SetTriggerCombosSize lays the
 * box out from limitSize and limitInterval, and GetTriggerCombosSize reads the size back. Reset
 * and SearchChildLimitTrigger find the children by name. SetInverDiretion swaps the
 * forward/backward and left/right references when the owner faces the other way. The two clamp
 * methods only set components to zero and return whether any were zeroed.
 */
using UnityEngine;

/// <summary>
/// 依靠六个触发器来检测爆炸盘移动的方向范围等
/// </summary>
public class CraneLimitTriggerCombos : MonoBehaviour
{
    /// <summary>
    /// 缓冲区大小，一般不设置任何参数；
    /// 但是如果有物体，已经和当前的集合重叠了 - 可以通过控制这个参数来 - 解决碰撞重叠时开始的计算判断问题；
    /// </summary>
    public Vector2 limitInterval = new Vector2(0.1f, 0.1f);

    #region 六个触发器组
    /// <summary>
    /// 默认朝向与 起重机一致
    /// </summary>
    public CraneLimitTrigger forward;
    public CraneLimitTrigger backward;
    public CraneLimitTrigger left;
    public CraneLimitTrigger right;
    public CraneLimitTrigger up;
    public CraneLimitTrigger down;

    /// <summary>
    /// Full inner box size, not half-extents.
    /// </summary>
    public Vector3 limitSize;
    #endregion

    /// <summary>
    /// 将六个方向，对称定位。
    /// 该项方法，在上一个团队显得过于粗犷 - 没有最终的落地；
    /// 当时是直接设置six 触发器的值；没有引用同一个对象；这是最大的问题所在 --》six -》size
    /// 还有-还有更加严重的问题；我们则设定的是宽度，并没有将他转换为localscale值
    /// </summary>
    [ContextMenu("SetTriggerCombosSize")]
    public void SetTriggerCombosSize()
    {
        bool flag = inReverse;

        SetInverDiretion(false);

        forward.transform.localPosition = new Vector3(0, 0, (limitSize.z / 2) + limitInterval.x);
        backward.transform.localPosition = new Vector3(0, 0, -((limitSize.z / 2) + limitInterval.x));

        left.transform.localPosition = new Vector3(-((limitSize.x / 2) + limitInterval.x), 0, 0);
        right.transform.localPosition = new Vector3(((limitSize.x / 2) + limitInterval.x), 0, 0);

        up.transform.localPosition = new Vector3(0, (limitSize.y / 2) + limitInterval.x, 0);
        down.transform.localPosition = new Vector3(0, -((limitSize.y / 2) + limitInterval.x), 0);

        forward.transform.localScale = new Vector3(limitSize.x, limitSize.y, limitInterval.y);
        backward.transform.localScale = new Vector3(limitSize.x, limitSize.y, limitInterval.y);

        left.transform.localScale = new Vector3(limitInterval.y, limitSize.y, limitSize.z);
        right.transform.localScale = new Vector3(limitInterval.y, limitSize.y, limitSize.z);

        up.transform.localScale = new Vector3(limitSize.x, limitInterval.y, limitSize.z);
        down.transform.localScale = new Vector3(limitSize.x, limitInterval.y, limitSize.z);

        SetInverDiretion(flag);
    }

    /// <summary>
    /// 计算六个触发器的size大小
    /// </summary>
    [ContextMenu("GetTriggerCombosSize")]
    public void GetTriggerCombosSize()
    {
        limitSize.x = (Mathf.Abs(right.transform.localPosition.x) - limitInterval.x) * 2;
        limitSize.y = (Mathf.Abs(up.transform.localPosition.y) - limitInterval.x) * 2;
        limitSize.z = (Mathf.Abs(forward.transform.localPosition.z) - limitInterval.x) * 2;

    }

    /// <summary>
    /// Unity calls this when the component is added or reset in the editor, so the children are
    /// rebound and the size is re-read.
    /// </summary>
    public void Reset()
    {
        SearchChildLimitTrigger();
    }

    [ContextMenu("SearchChildLimitTrigger")]
    public void SearchChildLimitTrigger()
    {
        forward = FindLimitTrigger("Forward");
        backward = FindLimitTrigger("Backward");
        left = FindLimitTrigger("Left");
        right = FindLimitTrigger("Right");
        up = FindLimitTrigger("Up");
        down = FindLimitTrigger("Down");

        GetTriggerCombosSize();
    }

    /// <summary>
    /// 颠倒方向
    /// </summary>
    public bool inReverse;

    /// <summary>
    /// 矫正上下左右的方向 - 实现方式同AI_INPUT的方向保持一致；
    /// 这样 - 填入什么方向，就获取什么方向的镜像身份；
    /// </summary>
    /// <param name="flag"></param>
    public void SetInverDiretion(bool flag)
    {
        // 相等则直接不转换
        if (inReverse != flag)
        {
            inReverse = flag;

            CraneLimitTrigger temp = null;

            temp = forward;
            forward = backward;
            backward = temp;

            temp = left;
            left = right;
            right = temp;
        }
    }

    /// <summary>
    /// 获取six目标的触发器；每次rename - 都需要注意；
    /// </summary>
    /// <param name="childName"></param>
    /// <returns></returns>
    public CraneLimitTrigger FindLimitTrigger(string childName)
    {
        CraneLimitTrigger trigger = null;
        Transform childTransform = transform.Find(childName);
        if (childTransform != null)
        {
            trigger = childTransform.GetComponent<CraneLimitTrigger>();
        }
        return trigger;
    }

    /// <summary>
    /// 矫正夹角 - 高度越大，器械的控制也应该越小，
    /// 所以在BOX接触到地面之后，应当不允许进一步向下；
    /// 在接触到地面之前，进一步的向下控制，依然起作用；
    /// </summary>
    public bool ClampBodyRotationInput(ref Vector2 bodyRotationInput)
    {
        float outputX = bodyRotationInput.x;
        float outputY = bodyRotationInput.y;
        bool flag = false;

        // ok
        if (forward != null && forward.hitCount > 0 && outputY < 0)
        {
            // 即离开该方向
            outputY = 0;
            flag = true;
        }
        // ok
        if (backward != null && backward.hitCount > 0 && outputY > 0)
        {
            outputY = 0;
            flag = true;
        }
        // ok
        if (left != null && left.hitCount > 0 && outputX < 0)
        {
            outputX = 0;
            flag = true;
        }
        // ok
        if (right != null && right.hitCount > 0 && outputX > 0)
        {
            //当与碰撞面垂直的时候，夹角会趋向于0
            outputX = 0;
            flag = true;
        }

        // 物体存在，即触碰到了车辆
        if (up != null && up.hitCount > 0 && outputY > 0)
        {
            outputY = 0;
            flag = true;
        }
        // 物体触碰到车辆 - 或者达到地平线
        if (down != null && down.hitCount > 0 && outputY < 0)
        {
            outputY = 0;
            // ? 改为flag 后 - 出现了挡住的情况
            flag = true;
        }

        bodyRotationInput.x = outputX;
        bodyRotationInput.y = outputY;
        return flag;
    }


    /// <summary>
    /// 矫正伸缩的输入；
    /// </summary>
    /// <param name="stretchInput"></param>
    public bool ClampStretchInput(ref Vector2 stretchInput)
    {
        float outputX = stretchInput.x;
        float outputY = stretchInput.y;
        bool flag = false;

        if (forward != null && forward.hitCount > 0 && outputX > 0)
        {
            // 当前的前移，如果是碰撞 - 向前的输入是不允许的
            outputX = 0;
            flag = true;
        }
        if (backward != null && backward.hitCount > 0 && outputX < 0)
        {
            outputX = 0;
            flag = true;
        }
        if (left != null && left.hitCount > 0)
        {

        }
        if (right != null && right.hitCount > 0)
        {

        }

        // 物体存在 - 向上输入向下输入
        if (up != null && up.hitCount > 0)
        {
            if (outputX > 0)
            {
                outputX = 0;
                flag = true;
            }

            if (outputY < 0)
            {
                outputY = 0;
                flag = true;
            }
        }
        // 物体触碰到车辆 - 或者达到地平线
        if (down != null && down.hitCount > 0)
        {
            if (outputX < 0)
            {
                outputX = 0;
                flag = true;
            }

            if (outputY > 0)
            {
                outputY = 0;
                flag = true;
            }
        }

        stretchInput.x = outputX;
        stretchInput.y = outputY;
        return flag;
    }

    /// <summary>
    /// 当设置爆炸盘实体的时候，清空触发器自己的碰撞物体记录列表
    /// </summary>
    public void ClearTriggerColliderList()
    {
        #region 当-探测器 离开之前探测到的实体时，清空该探测器自身的碰撞物体列表
        ClearLimitTrigger(forward);
        ClearLimitTrigger(backward);
        ClearLimitTrigger(left);
        ClearLimitTrigger(right);
        ClearLimitTrigger(up);
        ClearLimitTrigger(down);
        #endregion
    }

    /// <summary>
    /// True if any of the six has a positive hitCount. Unlike the clamps it has no null checks, so
    /// all six must be assigned.
    /// </summary>
    public bool LimitFlag()
    {
        bool flag = false;
        // ok
        if (!flag && forward.hitCount > 0)
        {
            flag = true;
        }
        if (!flag && backward.hitCount > 0)
        {
            flag = true;
        }
        if (!flag && left.hitCount > 0)
        {
            flag = true;
        }
        if (!flag && right.hitCount > 0)
        {
            flag = true;
        }
        if (!flag && up.hitCount > 0)
        {
            flag = true;
        }
        if (!flag && down.hitCount > 0)
        {
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Null-safe, so unassigned triggers are skipped.
    /// </summary>
    public void ClearLimitTrigger(CraneLimitTrigger targetTrigger)
    {
        if (targetTrigger != null)
        {
            targetTrigger.colliderList.Clear();
        }
    }

    /// <summary>
    /// Used during pickup: the cargo's up list and each disc combo's down list are cleared.
    /// </summary>
    public void ClearLimitTriggerUp()
    {
        ClearLimitTrigger(up);
    }
    public void ClearLimitTriggerDown()
    {
        ClearLimitTrigger(down);
    }
}
