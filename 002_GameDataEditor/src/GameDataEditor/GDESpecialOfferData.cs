/*
 * Holds one special offer record's fields (an availability flag, a show duration, two wait times,
 * an icon string, one unlock item and a list of unlock items) and keeps them in step with
 * GDEDataManager. LoadFromDict reads the fields from a definition dictionary. LoadFromSavedData
 * then overlays any value saved under "<key>_<field>", using the current field as the fallback.
 * The property setters write back to saved data only when the value changes, while the items list
 * is written only when Set_items is called. The Reset methods clear a saved value, then re-read
 * the record's dictionary so fields return to their defined values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

namespace GameDataEditor
{
    /// <summary>
    /// The record key set in a constructor or in LoadFromDict prefixes every saved-data key, so it
    /// must be set before any setter runs; with the parameterless constructor it is empty, and
    /// setting available stores under "_available".
    /// </summary>
    [Serializable]
    public class GDESpecialOfferData : IGDEData, IGDEPropertyIcon, IGDEPropertyAvailable, IGDEPropertyUnLockItem, IGDEPropertyShowDuration, IGDEPropertyNormalWaitTime, IGDEPropertyPurchaseWaitTime
    {
        #region Public Variables
        public bool available
        {
            get { return _available; }
            set
            {
                // Writes only on change, so assigning the same value again does not touch saved
                // data; with key "Offer1", a change to true is stored under "Offer1_available".
                if (_available != value)
                {
                    _available = value;
                    GDEDataManager.SetBool(_key +"_"+ availableKey, _available);
                }
            }
        }

        public int showDuration
        {
            get { return _showDuration; }
            set
            {
                if (_showDuration != value)
                {
                    _showDuration = value;
                    GDEDataManager.SetInt(_key +"_"+ showDurationKey, _showDuration);
                }
            }
        }

        public int normalWaitTime
        {
            get { return _normalWaitTime; }
            set
            {
                if (_normalWaitTime != value)
                {
                    _normalWaitTime = value;
                    GDEDataManager.SetInt(_key +"_"+ normalWaitTimeKey, _normalWaitTime);
                }
            }
        }

        public int purchaseWaitTime
        {
            get { return _purchaseWaitTime; }
            set
            {
                if (_purchaseWaitTime != value)
                {
                    _purchaseWaitTime = value;
                    GDEDataManager.SetInt(_key +"_"+ purchaseWaitTimeKey, _purchaseWaitTime);
                }
            }
        }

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
                // The check uses != on GDEUnLockItemData, so SetCustom runs only when a different
                // item is assigned; edits made inside the current item do not pass through this
                // setter.
                if (_unLockItem != value)
                {
                    _unLockItem = value;
                    GDEDataManager.SetCustom(_key +"_"+ unLockItemKey, _unLockItem);
                }
            }
        }

        /// <summary>
        /// Public field with no persisting setter: after replacing or editing the list, call
        /// Set_items, or the change stays in memory only and a later LoadFromSavedData may replace
        /// it with the saved list.
        /// </summary>
        public List<GDEUnLockItemData> items;
        public void Set_items()
        {
            GDEDataManager.SetCustomList(_key +"_"+ itemsKey, items);
        }

        #endregion
        #region Serialized Variables

        [SerializeField]
        private bool _available;

        [SerializeField]
        private int _showDuration;

        [SerializeField]
        private int _normalWaitTime;

        [SerializeField]
        private int _purchaseWaitTime;

        [SerializeField]
        private string _icon;

        [SerializeField]
        private GDEUnLockItemData _unLockItem;

        #endregion
        #region Keys

        /// <summary>
        /// Field names used both as keys in the definition dictionary and as suffixes of the
        /// saved-data keys.
        /// </summary>
        private static string availableKey = "available";
        private static string showDurationKey = "showDuration";
        private static string normalWaitTimeKey = "normalWaitTime";
        private static string purchaseWaitTimeKey = "purchaseWaitTime";
        private static string iconKey = "icon";
        private static string unLockItemKey = "unLockItem";
        private static string itemsKey = "items";
        #endregion
        #region Constructors
        public GDESpecialOfferData()
        {
            _key = string.Empty;
        }

        public GDESpecialOfferData(string key)
        {
            _key = key;
        }

        #endregion
        #region Load Data

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            // With no definition dictionary, the fields keep their current values, which serve as
            // fallbacks for the saved-data lookup.
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            dict.TryGetBool(availableKey, out _available);
            dict.TryGetInt(showDurationKey, out _showDuration);
            dict.TryGetInt(normalWaitTimeKey, out _normalWaitTime);
            dict.TryGetInt(purchaseWaitTimeKey, out _purchaseWaitTime);
            dict.TryGetString(iconKey, out _icon);
            // The dictionary holds the unlock item as a string reference, which is resolved to the
            // object through GDEDataManager.DataDictionary.
            string unLockItemRef;
            dict.TryGetString(unLockItemKey, out unLockItemRef);
            GDEDataManager.DataDictionary.TryGetCustom(unLockItemRef, out _unLockItem);
            dict.TryGetCustomList(itemsKey, out items);

            // Runs last so saved values override the definition values just read; a field with
            // nothing saved keeps its dictionary value.
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;

            // The current field is passed as the fallback, so this step replaces only values that
            // have saved data.
            _available = GDEDataManager.GetBool(_key +"_"+ availableKey, _available);
            _showDuration = GDEDataManager.GetInt(_key +"_"+ showDurationKey, _showDuration);
            _normalWaitTime = GDEDataManager.GetInt(_key +"_"+ normalWaitTimeKey, _normalWaitTime);
            _purchaseWaitTime = GDEDataManager.GetInt(_key +"_"+ purchaseWaitTimeKey, _purchaseWaitTime);
            _icon = GDEDataManager.GetString(_key +"_"+ iconKey, _icon);
            _unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key +"_"+ unLockItemKey, _unLockItem);
            items = GDEDataManager.GetCustomList<GDEUnLockItemData>(_key +"_"+ itemsKey, items);
        }

        #endregion
        #region Reset Variables

        public void Reset_available()
        {
            // Clearing the saved value first, then re-reading the record's dictionary, sets the
            // field back to its defined value.
            GDEDataManager.ResetToDefault(_key, availableKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(availableKey, out _available);
        }

        public void Reset_showDuration()
        {
            GDEDataManager.ResetToDefault(_key, showDurationKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(showDurationKey, out _showDuration);
        }

        public void Reset_normalWaitTime()
        {
            GDEDataManager.ResetToDefault(_key, normalWaitTimeKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(normalWaitTimeKey, out _normalWaitTime);
        }

        public void Reset_purchaseWaitTime()
        {
            GDEDataManager.ResetToDefault(_key, purchaseWaitTimeKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(purchaseWaitTimeKey, out _purchaseWaitTime);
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
            // Assigning through the property rather than the field means a changed item is written
            // back with SetCustom; ResetAll then clears the item's own saved fields.
            unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key +"_"+ unLockItemKey, _unLockItem);
            unLockItem.ResetAll();
        }

        public void Reset_items()
        {
            GDEDataManager.ResetToDefault(_key, itemsKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetCustomList<GDEUnLockItemData>(itemsKey, out items);
            items = GDEDataManager.GetCustomList<GDEUnLockItemData>(_key +"_"+ itemsKey, items);
            // Each list element also resets its own saved fields, not just the list stored under
            // this record's key.
            items.ForEach(x => x.ResetAll());
        }
        #endregion
        #region Reset All
        public void ResetAll()
        {
            // All seven saved keys are cleared before reloading; otherwise the LoadFromSavedData
            // step inside LoadFromDict would bring the old saved values back.
            GDEDataManager.ResetToDefault(_key, iconKey);
            GDEDataManager.ResetToDefault(_key, availableKey);
            GDEDataManager.ResetToDefault(_key, itemsKey);
            GDEDataManager.ResetToDefault(_key, unLockItemKey);
            GDEDataManager.ResetToDefault(_key, showDurationKey);
            GDEDataManager.ResetToDefault(_key, normalWaitTimeKey);
            GDEDataManager.ResetToDefault(_key, purchaseWaitTimeKey);
            // These two also reset the nested unlock items, which clearing this record's keys does
            // not reach.
            Reset_unLockItem();
            Reset_items();

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
        #endregion
    }
}
