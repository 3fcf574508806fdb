// Stand-in for Game Data Editor's GDEDataManager: loads the data file (a TextAsset from Resources) and keeps changed fields in PlayerPrefs under "key_field".
// Data file: one JSON object of records, "key": {"_gdeSchema": "Schema", "field": value, ...}; a custom field holds another record's key, a list is an array, a colour is {"r","g","b","a"}.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
    public static class GDEDataManager
    {
        const string SchemaField = "_gdeSchema";

        public static Dictionary<string, object> DataDictionary { get; private set; } = new Dictionary<string, object>();

        public static bool Init(string dataFilePath)
        {
            TextAsset asset = Resources.Load<TextAsset>(dataFilePath);
            if (asset == null)
            {
                Debug.LogError("GDE data file not found: " + dataFilePath);
                return false;
            }
            try
            {
                var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
                using (JsonDocument doc = JsonDocument.Parse(asset.text, options))
                    DataDictionary = (Dictionary<string, object>)ToValue(doc.RootElement);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError("GDE data file unreadable: " + dataFilePath + ": " + e.Message);
                return false;
            }
        }

        // Objects become Dictionary<string, object>, arrays List<object>, whole numbers int, other numbers float.
        static object ToValue(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => ToValue(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(ToValue).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt32(out int i) ? i : (object)(float)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static bool Get(string key, out Dictionary<string, object> data)
        {
            data = null;
            return key != null && DataDictionary.TryGetValue(key, out object o) && (data = o as Dictionary<string, object>) != null;
        }

        public static bool GetAllDataKeysBySchema(string schema, out List<string> dataKeys)
        {
            dataKeys = DataDictionary.Where(p => p.Value is Dictionary<string, object> d && d.TryGetValue(SchemaField, out object s) && schema == s as string)
                .Select(p => p.Key).ToList();
            return dataKeys.Count > 0;
        }

        public static void ResetToDefault(string itemName, string fieldName)
        {
            PlayerPrefs.DeleteKey(itemName + "_" + fieldName);
        }

        public static bool GetBool(string key, bool defaultVal) { return PlayerPrefs.GetInt(key, defaultVal ? 1 : 0) != 0; }
        public static int GetInt(string key, int defaultVal) { return PlayerPrefs.GetInt(key, defaultVal); }
        public static float GetFloat(string key, float defaultVal) { return PlayerPrefs.GetFloat(key, defaultVal); }
        public static string GetString(string key, string defaultVal) { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : defaultVal; }

        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

        // A colour is saved as "r,g,b,a".
        public static Color GetColor(string key, Color defaultVal)
        {
            if (!PlayerPrefs.HasKey(key)) return defaultVal;
            float[] c = PlayerPrefs.GetString(key).Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new Color(c[0], c[1], c[2], c[3]);
        }

        public static void SetColor(string key, Color value)
        {
            PlayerPrefs.SetString(key, string.Join(",", new[] { value.r, value.g, value.b, value.a }.Select(f => f.ToString("R", CultureInfo.InvariantCulture))));
        }

        // A custom field is saved as the referenced record's key ("" for none).
        public static T GetCustom<T>(string key, T defaultVal) where T : IGDEData, new()
        {
            if (!PlayerPrefs.HasKey(key)) return defaultVal;
            string recordKey = PlayerPrefs.GetString(key);
            return DataDictionary.TryGetCustom(recordKey, out T value) || recordKey == "" ? value : defaultVal;
        }

        public static void SetCustom<T>(string key, T value) where T : IGDEData
        {
            PlayerPrefs.SetString(key, value == null ? "" : value.Key);
        }

        // A custom list is saved as a JSON array of the records' keys.
        public static List<T> GetCustomList<T>(string key, List<T> defaultVal) where T : IGDEData, new()
        {
            if (!PlayerPrefs.HasKey(key)) return defaultVal;
            var list = new List<T>();
            foreach (string recordKey in JsonSerializer.Deserialize<List<string>>(PlayerPrefs.GetString(key)))
                if (DataDictionary.TryGetCustom(recordKey, out T value))
                    list.Add(value);
            return list;
        }

        public static void SetCustomList<T>(string key, List<T> value) where T : IGDEData
        {
            PlayerPrefs.SetString(key, JsonSerializer.Serialize((value ?? new List<T>()).Where(x => x != null).Select(x => x.Key).ToList()));
        }
    }
}
