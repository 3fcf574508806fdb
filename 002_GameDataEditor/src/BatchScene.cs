/*
 * Statically batches this object's children at Start and can keep the object across scene loads. A
 * context-menu action removes EvolvePrefab components from the children.
 */
using PrefabEvolution;
using UnityEngine;

public class BatchScene : MonoBehaviour {
    public bool dontDestoy;
    // Use this for initialization
    void Start () {
        StaticBatchingUtility.Combine(gameObject);
        if (dontDestoy)
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    [ContextMenu("clear")]
    void ClearPre()
    {
        EvolvePrefab[] list = transform.GetComponentsInChildren<EvolvePrefab>();
        foreach (var VARIABLE in list)
        {
            DestroyImmediate(VARIABLE);
        }
    }
}
