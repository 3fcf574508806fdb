// Stand-in for Game Data Editor's DictionaryExtensions: typed reads from a record's field dictionary.
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
    public static class DictionaryExtensions
    {
        static bool TryGet(Dictionary<string, object> dict, string key, out object value)
        {
            value = null;
            return dict != null && !string.IsNullOrEmpty(key) && dict.TryGetValue(key, out value) && value != null;
        }

        public static bool TryGetBool(this Dictionary<string, object> dict, string key, out bool value)
        {
            bool found = TryGet(dict, key, out object o) && o is bool;
            value = found && (bool)o;
            return found;
        }

        public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int value)
        {
            TryGet(dict, key, out object o);
            value = o is int i ? i : o is float f ? (int)f : 0;
            return o is int || o is float;
        }

        public static bool TryGetFloat(this Dictionary<string, object> dict, string key, out float value)
        {
            TryGet(dict, key, out object o);
            value = o is float f ? f : o is int i ? i : 0f;
            return o is int || o is float;
        }

        public static bool TryGetString(this Dictionary<string, object> dict, string key, out string value)
        {
            TryGet(dict, key, out object o);
            value = o as string;
            return value != null;
        }

        // A colour is {"r":..,"g":..,"b":..,"a":..}; a missing alpha is 1.
        public static bool TryGetColor(this Dictionary<string, object> dict, string key, out Color value)
        {
            TryGet(dict, key, out object o);
            var c = o as Dictionary<string, object>;
            value = default(Color);
            if (c == null) return false;
            c.TryGetFloat("r", out float r);
            c.TryGetFloat("g", out float g);
            c.TryGetFloat("b", out float b);
            value = new Color(r, g, b, c.TryGetFloat("a", out float a) ? a : 1f);
            return true;
        }

        // The field holds the key of a record: that record is loaded into a new T.
        public static bool TryGetCustom<T>(this Dictionary<string, object> dict, string key, out T value) where T : IGDEData, new()
        {
            TryGet(dict, key, out object o);
            var fields = o as Dictionary<string, object>;
            value = default(T);
            if (fields == null) return false;
            value = new T();
            value.LoadFromDict(key, fields);
            return true;
        }

        // The field holds a list of record keys; keys without a record are skipped.
        public static bool TryGetCustomList<T>(this Dictionary<string, object> dict, string key, out List<T> value) where T : IGDEData, new()
        {
            TryGet(dict, key, out object o);
            value = new List<T>();
            if (!(o is List<object> keys)) return false;
            foreach (object k in keys)
                if (GDEDataManager.DataDictionary.TryGetCustom(k as string, out T item))
                    value.Add(item);
            return true;
        }
    }
}
