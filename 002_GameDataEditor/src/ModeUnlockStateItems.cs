/*
 * Keeps the lock-state visuals in sync with each mode's unlock flag by rechecking every frame. For
 * each button, unlocked-state items go into the show list when it is unlocked and lock-state items
 * when it is locked; the rest go into the hide list. Shown objects are then removed from the hide
 * list, and both lists are applied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModeUnlockStateItems : MonoBehaviour
{
    public List<ModeSelectBaseButton> modeList = new List<ModeSelectBaseButton>();

    public List<GameObject> showItems = new List<GameObject>();
    public List<GameObject> hideItems = new List<GameObject>();

    [ContextMenu("GetModeList")]
    public void GetModeList()
    {
        modeList.Clear();
        modeList.AddRange(gameObject.GetComponentsInChildren<ModeSelectBaseButton>(true));
        // Sorts by ascending world x, as in ModeSelect.GetModeList.
        modeList.Sort((a, b) => { return Math.Sign(a.transform.position.x - b.transform.position.x); });
    }

    // Use this for initialization
    void Start()
    {
        CheckShowItems();
    }

    // Update is called once per frame
    void Update()
    {
        CheckShowItems();
    }

    [ContextMenu("CheckShowItems")]
    public void CheckShowItems()
    {
        showItems.Clear();
        hideItems.Clear();
        for (int i = 0; i < modeList.Count; i++)
        {
            AddItem(ref showItems, ref hideItems, modeList[i].isUnlock, modeList[i].hasUnLockStateItems);
            AddItem(ref showItems, ref hideItems, !modeList[i].isUnlock, modeList[i].lockStateItems);
        }
        // Shown wins: an object shared by one mode's lock items and another mode's unlocked items
        // is kept out of the hide list.
        CullItems(ref hideItems, showItems);
        UnlockTypePanel.ToggleOjectActive(hideItems, false);
        UnlockTypePanel.ToggleOjectActive(showItems, true);
    }
    public static void AddItem(ref List<GameObject> showItems, ref List<GameObject> hideItems, bool flag, List<GameObject> items)
    {
        AddItem(ref showItems, ref hideItems, flag, items.ToArray());
    }
    public static void AddItem(ref List<GameObject> showItems, ref List<GameObject> hideItems, bool flag, params GameObject[] items)
    {
        if (flag)
        {
            showItems.AddRange(items);
        }
        else
        {
            hideItems.AddRange(items);
        }
    }
    public static void CullItems(ref List<GameObject> allItems, List<GameObject> targetCullItems)
    {
        for (int i = 0; i < targetCullItems.Count; i++)
        {
            // Remove drops one occurrence per call, so a duplicate can stay in hideItems; the show
            // list is applied after the hide list.
            allItems.Remove(targetCullItems[i]);
        }
    }
}
