/*
 * Lays out the active children of targetRoot on a 3D grid. When executeInEditModeFlag is set,
 * Update compares the layout settings and the active child count with the copies taken at the last
 * SortPosition, and re-sorts only when something changed. SortPosition can also be run from the
 * context menu.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GridSetPosition : MonoBehaviour
{

    public Transform targetRoot;
    public Vector3 startPosition = Vector3.zero;
    public Vector3 offset = new Vector3(10,0,10);
    public int columnCount = 5;
    public int rowCount = 5 ;

    /// <summary>
    /// Snapshot of the settings at the last sort. oldOffset starts at zero, so the default offset
    /// makes the first check ask for a sort.
    /// </summary>
    private Vector3 oldStartPosition = Vector3.zero;
    private Vector3 oldOffset ;
    private int oldcolumnCount ;
    private int oldRowCount = 5;
    public bool ignoreHeight;
    public bool executeInEditModeFlag ;

    public int activeCount;
    void Reset()
    {
        targetRoot = transform;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(executeInEditModeFlag)
        if(CheckNeedSortPosition())
        {
            SortPosition();
        }
    }
    public bool CheckNeedSortPosition()
    {
        if(targetRoot == null)
        {
            return false;
        }
        if( startPosition != oldStartPosition || offset != oldOffset || columnCount != oldcolumnCount || rowCount != oldRowCount || activeCount != GetActiveCount(targetRoot)
        )
        {
            return true;
        }
        return false;
    }
    [ContextMenu("SortPosition")]
    public void SortPosition()
    {

        oldStartPosition = startPosition;
        oldOffset = offset;
        Vector3 targetPosition = Vector3.zero;
        activeCount = GetActiveCount(targetRoot);
        oldcolumnCount = columnCount;
        oldRowCount = rowCount;

        int currentItemIndex = 0;
        for (int i = 0; i < targetRoot.childCount; i++)
        {
            // Inactive children keep their position and take no grid slot.
            if (targetRoot.GetChild(i).gameObject.activeSelf)
            {
                // x walks the columns, z the rows, and y the layers of rowCount*columnCount items.
                // With 5x5 and offset (10,0,10), item 7 lands at (20,0,10) and item 27, in layer
                // 1, at (20,0,0), both plus startPosition. A columnCount or rowCount of zero
                // throws on the division.
                targetPosition = new Vector3(offset.x * (currentItemIndex % columnCount), offset.y * (currentItemIndex / (rowCount * columnCount)), offset.z * (currentItemIndex % (rowCount * columnCount) / columnCount)) + startPosition;
                if (ignoreHeight)
                {
                    targetPosition.y = targetRoot.GetChild(i).localPosition.y;
                }
                targetRoot.GetChild(i).localPosition = targetPosition;
                currentItemIndex++;
            }
        }
    }
    private int GetActiveCount(Transform root)
    {
        int result = 0;
        for (int i = 0; i < root.childCount; i++)
        {
            if (root.GetChild(i).gameObject.activeSelf)
            {
                result++;
            }
        }
        return result;
    }
}
