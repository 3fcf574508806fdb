/*
 * Coin shop entry. FillInfo binds a GDEShopData to the icon, coin and price texts. ClickBuy asks
 * SDKManager to bill the item's purchase id with this component as the target. BuySucceeded adds
 * the item's coins to the user's money and hands the item to SellUnlockItems.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyCashButton : SDKComponent
{

    public GameDataEditor.GDEShopData _data;
    public Image icon;
    public Text coinText;
    public Text priceText;
    public GameObject hotFlag;
    // Use this for initialization
    void Start()
    {

    }

    public void ClickBuy()
    {
        SDKManager.Instance().BillItem(this, _data.unLockItem.purchaseId);
    }

    public override void BuySucceeded()
    {
        Main.Sington().GetUserData().money += _data.unLockItem.coin;
        Main.SellUnlockItems(_data.unLockItem);
    }


    public void FillInfo(GameDataEditor.GDEShopData target)
    {
        _data = target;
        FillInfo();
    }

    void FillInfo()
    {
        gameObject.name = _data.Key;
        string iconname = _data.icon;
        if (string.IsNullOrEmpty(iconname))
        {
            // An empty icon name falls back to the item's first-purchase icon.
            iconname = _data.unLockItem.firstPurchaseIcon;
        }
        icon.sprite = Resources.Load<Sprite>(iconname);

        coinText.text = _data.unLockItem.coin.ToString();
        priceText.text = UnlockTypePanel.GetUsdPriceString(_data.unLockItem.usd);
        if (hotFlag != null)
        {
            hotFlag.SetActive(_data.hotFlag);
        }
    }
}
