/*
 * Builds the shop list from every GDEShopData entry. When purchases are not allowed, it hides the
 * cash-pack template and, if a watch-ad template is set, clones that template once per entry.
 * Otherwise it hides the template and clones one BuyCashButton per entry, filling each from its
 * data. Existing buttons are kept only when their count still matches the data.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

public class Shop : MonoBehaviour
{

    public List<BuyCashButton> cashPackList = new List<BuyCashButton>();
    public List<GDEShopData> shopDataList = new List<GDEShopData>();

    public BuyCashButton cashPackPrefab;
    public GameObject watchAdItemPrefab;

    void Start()
    {
        FillInfo();
    }


    /// <summary>
    /// ContextMenu lets FillInfo also run from the Inspector.
    /// </summary>
    [ContextMenu("FillInfo")]
    public void FillInfo()
    {
        shopDataList = GDEDataExtensions.GetDataList<GDEShopData>();

        if (!PurchaseAllowableControl.allowable)
        {
            UnlockTypePanel.ToggleOjectActive<BuyCashButton>(cashPackPrefab, false);

            if (watchAdItemPrefab != null)
            {
                for (int i = 0; i < shopDataList.Count; ++i)
                {
                    GameObject watchAdItem = Instantiate(watchAdItemPrefab);
                    watchAdItem.transform.SetParent(watchAdItemPrefab.transform.parent);

                    // Rotation and scale come from the cash-pack template, not the watch-ad one;
                    // position is left as instantiated.
                    watchAdItem.transform.localRotation = cashPackPrefab.transform.localRotation;
                    watchAdItem.transform.localScale = cashPackPrefab.transform.localScale;
                    watchAdItem.gameObject.SetActive(true);
                    // Sibling index i keeps the clones in data order at the front of the shared
                    // parent.
                    watchAdItem.transform.SetSiblingIndex(i);
                }
            }

            return;
        }
        else
        {
            // The template stays in the hierarchy as the source for clones but is itself hidden.
            cashPackPrefab.gameObject.SetActive(false);
        }

        // Example: three existing buttons and four entries destroy all three and rebuild four;
        // three buttons and three entries keep them without refilling.
        if (cashPackList.Count != 0 && cashPackList.Count != shopDataList.Count)
        {
            for (int i = 0; i < cashPackList.Count; ++i)
            {
                if (cashPackList[i] != null)
                    Destroy(cashPackList[i].gameObject);
            }
            cashPackList.Clear();
        }

        if (cashPackList.Count == 0)
        {
            for (int i = 0; i < shopDataList.Count; ++i)
            {
                BuyCashButton cashPack = Instantiate(cashPackPrefab);
                cashPack.transform.SetParent(cashPackPrefab.transform.parent);

                cashPack.transform.localPosition = cashPackPrefab.transform.localPosition;
                cashPack.transform.localRotation = cashPackPrefab.transform.localRotation;
                cashPack.transform.localScale = cashPackPrefab.transform.localScale;
                cashPack.gameObject.SetActive(true);
                cashPack.transform.SetSiblingIndex(i);

                cashPack.FillInfo(shopDataList[i]);
                cashPackList.Add(cashPack);
            }
        }

    }
}
