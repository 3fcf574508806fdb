/*
 * Keeps one lottery entry (order, repeat count, probability, display texts and one linked
 * GDEUnLockItemData) and writes each changed property into GDEDataManager under _key, an
 * underscore and the field's key. Plain values load as in other records: LoadFromDict reads the
 * definition dictionary, then LoadFromSavedData re-reads each value from the saved store with the
 * current field as second argument. The linked unlock item is kept in the definition as a string
 * and looked up in GDEDataManager.DataDictionary to get the object. ResetAll restores every field,
 * resets the linked unlock item and reloads the record.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

namespace GameDataEditor
{
	/// <summary>
	/// One lottery record bound to the inherited _key; the linked unlock item is another record
	/// this one refers to.
	/// </summary>
	[System.Serializable]
	public class GDELotteryData : IGDEData, IGDEPropertyShowName, IGDEPropertyIcon, IGDEPropertyLotteryListOrder, IGDEPropertyUnLockItem, IGDEPropertyBackupUnlockItemKey, IGDEPropertyInfo, IGDEPropertyProbability, IGDEPropertyRepeatbility
	{
		[SerializeField]
		private int _lotteryListOrder;

		public int lotteryListOrder 
		{
			get{ return _lotteryListOrder; }
			set
			{
				// Writes only when the value changes; the setters below follow this pattern with
				// their own keys and Set methods.
				if ( _lotteryListOrder != value )
				{
					_lotteryListOrder = value;
					GDEDataManager.SetInt(_key + "_" + lotteryListOrderKey, _lotteryListOrder);
				}
			}
		}
		[SerializeField]
		private int _repeatbility;

		public int repeatbility 
		{
			get{ return _repeatbility; }
			set
			{
				if ( _repeatbility != value )
				{
					_repeatbility = value;
					GDEDataManager.SetInt(_key + "_" + repeatbilityKey, _repeatbility);
				}
			}
		}
		[SerializeField]
		private float _probability;

		public float probability 
		{
			get{ return _probability; }
			set
			{
				// Exact float comparison, so any change to probability, however small, is written.
				if ( _probability != value )
				{
					_probability = value;
					GDEDataManager.SetFloat(_key + "_" + probabilityKey, _probability);
				}
			}
		}
		[SerializeField]
		private string _showName;

		public string showName 
		{
			get{ return _showName; }
			set
			{
				if ( _showName != value )
				{
					_showName = value;
					GDEDataManager.SetString(_key + "_" + showNameKey, _showName);
				}
			}
		}
		[SerializeField]
		private string _icon;

		public string icon 
		{
			get{ return _icon; }
			set
			{
				if ( _icon != value )
				{
					_icon = value;
					GDEDataManager.SetString(_key + "_" + iconKey, _icon);
				}
			}
		}
		[SerializeField]
		private string _backupUnlockItemKey;

		public string backupUnlockItemKey 
		{
			get{ return _backupUnlockItemKey; }
			set
			{
				if ( _backupUnlockItemKey != value )
				{
					_backupUnlockItemKey = value;
					GDEDataManager.SetString(_key + "_" + backupUnlockItemKeyKey, _backupUnlockItemKey);
				}
			}
		}
		[SerializeField]
		private string _info;

		public string info 
		{
			get{ return _info; }
			set
			{
				if ( _info != value )
				{
					_info = value;
					GDEDataManager.SetString(_key + "_" + infoKey, _info);
				}
			}
		}
		[SerializeField]
		private GDEUnLockItemData _unLockItem;

		public GDEUnLockItemData unLockItem 
		{
			get{ return _unLockItem; }
			set
			{
				// Only a different value triggers SetCustom, which stores the linked record under
				// a key such as "entry1_unLockItem".
				if ( _unLockItem != value )
				{
					_unLockItem = value;
					GDEDataManager.SetCustom(_key + "_" + unLockItemKey, _unLockItem);
				}
			}
		}
		
		
		/// <summary>
		/// With an empty key, setters write under keys such as "_icon" until a load sets the key.
		/// </summary>
		public GDELotteryData()
		{
			_key = string.Empty;
		}
		
		public GDELotteryData( string key )
		{
			_key = key;
		}
		
		/// <summary>
		/// Sets the key before any store call so all reads target this record.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			// Without a definition dictionary only saved values are read, and current fields serve
			// as the second argument.
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			
			dict.TryGetInt(lotteryListOrderKey, out _lotteryListOrder);
			dict.TryGetInt(repeatbilityKey, out _repeatbility);
			dict.TryGetFloat(probabilityKey, out _probability);
			dict.TryGetString(showNameKey, out _showName);
			dict.TryGetString(iconKey, out _icon);
			dict.TryGetString(backupUnlockItemKeyKey, out _backupUnlockItemKey);
			dict.TryGetString(infoKey, out _info);

			// The definition holds the linked item as a string, which is then looked up in
			// DataDictionary to fill _unLockItem.
			string unLockItemValue;
			dict.TryGetString(unLockItemKey, out unLockItemValue);
			
			GDEDataManager.DataDictionary.TryGetCustom(unLockItemValue, out _unLockItem);
			// Runs last so the definition values are what the saved-data reads receive.
			LoadFromSavedData(dataKey);
		}
		
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;	
			_lotteryListOrder = GDEDataManager.GetInt(_key + "_" + lotteryListOrderKey, _lotteryListOrder);
			_repeatbility = GDEDataManager.GetInt(_key + "_" + repeatbilityKey, _repeatbility);
			_probability = GDEDataManager.GetFloat(_key + "_" + probabilityKey, _probability);
			_showName = GDEDataManager.GetString(_key + "_" + showNameKey, _showName);
			_icon = GDEDataManager.GetString(_key + "_" + iconKey, _icon);
			_backupUnlockItemKey = GDEDataManager.GetString(_key + "_" + backupUnlockItemKeyKey, _backupUnlockItemKey);
			_info = GDEDataManager.GetString(_key + "_" + infoKey, _info);
			// The linked item is read from the saved store with the item resolved from the
			// definition as the second argument.
			_unLockItem = GDEDataManager.GetCustom< GDEUnLockItemData >(_key + "_" + unLockItemKey, _unLockItem);
		}
		
		public void Reset_lotteryListOrder()
		{
			GDEDataManager.ResetToDefault(_key, lotteryListOrderKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(lotteryListOrderKey, out _lotteryListOrder);
		}
		public void Reset_repeatbility()
		{
			GDEDataManager.ResetToDefault(_key, repeatbilityKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(repeatbilityKey, out _repeatbility);
		}
		public void Reset_probability()
		{
			GDEDataManager.ResetToDefault(_key, probabilityKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(probabilityKey, out _probability);
		}
		public void Reset_showName()
		{
			GDEDataManager.ResetToDefault(_key, showNameKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(showNameKey, out _showName);
		}
		public void Reset_icon()
		{
			GDEDataManager.ResetToDefault(_key, iconKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(iconKey, out _icon);
		}
		public void Reset_backupUnlockItemKey()
		{
			GDEDataManager.ResetToDefault(_key, backupUnlockItemKeyKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(backupUnlockItemKeyKey, out _backupUnlockItemKey);
		}
		public void Reset_info()
		{
			GDEDataManager.ResetToDefault(_key, infoKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(infoKey, out _info);
		}
		/// <summary>
		/// Restores the link entry, resolves the item again from the record dictionary, then reads
		/// the saved link.
		/// </summary>
		public void Reset_unLockItem()
		{
			GDEDataManager.ResetToDefault(_key, unLockItemKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			string unLockItemValue; 
			dict.TryGetString(unLockItemKey, out unLockItemValue);
			GDEDataManager.DataDictionary.TryGetCustom(unLockItemValue, out _unLockItem);

			// Assigns through the property, not the field, so if the saved item differs from the
			// one just resolved, the setter writes it back with SetCustom.
			unLockItem = GDEDataManager.GetCustom < GDEUnLockItemData > (_key + "_" + unLockItemKey, _unLockItem);
			// Also resets every field of the linked item itself.
			unLockItem.ResetAll();
		}
		
		/// <summary>
		/// Restores all eight keys, resets the linked item, then reloads the fields so memory
		/// matches the store.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, showNameKey);
			GDEDataManager.ResetToDefault(_key, iconKey);
			GDEDataManager.ResetToDefault(_key, lotteryListOrderKey);
			GDEDataManager.ResetToDefault(_key, unLockItemKey);
			GDEDataManager.ResetToDefault(_key, backupUnlockItemKeyKey);
			GDEDataManager.ResetToDefault(_key, infoKey);
			GDEDataManager.ResetToDefault(_key, probabilityKey);
			GDEDataManager.ResetToDefault(_key, repeatbilityKey);

			Reset_unLockItem();
			
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			// Reloading through LoadFromDict also runs LoadFromSavedData after the definition
			// values are applied.
			LoadFromDict(_key, dict);
		}
		
	#region Keys 
	/// <summary>
	/// These strings are the suffix of every store key; renaming one leaves values saved under the
	/// old name unread.
	/// </summary>
	private static string lotteryListOrderKey = "lotteryListOrder";
	private static string repeatbilityKey = "repeatbility";
	private static string probabilityKey = "probability";
	private static string showNameKey = "showName";
	private static string iconKey = "icon";
	private static string backupUnlockItemKeyKey = "backupUnlockItemKey";
	private static string infoKey = "info";
	private static string unLockItemKey = "unLockItem";
	#endregion
	}
}
