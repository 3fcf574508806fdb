/*
 * Shows or hides registered EnvirenmentNpcItems groups each frame by their horizontal distance
 * from a reference pivot, normally the main camera. Items register through the static instance set
 * in Awake. Update runs CheckItems, which prunes destroyed entries and toggles each group's
 * objects.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 环境NPC管理器，控制NPC的显示和隐藏，减少负担
/// </summary>
public class EnvirenmentNpcManager : MonoBehaviour
{
    /// <summary>
    /// The last manager to run Awake holds this. Update restores it to this manager whenever it
    /// reads as null.
    /// </summary>
    private static EnvirenmentNpcManager _instance;

    public float maxShowDistance = 100f; // <此距离则显示

    public Camera targetCamera; //参考相机
    public Transform targetPivot; //参考相机轴

    public List<EnvirenmentNpcItems> npcItemsList = new List<EnvirenmentNpcItems>(); //所有元素

    public static EnvirenmentNpcManager GetInstance()
    {
        return _instance;
    }

    private void Awake()
    {
        _instance = this;
    }

    void Start ()
    {
		
	}
	
	void Update ()
    {
        if(_instance == null)
        {
            _instance = this;
        }
        CheckItems();
	}


    private Vector3 offset = Vector3.zero;

    /// <summary>
    /// 检测所有NPC
    /// </summary>
    [ContextMenu("CheckItems")]
    public void CheckItems()
    {
        // Camera and pivot fall back to Camera.main and its transform. With neither available,
        // nothing is toggled this frame.
        if (targetCamera == null)
        {
            targetCamera = Camera.main;
        }

        if (targetPivot == null && targetCamera != null) {
            targetPivot = targetCamera.transform;
        }

        if (targetPivot == null) {
            return;
        }


        for (int i = 0;i < npcItemsList.Count; i++)
        {
            if (npcItemsList[i] == null)
            {
                npcItemsList.RemoveAt(i);
                i--;
                continue;
            }

            offset = targetPivot.transform.position - npcItemsList[i].pivot.position;
            // Height is ignored. A pivot at (0, 50, 0) and an item at (60, 0, 80) are 100 apart,
            // which is not below 100, so the item is hidden.
            offset.y = 0;
            ToggleItems(npcItemsList[i], offset.magnitude < maxShowDistance);
        }
    }

    /// <summary>
    /// 添加组件
    /// </summary>
    /// <param name="item"></param>
    public void AddItem(EnvirenmentNpcItems item)
    {
        // Duplicate registrations are ignored, and a missing pivot defaults to the item's own
        // transform.
        if(!npcItemsList.Contains(item))
        {
            if(item.pivot == null)
            {
                item.pivot = item.transform;
            }
            npcItemsList.Add(item);
        }
    }
    
    /// <summary>
    /// 统一切换元素显示或隐藏
    /// </summary>
    /// <param name="item"></param>
    /// <param name="flag"></param>
    public void ToggleItems(EnvirenmentNpcItems item,bool flag)
    {
        if (item == null)
        {
            return;
        }
        for(int i = 0;i < item.items.Count;i++)
        {
            ToggleItems(item.items[i], flag);
        }
    }

    /// <summary>
    /// 切换物体的活跃性。
    /// </summary>
    /// <param name="item"></param>
    /// <param name="flag"></param>
    public static void ToggleItems(GameObject item,bool flag)
    {
        // SetActive is called only when the state actually changes.
        if(item != null && item.activeSelf != flag)
        {
            item.SetActive(flag);
        }
    }
}
