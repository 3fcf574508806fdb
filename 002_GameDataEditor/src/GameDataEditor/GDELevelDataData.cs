/*
 * Keeps one level record's values (flags, counters, timing values, names and a list of reward
 * items) and writes each change into the shared GDEDataManager store. Every store key joins the
 * record key, an underscore and the field's key, so record "level1" stores hp under "level1_hp".
 * LoadFromDict copies values from a definition dictionary first and then calls LoadFromSavedData,
 * which reads the saved entries and passes those values as the second argument. Reset_ methods
 * restore one field and re-read it from the record dictionary. ResetAll does this for all fields,
 * resets each reward item and reloads the whole record.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

namespace GameDataEditor
{
	/// <summary>
	/// One record's data, bound to a store key held in the inherited _key; the same instance is
	/// reused for every load and reset.
	/// </summary>
	[System.Serializable]
	public class GDELevelDataData : IGDEData, IGDEPropertyIsunlock, IGDEPropertyShowName, IGDEPropertyBelongscene, IGDEPropertyUnlockMoney, IGDEPropertyTime, IGDEPropertyG3st, IGDEPropertyG2st, IGDEPropertyG1st, IGDEPropertyHp, IGDEPropertyNowStars, IGDEPropertyMoney, IGDEPropertyBest, IGDEPropertyExmoney, IGDEPropertyHadRewarded, IGDEPropertyBackupRewardItemKey, IGDEPropertyIsCompleted
	{
		[SerializeField]
		private bool _isunlock;

		public bool isunlock 
		{
			get{ return _isunlock; }
			set
			{
				// Writes only on a real change, so assigning the current value makes no store
				// call; every setter below follows this pattern with its own key and Set method.
				if ( _isunlock != value )
				{
					_isunlock = value;
					GDEDataManager.SetBool(_key + "_" + isunlockKey, _isunlock);
				}
			}
		}
		[SerializeField]
		private bool _hadRewarded;

		public bool hadRewarded 
		{
			get{ return _hadRewarded; }
			set
			{
				// Same write-only-on-change rule as isunlock, so setting hadRewarded to its
				// present value sends nothing to the store.
				if ( _hadRewarded != value )
				{
					_hadRewarded = value;
					GDEDataManager.SetBool(_key + "_" + hadRewardedKey, _hadRewarded);
				}
			}
		}
		[SerializeField]
		private bool _isCompleted;

		public bool isCompleted 
		{
			get{ return _isCompleted; }
			set
			{
				if ( _isCompleted != value )
				{
					_isCompleted = value;
					GDEDataManager.SetBool(_key + "_" + isCompletedKey, _isCompleted);
				}
			}
		}
		[SerializeField]
		private int _unlockMoney;

		public int unlockMoney 
		{
			get{ return _unlockMoney; }
			set
			{
				// An unchanged value is not written, so repeated assignments of the same amount
				// cost nothing.
				if ( _unlockMoney != value )
				{
					_unlockMoney = value;
					GDEDataManager.SetInt(_key + "_" + unlockMoneyKey, _unlockMoney);
				}
			}
		}
		[SerializeField]
		private int _hp;

		public int hp 
		{
			get{ return _hp; }
			set
			{
				if ( _hp != value )
				{
					_hp = value;
					GDEDataManager.SetInt(_key + "_" + hpKey, _hp);
				}
			}
		}
		[SerializeField]
		private int _nowStars;

		public int nowStars 
		{
			get{ return _nowStars; }
			set
			{
				if ( _nowStars != value )
				{
					_nowStars = value;
					GDEDataManager.SetInt(_key + "_" + nowStarsKey, _nowStars);
				}
			}
		}
		[SerializeField]
		private int _money;

		public int money 
		{
			get{ return _money; }
			set
			{
				if ( _money != value )
				{
					_money = value;
					GDEDataManager.SetInt(_key + "_" + moneyKey, _money);
				}
			}
		}
		[SerializeField]
		private int _exmoney;

		public int exmoney 
		{
			get{ return _exmoney; }
			set
			{
				if ( _exmoney != value )
				{
					_exmoney = value;
					GDEDataManager.SetInt(_key + "_" + exmoneyKey, _exmoney);
				}
			}
		}
		[SerializeField]
		private float _Time;

		/// <summary>
		/// Inside this class the name Time refers to this property, so the engine's Time class has
		/// to be written as UnityEngine.Time here.
		/// </summary>
		public float Time 
		{
			get{ return _Time; }
			set
			{
				// The float comparison is exact, so any difference at all, however small, is
				// treated as a change and written.
				if ( _Time != value )
				{
					_Time = value;
					GDEDataManager.SetFloat(_key + "_" + TimeKey, _Time);
				}
			}
		}
		[SerializeField]
		private float _g3st;

		public float g3st 
		{
			get{ return _g3st; }
			set
			{
				// The g3st, g2st and g1st setters share the exact float rule above and write with
				// SetFloat under their own keys.
				if ( _g3st != value )
				{
					_g3st = value;
					GDEDataManager.SetFloat(_key + "_" + g3stKey, _g3st);
				}
			}
		}
		[SerializeField]
		private float _g2st;

		public float g2st 
		{
			get{ return _g2st; }
			set
			{
				if ( _g2st != value )
				{
					_g2st = value;
					GDEDataManager.SetFloat(_key + "_" + g2stKey, _g2st);
				}
			}
		}
		[SerializeField]
		private float _g1st;

		public float g1st 
		{
			get{ return _g1st; }
			set
			{
				if ( _g1st != value )
				{
					_g1st = value;
					GDEDataManager.SetFloat(_key + "_" + g1stKey, _g1st);
				}
			}
		}
		[SerializeField]
		private float _best;

		public float best 
		{
			get{ return _best; }
			set
			{
				if ( _best != value )
				{
					_best = value;
					GDEDataManager.SetFloat(_key + "_" + bestKey, _best);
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
				// String != in C# compares contents, so assigning an equal string held in another
				// instance writes nothing, and assigning null over null writes nothing either.
				if ( _showName != value )
				{
					_showName = value;
					GDEDataManager.SetString(_key + "_" + showNameKey, _showName);
				}
			}
		}
		[SerializeField]
		private string _belongscene;

		public string belongscene 
		{
			get{ return _belongscene; }
			set
			{
				if ( _belongscene != value )
				{
					_belongscene = value;
					GDEDataManager.SetString(_key + "_" + belongsceneKey, _belongscene);
				}
			}
		}
		[SerializeField]
		private string _backupRewardItemKey;

		public string backupRewardItemKey 
		{
			get{ return _backupRewardItemKey; }
			set
			{
				if ( _backupRewardItemKey != value )
				{
					_backupRewardItemKey = value;
					GDEDataManager.SetString(_key + "_" + backupRewardItemKeyKey, _backupRewardItemKey);
				}
			}
		}
		
		/// <summary>
		/// This list has no write-through setter: after adding, removing or replacing items, call
		/// Set_levelRewardItems, or the change stays in memory only.
		/// </summary>
		public List<GDEUnLockItemData>  levelRewardItems;		
		/// <summary>
		/// Writes the whole list at once under the record's compound key, for example
		/// "level1_levelRewardItems".
		/// </summary>
		public void Set_levelRewardItems()			
		{
			GDEDataManager.SetCustomList(_key + "_" + levelRewardItemsKey, levelRewardItems);			
		}
		
		/// <summary>
		/// The key starts empty, so until a load sets it any setter writes under keys such as
		/// "_hp".
		/// </summary>
		public GDELevelDataData()
		{
			_key = string.Empty;
		}
		
		public GDELevelDataData( string key )
		{
			_key = key;
		}
		
		/// <summary>
		/// Sets the key first so the store calls that follow, and any later setter calls, use this
		/// record's keys.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			// With no definition dictionary, only saved data is read, and fields keep their
			// current values as the second argument to each read.
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			
			// Reads straight into backing fields, not properties, so loading never triggers the
			// setters' store writes.
			dict.TryGetBool(isunlockKey, out _isunlock);
			dict.TryGetBool(hadRewardedKey, out _hadRewarded);
			dict.TryGetBool(isCompletedKey, out _isCompleted);
			dict.TryGetInt(unlockMoneyKey, out _unlockMoney);
			dict.TryGetInt(hpKey, out _hp);
			dict.TryGetInt(nowStarsKey, out _nowStars);
			dict.TryGetInt(moneyKey, out _money);
			dict.TryGetInt(exmoneyKey, out _exmoney);
			dict.TryGetFloat(TimeKey, out _Time);
			dict.TryGetFloat(g3stKey, out _g3st);
			dict.TryGetFloat(g2stKey, out _g2st);
			dict.TryGetFloat(g1stKey, out _g1st);
			dict.TryGetFloat(bestKey, out _best);
			dict.TryGetString(showNameKey, out _showName);
			dict.TryGetString(belongsceneKey, out _belongscene);
			dict.TryGetString(backupRewardItemKeyKey, out _backupRewardItemKey);
			dict.TryGetCustomList< GDEUnLockItemData >(levelRewardItemsKey, out levelRewardItems);			
			// Must run after the dictionary reads, because LoadFromSavedData passes the
			// just-loaded values into each saved-data read.
			LoadFromSavedData(dataKey);
		}
		
		/// <summary>
		/// Also sets _key, so calling it alone points the instance at another record before reading
		/// that record's saved values.
		/// </summary>
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;	
			// Each read assigns the backing field directly, so nothing is written back to the
			// store while loading.
			_isunlock = GDEDataManager.GetBool(_key + "_" + isunlockKey, _isunlock);
			_hadRewarded = GDEDataManager.GetBool(_key + "_" + hadRewardedKey, _hadRewarded);
			_isCompleted = GDEDataManager.GetBool(_key + "_" + isCompletedKey, _isCompleted);
			_unlockMoney = GDEDataManager.GetInt(_key + "_" + unlockMoneyKey, _unlockMoney);
			_hp = GDEDataManager.GetInt(_key + "_" + hpKey, _hp);
			_nowStars = GDEDataManager.GetInt(_key + "_" + nowStarsKey, _nowStars);
			_money = GDEDataManager.GetInt(_key + "_" + moneyKey, _money);
			_exmoney = GDEDataManager.GetInt(_key + "_" + exmoneyKey, _exmoney);
			_Time = GDEDataManager.GetFloat(_key + "_" + TimeKey, _Time);
			_g3st = GDEDataManager.GetFloat(_key + "_" + g3stKey, _g3st);
			_g2st = GDEDataManager.GetFloat(_key + "_" + g2stKey, _g2st);
			_g1st = GDEDataManager.GetFloat(_key + "_" + g1stKey, _g1st);
			_best = GDEDataManager.GetFloat(_key + "_" + bestKey, _best);
			_showName = GDEDataManager.GetString(_key + "_" + showNameKey, _showName);
			_belongscene = GDEDataManager.GetString(_key + "_" + belongsceneKey, _belongscene);
			_backupRewardItemKey = GDEDataManager.GetString(_key + "_" + backupRewardItemKeyKey, _backupRewardItemKey);
			levelRewardItems = GDEDataManager.GetCustomList< GDEUnLockItemData >(_key + "_" + levelRewardItemsKey, levelRewardItems);			
		}
		
		/// <summary>
		/// Restores the stored isunlock entry, then fetches this record's dictionary and re-reads
		/// the field from it; each Reset_ method below works the same way for its own key and type.
		/// </summary>
		public void Reset_isunlock()
		{
			GDEDataManager.ResetToDefault(_key, isunlockKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(isunlockKey, out _isunlock);
		}
		public void Reset_hadRewarded()
		{
			GDEDataManager.ResetToDefault(_key, hadRewardedKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(hadRewardedKey, out _hadRewarded);
		}
		public void Reset_isCompleted()
		{
			GDEDataManager.ResetToDefault(_key, isCompletedKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(isCompletedKey, out _isCompleted);
		}
		public void Reset_unlockMoney()
		{
			GDEDataManager.ResetToDefault(_key, unlockMoneyKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(unlockMoneyKey, out _unlockMoney);
		}
		public void Reset_hp()
		{
			GDEDataManager.ResetToDefault(_key, hpKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(hpKey, out _hp);
		}
		public void Reset_nowStars()
		{
			GDEDataManager.ResetToDefault(_key, nowStarsKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(nowStarsKey, out _nowStars);
		}
		public void Reset_money()
		{
			GDEDataManager.ResetToDefault(_key, moneyKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(moneyKey, out _money);
		}
		public void Reset_exmoney()
		{
			GDEDataManager.ResetToDefault(_key, exmoneyKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(exmoneyKey, out _exmoney);
		}
		public void Reset_Time()
		{
			GDEDataManager.ResetToDefault(_key, TimeKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(TimeKey, out _Time);
		}
		public void Reset_g3st()
		{
			GDEDataManager.ResetToDefault(_key, g3stKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(g3stKey, out _g3st);
		}
		public void Reset_g2st()
		{
			GDEDataManager.ResetToDefault(_key, g2stKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(g2stKey, out _g2st);
		}
		public void Reset_g1st()
		{
			GDEDataManager.ResetToDefault(_key, g1stKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(g1stKey, out _g1st);
		}
		public void Reset_best()
		{
			GDEDataManager.ResetToDefault(_key, bestKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(bestKey, out _best);
		}
		public void Reset_showName()
		{
			GDEDataManager.ResetToDefault(_key, showNameKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(showNameKey, out _showName);
		}
		public void Reset_belongscene()
		{
			GDEDataManager.ResetToDefault(_key, belongsceneKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(belongsceneKey, out _belongscene);
		}
		public void Reset_backupRewardItemKey()
		{
			GDEDataManager.ResetToDefault(_key, backupRewardItemKeyKey);

			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(backupRewardItemKeyKey, out _backupRewardItemKey);
		}
		/// <summary>
		/// Restores the list entry, reads the list from the record dictionary, then reads the saved
		/// list with that list as the second argument.
		/// </summary>
		public void Reset_levelRewardItems()
		{
			GDEDataManager.ResetToDefault(_key, levelRewardItemsKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetCustomList< GDEUnLockItemData >(levelRewardItemsKey, out levelRewardItems );

			levelRewardItems = GDEDataManager.GetCustomList < GDEUnLockItemData > (_key + "_" + levelRewardItemsKey, levelRewardItems);

			// Resets every nested reward item as well, so a list reset also clears each item's own
			// stored fields.
			levelRewardItems.ForEach( x => {
				x.ResetAll();
			});		
		}
		
		/// <summary>
		/// Restores all seventeen keys, cascades into the reward items, then reloads the fields so
		/// memory matches the store.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, isunlockKey);
			GDEDataManager.ResetToDefault(_key, showNameKey);
			GDEDataManager.ResetToDefault(_key, belongsceneKey);
			GDEDataManager.ResetToDefault(_key, unlockMoneyKey);
			GDEDataManager.ResetToDefault(_key, TimeKey);
			GDEDataManager.ResetToDefault(_key, g3stKey);
			GDEDataManager.ResetToDefault(_key, g2stKey);
			GDEDataManager.ResetToDefault(_key, g1stKey);
			GDEDataManager.ResetToDefault(_key, hpKey);
			GDEDataManager.ResetToDefault(_key, nowStarsKey);
			GDEDataManager.ResetToDefault(_key, moneyKey);
			GDEDataManager.ResetToDefault(_key, bestKey);
			GDEDataManager.ResetToDefault(_key, exmoneyKey);
			GDEDataManager.ResetToDefault(_key, hadRewardedKey);
			GDEDataManager.ResetToDefault(_key, levelRewardItemsKey);
			GDEDataManager.ResetToDefault(_key, backupRewardItemKeyKey);
			GDEDataManager.ResetToDefault(_key, isCompletedKey);

			// Runs after the key resets so each reward item's own data is also returned to its
			// defaults.
			Reset_levelRewardItems();
			
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			// Reloading through LoadFromDict also calls LoadFromSavedData, so fields end up with
			// both the definition and the saved values applied.
			LoadFromDict(_key, dict);
		}
		
	#region Keys 
	/// <summary>
	/// These strings form the suffix of every store key; renaming one means values saved under the
	/// old name are no longer read back.
	/// </summary>
	private static string isunlockKey = "isunlock";
	private static string hadRewardedKey = "hadRewarded";
	private static string isCompletedKey = "isCompleted";
	private static string unlockMoneyKey = "unlockMoney";
	private static string hpKey = "hp";
	private static string nowStarsKey = "nowStars";
	private static string moneyKey = "money";
	private static string exmoneyKey = "exmoney";
	private static string TimeKey = "Time";
	private static string g3stKey = "g3st";
	private static string g2stKey = "g2st";
	private static string g1stKey = "g1st";
	private static string bestKey = "best";
	private static string showNameKey = "showName";
	private static string belongsceneKey = "belongscene";
	private static string backupRewardItemKeyKey = "backupRewardItemKey";
	private static string levelRewardItemsKey = "levelRewardItems";
	#endregion
	}
}
