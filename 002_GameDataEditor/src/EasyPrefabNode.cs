using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the children of root as data: which prefab each came from, its local pose and the fields
/// its EasyPrefabExData registers. LoadAsset builds them again from that data. A prefab is found
/// by name in prefabList, else loaded from Resources under resourcesPath.
/// </summary>
public class EasyPrefabNode : MonoBehaviour
{
    [Serializable]
    public class EasyPrefabNodeData
    {
        public string name;
        public string prefabName;
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;
        public List<EasyPrefabsStringData> exData = new List<EasyPrefabsStringData>();
    }

    public Transform root;
    public List<GameObject> prefabList = new List<GameObject>();
    public string resourcesPath = "";
    public List<EasyPrefabNodeData> nodeDataList = new List<EasyPrefabNodeData>();

    void Reset()
    {
        root = transform;
    }

    Transform GetRoot()
    {
        return root != null ? root : transform;
    }

    /// <summary>
    /// Replaces the nodes under root with the saved ones. With nothing saved the nodes are left
    /// alone.
    /// </summary>
    [ContextMenu("LoadAsset")]
    public void LoadAsset()
    {
        if (nodeDataList.Count == 0)
        {
            return;
        }
        CleanNodes();
        for (int i = 0; i < nodeDataList.Count; i++)
        {
            EasyPrefabNodeData data = nodeDataList[i];
            GameObject prefab = prefabList.Find(x => x != null && x.name == data.prefabName);
            if (prefab == null)
            {
                prefab = Resources.Load<GameObject>(resourcesPath + data.prefabName);
            }
            if (prefab == null)
            {
                Debug.LogError(gameObject.name + " can't find prefab " + data.prefabName, gameObject);
                continue;
            }
            GameObject node = Instantiate(prefab, GetRoot());
            node.name = data.name;
            node.transform.localPosition = data.localPosition;
            node.transform.localEulerAngles = data.localEulerAngles;
            node.transform.localScale = data.localScale;
            EasyPrefabExData exData = node.GetComponent<EasyPrefabExData>();
            if (exData != null)
            {
                exData.SetExData(data.exData);
            }
        }
    }

    /// <summary>
    /// Records every child of root. The prefab name is the child's name without "(Clone)" and
    /// without a " (n)" copy number.
    /// </summary>
    [ContextMenu("GetNowData")]
    public void GetNowData()
    {
        nodeDataList.Clear();
        Transform nodeRoot = GetRoot();
        for (int i = 0; i < nodeRoot.childCount; i++)
        {
            Transform child = nodeRoot.GetChild(i);
            EasyPrefabNodeData data = new EasyPrefabNodeData();
            data.name = child.name;
            data.prefabName = child.name.Replace("(Clone)", "");
            int copyIndex = data.prefabName.IndexOf(" (");
            if (copyIndex > 0)
            {
                data.prefabName = data.prefabName.Substring(0, copyIndex);
            }
            data.prefabName = data.prefabName.Trim();
            data.localPosition = child.localPosition;
            data.localEulerAngles = child.localEulerAngles;
            data.localScale = child.localScale;
            EasyPrefabExData exData = child.GetComponent<EasyPrefabExData>();
            if (exData != null)
            {
                exData.GetExData();
                data.exData.AddRange(exData.dataList);
            }
            nodeDataList.Add(data);
        }
    }

    /// <summary>
    /// Removes every child of root at once; they are detached first so a search made in the same
    /// frame no longer finds them.
    /// </summary>
    [ContextMenu("CleanNodes")]
    public void CleanNodes()
    {
        Transform nodeRoot = GetRoot();
        for (int i = nodeRoot.childCount - 1; i >= 0; i--)
        {
            GameObject child = nodeRoot.GetChild(i).gameObject;
            if (Application.isPlaying)
            {
                child.transform.SetParent(null);
                Destroy(child);
            }
            else
            {
                DestroyImmediate(child);
            }
        }
    }
}
