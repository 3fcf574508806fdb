/*
 * Holds a serializable name, type and value triple, printed as "(Name,type, value)" for display.
 */
using milaTor.Widget;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class EasyPrefabsStringData
{
    public string Name;
    public string type;
    public string value;
    public override string ToString()
    {
        return "(" + Name + "," + type + ", " + value + ")";
    }
}
