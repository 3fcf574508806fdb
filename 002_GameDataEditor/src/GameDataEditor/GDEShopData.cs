/*
 * Holds one shop entry: a hotFlag, an icon name and a reference to an unlock item. LoadFromDict
 * takes values from a static definition dictionary, then overlays values saved under
 * "<key>_<field>". Setters save a field only when its value changes. Reset methods restore
 * definition values. ResetAll resets the unlock item, which in turn resets the records it
 * references.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
    [Serializable]
    public class GDEShopData : IGDEData, IGDEPropertyIcon, IGDEPropertyUnLockItem
    {
        #region Public Variables
        public bool hotFlag
        {
            get { return _hotFlag; }
            set
            {
                if (_hotFlag != value)
                {
                    _hotFlag = value;
                    GDEDataManager.SetBool(_key +"_"+ hotFlagKey, _hotFlag);
                }
            }
        }

        /// <summary>
        /// Satisfies IGDEPropertyIcon. Because != compares string contents, changing null to ""
        /// counts as a change and is saved.
        /// </summary>
        public string icon
        {
            get { return _icon; }
            set
            {
                if (_icon != value)
                {
                    _icon = value;
                    GDEDataManager.SetString(_key +"_"+ iconKey, _icon);
                }
            }
        }

        public GDEUnLockItemData unLockItem
        {
            get { return _unLockItem; }
            set
            {
                if (_unLockItem != value)
                {
                    _unLockItem = value;
                    GDEDataManager.SetCustom(_key +"_"+ unLockItemKey, _unLockItem);
                }
            }
        }

        #endregion
        #region Serialized Variables

        [SerializeField]
        private bool _hotFlag;

        [SerializeField]
        private string _icon;

        [SerializeField]
        private GDEUnLockItemData _unLockItem;

        #endregion
        #region Keys

        private static string hotFlagKey = "hotFlag";
        private static string iconKey = "icon";
        private static string unLockItemKey = "unLockItem";
        #endregion
        #region Constructors
        /// <summary>
        /// With the empty key, a setter called before any Load method saves under "_hotFlag",
        /// "_icon" and the like.
        /// </summary>
        public GDEShopData()
        {
            _key = string.Empty;
        }

        public GDEShopData(string key)
        {
            _key = key;
        }

        #endregion
        #region Load Data

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            // Without a definition dictionary, only the saved store is read, with each field's
            // current value as the fallback.
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            dict.TryGetBool(hotFlagKey, out _hotFlag);
            dict.TryGetString(iconKey, out _icon);
            string unLockItemRef;
            dict.TryGetString(unLockItemKey, out unLockItemRef);
            // unLockItem is defined by reference: the string read above is a key into
            // DataDictionary, not the item's data.
            GDEDataManager.DataDictionary.TryGetCustom(unLockItemRef, out _unLockItem);

            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;

            _hotFlag = GDEDataManager.GetBool(_key +"_"+ hotFlagKey, _hotFlag);
            _icon = GDEDataManager.GetString(_key +"_"+ iconKey, _icon);
            _unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key +"_"+ unLockItemKey, _unLockItem);
        }

        #endregion
        #region Reset Variables

        /// <summary>
        /// Restores hotFlag's stored default, then rereads the definition dictionary for _key so
        /// the field matches it.
        /// </summary>
        public void Reset_hotFlag()
        {
            GDEDataManager.ResetToDefault(_key, hotFlagKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(hotFlagKey, out _hotFlag);
        }

        public void Reset_icon()
        {
            GDEDataManager.ResetToDefault(_key, iconKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(iconKey, out _icon);
        }

        public void Reset_unLockItem()
        {
            GDEDataManager.ResetToDefault(_key, unLockItemKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            string unLockItemRef;
            dict.TryGetString(unLockItemKey, out unLockItemRef);
            GDEDataManager.DataDictionary.TryGetCustom(unLockItemRef, out _unLockItem);
            // Assigned through the property, so a saved item that differs from the definition item
            // is written back.
            unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key +"_"+ unLockItemKey, _unLockItem);
            if (unLockItem != null)
                unLockItem.ResetAll();
        }

        #endregion
        #region Reset All
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, hotFlagKey);
            GDEDataManager.ResetToDefault(_key, iconKey);
            GDEDataManager.ResetToDefault(_key, unLockItemKey);
            // Runs before LoadFromDict, so the final reload sees the nested item already reset.
            Reset_unLockItem();

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
        #endregion
    }
}
