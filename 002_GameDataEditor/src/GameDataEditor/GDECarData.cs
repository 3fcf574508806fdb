/*
 * Holds one car record of the game data and mirrors each change into GDEDataManager under the key
 * "<record key>_<field key>". LoadFromDict fills the fields from a record dictionary, resolving
 * item references through GDEDataManager.DataDictionary. LoadFromSavedData then reads saved values
 * over them, with each field's current value as the fallback. Property setters write only when the
 * value changes, while the two lists are plain fields written only by Set_paint_list and
 * Set_wheel_list. The Reset_ methods put one field back to its default and reread it, and ResetAll
 * resets every field and nested record before loading the record again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
    [Serializable]
    public class GDECarData : IGDEData, IGDEPropertyIsunlock, IGDEPropertyUnLockItem, IGDEPropertyIcon, IGDEPropertyMoney
    {
        #region Public Variables
        /// <summary>
        /// Every property below follows one pattern: the getter returns the backing field, and the
        /// setter stores the new value and writes it through GDEDataManager only when it differs
        /// from the current one.
        /// </summary>
        public bool isunlock
        {
            get { return _isunlock; }
            set
            {
                if (_isunlock != value)
                {
                    _isunlock = value;
                    // The written key joins the record key and the field key with an underscore;
                    // for record key "A" this is "A_isunlock".
                    GDEDataManager.SetBool(_key +"_"+ isunlockKey, _isunlock);
                }
            }
        }

        public int nowLevel
        {
            get { return _nowLevel; }
            set
            {
                if (_nowLevel != value)
                {
                    _nowLevel = value;
                    // Assigning the level the record already has writes nothing, so repeated
                    // assignments of the same value make no store call.
                    GDEDataManager.SetInt(_key +"_"+ nowLevelKey, _nowLevel);
                }
            }
        }

        public int upDateMoney
        {
            get { return _upDateMoney; }
            set
            {
                if (_upDateMoney != value)
                {
                    _upDateMoney = value;
                    GDEDataManager.SetInt(_key +"_"+ upDateMoneyKey, _upDateMoney);
                }
            }
        }

        public int money
        {
            get { return _money; }
            set
            {
                if (_money != value)
                {
                    _money = value;
                    GDEDataManager.SetInt(_key +"_"+ moneyKey, _money);
                }
            }
        }

        /// <summary>
        /// The float setters compare exactly, so a value that differs only in its last bit still
        /// counts as a change and is written.
        /// </summary>
        public float speed
        {
            get { return _speed; }
            set
            {
                if (_speed != value)
                {
                    _speed = value;
                    GDEDataManager.SetFloat(_key +"_"+ speedKey, _speed);
                }
            }
        }

        public float speedAdd
        {
            get { return _speedAdd; }
            set
            {
                if (_speedAdd != value)
                {
                    _speedAdd = value;
                    GDEDataManager.SetFloat(_key +"_"+ speedAddKey, _speedAdd);
                }
            }
        }

        /// <summary>
        /// handl and handlAdd keep the same write-on-change rule as speed and speedAdd, each under
        /// its own key.
        /// </summary>
        public float handl
        {
            get { return _handl; }
            set
            {
                if (_handl != value)
                {
                    _handl = value;
                    GDEDataManager.SetFloat(_key +"_"+ handlKey, _handl);
                }
            }
        }

        public float handlAdd
        {
            get { return _handlAdd; }
            set
            {
                if (_handlAdd != value)
                {
                    _handlAdd = value;
                    GDEDataManager.SetFloat(_key +"_"+ handlAddKey, _handlAdd);
                }
            }
        }

        public string toshow
        {
            get { return _toshow; }
            set
            {
                // Strings compare by content, so assigning an equal string built elsewhere writes
                // nothing.
                if (_toshow != value)
                {
                    _toshow = value;
                    GDEDataManager.SetString(_key +"_"+ toshowKey, _toshow);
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

        /// <summary>
        /// The object-valued properties hand the whole object to SetCustom; changing a member of
        /// the held object instead of assigning a new one does not pass through this setter.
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

        public GDEItemData nowpaint
        {
            get { return _nowpaint; }
            set
            {
                if (_nowpaint != value)
                {
                    _nowpaint = value;
                    GDEDataManager.SetCustom(_key +"_"+ nowpaintKey, _nowpaint);
                }
            }
        }

        public GDEItemData temppaint
        {
            get { return _temppaint; }
            set
            {
                if (_temppaint != value)
                {
                    _temppaint = value;
                    GDEDataManager.SetCustom(_key +"_"+ temppaintKey, _temppaint);
                }
            }
        }

        /// <summary>
        /// nowwheel and tempwheel hold item records the same way as nowpaint and temppaint, each
        /// written under its own key.
        /// </summary>
        public GDEItemData nowwheel
        {
            get { return _nowwheel; }
            set
            {
                if (_nowwheel != value)
                {
                    _nowwheel = value;
                    GDEDataManager.SetCustom(_key +"_"+ nowwheelKey, _nowwheel);
                }
            }
        }

        public GDEItemData tempwheel
        {
            get { return _tempwheel; }
            set
            {
                if (_tempwheel != value)
                {
                    _tempwheel = value;
                    GDEDataManager.SetCustom(_key +"_"+ tempwheelKey, _tempwheel);
                }
            }
        }

        /// <summary>
        /// A public field, not a property: adding, removing or replacing entries writes nothing
        /// until Set_paint_list is called.
        /// </summary>
        public List<GDEItemData> paint_list;
        public void Set_paint_list()
        {
            // Writes the whole list under "<record key>_paint_list".
            GDEDataManager.SetCustomList(_key +"_"+ paint_listKey, paint_list);
        }

        /// <summary>
        /// As with paint_list, changes reach GDEDataManager only through Set_wheel_list.
        /// </summary>
        public List<GDEItemData> wheel_list;
        public void Set_wheel_list()
        {
            GDEDataManager.SetCustomList(_key +"_"+ wheel_listKey, wheel_list);
        }

        #endregion
        #region Serialized Variables

        /// <summary>
        /// The backing fields the properties wrap; LoadFromDict and the plain-field Reset_ methods
        /// fill them directly, so those loads bypass the setters and write nothing back.
        /// </summary>
        [SerializeField]
        private bool _isunlock;

        [SerializeField]
        private int _nowLevel;

        [SerializeField]
        private int _upDateMoney;

        [SerializeField]
        private int _money;

        [SerializeField]
        private float _speed;

        [SerializeField]
        private float _speedAdd;

        [SerializeField]
        private float _handl;

        [SerializeField]
        private float _handlAdd;

        [SerializeField]
        private string _toshow;

        [SerializeField]
        private string _icon;

        [SerializeField]
        private GDEUnLockItemData _unLockItem;

        [SerializeField]
        private GDEItemData _nowpaint;

        [SerializeField]
        private GDEItemData _temppaint;

        [SerializeField]
        private GDEItemData _nowwheel;

        [SerializeField]
        private GDEItemData _tempwheel;

        #endregion
        #region Keys

        /// <summary>
        /// Field keys, used both to look a field up in a record dictionary and as the suffix of its
        /// saved key.
        /// </summary>
        private static string isunlockKey = "isunlock";
        private static string nowLevelKey = "nowLevel";
        private static string upDateMoneyKey = "upDateMoney";
        private static string moneyKey = "money";
        private static string speedKey = "speed";
        private static string speedAddKey = "speedAdd";
        private static string handlKey = "handl";
        private static string handlAddKey = "handlAdd";
        private static string toshowKey = "toshow";
        private static string iconKey = "icon";
        private static string unLockItemKey = "unLockItem";
        private static string nowpaintKey = "nowpaint";
        private static string temppaintKey = "temppaint";
        private static string nowwheelKey = "nowwheel";
        private static string tempwheelKey = "tempwheel";
        private static string paint_listKey = "paint_list";
        private static string wheel_listKey = "wheel_list";
        #endregion
        #region Constructors
        /// <summary>
        /// Starts with an empty key, which LoadFromDict and LoadFromSavedData replace; a setter
        /// called before that writes under a key made of just the underscore and the field key,
        /// such as "_money".
        /// </summary>
        public GDECarData()
        {
            _key = string.Empty;
        }

        /// <summary>
        /// Sets only the key; the fields keep their defaults until one of the Load methods runs.
        /// </summary>
        public GDECarData(string key)
        {
            _key = key;
        }

        #endregion
        #region Load Data

        /// <summary>
        /// Loads in two layers: values from dict first, then LoadFromSavedData reads each field's
        /// saved key with that dict value as the fallback.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            // Without a record dictionary only saved values are read, over whatever the fields
            // already hold.
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            dict.TryGetBool(isunlockKey, out _isunlock);
            dict.TryGetInt(nowLevelKey, out _nowLevel);
            dict.TryGetInt(upDateMoneyKey, out _upDateMoney);
            dict.TryGetInt(moneyKey, out _money);
            dict.TryGetFloat(speedKey, out _speed);
            dict.TryGetFloat(speedAddKey, out _speedAdd);
            dict.TryGetFloat(handlKey, out _handl);
            dict.TryGetFloat(handlAddKey, out _handlAdd);
            dict.TryGetString(toshowKey, out _toshow);
            dict.TryGetString(iconKey, out _icon);
            // Item-valued fields are kept in the dictionary as a reference string naming another
            // record; TryGetCustom looks that name up in GDEDataManager.DataDictionary to get the
            // object.
            string unLockItemRef;
            dict.TryGetString(unLockItemKey, out unLockItemRef);
            GDEDataManager.DataDictionary.TryGetCustom(unLockItemRef, out _unLockItem);
            string nowpaintRef;
            dict.TryGetString(nowpaintKey, out nowpaintRef);
            GDEDataManager.DataDictionary.TryGetCustom(nowpaintRef, out _nowpaint);
            string temppaintRef;
            dict.TryGetString(temppaintKey, out temppaintRef);
            GDEDataManager.DataDictionary.TryGetCustom(temppaintRef, out _temppaint);
            string nowwheelRef;
            dict.TryGetString(nowwheelKey, out nowwheelRef);
            GDEDataManager.DataDictionary.TryGetCustom(nowwheelRef, out _nowwheel);
            string tempwheelRef;
            dict.TryGetString(tempwheelKey, out tempwheelRef);
            GDEDataManager.DataDictionary.TryGetCustom(tempwheelRef, out _tempwheel);
            // The lists are read directly as custom lists, not through reference strings.
            dict.TryGetCustomList(paint_listKey, out paint_list);
            dict.TryGetCustomList(wheel_listKey, out wheel_list);

            // Has to come after the dict reads, since the values they filled are the fallbacks it
            // passes in.
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;

            // Each line reads a saved key such as "A_isunlock", keeping the current field value as
            // the fallback.
            _isunlock = GDEDataManager.GetBool(_key +"_"+ isunlockKey, _isunlock);
            _nowLevel = GDEDataManager.GetInt(_key +"_"+ nowLevelKey, _nowLevel);
            _upDateMoney = GDEDataManager.GetInt(_key +"_"+ upDateMoneyKey, _upDateMoney);
            _money = GDEDataManager.GetInt(_key +"_"+ moneyKey, _money);
            _speed = GDEDataManager.GetFloat(_key +"_"+ speedKey, _speed);
            _speedAdd = GDEDataManager.GetFloat(_key +"_"+ speedAddKey, _speedAdd);
            _handl = GDEDataManager.GetFloat(_key +"_"+ handlKey, _handl);
            _handlAdd = GDEDataManager.GetFloat(_key +"_"+ handlAddKey, _handlAdd);
            _toshow = GDEDataManager.GetString(_key +"_"+ toshowKey, _toshow);
            _icon = GDEDataManager.GetString(_key +"_"+ iconKey, _icon);
            // Custom fields and lists are fetched by type, again with the value loaded from the
            // dict as the fallback.
            _unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key +"_"+ unLockItemKey, _unLockItem);
            _nowpaint = GDEDataManager.GetCustom<GDEItemData>(_key +"_"+ nowpaintKey, _nowpaint);
            _temppaint = GDEDataManager.GetCustom<GDEItemData>(_key +"_"+ temppaintKey, _temppaint);
            _nowwheel = GDEDataManager.GetCustom<GDEItemData>(_key +"_"+ nowwheelKey, _nowwheel);
            _tempwheel = GDEDataManager.GetCustom<GDEItemData>(_key +"_"+ tempwheelKey, _tempwheel);
            paint_list = GDEDataManager.GetCustomList<GDEItemData>(_key +"_"+ paint_listKey, paint_list);
            wheel_list = GDEDataManager.GetCustomList<GDEItemData>(_key +"_"+ wheel_listKey, wheel_list);
        }

        #endregion
        #region Reset Variables

        /// <summary>
        /// Puts isunlock back to its default in GDEDataManager, then rereads the field from the
        /// record dictionary returned by Get; the field is assigned directly, so nothing is written
        /// back.
        /// </summary>
        public void Reset_isunlock()
        {
            GDEDataManager.ResetToDefault(_key, isunlockKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(isunlockKey, out _isunlock);
        }

        /// <summary>
        /// The other plain-field resets below take the same three steps for their own key.
        /// </summary>
        public void Reset_nowLevel()
        {
            GDEDataManager.ResetToDefault(_key, nowLevelKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(nowLevelKey, out _nowLevel);
        }

        public void Reset_upDateMoney()
        {
            GDEDataManager.ResetToDefault(_key, upDateMoneyKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(upDateMoneyKey, out _upDateMoney);
        }

        public void Reset_money()
        {
            GDEDataManager.ResetToDefault(_key, moneyKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(moneyKey, out _money);
        }

        public void Reset_speed()
        {
            GDEDataManager.ResetToDefault(_key, speedKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(speedKey, out _speed);
        }

        public void Reset_speedAdd()
        {
            GDEDataManager.ResetToDefault(_key, speedAddKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(speedAddKey, out _speedAdd);
        }

        public void Reset_handl()
        {
            GDEDataManager.ResetToDefault(_key, handlKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(handlKey, out _handl);
        }

        public void Reset_handlAdd()
        {
            GDEDataManager.ResetToDefault(_key, handlAddKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(handlAddKey, out _handlAdd);
        }

        public void Reset_toshow()
        {
            GDEDataManager.ResetToDefault(_key, toshowKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(toshowKey, out _toshow);
        }

        public void Reset_icon()
        {
            GDEDataManager.ResetToDefault(_key, iconKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(iconKey, out _icon);
        }

        /// <summary>
        /// The item resets do more: after rereading the reference, they pass the result as the
        /// fallback to GetCustom and assign through the property, which writes only if the fetched
        /// object differs, and then reset the item's own record.
        /// </summary>
        public void Reset_unLockItem()
        {
            GDEDataManager.ResetToDefault(_key, unLockItemKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            string unLockItemRef;
            dict.TryGetString(unLockItemKey, out unLockItemRef);
            GDEDataManager.DataDictionary.TryGetCustom(unLockItemRef, out _unLockItem);
            unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key +"_"+ unLockItemKey, _unLockItem);
            // A null item is skipped; otherwise the item's own ResetAll runs as well.
            if (unLockItem != null)
                unLockItem.ResetAll();
        }

        public void Reset_nowpaint()
        {
            GDEDataManager.ResetToDefault(_key, nowpaintKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            string nowpaintRef;
            dict.TryGetString(nowpaintKey, out nowpaintRef);
            GDEDataManager.DataDictionary.TryGetCustom(nowpaintRef, out _nowpaint);
            nowpaint = GDEDataManager.GetCustom<GDEItemData>(_key +"_"+ nowpaintKey, _nowpaint);
            if (nowpaint != null)
                nowpaint.ResetAll();
        }

        public void Reset_temppaint()
        {
            GDEDataManager.ResetToDefault(_key, temppaintKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            string temppaintRef;
            dict.TryGetString(temppaintKey, out temppaintRef);
            GDEDataManager.DataDictionary.TryGetCustom(temppaintRef, out _temppaint);
            temppaint = GDEDataManager.GetCustom<GDEItemData>(_key +"_"+ temppaintKey, _temppaint);
            if (temppaint != null)
                temppaint.ResetAll();
        }

        public void Reset_nowwheel()
        {
            GDEDataManager.ResetToDefault(_key, nowwheelKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            string nowwheelRef;
            dict.TryGetString(nowwheelKey, out nowwheelRef);
            GDEDataManager.DataDictionary.TryGetCustom(nowwheelRef, out _nowwheel);
            nowwheel = GDEDataManager.GetCustom<GDEItemData>(_key +"_"+ nowwheelKey, _nowwheel);
            if (nowwheel != null)
                nowwheel.ResetAll();
        }

        public void Reset_tempwheel()
        {
            GDEDataManager.ResetToDefault(_key, tempwheelKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            string tempwheelRef;
            dict.TryGetString(tempwheelKey, out tempwheelRef);
            GDEDataManager.DataDictionary.TryGetCustom(tempwheelRef, out _tempwheel);
            tempwheel = GDEDataManager.GetCustom<GDEItemData>(_key +"_"+ tempwheelKey, _tempwheel);
            if (tempwheel != null)
                tempwheel.ResetAll();
        }

        /// <summary>
        /// Resets the list key, rereads the list from the record dictionary, takes the saved list
        /// with that as the fallback, and calls ResetAll on each element.
        /// </summary>
        public void Reset_paint_list()
        {
            GDEDataManager.ResetToDefault(_key, paint_listKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetCustomList<GDEItemData>(paint_listKey, out paint_list);
            // Assigns the field directly, so unlike the item resets nothing is written back here.
            paint_list = GDEDataManager.GetCustomList<GDEItemData>(_key +"_"+ paint_listKey, paint_list);
            paint_list.ForEach(x => x.ResetAll());
        }

        public void Reset_wheel_list()
        {
            GDEDataManager.ResetToDefault(_key, wheel_listKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetCustomList<GDEItemData>(wheel_listKey, out wheel_list);
            wheel_list = GDEDataManager.GetCustomList<GDEItemData>(_key +"_"+ wheel_listKey, wheel_list);
            wheel_list.ForEach(x => x.ResetAll());
        }

        #endregion
        #region Reset All
        /// <summary>
        /// Resets every field key first, then runs the item and list resets so the nested records
        /// are reset too, and finally reloads the whole record through LoadFromDict.
        /// </summary>
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, isunlockKey);
            GDEDataManager.ResetToDefault(_key, nowLevelKey);
            GDEDataManager.ResetToDefault(_key, upDateMoneyKey);
            GDEDataManager.ResetToDefault(_key, moneyKey);
            GDEDataManager.ResetToDefault(_key, speedKey);
            GDEDataManager.ResetToDefault(_key, speedAddKey);
            GDEDataManager.ResetToDefault(_key, handlKey);
            GDEDataManager.ResetToDefault(_key, handlAddKey);
            GDEDataManager.ResetToDefault(_key, toshowKey);
            GDEDataManager.ResetToDefault(_key, iconKey);
            GDEDataManager.ResetToDefault(_key, unLockItemKey);
            GDEDataManager.ResetToDefault(_key, nowpaintKey);
            GDEDataManager.ResetToDefault(_key, temppaintKey);
            GDEDataManager.ResetToDefault(_key, nowwheelKey);
            GDEDataManager.ResetToDefault(_key, tempwheelKey);
            GDEDataManager.ResetToDefault(_key, paint_listKey);
            GDEDataManager.ResetToDefault(_key, wheel_listKey);
            // These call ResetToDefault again for their own keys, which the lines above already
            // did; what they add is the ResetAll on each nested record.
            Reset_unLockItem();
            Reset_nowpaint();
            Reset_temppaint();
            Reset_nowwheel();
            Reset_tempwheel();
            Reset_paint_list();
            Reset_wheel_list();

            // The plain fields get no Reset_ call here, so this reload from the record dictionary,
            // followed by saved data, is what refreshes them.
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
        #endregion
    }
}
