using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item slot: the item's icon and its text, the coin amount for a cash pack and the info text
/// for anything else.
/// </summary>
public class ItemsLayout : MonoBehaviour
{
    public Image icon;
    public Text infoText;
    public GDEUnLockItemData item;

    public void SetItem(GDEUnLockItemData data)
    {
        item = data;
        if (icon != null)
        {
            icon.sprite = Resources.Load<Sprite>(data.firstPurchaseIcon);
        }
        if (infoText != null)
        {
            infoText.text = data.itemType.Key == GDEItemTypeDataKeys.CashPack.ToString() ? data.coin.ToString() : data.info;
        }
    }
}
