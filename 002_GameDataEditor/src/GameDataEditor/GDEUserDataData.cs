/*
 * Holds one user data record (money, level numbers, oil amounts and timers, and several
 * current-selection strings) and mirrors property changes into GDEDataManager storage. Each
 * property setter writes through under a composite key built as _key + "_" + field name, so _key
 * must be set by the keyed constructor or a load method before any setter runs. LoadFromDict fills
 * the backing fields from a definition dictionary and then overlays values saved under the
 * composite keys, while LoadFromSavedData does only the overlay. The Reset methods have
 * GDEDataManager restore a field's default and then re-read that field from the dictionary it
 * returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
    /// <summary>
    /// [Serializable] lets Unity serialize instances, including the private backing fields marked
    /// [SerializeField] below.
    /// </summary>
    [Serializable]
    public class GDEUserDataData : IGDEData, IGDEPropertyMoney, IGDEPropertyNowlevel, IGDEPropertyNowPipeLevel, IGDEPropertyNowcar, IGDEPropertyNowScene, IGDEPropertyNowCar, IGDEPropertyNowLoader, IGDEPropertyUnlockStarsNumber, IGDEPropertyGameOil, IGDEPropertyMaxOil, IGDEPropertyOilAddTime, IGDEPropertyEmptyTime
    {
        /// <summary>
        /// Each key string is used twice: as the entry name looked up in the definition dictionary,
        /// and as the suffix of the storage key. For example, _key "player" with moneyKey gives
        /// "player_money". Renaming one changes which saved value is found.
        /// </summary>
        static string moneyKey = "money";
        static string nowlevelKey = "nowlevel";
        static string nowPipeLevelKey = "nowPipeLevel";
        static string unlockStarsNumberKey = "unlockStarsNumber";
        static string gameOilKey = "gameOil";
        static string MaxOilKey = "MaxOil";
        static string oilAddTimeKey = "oilAddTime";
        static string emptyTimeKey = "emptyTime";
        /// <summary>
        /// nowcarKey and nowCarKey differ only in letter case, so they name two separate dictionary
        /// entries and two separate stored values.
        /// </summary>
        static string nowcarKey = "nowcar";
        static string nowSceneKey = "nowScene";
        static string nowCarKey = "nowCar";
        static string nowLoaderKey = "nowLoader";
        /// <summary>
        /// The property below is the only path here that both changes this field and persists it.
        /// Writing the field directly, as the load and reset methods do, stores nothing.
        /// </summary>
        [SerializeField]
        int _money = 0;
        public int money
        {
            get { 
                return _money; 
            }
            set { 
                // The write happens only when the value differs, so assigning the same amount
                // again makes no storage call.
                if( _money != value )
                {
                    _money = value;
                    GDEDataManager.SetInt(_key + "_" + moneyKey, _money); 
                }
            }
        }
        [SerializeField]
        int _nowlevel = 0;
        public int nowlevel
        {
            get { 
                return _nowlevel; 
            }
            set { 
                if( _nowlevel != value )
                {
                    _nowlevel = value;
                    GDEDataManager.SetInt(_key + "_" + nowlevelKey, _nowlevel); 
                }
            }
        }
        [SerializeField]
        int _nowPipeLevel = 0;
        public int nowPipeLevel
        {
            get { 
                return _nowPipeLevel; 
            }
            set { 
                if( _nowPipeLevel != value )
                {
                    _nowPipeLevel = value;
                    GDEDataManager.SetInt(_key + "_" + nowPipeLevelKey, _nowPipeLevel); 
                }
            }
        }
        [SerializeField]
        int _unlockStarsNumber = 0;
        public int unlockStarsNumber
        {
            get { 
                return _unlockStarsNumber; 
            }
            set { 
                if( _unlockStarsNumber != value )
                {
                    _unlockStarsNumber = value;
                    GDEDataManager.SetInt(_key + "_" + unlockStarsNumberKey, _unlockStarsNumber); 
                }
            }
        }
        [SerializeField]
        float _gameOil = 0;
        public float gameOil
        {
            get { 
                return _gameOil; 
            }
            set { 
                // Float comparison is exact, so any change, however small, triggers a SetFloat
                // call.
                if( _gameOil != value )
                {
                    _gameOil = value;
                    GDEDataManager.SetFloat(_key + "_" + gameOilKey, _gameOil); 
                }
            }
        }
        [SerializeField]
        float _MaxOil = 0;
        public float MaxOil
        {
            get { 
                return _MaxOil; 
            }
            set { 
                if( _MaxOil != value )
                {
                    _MaxOil = value;
                    GDEDataManager.SetFloat(_key + "_" + MaxOilKey, _MaxOil); 
                }
            }
        }
        [SerializeField]
        float _oilAddTime = 0;
        public float oilAddTime
        {
            get { 
                return _oilAddTime; 
            }
            set { 
                if( _oilAddTime != value )
                {
                    _oilAddTime = value;
                    GDEDataManager.SetFloat(_key + "_" + oilAddTimeKey, _oilAddTime); 
                }
            }
        }
        [SerializeField]
        float _emptyTime = 0;
        public float emptyTime
        {
            get { 
                return _emptyTime; 
            }
            set { 
                if( _emptyTime != value )
                {
                    _emptyTime = value;
                    GDEDataManager.SetFloat(_key + "_" + emptyTimeKey, _emptyTime); 
                }
            }
        }
        [SerializeField]
        string _nowcar;
        public string nowcar
        {
            get { 
                return _nowcar; 
            }
            set { 
                // Strings compare by value. Going from null to a string, or back, counts as a
                // change and is passed on to SetString.
                if( _nowcar != value )
                {
                    _nowcar = value;
                    GDEDataManager.SetString(_key + "_" + nowcarKey, _nowcar); 
                }
            }
        }
        [SerializeField]
        string _nowScene;
        public string nowScene
        {
            get { 
                return _nowScene; 
            }
            set { 
                if( _nowScene != value )
                {
                    _nowScene = value;
                    GDEDataManager.SetString(_key + "_" + nowSceneKey, _nowScene); 
                }
            }
        }
        [SerializeField]
        string _nowCar;
        public string nowCar
        {
            get { 
                return _nowCar; 
            }
            set { 
                if( _nowCar != value )
                {
                    _nowCar = value;
                    GDEDataManager.SetString(_key + "_" + nowCarKey, _nowCar); 
                }
            }
        }
        [SerializeField]
        string _nowLoader;
        public string nowLoader
        {
            get { 
                return _nowLoader; 
            }
            set { 
                if( _nowLoader != value )
                {
                    _nowLoader = value;
                    GDEDataManager.SetString(_key + "_" + nowLoaderKey, _nowLoader); 
                }
            }
        }
        
        /// <summary>
        /// Leaves _key empty, so a setter used before any load would write under a key such as "" +
        /// "_" + "money" = "_money".
        /// </summary>
        public GDEUserDataData()
        {
            _key = string.Empty;
        }
        
        /// <summary>
        /// Setting the key here lets setters write under key_field names right away, without a load
        /// first.
        /// </summary>
        public GDEUserDataData( string key )
        {
            _key = key;
        }
        
        /// <summary>
        /// Fills the fields from a definition dictionary, then lets saved values override them.
        /// </summary>
        public override void LoadFromDict( string dataKey, Dictionary<string, System.Object> dict )
        {
            _key = dataKey;
            // With no dictionary the fields keep their current values, and only saved data is read
            // over them.
            if( dict == null )
            {
                LoadFromSavedData(dataKey);
                return;
            }
            
            // Each TryGet writes straight into the backing field and bypasses the setters, so
            // loading writes nothing back to storage.
            dict.TryGetInt(moneyKey, out _money);
            dict.TryGetInt(nowlevelKey, out _nowlevel);
            dict.TryGetInt(nowPipeLevelKey, out _nowPipeLevel);
            dict.TryGetInt(unlockStarsNumberKey, out _unlockStarsNumber);
            dict.TryGetFloat(gameOilKey, out _gameOil);
            dict.TryGetFloat(MaxOilKey, out _MaxOil);
            dict.TryGetFloat(oilAddTimeKey, out _oilAddTime);
            dict.TryGetFloat(emptyTimeKey, out _emptyTime);
            dict.TryGetString(nowcarKey, out _nowcar);
            dict.TryGetString(nowSceneKey, out _nowScene);
            dict.TryGetString(nowCarKey, out _nowCar);
            dict.TryGetString(nowLoaderKey, out _nowLoader);
            
            // This runs last so that stored values take precedence over the dictionary values just
            // read.
            LoadFromSavedData(dataKey);
        }
        
        public override void LoadFromSavedData( string dataKey )
        {
            // _key is replaced first because every composite key below is built from it.
            _key = dataKey;
            
            // The current field value goes in as the second argument, in the place of a default
            // for when nothing is stored under the composite key. After LoadFromDict, that value
            // is the one just taken from the dictionary.
            _money = GDEDataManager.GetInt(_key + "_" + moneyKey, _money); 
            _nowlevel = GDEDataManager.GetInt(_key + "_" + nowlevelKey, _nowlevel); 
            _nowPipeLevel = GDEDataManager.GetInt(_key + "_" + nowPipeLevelKey, _nowPipeLevel); 
            _unlockStarsNumber = GDEDataManager.GetInt(_key + "_" + unlockStarsNumberKey, _unlockStarsNumber); 
            _gameOil = GDEDataManager.GetFloat(_key + "_" + gameOilKey, _gameOil); 
            _MaxOil = GDEDataManager.GetFloat(_key + "_" + MaxOilKey, _MaxOil); 
            _oilAddTime = GDEDataManager.GetFloat(_key + "_" + oilAddTimeKey, _oilAddTime); 
            _emptyTime = GDEDataManager.GetFloat(_key + "_" + emptyTimeKey, _emptyTime); 
            _nowcar = GDEDataManager.GetString(_key + "_" + nowcarKey, _nowcar); 
            _nowScene = GDEDataManager.GetString(_key + "_" + nowSceneKey, _nowScene); 
            _nowCar = GDEDataManager.GetString(_key + "_" + nowCarKey, _nowCar); 
            _nowLoader = GDEDataManager.GetString(_key + "_" + nowLoaderKey, _nowLoader); 
        }
        
        /// <summary>
        /// The reset must come before Get so that the dictionary read back holds the restored
        /// value. The field is then updated directly rather than through the setter, so nothing is
        /// written back to storage.
        /// </summary>
        public void Reset_money()
        {
            GDEDataManager.ResetToDefault(_key, moneyKey);
            Dictionary<string, System.Object> dict;
            // The field is refreshed from this dictionary, not from the saved composite key, so
            // the value seen afterwards is whatever the dictionary holds for this entry.
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(moneyKey, out _money);
        }
        
        public void Reset_nowlevel()
        {
            GDEDataManager.ResetToDefault(_key, nowlevelKey);
            Dictionary<string, System.Object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(nowlevelKey, out _nowlevel);
        }
        
        public void Reset_nowPipeLevel()
        {
            GDEDataManager.ResetToDefault(_key, nowPipeLevelKey);
            Dictionary<string, System.Object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(nowPipeLevelKey, out _nowPipeLevel);
        }
        
        public void Reset_unlockStarsNumber()
        {
            GDEDataManager.ResetToDefault(_key, unlockStarsNumberKey);
            Dictionary<string, System.Object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(unlockStarsNumberKey, out _unlockStarsNumber);
        }
        
        public void Reset_gameOil()
        {
            GDEDataManager.ResetToDefault(_key, gameOilKey);
            Dictionary<string, System.Object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(gameOilKey, out _gameOil);
        }
        
        public void Reset_MaxOil()
        {
            GDEDataManager.ResetToDefault(_key, MaxOilKey);
            Dictionary<string, System.Object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(MaxOilKey, out _MaxOil);
        }
        
        public void Reset_oilAddTime()
        {
            GDEDataManager.ResetToDefault(_key, oilAddTimeKey);
            Dictionary<string, System.Object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(oilAddTimeKey, out _oilAddTime);
        }
        
        public void Reset_emptyTime()
        {
            GDEDataManager.ResetToDefault(_key, emptyTimeKey);
            Dictionary<string, System.Object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(emptyTimeKey, out _emptyTime);
        }
        
        /// <summary>
        /// The string fields use the same reset-then-reread sequence as the numeric ones, reading
        /// with TryGetString.
        /// </summary>
        public void Reset_nowcar()
        {
            GDEDataManager.ResetToDefault(_key, nowcarKey);
            Dictionary<string, System.Object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(nowcarKey, out _nowcar);
        }
        
        public void Reset_nowScene()
        {
            GDEDataManager.ResetToDefault(_key, nowSceneKey);
            Dictionary<string, System.Object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(nowSceneKey, out _nowScene);
        }
        
        public void Reset_nowCar()
        {
            GDEDataManager.ResetToDefault(_key, nowCarKey);
            Dictionary<string, System.Object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(nowCarKey, out _nowCar);
        }
        
        public void Reset_nowLoader()
        {
            GDEDataManager.ResetToDefault(_key, nowLoaderKey);
            Dictionary<string, System.Object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(nowLoaderKey, out _nowLoader);
        }
        
        /// <summary>
        /// Resets all twelve fields, then reloads the whole record in one pass instead of calling
        /// each Reset_ method.
        /// </summary>
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, moneyKey);
            GDEDataManager.ResetToDefault(_key, nowlevelKey);
            GDEDataManager.ResetToDefault(_key, nowPipeLevelKey);
            GDEDataManager.ResetToDefault(_key, nowcarKey);
            GDEDataManager.ResetToDefault(_key, nowSceneKey);
            GDEDataManager.ResetToDefault(_key, nowCarKey);
            GDEDataManager.ResetToDefault(_key, nowLoaderKey);
            GDEDataManager.ResetToDefault(_key, unlockStarsNumberKey);
            GDEDataManager.ResetToDefault(_key, gameOilKey);
            GDEDataManager.ResetToDefault(_key, MaxOilKey);
            GDEDataManager.ResetToDefault(_key, oilAddTimeKey);
            GDEDataManager.ResetToDefault(_key, emptyTimeKey);
            
            Dictionary<string, System.Object> dict;
            GDEDataManager.Get(_key, out dict);
            // LoadFromDict reapplies the dictionary values and then overlays saved data. If Get
            // yields no dictionary, only saved data is read, over the current field values.
            LoadFromDict(_key, dict);
        }
    }
}
