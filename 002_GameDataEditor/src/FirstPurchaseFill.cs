using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

/// <summary>
/// used to read config of first purchase and auto assign it to corrsponding content
/// </summary>
public class FirstPurchaseFill : MonoBehaviour
{
    /// <summary>
    /// Items per page.
    /// </summary>
    public int elementCountPerPage = 4;
    public FirstPurchaseItem itemPrefab;
    public Transform itemParent;
    public PageSelect pageSelect;
    public List<GDEUnLockItemData> items = new List<GDEUnLockItemData>();
    public List<FirstPurchaseItem> itemButtons = new List<FirstPurchaseItem>();

    // for some other fill that does not use the zero order outlets
    public bool useOutLetsOrder;

    public FirstPurchaseItem specialItemPrefab;
    public Transform specialItemParent;
    public int targetSpecialItemCount;

    /// <summary>
    /// Loads every unlock item, keeps those with a non-negative order for the chosen list, sorts
    /// ascending by it, and fills one button per item, reusing buttons already made.
    /// </summary>
    public void CreateItems()
    {
        items.Clear();
        var dataKeys = GDEDataExtensions.GetKeysList("UnLockItem");
        for (int i = 0; i < dataKeys.Count; i++)
        {
            GDEUnLockItemData dictionaryDataValue;
            GDEDataManager.DataDictionary.TryGetCustom(dataKeys[i], out dictionaryDataValue);
            items.Add(dictionaryDataValue);
        }

        // remove itmes that does not valuable for first purchase
        for (int i = 0; i < items.Count; i++)
        {
            // A negative order marks an item as not offered in this list; i is stepped back so the
            // shifted item is not skipped.
            if(GetPurchaseSortOrder(items[i],useOutLetsOrder) < 0)
            {
                items.RemoveAt(i);
                i--;
            }
        }

        // sort the list
        items.Sort((GDEUnLockItemData a, GDEUnLockItemData b) =>
        {
            // Subtraction compare; it assumes orders are small enough not to overflow.
            return GetPurchaseSortOrder(a, useOutLetsOrder) - GetPurchaseSortOrder(b, useOutLetsOrder);
        });

        

        // if no special parent, no need create special item
        if (specialItemParent == null)
        {
            targetSpecialItemCount = 0;
        }
        else
        {
            // ensure the special item count does not exceed the item count
            targetSpecialItemCount = Mathf.Clamp(targetSpecialItemCount, 0, items.Count);
        }

        // hide the default prefab
        if (itemPrefab.transform.parent == itemParent || itemPrefab.transform.parent == specialItemParent)
            itemPrefab.gameObject.SetActive(false);

        // default special item prefab as prefab
        if (specialItemPrefab != null)
        {
            // hide the default special prefab
            if (specialItemPrefab.transform.parent == itemParent || specialItemPrefab.transform.parent == specialItemParent)
                specialItemPrefab.gameObject.SetActive(false);
        }

        // default datas
        if (specialItemPrefab == null)
            specialItemPrefab = itemPrefab;

        // set max page
        if (useOutLetsOrder)
        {
            pageSelect.maxPage = 1;
        }
        else
        {
            pageSelect.maxPage = 1;
        }

        for (int i = 0; i < items.Count; i++)
        {
            FirstPurchaseItem newItem = null;
            FirstPurchaseItem copyTarget = i < targetSpecialItemCount ? specialItemPrefab : itemPrefab;
            Transform targetParent = i < targetSpecialItemCount ? specialItemParent : itemParent;
            // Sibling index counts from zero inside each parent, so normal items restart at 0
            // after the special ones.
            int siblingIndex = i < targetSpecialItemCount ? i : i - targetSpecialItemCount;

            // A slot is rebuilt if missing or destroyed; existing buttons keep their parent and
            // are only refilled.
            if (itemButtons.Count <= i || itemButtons[i] == null)
            {
                newItem = Instantiate(copyTarget);
                newItem.gameObject.SetActive(true);
                newItem.transform.SetParent(targetParent);
                // Copying local position and scale after SetParent keeps the clone placed like the
                // template.
                newItem.transform.localPosition = copyTarget.transform.localPosition;
                newItem.transform.localScale = copyTarget.transform.localScale;


                if (itemButtons.Count <= i)
                {
                    itemButtons.Add(newItem);
                }
                else
                {
                    itemButtons[i] = newItem;
                }

                newItem.transform.SetSiblingIndex(siblingIndex);
            }
            else
            {
                newItem = itemButtons[i];
            }

            newItem.FillInfo(items[i]);
        }
    }

    static int GetPurchaseSortOrder(GDEUnLockItemData itemData, bool useOutLetsOrder)
    {
        return useOutLetsOrder
            ? itemData.outletsPurchaseListOrder
            : itemData.firstPurchaseListOrder;
    }
}
