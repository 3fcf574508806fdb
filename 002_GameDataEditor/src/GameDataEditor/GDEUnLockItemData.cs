/*
 * Describes one unlockable item: integer amounts and list orders, several strings, and references
 * to an unlock type record and an item type record. Each field has a definition value in a static
 * dictionary and may have a saved value under "<key>_<field>". LoadFromDict reads the definition
 * and then overlays the saved value; LoadFromSavedData reads only saved values. Setters save a
 * field as soon as its value changes. ResetAll restores every field, resets both referenced
 * records, then reloads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
    [Serializable]
    public class GDEUnLockItemData : IGDEData, IGDEPropertyInfo
    {
        #region Public Variables
        /// <summary>
        /// ItemsLayout.SetItem shows this number instead of info when itemType.Key is "CashPack". A
        /// change is saved under "&lt;key&gt;_coin"; for key "item7" that is "item7_coin".
        /// </summary>
        public int coin
        {
            get { return _coin; }
            set
            {
                if (_coin != value)
                {
                    _coin = value;
                    GDEDataManager.SetInt(_key +"_"+ coinKey, _coin);
                }
            }
        }

        public int goodCount
        {
            get { return _goodCount; }
            set
            {
                if (_goodCount != value)
                {
                    _goodCount = value;
                    GDEDataManager.SetInt(_key +"_"+ goodCountKey, _goodCount);
                }
            }
        }

        /// <summary>
        /// Plain ints saved on change in the same way as coin. The setter applies no range check.
        /// </summary>
        public int firstPurchaseListOrder
        {
            get { return _firstPurchaseListOrder; }
            set
            {
                if (_firstPurchaseListOrder != value)
                {
                    _firstPurchaseListOrder = value;
                    GDEDataManager.SetInt(_key +"_"+ firstPurchaseListOrderKey, _firstPurchaseListOrder);
                }
            }
        }

        public int outletsPurchaseListOrder
        {
            get { return _outletsPurchaseListOrder; }
            set
            {
                if (_outletsPurchaseListOrder != value)
                {
                    _outletsPurchaseListOrder = value;
                    GDEDataManager.SetInt(_key +"_"+ outletsPurchaseListOrderKey, _outletsPurchaseListOrder);
                }
            }
        }

        /// <summary>
        /// Kept as text, not a number. Any change of contents, including null to "", is saved.
        /// </summary>
        public string usd
        {
            get { return _usd; }
            set
            {
                if (_usd != value)
                {
                    _usd = value;
                    GDEDataManager.SetString(_key +"_"+ usdKey, _usd);
                }
            }
        }

        public string purchaseId
        {
            get { return _purchaseId; }
            set
            {
                if (_purchaseId != value)
                {
                    _purchaseId = value;
                    GDEDataManager.SetString(_key +"_"+ purchaseIdKey, _purchaseId);
                }
            }
        }

        /// <summary>
        /// Implements IGDEPropertyInfo. ItemsLayout.SetItem shows this text for every item whose
        /// type key is not "CashPack".
        /// </summary>
        public string info
        {
            get { return _info; }
            set
            {
                if (_info != value)
                {
                    _info = value;
                    GDEDataManager.SetString(_key +"_"+ infoKey, _info);
                }
            }
        }

        /// <summary>
        /// ItemsLayout.SetItem passes this string to Resources.Load&lt;Sprite&gt;, so it names a
        /// sprite path under a Resources folder.
        /// </summary>
        public string firstPurchaseIcon
        {
            get { return _firstPurchaseIcon; }
            set
            {
                if (_firstPurchaseIcon != value)
                {
                    _firstPurchaseIcon = value;
                    GDEDataManager.SetString(_key +"_"+ firstPurchaseIconKey, _firstPurchaseIcon);
                }
            }
        }

        public string firstPurchaseUnlock
        {
            get { return _firstPurchaseUnlock; }
            set
            {
                if (_firstPurchaseUnlock != value)
                {
                    _firstPurchaseUnlock = value;
                    GDEDataManager.SetString(_key +"_"+ firstPurchaseUnlockKey, _firstPurchaseUnlock);
                }
            }
        }

        /// <summary>
        /// A change is saved through SetCustom under "&lt;key&gt;_unlockType". Reset_unlockType and
        /// ResetAll also reset the record itself.
        /// </summary>
        public GDEUnlockTypeData unlockType
        {
            get { return _unlockType; }
            set
            {
                if (_unlockType != value)
                {
                    _unlockType = value;
                    GDEDataManager.SetCustom(_key +"_"+ unlockTypeKey, _unlockType);
                }
            }
        }

        /// <summary>
        /// ItemsLayout.SetItem reads itemType.Key with no null check, so an item shown there needs
        /// this set.
        /// </summary>
        public GDEItemTypeData itemType
        {
            get { return _itemType; }
            set
            {
                if (_itemType != value)
                {
                    _itemType = value;
                    GDEDataManager.SetCustom(_key +"_"+ itemTypeKey, _itemType);
                }
            }
        }

        #endregion
        #region Serialized Variables

        /// <summary>
        /// These private fields carry SerializeField so Unity serializes them. The Load methods
        /// write them directly rather than through the setters, so loading does not trigger saves.
        /// </summary>
        [SerializeField]
        private int _coin;

        [SerializeField]
        private int _goodCount;

        [SerializeField]
        private int _firstPurchaseListOrder;

        [SerializeField]
        private int _outletsPurchaseListOrder;

        [SerializeField]
        private string _usd;

        [SerializeField]
        private string _purchaseId;

        [SerializeField]
        private string _info;

        [SerializeField]
        private string _firstPurchaseIcon;

        [SerializeField]
        private string _firstPurchaseUnlock;

        [SerializeField]
        private GDEUnlockTypeData _unlockType;

        [SerializeField]
        private GDEItemTypeData _itemType;

        #endregion
        #region Keys

        /// <summary>
        /// Each name is both the field's key in the definition dictionary and the suffix of its
        /// saved key. Renaming one leaves previously saved values unread.
        /// </summary>
        private static string coinKey = "coin";
        private static string goodCountKey = "goodCount";
        private static string firstPurchaseListOrderKey = "firstPurchaseListOrder";
        private static string outletsPurchaseListOrderKey = "outletsPurchaseListOrder";
        private static string usdKey = "usd";
        private static string purchaseIdKey = "purchaseId";
        private static string infoKey = "info";
        private static string firstPurchaseIconKey = "firstPurchaseIcon";
        private static string firstPurchaseUnlockKey = "firstPurchaseUnlock";
        private static string unlockTypeKey = "unlockType";
        private static string itemTypeKey = "itemType";
        #endregion
        #region Constructors
        /// <summary>
        /// With no key, saved keys begin with the separator alone, as in "_coin", until a Load
        /// method assigns the real key.
        /// </summary>
        public GDEUnLockItemData()
        {
            _key = string.Empty;
        }

        /// <summary>
        /// Stores only the key. Fields keep their type defaults (0 and null) until LoadFromDict or
        /// LoadFromSavedData runs.
        /// </summary>
        public GDEUnLockItemData(string key)
        {
            _key = key;
        }

        #endregion
        #region Load Data

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            // Set first, because LoadFromSavedData and every setter build saved keys from it.
            _key = dataKey;
            // A null dictionary skips the definitions. The saved store is then read with the
            // current field values as fallbacks.
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            // Plain values are read straight from the definition dictionary into the backing
            // fields.
            dict.TryGetInt(coinKey, out _coin);
            dict.TryGetInt(goodCountKey, out _goodCount);
            dict.TryGetInt(firstPurchaseListOrderKey, out _firstPurchaseListOrder);
            dict.TryGetInt(outletsPurchaseListOrderKey, out _outletsPurchaseListOrder);
            dict.TryGetString(usdKey, out _usd);
            dict.TryGetString(purchaseIdKey, out _purchaseId);
            dict.TryGetString(infoKey, out _info);
            dict.TryGetString(firstPurchaseIconKey, out _firstPurchaseIcon);
            dict.TryGetString(firstPurchaseUnlockKey, out _firstPurchaseUnlock);
            // References are stored as string keys. Each key is looked up in DataDictionary to get
            // the record of the named type.
            string unlockTypeRef;
            dict.TryGetString(unlockTypeKey, out unlockTypeRef);
            GDEDataManager.DataDictionary.TryGetCustom(unlockTypeRef, out _unlockType);
            string itemTypeRef;
            dict.TryGetString(itemTypeKey, out itemTypeRef);
            GDEDataManager.DataDictionary.TryGetCustom(itemTypeRef, out _itemType);

            // Runs last, so each getter gets the definition value as its fallback. For example,
            // with a definition coin of 100, GetInt is called with 100, so a saved "item7_coin" of
            // 250 replaces it.
            LoadFromSavedData(dataKey);
        }

        /// <summary>
        /// Each getter is given the field's current value as its fallback, so the order of the two
        /// Load methods decides which value wins.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;

            _coin = GDEDataManager.GetInt(_key +"_"+ coinKey, _coin);
            _goodCount = GDEDataManager.GetInt(_key +"_"+ goodCountKey, _goodCount);
            _firstPurchaseListOrder = GDEDataManager.GetInt(_key +"_"+ firstPurchaseListOrderKey, _firstPurchaseListOrder);
            _outletsPurchaseListOrder = GDEDataManager.GetInt(_key +"_"+ outletsPurchaseListOrderKey, _outletsPurchaseListOrder);
            _usd = GDEDataManager.GetString(_key +"_"+ usdKey, _usd);
            _purchaseId = GDEDataManager.GetString(_key +"_"+ purchaseIdKey, _purchaseId);
            _info = GDEDataManager.GetString(_key +"_"+ infoKey, _info);
            _firstPurchaseIcon = GDEDataManager.GetString(_key +"_"+ firstPurchaseIconKey, _firstPurchaseIcon);
            _firstPurchaseUnlock = GDEDataManager.GetString(_key +"_"+ firstPurchaseUnlockKey, _firstPurchaseUnlock);
            // References are read back through GetCustom with their type named, not by string key
            // as in the definition dictionary.
            _unlockType = GDEDataManager.GetCustom<GDEUnlockTypeData>(_key +"_"+ unlockTypeKey, _unlockType);
            _itemType = GDEDataManager.GetCustom<GDEItemTypeData>(_key +"_"+ itemTypeKey, _itemType);
        }

        #endregion
        #region Reset Variables

        /// <summary>
        /// Restores coin's stored default, then fetches the definition dictionary for _key and
        /// reads coin from it into the field.
        /// </summary>
        public void Reset_coin()
        {
            GDEDataManager.ResetToDefault(_key, coinKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(coinKey, out _coin);
        }

        public void Reset_goodCount()
        {
            GDEDataManager.ResetToDefault(_key, goodCountKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(goodCountKey, out _goodCount);
        }

        public void Reset_firstPurchaseListOrder()
        {
            GDEDataManager.ResetToDefault(_key, firstPurchaseListOrderKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(firstPurchaseListOrderKey, out _firstPurchaseListOrder);
        }

        public void Reset_outletsPurchaseListOrder()
        {
            GDEDataManager.ResetToDefault(_key, outletsPurchaseListOrderKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(outletsPurchaseListOrderKey, out _outletsPurchaseListOrder);
        }

        /// <summary>
        /// Follows the same pattern as the other scalar resets. Only _usd changes; the other fields
        /// keep what they hold.
        /// </summary>
        public void Reset_usd()
        {
            GDEDataManager.ResetToDefault(_key, usdKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(usdKey, out _usd);
        }

        public void Reset_purchaseId()
        {
            GDEDataManager.ResetToDefault(_key, purchaseIdKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(purchaseIdKey, out _purchaseId);
        }

        public void Reset_info()
        {
            GDEDataManager.ResetToDefault(_key, infoKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(infoKey, out _info);
        }

        public void Reset_firstPurchaseIcon()
        {
            GDEDataManager.ResetToDefault(_key, firstPurchaseIconKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(firstPurchaseIconKey, out _firstPurchaseIcon);
        }

        public void Reset_firstPurchaseUnlock()
        {
            GDEDataManager.ResetToDefault(_key, firstPurchaseUnlockKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(firstPurchaseUnlockKey, out _firstPurchaseUnlock);
        }

        /// <summary>
        /// Resolves the definition reference first. A saved reference is then looked up with that
        /// record as the fallback.
        /// </summary>
        public void Reset_unlockType()
        {
            GDEDataManager.ResetToDefault(_key, unlockTypeKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            string unlockTypeRef;
            dict.TryGetString(unlockTypeKey, out unlockTypeRef);
            GDEDataManager.DataDictionary.TryGetCustom(unlockTypeRef, out _unlockType);
            // Assigned through the property, so a saved record that differs from the definition
            // record is written back under "<key>_unlockType".
            unlockType = GDEDataManager.GetCustom<GDEUnlockTypeData>(_key +"_"+ unlockTypeKey, _unlockType);
            // Cascades the reset into the referenced record itself. A null reference is left
            // alone.
            if (unlockType != null)
                unlockType.ResetAll();
        }

        /// <summary>
        /// Works like Reset_unlockType, for the itemType reference and its record.
        /// </summary>
        public void Reset_itemType()
        {
            GDEDataManager.ResetToDefault(_key, itemTypeKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            string itemTypeRef;
            dict.TryGetString(itemTypeKey, out itemTypeRef);
            GDEDataManager.DataDictionary.TryGetCustom(itemTypeRef, out _itemType);
            itemType = GDEDataManager.GetCustom<GDEItemTypeData>(_key +"_"+ itemTypeKey, _itemType);
            if (itemType != null)
                itemType.ResetAll();
        }

        #endregion
        #region Reset All
        /// <summary>
        /// Restores the stored default of each of the eleven fields, resets both referenced
        /// records, then reloads every field from the definitions and saved data.
        /// </summary>
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, coinKey);
            GDEDataManager.ResetToDefault(_key, goodCountKey);
            GDEDataManager.ResetToDefault(_key, firstPurchaseListOrderKey);
            GDEDataManager.ResetToDefault(_key, outletsPurchaseListOrderKey);
            GDEDataManager.ResetToDefault(_key, usdKey);
            GDEDataManager.ResetToDefault(_key, purchaseIdKey);
            GDEDataManager.ResetToDefault(_key, infoKey);
            GDEDataManager.ResetToDefault(_key, firstPurchaseIconKey);
            GDEDataManager.ResetToDefault(_key, firstPurchaseUnlockKey);
            GDEDataManager.ResetToDefault(_key, unlockTypeKey);
            GDEDataManager.ResetToDefault(_key, itemTypeKey);
            // Called after all the ResetToDefault calls. Each one also resets its referenced
            // record, so a shop entry's ResetAll reaches three levels deep.
            Reset_unlockType();
            Reset_itemType();

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            // The reload overwrites every field, including those the reference resets already set,
            // so all fields end from one consistent read.
            LoadFromDict(_key, dict);
        }
        #endregion
    }
}
