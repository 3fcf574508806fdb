/*
 * Wraps the GameDataEditor data manager with one-time loading of "gde_data" and helpers that fetch
 * typed records by key, list the keys of a schema, turn key lists into typed record lists, and
 * find records in lists by their Key. Every dictionary access goes through GetDataDictionary,
 * which calls InitGDEDataManager first, so callers never need to initialize explicitly. Lookups
 * that miss return default(T) or -1 instead of throwing.
 */
using UnityEngine;
using GameDataEditor;
using System.Collections.Generic;

public static class GDEDataExtensions {


    /// <summary>
    /// This flag is cleared after the first attempt even when Init fails, so a failed load is not
    /// retried.
    /// </summary>
    private static bool initDataFlag = true;

    public static void InitGDEDataManager()
    {
        if (initDataFlag == true)
        {
            if (!GDEDataManager.Init("gde_data"))
                Debug.LogError("Error initializing!");

            initDataFlag = false;
        }
    }

    public static Dictionary<string, object> GetDataDictionary()
    {
        InitGDEDataManager();
        return GameDataEditor.GDEDataManager.DataDictionary;
    }

    public static bool TryGetCustom<T>(this string key, out T value) where T : IGDEData, new()
    {
        return GetDataDictionary().TryGetCustom(key, out value);
    }

    /// <summary>
    /// Returns default(T) when the key is missing or has no data of this type.
    /// </summary>
    public static T TryGetCustom<T>(string key) where T : IGDEData, new()
    {
        T value = default(T);
        if (GetDataDictionary().TryGetCustom(key, out value))
        {
            return value;
        }
        return default(T);
    }

    /// <summary>
    /// Reports true only when a matching, non-null element was found in the list.
    /// </summary>
    public static bool TryGetCustom<T>(List<T> dataList, string key, out T value) where T : IGDEData, new()
    {
        value = TryGetCustom<T>(dataList, key);
        if (value !=null)
        {
            return true;
        }
        return false;
    }

    public static T TryGetCustom<T>(this List<T> dataList, string key) where T : IGDEData, new()
    {
        int elementIndex = GetElementIndex<T>(dataList, key);
        if (elementIndex != (-1))
        {
             
            return dataList[elementIndex];
        }

        return default(T);
    }


    /// <summary>
    /// 当前元素list
    /// </summary>


    public static List<T> GetDataList<T>() where T : IGDEData, new()
    {
        return GetDataList<T>(GetKeysList<T>());
    }

    public static List<T> GetDataList<T>(string schema) where T : IGDEData, new()
    {
        return GetDataList<T>(GetKeysList(schema));
    }

    public static List<T> GetDataList<T>(List<string> dataKeys) where T : IGDEData, new()
    {
        List<T> dataLibList = new List<T>();
        for (int i = 0; i < dataKeys.Count; i++)
        {
            // Keys with no matching record are skipped, so the result can be shorter than
            // dataKeys.
            T newData = TryGetCustom<T>(dataKeys[i]);
            if (newData != null)
            {
                dataLibList.Add(newData);
            }
        }

        return dataLibList;
    }

    public static List<string> GetKeysList<T>() where T : IGDEData
    {
        string schema = typeof(T).ToString();

        // Derives the schema name from the type name, which assumes the form GDE<Schema>Data.
        // Example: "GameDataEditor.GDEItemData" has its last dot at 14, so the substring starts at
        // 15+3=18 and gives "ItemData". The next line then removes the trailing "Data", leaving
        // "Item".
        schema = schema.Substring(Mathf.Clamp(schema.LastIndexOf(".") + 1, 0, schema.Length-1) + 3);
        schema = schema.Substring(0, schema.Length - 4);
        return GetKeysList(schema);
    }

    public static List<string> GetKeysList(string schema)
    {
        List<string> keys = null;
        // This call is made only for its side effect of loading the data before the key query.
        GetDataDictionary();

        GDEDataManager.GetAllDataKeysBySchema(schema,out keys);
        return keys;
    }

    public static List<string> GetKeysList<T>(List<T> dataValues) where T : IGDEData
    {
        List<string> keys = new List<string>();
        for (int i = 0; i < dataValues.Count; i++)
        {
            keys.Add(dataValues[i].Key);
        }

        return keys;
    }


    public static int GetElementIndex<T>(this List<T> list, T data) where T : IGDEData, new()
    {
        // A null or keyless item becomes "", which GetElementIndex treats as not found and logs as
        // an error.
        string targetKey = IsNullOrEmpty<T>(data) ? "" : data.Key;
        return GetElementIndex<T>(list, targetKey);
    }

    /// <summary>
    /// Scans linearly and returns the index of the first element whose Key equals targetKey, or -1.
    /// Null or keyless elements are logged and skipped.
    /// </summary>
    public static int GetElementIndex<T>(this List<T> list, string targetKey) where T : IGDEData, new()
    {
        int index = -1;
        if (string.IsNullOrEmpty(targetKey))
        {
            Debug.LogError("Data Key is null");
            return index;
        }

        if (!string.IsNullOrEmpty(targetKey))
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (!IsNullOrEmpty<T>(list[i]))
                {
                    if (targetKey == list[i].Key)
                    {
                        index = i;
                        break;
                    }
                }
                else if (IsNullOrEmpty<T>(list[i]))
                {


                    Debug.LogError("Error : list[" + i + "] is null!");
                }

            }
        }
        else
        {
            Debug.LogError(string.Format("Error data of {0} is null!", targetKey));
        }

        return index;
    }




    /// <summary>
    /// Treats a record with an empty Key the same as a null one.
    /// </summary>
    public static bool IsNullOrEmpty<T>(this T value) where T : IGDEData, new()
    {
        if (value == null || string.IsNullOrEmpty(value.Key))
        {
            return true;
        }

        return false;
    }


    public static bool ExistKey(string key)
    {
        // A missing key is logged as an error as well as returned as false.
        bool flag = GetDataDictionary().ContainsKey(key);
        if (!flag)
        {
            Debug.LogError("Null Item Of Target Key:"+key);
        }
        return flag;
    }
}
