 /*
  * Wraps one item entry of the game data so that each field read from the static data can be
  * overridden and saved through GDEDataManager. Each saved value is stored under the item's own
  * key plus "_" plus the field name. Loading reads the defaults from a dictionary and then lays
  * the saved values over them. The property setters write a change through to the manager. The
  * Reset methods restore the defaults and read them back into the fields without calling the
  * setters.
  */
 namespace GameDataEditor {
    using UnityEngine;
    using System;
    using System.Collections.Generic;

    #region Data Objects
    /// <summary>
    /// _key names this item's entry in GDEDataManager and prefixes every saved key, so it must be
    /// set by a constructor or a Load method before any property is set.
    /// </summary>
    [Serializable]
    public class GDEItemData : IGDEData
                              , IGDEPropertyIsunlock
                              , IGDEPropertyUnLockItem
                              , IGDEPropertyMoney
                              , IGDEPropertyResouce
                              , IGDEPropertyIcon
                              , IGDEPropertyPaintcolor
                              , IGDEPropertyIsTexture {
    	
    	
    	/// <summary>
    	/// This field name is used both to look up the default in the entry's dictionary and, after
    	/// "_key_", as the saved key; for example, key "Sword" gives "Sword_isunlock".
    	/// </summary>
    	private static string isunlockKey = "isunlock";
    	[SerializeField]
    	private bool _isunlock;
    	public bool isunlock {
    		get { return _isunlock; }
    		set {
    			// The write happens only when the value changes, so setting the same value twice
    			// saves once.
    			if (_isunlock != value) {
    				_isunlock = value;
    				GDEDataManager.SetBool(_key + "_" + isunlockKey, _isunlock);
    			}
    		}
    	}
    	
    	private static string isTextureKey = "isTexture";
    	[SerializeField]
    	private bool _isTexture;
    	public bool isTexture {
    		get { return _isTexture; }
    		set {
    			if (_isTexture != value) {
    				_isTexture = value;
    				GDEDataManager.SetBool(_key + "_" + isTextureKey, _isTexture);
    			}
    		}
    	}
    	
    	private static string moneyKey = "money";
    	[SerializeField]
    	private int _money;
    	public int money {
    		get { return _money; }
    		set {
    			if (_money != value) {
    				_money = value;
    				GDEDataManager.SetInt(_key + "_" + moneyKey, _money);
    			}
    		}
    	}
    	
    	private static string resouceKey = "resouce";
    	[SerializeField]
    	private string _resouce;
    	public string resouce {
    		get { return _resouce; }
    		set {
    			// The string comparison is by value, so assigning equal text does not write again.
    			if (_resouce != value) {
    				_resouce = value;
    				GDEDataManager.SetString(_key + "_" + resouceKey, _resouce);
    			}
    		}
    	}
    	
    	private static string iconKey = "icon";
    	[SerializeField]
    	private string _icon;
    	public string icon {
    		get { return _icon; }
    		set {
    			if (_icon != value) {
    				_icon = value;
    				GDEDataManager.SetString(_key + "_" + iconKey, _icon);
    			}
    		}
    	}
    	
    	private static string paintcolorKey = "paintcolor";
    	[SerializeField]
    	private Color _paintcolor;
    	public Color paintcolor {
    		get { return _paintcolor; }
    		set {
    			if (_paintcolor != value) {
    				_paintcolor = value;
    				GDEDataManager.SetColor(_key + "_" + paintcolorKey, _paintcolor);
    			}
    		}
    	}
    	
    	private static string unLockItemKey = "unLockItem";
    	[SerializeField]
    	private GDEUnLockItemData _unLockItem;
    	public GDEUnLockItemData unLockItem {
    		get { return _unLockItem; }
    		set {
    			// The comparison is between references, and SetCustom saves under
    			// "_key_unLockItem" whatever object is assigned.
    			if (_unLockItem != value) {
    				_unLockItem = value;
    				GDEDataManager.SetCustom(_key + "_" + unLockItemKey, _unLockItem);
    			}
    		}
    	}
    	
    	public GDEItemData() {
    		_key = string.Empty;
    	}
    	
    	public GDEItemData(string key) {
    		_key = key;
    	}
    	
    	public override void LoadFromDict(string dataKey, Dictionary<string, object> dict) {
    		_key = dataKey;
    	
    		// A null dictionary means there are no static defaults, so the fields keep their
    		// current values and only saved data is applied.
    		if (dict == null) {
    			LoadFromSavedData(dataKey);
    			return;
    		}
    	
    		dict.TryGetBool(isunlockKey, out _isunlock);
    		
    		dict.TryGetBool(isTextureKey, out _isTexture);
    		
    		dict.TryGetInt(moneyKey, out _money);
    		
    		dict.TryGetString(resouceKey, out _resouce);
    		
    		dict.TryGetString(iconKey, out _icon);
    		
    		dict.TryGetColor(paintcolorKey, out _paintcolor);
    		
    		// The dictionary holds the nested item's key as a string, not the item itself, so it
    		// is resolved through DataDictionary into a GDEUnLockItemData.
    		string unLockItemData;
    		dict.TryGetString(unLockItemKey, out unLockItemData);
    		GDEDataManager.DataDictionary.TryGetCustom(unLockItemData, out _unLockItem);
    		
    		// This runs last so that saved values replace the defaults just read from the
    		// dictionary.
    		LoadFromSavedData(dataKey);
    	}
    	
    	public override void LoadFromSavedData(string dataKey) {
    		_key = dataKey;
    	
    		// Each getter gets the current field as its fallback, so a key that has never been
    		// saved leaves the loaded default unchanged.
    		_isunlock = GDEDataManager.GetBool(_key + "_" + isunlockKey, _isunlock);
    		
    		_isTexture = GDEDataManager.GetBool(_key + "_" + isTextureKey, _isTexture);
    		
    		_money = GDEDataManager.GetInt(_key + "_" + moneyKey, _money);
    		
    		_resouce = GDEDataManager.GetString(_key + "_" + resouceKey, _resouce);
    		
    		_icon = GDEDataManager.GetString(_key + "_" + iconKey, _icon);
    		
    		_paintcolor = GDEDataManager.GetColor(_key + "_" + paintcolorKey, _paintcolor);
    		
    		_unLockItem = GDEDataManager.GetCustom(_key + "_" + unLockItemKey, _unLockItem);
    	}
    	
    	public void Reset_isunlock() {
    		// ResetToDefault runs before Get, so the dictionary that is read afterwards reflects
    		// the reset entry.
    		GDEDataManager.ResetToDefault(_key, isunlockKey);
    		Dictionary<string, object> dict;
    		GDEDataManager.Get(_key, out dict);
    		// The field is written directly, not through the setter, so reading the default back
    		// does not save it again.
    		dict.TryGetBool(isunlockKey, out _isunlock);
    	}
    	
    	public void Reset_isTexture() {
    		GDEDataManager.ResetToDefault(_key, isTextureKey);
    		Dictionary<string, object> dict;
    		GDEDataManager.Get(_key, out dict);
    		dict.TryGetBool(isTextureKey, out _isTexture);
    	}
    	
    	public void Reset_money() {
    		GDEDataManager.ResetToDefault(_key, moneyKey);
    		Dictionary<string, object> dict;
    		GDEDataManager.Get(_key, out dict);
    		dict.TryGetInt(moneyKey, out _money);
    	}
    	
    	public void Reset_resouce() {
    		GDEDataManager.ResetToDefault(_key, resouceKey);
    		Dictionary<string, object> dict;
    		GDEDataManager.Get(_key, out dict);
    		dict.TryGetString(resouceKey, out _resouce);
    	}
    	
    	public void Reset_icon() {
    		GDEDataManager.ResetToDefault(_key, iconKey);
    		Dictionary<string, object> dict;
    		GDEDataManager.Get(_key, out dict);
    		dict.TryGetString(iconKey, out _icon);
    	}
    	
    	public void Reset_paintcolor() {
    		GDEDataManager.ResetToDefault(_key, paintcolorKey);
    		Dictionary<string, object> dict;
    		GDEDataManager.Get(_key, out dict);
    		dict.TryGetColor(paintcolorKey, out _paintcolor);
    	}
    	
    	public void Reset_unLockItem() {
    		GDEDataManager.ResetToDefault(_key, unLockItemKey);
    		Dictionary<string, object> dict;
    		GDEDataManager.Get(_key, out dict);
    		string unLockItemData;
    		dict.TryGetString(unLockItemKey, out unLockItemData);
    		// This resolves the default nested item from its key string, just as LoadFromDict
    		// does.
    		GDEDataManager.DataDictionary.TryGetCustom(unLockItemData, out _unLockItem);
    		// This goes through the setter, so the resolved item is saved under "_key_unLockItem"
    		// only if it differs from the field. ResetAll then resets the nested item's own fields
    		// as well.
    		unLockItem = GDEDataManager.GetCustom(_key + "_" + unLockItemKey, _unLockItem);
    		unLockItem.ResetAll();
    	}
    	
    	public void ResetAll() {
    		// All seven field keys are reset first. Reset_unLockItem then repeats the unLockItem
    		// reset and goes on to reset the nested item.
    		GDEDataManager.ResetToDefault(_key, isunlockKey);
    		GDEDataManager.ResetToDefault(_key, unLockItemKey);
    		GDEDataManager.ResetToDefault(_key, moneyKey);
    		GDEDataManager.ResetToDefault(_key, resouceKey);
    		GDEDataManager.ResetToDefault(_key, iconKey);
    		GDEDataManager.ResetToDefault(_key, paintcolorKey);
    		GDEDataManager.ResetToDefault(_key, isTextureKey);
    		Reset_unLockItem();
    		Dictionary<string, object> dict;
    		GDEDataManager.Get(_key, out dict);
    		// LoadFromDict then reads every field again, taking the defaults first and then any
    		// saved data.
    		LoadFromDict(_key, dict);
    	}
    }
    #endregion
}
