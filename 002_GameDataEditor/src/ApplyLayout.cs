/*
 * Each frame counts the active items, and when the count differs from the last one applied, copies
 * position, anchors and pivot from layout slots to the active items in list order. The first
 * active item takes slot 0, the second slot 1, and so on.
 */
using System.Collections.Generic;
using UnityEngine;

public class ApplyLayout : MonoBehaviour
{
    /// <summary>
    /// Starts at -1 so the first Update always applies a layout, even with zero active items.
    /// </summary>
    private int preactiveNum = -1;
    public List<GameObject> items;

    public List<RectTransform> layouts;

    public bool isReset;

    int currentactiveNum;

    void Start()
    {

    }

    [ContextMenu("GetRectValues")]
    void ResetValue()
    {

    }

    void Update()
    {
        // Only the count is compared, so swapping which items are active while the count stays the
        // same does not relayout.
        if (GetIsChanged())
        {
            ApplyLayoutItems();
        }
    }

    public bool GetIsChanged()
    {
        currentactiveNum = 0;
        // Loops over items.Count and counts the active items.
        for (int i = 0; i < items.Count; i++)
        {
            // activeInHierarchy implies activeSelf, so this counts items active on their own even
            // under an inactive parent.
            if (items[i].gameObject.activeSelf || items[i].gameObject.activeInHierarchy)
            {
                currentactiveNum++;
            }
        }
        // Compared against preactiveNum, the active count ApplyLayoutItems last laid out.
        return currentactiveNum != preactiveNum;
    }

    public void ApplyLayoutItems()
    {
        int n = 0;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].activeSelf || items[i].activeInHierarchy)
            {                
                // layouts needs at least as many entries as there can be active items.
                CopyRectValue(items[i].GetComponent<RectTransform>(), layouts[n]);
                n++;
            }
        }
        // Stores the count, so GetIsChanged is true again only when the active count changes.
        preactiveNum = n;
    }

    public void CopyRectValue(RectTransform copiedValue, RectTransform targetvalue)
    {
        copiedValue.position = targetvalue.position;
        copiedValue.anchorMin = targetvalue.anchorMin;
        copiedValue.anchorMax = targetvalue.anchorMax;
        // anchoredPosition is assigned after the new anchors, so it is applied relative to them.
        copiedValue.anchoredPosition = targetvalue.anchoredPosition;
        copiedValue.pivot = targetvalue.pivot;
    }
}
