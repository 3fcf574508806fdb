/*
 * Holds one scene entry's isunlock flag and a reference to its unlock item. LoadFromDict fills the
 * fields from a static definition dictionary, then overlays values saved under "<key>_<field>".
 * Property setters save a field only when its value changes. The Reset methods restore definition
 * values, and ResetAll also resets the referenced unlock item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
    [Serializable]
    public class GDESceneDataData : IGDEData, IGDEPropertyIsunlock, IGDEPropertyUnLockItem
    {
        #region Public Variables
        /// <summary>
        /// A new value is saved at once. For key "scene1" it goes under "scene1_isunlock". Setting
        /// the same value writes nothing.
        /// </summary>
        public bool isunlock
        {
            get { return _isunlock; }
            set
            {
                if (_isunlock != value)
                {
                    _isunlock = value;
                    GDEDataManager.SetBool(_key +"_"+ isunlockKey, _isunlock);
                }
            }
        }

        /// <summary>
        /// Assigning an item saves it through SetCustom under "&lt;key&gt;_unLockItem". The item's
        /// own fields are saved under its own key by its setters.
        /// </summary>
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
        private bool _isunlock;

        [SerializeField]
        private GDEUnLockItemData _unLockItem;

        #endregion
        #region Keys

        /// <summary>
        /// Each name is both the definition-dictionary key and the suffix of the saved key.
        /// Renaming one leaves values already saved unread.
        /// </summary>
        private static string isunlockKey = "isunlock";
        private static string unLockItemKey = "unLockItem";
        #endregion
        #region Constructors
        /// <summary>
        /// The key stays empty until a Load method sets it, so a setter called first saves under a
        /// key like "_isunlock".
        /// </summary>
        public GDESceneDataData()
        {
            _key = string.Empty;
        }

        public GDESceneDataData(string key)
        {
            _key = key;
        }

        #endregion
        #region Load Data

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            // The definition stores the unlock item as a string key. That key is resolved to the
            // item object through DataDictionary.
            dict.TryGetBool(isunlockKey, out _isunlock);
            string unLockItemRef;
            dict.TryGetString(unLockItemKey, out unLockItemRef);
            GDEDataManager.DataDictionary.TryGetCustom(unLockItemRef, out _unLockItem);

            // Runs after the definition read, so the saved-store getters are given the definition
            // values as their fallbacks.
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;

            _isunlock = GDEDataManager.GetBool(_key +"_"+ isunlockKey, _isunlock);
            _unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key +"_"+ unLockItemKey, _unLockItem);
        }

        #endregion
        #region Reset Variables

        public void Reset_isunlock()
        {
            GDEDataManager.ResetToDefault(_key, isunlockKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(isunlockKey, out _isunlock);
        }

        public void Reset_unLockItem()
        {
            GDEDataManager.ResetToDefault(_key, unLockItemKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            string unLockItemRef;
            dict.TryGetString(unLockItemKey, out unLockItemRef);
            GDEDataManager.DataDictionary.TryGetCustom(unLockItemRef, out _unLockItem);
            unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key +"_"+ unLockItemKey, _unLockItem);
            // The reset cascades, so the referenced item's own fields are reset too. A null
            // reference is left alone.
            if (unLockItem != null)
                unLockItem.ResetAll();
        }

        #endregion
        #region Reset All
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, isunlockKey);
            GDEDataManager.ResetToDefault(_key, unLockItemKey);
            Reset_unLockItem();

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
        #endregion
    }
}
