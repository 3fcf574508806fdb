using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using Firebase.Analytics;
using UnityEngine.SceneManagement;
#if UNITY_IOS
#endif

public class LotteryAxisMoveControl : LotteryBaseControl
{
    public Scrollbar.Direction moveDirection = Scrollbar.Direction.RightToLeft;
    public Transform axisMoveRoot;
    public Transform centerPivot;
    public Transform tempPivot;
    public Transform minLimit;
    public Transform maxLimit;
    public float elementOffset = 200f;
    public int additionRoundCount = 2;
    public bool keepClampItemPosition = true;
    private bool IsHorizontal { get { return moveDirection == Scrollbar.Direction.LeftToRight || moveDirection == Scrollbar.Direction.RightToLeft; } }
    protected override void Start()
    {
        base.Start();
        if(tempPivot == null)
            tempPivot = new GameObject(typeof(LotteryAxisMoveControl) + "_TempPivot").transform;
        tempPivot.SetParent(centerPivot.parent,false);
        SetPosition(tempPivot, 0, false);
    }
    protected override void Update()
	{
        base.Update();
        if(keepClampItemPosition)
        {
            ClampItemPositions();
        }
	}
	protected override void ExcuteAction()
	{
		SetPosition(axisMoveRoot, GetCurrentPointElementIndex(), false);
        this.ApplyLayout();
        base.ExcuteAction();
        var targetVector = axisMoveRoot.localPosition;
        SetPosition(ref targetVector, targetElementIndex + additionRoundCount * items.Count, false);
        SetEase(axisMoveRoot.DOLocalMove(targetVector, duration, false).OnUpdate(ClampItemPositions).OnComplete(Finish));
	}
    public override void ApplyLayout()
    {
        base.ApplyLayout();
        var maxValue = Mathf.Abs(GetPosition(-(items.Count - 1) / 2, false));
        SetPosition(minLimit, -maxValue);
        SetPosition(maxLimit, maxValue);
        for (int i = 0; i < items.Count; i++)
        {
            var item = (LotteryAxisMoveElement)items[i];
            SetPosition(item.transform, i, true);
        }
        ClampItemPositions();
    }
    private Vector3 SetPosition(Transform evt, int offsetCount , bool isElement)
    {
        Vector3 vector = evt.localPosition;
        evt.localPosition = SetPosition(ref vector, offsetCount, isElement);
        return evt.localPosition;
    }
    private Vector3 SetPosition(Transform evt, float value)
    {
        Vector3 vector = evt.localPosition;
        evt.localPosition = SetPosition(ref vector, value);
        return evt.localPosition;
    }
    private Vector3 AdjustPosition(Transform evt, float value)
    {
        Vector3 vector = evt.localPosition;
        evt.localPosition = AdjustPosition(ref vector, value);
        return evt.localPosition;
    }
    private Vector3 SetPosition(ref Vector3 offsetVector, int offsetCount , bool isElement)
    {
        var value = GetPosition(offsetCount, isElement);
        offsetVector = SetPosition(ref offsetVector, value);
        return offsetVector;
    }
    public Vector3 SetPosition(ref Vector3 position , float value)
    {
        if(IsHorizontal)
            position.x = value;
        else
            position.y = value;
        return position;
    }
    public Vector3 AdjustPosition(ref Vector3 position , float value)
    {
        if(IsHorizontal)
            position.x += value;
        else
            position.y += value;
        return position;
    }
    private float GetPosition(int offsetCount , bool isElement)
    {
        var offset = offsetCount * elementOffset;
        var addValue = isElement ? 1 : - 1;
        if (moveDirection == Scrollbar.Direction.LeftToRight || moveDirection == Scrollbar.Direction.BottomToTop)
        {
            addValue *= -1;
        }
        return offset * addValue;
    }
    public float GetPosition(Vector3 position)
    {
        if (IsHorizontal)
            return position.x;
        return position.y;
        
    }
    [ContextMenu("ClampItemPositions")]
    public void ClampItemPositions()
    {
        SetPosition(tempPivot,1, false);
        var offsetValue = Mathf.Abs(GetPosition(tempPivot.position - centerPivot.position));

        var minValue = GetPosition(minLimit.position);
        var maxValue = GetPosition(maxLimit.position);
        var clampValue = Mathf.Abs(elementOffset * items.Count);

        var itemOffsetValue = offsetValue * items.Count;
        var itemPositionValue = 0f;
        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i].transform;
            itemPositionValue = GetPosition(item.position);
            if (itemPositionValue - maxValue > 0f)
            {
                // 超出太多，調整到最左邊
                if (itemPositionValue - maxValue > itemOffsetValue)
                {
                    AdjustPosition(item, -clampValue * (int)((itemPositionValue - maxValue) / itemOffsetValue));
                    itemPositionValue = GetPosition(item.position);
                }
                if(itemPositionValue - itemOffsetValue >= minValue)
                {
                    // 超出最左邊加偏移
                    AdjustPosition(item, -clampValue);
                    itemPositionValue = GetPosition(item.position);
                }
            }
            else if(itemPositionValue - minValue < 0)
            {
                if (itemPositionValue - minValue < -itemOffsetValue)
                {
                    AdjustPosition(item, -clampValue * (int)((itemPositionValue - minValue) / itemOffsetValue));
                    itemPositionValue = GetPosition(item.position);
                }
                if(itemPositionValue + itemOffsetValue <= maxValue)
                {
                    AdjustPosition(item, clampValue);
                    itemPositionValue = GetPosition(item.position);
                }
            }
    
        }
    }
    public override int  GetCurrentPointElementIndex()
	{
        return GetNearstItems(centerPivot);
	}
    public int GetNearstItems(Transform target)
    {
        var index = -1;
        var minDistance = float.MaxValue;
        var dis = 0f;
        var targetPosition = target.position;
        for (int i = 0; i < items.Count; i++)
        {
            dis = Vector3.Distance(targetPosition, items[i].transform.position);
            if(minDistance > dis)
            {
                minDistance = dis;
                index = i;
            }
        }
        return index;
    }
}
