/*
 * Keeps widget entries (id, prefab path, pool and dialog flags) as a serialized list inside a
 * ScriptableObject asset, with add, remove, indexed read and sorting by id name. OnEnable creates
 * the list when the asset has none, which the other members depend on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using milaTor.Widget;

public class WidgetDatabase : ScriptableObject
{
    [SerializeField]
    private List<WidgetData> database;
    // ********************************************* PRIVATE 
    void OnEnable()
    {
        if (database == null)
        {
            database = new List<WidgetData>();
        }
    }
    public void Add(WidgetData npc)
    {
        database.Add(npc);
    }
    public void Remove(WidgetData npc)
    {
        database.Remove(npc);
    }
    public void RemoveAt(int index)
    {
        database.RemoveAt(index);
    }
    public int COUNT
    {
        get
        {
            return database.Count;
        }
    }
    public WidgetData GameUI(int index)
    {
        // An index outside 0 to COUNT-1 throws.
        return database.ElementAt(index);
    }
    public void SortAlphabeticallyAtoZ()
    {
        // Compares the enum names as culture-aware strings, so the order follows the names, not
        // the enum values.
        database.Sort((x, y) => string.Compare(x.Id.ToString(), y.Id.ToString()));
    }
    public List<WidgetData> GetDatabase()
    {
        return database;
    }
}

[System.Serializable]
public class WidgetData
{
    public WidgetName Id;
    public string perfabPath;
    public bool PoolOnLoad;
    public bool dialogWidget;
}
