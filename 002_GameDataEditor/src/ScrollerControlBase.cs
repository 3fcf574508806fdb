/*
 * Fills an EnhancedScroller from a list given by subclasses through targetList. That list is
 * copied dataNumberMuti times into _data, so the cell count is a multiple of the list length.
 * Cells map back to their list index with a modulo. Start must run before FreshView refills
 * anything, because FreshView leaves a null _data alone.
 */
using UnityEngine;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using GameDataEditor;


public interface ScrollerControlBaseDelegate
{
    void FreshView(bool reloadData = false);
}

public class ScrollerControlBase<DataType, ItemType> : MonoBehaviour, IEnhancedScrollerDelegate, ScrollerControlBaseDelegate

    where DataType: IGDEData, IGDEPropertyIsunlock, IGDEPropertyIcon
    where ItemType : ScrollerElementViewBase<DataType>

{
    /// <summary>
    /// Every cell has this fixed size.
    /// </summary>
    public float CellViewSize = 113;
    // internal member data
    protected SmallList<DataType> _data;
    public EnhancedScroller scroller;
    public EnhancedScrollerCellView cellViewPrefab;
    public Garage garage;
    
    public virtual List<DataType> targetList{
        get { return null; }
    }

    // Use this for initialization
    void Start () {
        scroller.Delegate = this;        
        LoadData();
    }

    void LoadData()
    {
        _data = new SmallList<DataType>();
        // For 4 items and dataNumberMuti 3, this gives 12 entries in the order
        // 0,1,2,3,0,1,2,3,0,1,2,3.
        for (var i = 0; i < scroller.dataNumberMuti; i++)
        {
            for (var j = 0; j < targetList.Count; j++)
            {
                _data.Add(targetList[j]);
            }
        }

        scroller.ReloadData();
    }


    
    public void FreshView(bool reloadData = false)
    {
        if (_data != null)
        {
            _data.Clear();

            for (var i = 0; i < scroller.dataNumberMuti; i++)
            {
                for (var j = 0; j < targetList.Count; j++)
                {
                    _data.Add(targetList[j]);
                }
            }
        }

        // Only a reload rebuilds the cell count. Otherwise the active cells are just redrawn with
        // the refilled data.
        if (reloadData)
            scroller.ReloadData();

        scroller.RefreshActiveCellViews();
    }
    



    /// <summary>
    /// 跳转到指定位置去
    /// </summary>
    /// <param name="item_i"></param>
    public void JumpTo(int item_i)
    {   //让滚动条自动滑动到对应的位置
        if (_data != null)
        {
            // Lands inside the second copy and offsets back by two. For 4 items and item_i 1, this
            // gives 1 - 2 + 4 = 3, two places before item 1's slot at index 5.
            scroller.JumpToDataIndex(item_i - 2 + _data.Count / scroller.dataNumberMuti);
        }
    }

    public int GetNumberOfCells (EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize (EnhancedScroller scroller, int dataIndex)
    {
        return CellViewSize;
    }

    public EnhancedScrollerCellView GetCellView (EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        ItemType cellView = scroller.GetCellView(cellViewPrefab) as ItemType;
        cellView.name = "Cell_" + dataIndex+"_" + dataIndex % (_data.Count/ scroller.dataNumberMuti);
        // For 4 items, dataIndex 9 gives number 9 % 4 = 1, its index in the original list.
        cellView.number = dataIndex % (_data.Count / scroller.dataNumberMuti);
        //同步scroller到每一个cell
        cellView.parentEnhancedScroller = scroller;
        
        cellView.SetData(_data[dataIndex]);    //把数据传给cell (更新图片和文字)
        return cellView;
    }

    
}
