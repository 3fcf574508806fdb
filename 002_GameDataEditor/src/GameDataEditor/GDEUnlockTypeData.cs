/*
 * Holds one unlock type record with a single TypeName string and keeps it in step with
 * GDEDataManager. LoadFromDict reads the defined value, then LoadFromSavedData overlays any value
 * saved under "<key>_TypeName". The setter saves only on change, and ResetAll clears the saved
 * value and reloads the definition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

namespace GameDataEditor
{
    [Serializable]
    public class GDEUnlockTypeData : IGDEData, IGDEPropertyTypeName
    {
        #region Public Variables
        public string TypeName
        {
            get { return _TypeName; }
            set
            {
                // With key "Lock", a new name is saved as "Lock_TypeName"; assigning the same
                // string writes nothing.
                if (_TypeName != value)
                {
                    _TypeName = value;
                    GDEDataManager.SetString(_key +"_"+ TypeNameKey, _TypeName);
                }
            }
        }

        #endregion
        #region Serialized Variables

        [SerializeField]
        private string _TypeName;

        #endregion
        #region Keys

        private static string TypeNameKey = "TypeName";
        #endregion
        #region Constructors
        public GDEUnlockTypeData()
        {
            _key = string.Empty;
        }

        public GDEUnlockTypeData(string key)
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

            dict.TryGetString(TypeNameKey, out _TypeName);

            // Saved data wins over the dictionary; with nothing saved, the dictionary value read
            // above is kept.
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;

            _TypeName = GDEDataManager.GetString(_key +"_"+ TypeNameKey, _TypeName);
        }

        #endregion
        #region Reset Variables

        public void Reset_TypeName()
        {
            GDEDataManager.ResetToDefault(_key, TypeNameKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(TypeNameKey, out _TypeName);
        }
        #endregion
        #region Reset All
        public void ResetAll()
        {
            // The saved value is cleared first so that the reload below returns the defined name
            // instead of the old saved one.
            GDEDataManager.ResetToDefault(_key, TypeNameKey);

            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
        #endregion
    }
}
