/*
 * One lottery slot in the UI plus the ViewData record behind it. ViewData is built from game data
 * by key, and can swap its unlock item for a backup when the main one is locked. CreateViews
 * creates or reuses slot objects to match a data list, and each slot's SetData then FreshItem
 * pushes icon and text into its widgets. SetAvailable zeroes a locked slot's weight.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using GameDataEditor;
using UnityEngine.UI;

public class LotteryBaseElement : MonoBehaviour
{
    public enum ViewdataType
    {
        empty = 0,
        car = 1,
        cash = 2,
        change = 3,
        removead = 4
    }
    [Serializable]
    public class ViewData
    {
        public string key;
        public string info;
        public Sprite iconSprite;
        /// <summary>
        /// Relative weight; the control divides each range by the running total, so weights need
        /// not add up to 1.
        /// </summary>
        public float probability;
        public int repeatbility;
        public string backupUnlockItemKey;
        public GDEUnLockItemData unLockItem;
        public bool CheckUseBackupUnlockItem()
        {
            // Swaps in the backup unlock item, returning true, only when a backup key is set,
            // differs from the current key and resolves in the data dictionary.
            if(unLockItem.Key != backupUnlockItemKey && !string.IsNullOrEmpty(backupUnlockItemKey))
            {
				if (GDEDataManager.DataDictionary.TryGetCustom(backupUnlockItemKey, out GDEUnLockItemData backupItem) && backupItem != null)
				{
					unLockItem = backupItem;
					return true;
				}
            }
            return false;
        }
        /// <summary>
        /// Resolves the key again as lottery data and copies key, unlock item, weight, repeat value
        /// and backup key. It loads the icon from Resources by the unlock item's path; info is not
        /// set here.
        /// </summary>
        public void SetViewData<T>(T gdeData) where T : IGDEData
        {
            var key = gdeData.Key;
            GDEDataManager.DataDictionary.TryGetCustom(key, out GDELotteryData data);
            this.key = data.Key;
            this.iconSprite = Resources.Load<Sprite>(data.unLockItem.firstPurchaseIcon);
            this.unLockItem = data.unLockItem;
            this.probability = data.probability;
            this.repeatbility = data.repeatbility;
            this.backupUnlockItemKey = data.backupUnlockItemKey;
        }
        static private ViewData GetTargetData(List<ViewData> datas, string key)
        {
            ViewData data = null;
            for (int i = 0; i < datas.Count; i++)
            {
                if (datas[i].key == key)
                {
                    data = datas[i];
                    break;
                }
            }
            return data;
        }
        /// <summary>
        /// Appends a ViewData for each game-data key not yet in the list, in input order; entries
        /// already present keep their values, so repeated calls add no duplicates.
        /// </summary>
        static public void CheckDatas<T>(ref List<ViewData> datas, List<T> gdeDatas) where T : IGDEData
        {
            for (int i = 0; i < gdeDatas.Count; i++)
            {
                CheckAndGetTargetData(ref datas, gdeDatas[i]);
            }
        }
        static public ViewData CheckAndGetTargetData<T>(ref List<ViewData> datas, T gdeData) where T : IGDEData
        {
            var data = GetTargetData(datas, gdeData.Key);
            if(data == null)
            {
                data = new ViewData();
                data.SetViewData(gdeData);
                datas.Add(data);
            }
            return data;
        }
        public string ToString()
		{
			return key + "," +
				unLockItem.info + "," +
				info + "," +
				(iconSprite != null ? iconSprite.name : "") + "," +
				probability;

		}
    }

    public Text nameText;

	public Text infoText;

	public ImageSpriteSizeSetter iconImage;

	public Image itemBg;

	public Sprite choosedSprite;

	public Sprite unChooseSprite;

    /// <summary>
    /// SetData stores the caller's record by reference, so edits here, such as SetAvailable zeroing
    /// probability, also change the entry in the control's viewDatas.
    /// </summary>
    public ViewData data = new ViewData();
    public List<GameObject> selectFlagItems = new List<GameObject>();
    public void ToggleSelectFlag(bool flag)
    {
        UnlockTypePanel.ToggleOjectActive(selectFlagItems, flag);
    }
    public bool isAvailable = true;
    public List<GameObject> availableFlags = new List<GameObject>();
    public List<GameObject> noAvailableFlags = new List<GameObject>();
    public void SetAvailable(bool flag)
    {
        isAvailable = flag;
        UnlockTypePanel.ToggleOjectActive(availableFlags, isAvailable);
        UnlockTypePanel.ToggleOjectActive(noAvailableFlags, !isAvailable);
        // The control's SetDatas calls this before FreshProbabilityList, so a locked slot gets
        // zero weight in the draw; setting true later does not restore the weight.
        if(!isAvailable)
        {
            data.probability = 0;
        }
    }
    public void SetData(ViewData _data)
    {
        if(!Main.CheckUnlockItemsAvailable(_data.unLockItem) && _data.CheckUseBackupUnlockItem())
        {
            data = _data;
            GDEDataManager.DataDictionary.TryGetCustom(data.backupUnlockItemKey, out data.unLockItem);
        }
        else
            data = _data;
        FreshItem();
    }
    [ContextMenu("freshitem")]
    public void FreshItem()
    {
        if (!string.IsNullOrEmpty(data.key))
        {
            this.gameObject.name = data.key;
        }
        // The icon is reloaded from the unlock item on every refresh, replacing the record's
        // sprite, and its object is hidden when no sprite loads.
        data.iconSprite = Resources.Load<Sprite>(data.unLockItem.firstPurchaseIcon);
        iconImage.SetSprite(data.iconSprite);
        var activeIcon = data.iconSprite != null;
        if (iconImage.gameObject.activeSelf != activeIcon)
            iconImage.gameObject.SetActive(activeIcon);
        if (nameText != null)
            nameText.text = data.unLockItem.info;
        if (infoText != null)
            infoText.text = data.info;
    }
    /// <summary>
    /// Makes the first datas.Count slots active: index i reuses a non-null slot, or clones the
    /// prefab under itemParent with its local scale and position, filling a null hole or appending.
    /// Slots past the data count are deactivated, not destroyed.
    /// </summary>
    public static void CreateViews<T>(ref List<T> list, Transform itemParent, T prefab, List<ViewData> datas) where T : LotteryBaseElement
    {
        for (int i = 0; i < datas.Count; i++)
        {
            T item = null;
            if (list.Count <= i || list[i] == null)
            {
                UnlockTypePanel.ToggleOjectActive(prefab, true);
                item = (T)GameObject.Instantiate(prefab);
                item.transform.SetParent(itemParent);
                item.transform.localScale = prefab.transform.localScale;
                item.transform.localPosition = prefab.transform.localPosition;
                if (list.Count <= i)
                {
                    list.Add(item);
                }
                else
                {
                    list[i] = item;
                }
            }
            else
            {
                item = list[i];
            }
            UnlockTypePanel.ToggleOjectActive(list[i], true);
            item.SetData(datas[i]);
        }
        for (int i = datas.Count; i < list.Count; i++)
        {
            UnlockTypePanel.ToggleOjectActive(list[i], false);
        }
        // A prefab sitting under the slot parent is hidden again so it does not show as an extra
        // slot.
        if (prefab.transform.parent == itemParent)
            UnlockTypePanel.ToggleOjectActive(prefab, false);
    }
    public static void FreshViews<T>(List<T> list, List<ViewData> datas, int dataOffset = 0) where T : LotteryBaseElement
    {
        // Slot i shows entry (i + offset) mod count; a negative offset is raised by whole counts,
        // e.g. 5 entries with offset -7 becomes 3, so slot 0 shows entry 3.
        for (; dataOffset < 0 && datas.Count > 0; dataOffset += datas.Count);

        if (dataOffset >= datas.Count && datas.Count > 0)
            dataOffset %= datas.Count;
        for (int i = 0; i < datas.Count; i++)
        {
            list[i].SetData(datas[(i + dataOffset) % datas.Count]);
        }
    }
    public static void ToggleSelect<T>(List<T> list, List<ViewData> datas, bool flag, int specialSelectIndex) where T : LotteryBaseElement
    {
        for (int i = 0; i < datas.Count; i++)
        {
            var item = list[i];
            var subflag = flag;
            // A non-negative specialSelectIndex limits marking to that index mod count, e.g. 7
            // over 5 entries marks only slot 2; a negative one marks every slot.
            if (subflag && specialSelectIndex >= 0 && i != specialSelectIndex % datas.Count)
                subflag = false;
            item.ToggleSelectFlag(subflag);
        }
    }
    public void SetChoose(bool flag)
    {
        itemBg.sprite = flag ? choosedSprite : unChooseSprite;
    }
}
