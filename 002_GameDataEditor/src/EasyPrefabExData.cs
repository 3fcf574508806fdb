/*
 * Saves chosen field values as string records (field name, type name, value text) in dataList and
 * writes them back onto this component's fields through reflection. RegisterValue and
 * RegisterListValue add records; SetExData reads a record list, finds each field by name, parses
 * the text according to the stored type string, and assigns it. Lists are stored as comma-joined
 * text and split back apart with StringToList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
public class EasyPrefabExData : MonoBehaviour
{
    [HideInInspector]
    public List<EasyPrefabsStringData> dataList =  new List<EasyPrefabsStringData>();
    /// <summary>
    /// The base version only empties dataList, so records from an earlier run are dropped.
    /// </summary>
    public virtual void GetExData()
    {
        dataList.Clear();
    }

    public virtual void SetExData(List<EasyPrefabsStringData> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            try
            {
                // GetField with only a name finds public fields; if no field matches, a message is
                // logged and the record is skipped.
                FieldInfo setValue = this.GetType().GetField(list[i].Name);
                if (setValue != null)
                {
                    // The type string must match exactly what the register methods wrote; a type
                    // with no branch here is skipped with no message.
                    if (list[i].type == "System.Boolean")
                    {
                        setValue.SetValue(this, bool.Parse(list[i].value));
                    }
                    else if (list[i].type == "System.Single")
                    {
                        setValue.SetValue(this, float.Parse(list[i].value));
                    }
                    else if (list[i].type == "System.Int32")
                    {
                        setValue.SetValue(this, int.Parse(list[i].value));
                    }
                    else if (list[i].type == "System.String")
                    {
                        setValue.SetValue(this, list[i].value);
                    }
                    else if (list[i].type == "List.System.Boolean")
                    {
                        setValue.SetValue(this, StringToList<bool>(list[i].value, bool.Parse));
                    }
                    else if (list[i].type == "List.System.Single")
                    {
                        setValue.SetValue(this, StringToList<float>(list[i].value, float.Parse));
                    }
                    else if (list[i].type == "List.System.Int32")
                    {
                        setValue.SetValue(this, StringToList<int>(list[i].value, int.Parse));
                    }
                    else if (list[i].type == typeof(WaterPipeDirectionType).FullName)
                    {
                        setValue.SetValue(this, Enum.Parse(typeof(WaterPipeDirectionType), list[i].value));
                    }
                }
                else
                {
                    Debug.Log(this.gameObject.name + " didn't have a field :(" + list[i].Name + ")", this.gameObject);
                }
            }
            catch (Exception)
            {
                Debug.LogError(this.gameObject.name + " -> Field Name " + list[i].Name + " Set Value Error  -> type " + list[i].type + " ->value  " + list[i].value, this.gameObject);
            }
        }
    }
    public static EnumType GetEnumValue<EnumType>(string enumTypeValueString)
    {
        // If parsing fails, the caller gets default(EnumType), which is the enum's zero value.
        EnumType result = default(EnumType);
        try
        {
            result = (EnumType)Enum.Parse(typeof(EnumType), enumTypeValueString);
        }
        catch (Exception e)
        {
            Debug.LogError("Parse Error:" + e.Message);
        }
        return result;
    }
    public void RegisterValue<T>(T addValue, string variable)
    {
        EasyPrefabsStringData ExData = new EasyPrefabsStringData();
        ExData.Name = variable;
        // The runtime type's FullName is stored, so passing 3 gives "System.Int32", which
        // SetExData matches.
        ExData.type = addValue.GetType().FullName;
        ExData.value = addValue.ToString();
        dataList.Add(ExData);
    }
    public void RegisterListValue<T>(List<T> addValue, string variable)
    {
        EasyPrefabsStringData ExData = new EasyPrefabsStringData();
        ExData.Name = variable;
        // For example, a List<int> holding 1, 2 and 3 gives type "List.System.Int32" and value
        // "1,2,3".
        ExData.type = "List." + typeof(T).FullName;
        ExData.value = ListToString(addValue);
        dataList.Add(ExData);
    }
    public static string ListToString<T>(List<T> list)
    {
        string str = "";
        for (int i = 0; i < list.Count; i++)
        {
            str += list[i].ToString();
            // There is no comma after the last element, so an empty list gives "".
            if (i != list.Count - 1)
            {
                str += ",";
            }
        }
        return str;
    }
    public delegate T ParseMethod<T>(string str);
    public static List<T> StringToList<T>(string value, ParseMethod<T> typeParse)
    {
        List<T> resultlist = new List<T>();
        // A null or empty string gives an empty list; each piece is trimmed, so "1, 2" parses to 1
        // and 2.
        if (!string.IsNullOrEmpty(value))
        {
            var splitstr = value.Split(',');
            for (int i = 0; i < splitstr.Length; i++)
            {
                resultlist.Add(typeParse(splitstr[i].Trim()));
            }
        }
        return resultlist;
    }
}
