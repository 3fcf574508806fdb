/*
 * Generic EnhancedScroller cell that shows a data entry's icon and lock state. SetData stores the
 * entry and refreshes it. OnClick_Jump moves the scroller to an index offset by centerNumber and,
 * once that jump finishes, reports the saved number.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using EnhancedUI;
using GameDataEditor;

public class ScrollerElementViewBase<DataType> : EnhancedScrollerCellView where DataType : IGDEData, IGDEPropertyIsunlock, IGDEPropertyIcon
{
    public DataType _data;
    public Image view;
    public GameObject lockObj;
    public int number;
    int _number;

    public void SetData(DataType data)
    {
        this._data = data;
        RefreshCellView();
    }

    public override void RefreshCellView()
    {
        SetLock(!(this._data).isunlock);

        // An empty icon name leaves the previous sprite in place.
        if (!string.IsNullOrEmpty(_data.icon))
        {
            view.sprite = UnlockTypePanel.GetIcon(_data.icon);
            view.SetNativeSize();
        }
    }

    public virtual void SetLock(bool isLock)
    {
        lockObj.SetActive(isLock);
    }

    public virtual void OnClick()
    {

    }
    public void OnClick_Jump()
    {
        // A negative target index wraps around the cell count. For example, dataIndex 1 with
        // centerNumber 2 and 10 cells gives -1, which becomes 1 - 2 + 10 = 9.
        int nextIndex = dataIndex - parentEnhancedScroller.centerNumber;
        if (nextIndex < 0)
        {
            nextIndex = dataIndex - parentEnhancedScroller.centerNumber + parentEnhancedScroller.NumberOfCells;
        }
        // The number is saved at click time so that JumpOver reports it after the 0.2 second
        // linear tween completes.
        _number = number;
        parentEnhancedScroller.JumpToDataIndex(nextIndex, 0f, 0f, true, EnhancedScroller.TweenType.linear, 0.2f, JumpOver);
    }

    public void JumpOver()
    {
        parentEnhancedScroller.OnDragEndIndex(_number);
    }
}
