using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

namespace GameDataEditor
{
    /// <summary>
    /// Holds one item type record: a single TypeName field, mirrored under the saved key formed as
    /// record key, underscore, "TypeName".
    /// </summary>
    [System.Serializable]
    public class GDEItemTypeData : IGDEData, IGDEPropertyTypeName
    {
        [SerializeField]
        private string _TypeName;
        public string TypeName
        {
            get
            {
                return _TypeName;
            }
            set
            {
                // Skipping equal values avoids a needless save each time the same name is assigned
                // again.
                if (_TypeName != value)
                {
                    _TypeName = value;
                    // The saved key for record "Vehicle" is "Vehicle_TypeName".
                    GDEDataManager.SetString(_key + "_" + TypeNameKey, _TypeName);
                }
            }
        }

        public GDEItemTypeData()
        {
            _key = string.Empty;
        }

        public GDEItemTypeData(string key)
        {
            _key = key;
        }

        //	Setup data from dict or from file if dict is null
        public override void LoadFromDict (string dataKey, Dictionary<string, object> dict) 
        {
            // Set first, so the saved-data key built below uses this record's key.
            _key = dataKey;
            //	If the dictionary is null then load data from file.
            if (dict == null)
            {
            	LoadFromSavedData(dataKey);
            	return;
            }

            // If TypeName is absent from the dict, the current value may be kept or cleared, as
            // TryGetString decides.
            dict.TryGetString(TypeNameKey, out _TypeName);

			//	After loading from a data dict, attempt to load any saved values from file.
			//	That will handle the cases where player has changed the data in a previous session.
			LoadFromSavedData (dataKey);
        }

        //	Load any cached data for this node
		public override void LoadFromSavedData(string dataKey)
		{
	        _key = dataKey;
			// The current value is passed as the fallback, so with nothing saved the value loaded
			// from the dict stays.
			_TypeName = GDEDataManager.GetString(_key + "_" + TypeNameKey, _TypeName);
		}

        public void Reset_TypeName()
        {
            // Clears the saved value first, so reloading from the dict picks up the default
            // instead of the player's change.
            GDEDataManager.ResetToDefault(_key, TypeNameKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            // Assumes Get returned a dict for this key; if it did not, dict is null here.
            dict.TryGetString(TypeNameKey, out _TypeName);
		}

        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, TypeNameKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            // Unlike Reset_TypeName, this goes through LoadFromDict, which also reads saved data
            // afterwards, and falls back to saved data alone if Get gave no dict.
            LoadFromDict(_key, dict);
        }

        private static string TypeNameKey = "TypeName";
    }
}
