using GameDataEditor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The look of an offer with as many items as itemLayouts has slots: the offer's icon and one slot
/// per item.
/// </summary>
public class SpecialOfferItemsLayout : MonoBehaviour
{
    public Image offerIcon;
    public List<ItemsLayout> itemLayouts = new List<ItemsLayout>();

    public void SetItemLayout(GDESpecialOfferData offer)
    {
        if (offerIcon != null)
        {
            offerIcon.sprite = Resources.Load<Sprite>(offer.icon);
        }
        itemLayouts.SetItemLayout(offer.items);
    }
}
