/*
 * Keeps a named prefab list. The sort drops null entries, orders by name and logs clashing names,
 * and GetPrefab looks a prefab up by name.
 */
using ExtensityMethodLibrary;
using System.Collections.Generic;
using UnityEngine;
public class SceneObjectPrefabList : MonoBehaviour
{
    public List<GameObject> prefabs = new List<GameObject>();
    [ContextMenu("SortPrefabList")]
    public void SortPrefabList()
    {
        ExtensityMethod.ClearNullItem(ref prefabs);
        ExtensityMethod.SortByName(ref prefabs, false);
        for (int i = 0; i < prefabs.Count; i++)
        {
            // Only neighbouring entries are compared, so clashes are found where the name sort
            // puts them together.
            if (i != 0 && prefabs[i].name == prefabs[i - 1].name)
            {
                Debug.LogError(string.Format(gameObject.name + "Error name Conflict with element index {0} and {1}", i - 1, i));
            }
        }
    }
    public GameObject GetPrefab(string name)
    {
        GameObject resultPrefab = null;
        for (int i = 0; i < prefabs.Count; i++)
        {
            // There is no break, so the last match wins; the result is null if nothing matches.
            if (prefabs[i].name == name)
            {
                resultPrefab = prefabs[i];
            }
        }
        return resultPrefab;
    }
}
