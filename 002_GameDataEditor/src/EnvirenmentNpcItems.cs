/*
 * Groups objects whose visibility EnvirenmentNpcManager switches by their distance from pivot. The
 * group registers itself with the manager in Start if one exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvirenmentNpcItems : MonoBehaviour
{
    public List<GameObject> items = new List<GameObject>();
    public Transform pivot;
    /// <summary>
    /// Reset runs when the component is added in the editor, defaulting pivot and items to this
    /// object.
    /// </summary>
    void Reset()
    {
        pivot = this.transform;
        items.Add(this.gameObject);
    }

    void Start () {
        AddToItemsManager();
	}

    /// <summary>
    /// 将当前组件添加到一个管理器中
    /// </summary>
    void AddToItemsManager()
    {
        if(EnvirenmentNpcManager.GetInstance() != null)
        {
            EnvirenmentNpcManager.GetInstance().AddItem(this);
        }
    }

}
