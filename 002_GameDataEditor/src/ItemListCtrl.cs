/*
 * Rebuilds a scrolling list of item buttons from the hidden template copyobj. CreatList destroys
 * the previous clones, then creates one active clone per data entry under plane and passes it its
 * data through LoadData.
 */
using System.Collections.Generic;
using UnityEngine;
public class ItemListCtrl : MonoBehaviour
{
    public RectTransform plane;
    public GameObject copyobj;
    public List<GameObject> list=new List<GameObject>();

    // Use this for initialization
    void Start () {
        copyobj.SetActive(false);
    }
    public void CreatList(List<GameDataEditor.GDEItemData> datas)
    {
        for (int i = 0; i < list.Count; i++)
        {
            Destroy(list[i]);
        }
        list= new List<GameObject>();
        for (int i = 0; i < datas.Count; i++)
        {
            GameObject obj = Instantiate(copyobj);
            obj.transform.SetParent(plane);
            // Scale is reset after reparenting, because SetParent keeps world scale by default and
            // that can change the local scale.
            obj.transform.localScale = Vector3.one;
            // Clones start inactive because Start deactivates the template, so each clone is
            // activated here.
            obj.SetActive(true);
            obj.GetComponent<ItemBuyButton>().LoadData(datas[i]);
            list.Add(obj);
        }
    }

}
