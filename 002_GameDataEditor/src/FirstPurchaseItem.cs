/*
 * A shop entry that shows and sells one unlock item. FillInfo takes a data record, shows the
 * available or sold-out flags, and picks the record actually shown and billed: either the same
 * record or the one named by its firstPurchaseUnlock key. Icon, price and reward text come from
 * that picked record. A click bills the picked record's purchase id, and BuySucceeded records the
 * sale, refills the display and fires the init and reward events. Outlet entries can show a
 * delayed tip panel, and ItemAniamtionEvenet fires one second after that panel hides.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using milaTor.Widget;
using GameDataEditor;
using DG.Tweening;

public class FirstPurchaseItem : SDKComponent
{
    /// <summary>
    /// Links an item-type key to the root object and image used for that type; SetIconState
    /// compares type with the picked record's itemType.Key.
    /// </summary>
    [Serializable]public class ItemTypeIcon
    {
        public string type;
        public GameObject itemTypeRoot;
        public Image icon;
    }



    public bool removeAds = true;
    public bool isOutletPanel;
    /// <summary>
    /// The record passed to FillInfo; its goodCount decides availability and whether clicks do
    /// anything, and BuySucceeded sells this record, not sellPromotionInfoItem.
    /// </summary>
    public GDEUnLockItemData item;
    /// <summary>
    /// The record that is displayed and billed; it is the same as item when firstPurchaseUnlock is
    /// empty.
    /// </summary>
    public GDEUnLockItemData sellPromotionInfoItem;
    public Text promotionInfoPriceText;

    public GameObject promotionInfoRoot;

    public Text addText;
    public Text priceText;
    public Image icon;
    public bool showedItemAniamtor = false;
    /// <summary>
    /// Position in the list of car keys that SetState uses to pick the car whose lock state gates
    /// this entry.
    /// </summary>
    public int index;
    public Image mask;	
    public Image buyButton;
    public List<GameObject> availableFlags = new List<GameObject>();
    public List<GameObject> unavailableFlags = new List<GameObject>();

    public List<ItemTypeIcon> iconTypes = new List<ItemTypeIcon>();
    
    public UnityEvent purchaseReward = new UnityEvent();
    public UnityEvent ItemAniamtionInitEvenet = new UnityEvent();
    public UnityEvent ItemAniamtionEvenet = new UnityEvent();
    public bool isRemoveAdOption = false;
    public void Start () {
        gameObject.GetComponent<Button>().onClick.AddListener(OnPurchaseClick);
    }

    public void FillInfo(GDEUnLockItemData data)
    {
        item = data;
        if (promotionInfoPriceText != null)
        {
            promotionInfoPriceText.text = UnlockTypePanel.GetUsdPriceString(item.usd);
        }

        // A goodCount of zero means sold out: the unavailable flags show, the promotion root stays
        // hidden and OnPurchaseClick returns at once.
        bool available = item.goodCount != 0;
        SetAvailbale(available);
        // With no firstPurchaseUnlock key the entry shows itself and hides the promotion root.
        // Otherwise it looks up the linked record and shows the root only while the entry is
        // available.
        if (string.IsNullOrEmpty(data.firstPurchaseUnlock))
        {
            sellPromotionInfoItem = data;
            ToggleActive(promotionInfoRoot, false);
        }
        else
        {
            GDEDataManager.DataDictionary.TryGetCustom(data.firstPurchaseUnlock, out sellPromotionInfoItem);
            ToggleActive(promotionInfoRoot, available);
        }
        // SetIconState may swap the icon field for a type-specific image, so it must run before
        // the sprite is assigned below.
        if (iconTypes.Count > 0)
        {
            SetIconState(sellPromotionInfoItem);
        }
        icon.sprite = Resources.Load<Sprite>(sellPromotionInfoItem.firstPurchaseIcon);
        priceText.text = UnlockTypePanel.GetUsdPriceString(sellPromotionInfoItem.usd);
        // Cash packs show their coin amount; every other type shows its info text.
        if(sellPromotionInfoItem.itemType.Key == "CashPack"){
			addText.text = sellPromotionInfoItem.coin.ToString();
		}else{
			addText.text = sellPromotionInfoItem.info;
		}
        // Renames the GameObject to the picked record's key.
        gameObject.name = sellPromotionInfoItem.Key;
    }

    public void SetAvailbale(bool flag)
    {

        ToggleActive(availableFlags, flag);
        ToggleActive(unavailableFlags, !flag);
    }

    static void ToggleActive(List<GameObject> list, bool flag)
    {
        UnlockTypePanel.ToggleOjectActive(list, flag);
    }

    static void ToggleActive(GameObject obj, bool flag)
    {
        UnlockTypePanel.ToggleOjectActive(obj, flag);
    }

    /// <summary>
    /// The loop does not break, so the last entry whose type matches wins. If nothing matches, icon
    /// stays as it is and only entries holding that same image are turned on. Example: with entries
    /// "CashPack" and "Car" and a record of type "Car", icon becomes the second entry's image, the
    /// second entry is shown and the first is hidden.
    /// </summary>
    public void SetIconState(GDEUnLockItemData data)
    {
        Image next = null;
        for (int i = 0; i < iconTypes.Count; i++)
        {
            if((iconTypes[i].type).ToString() == data.itemType.Key)
            {
                next = iconTypes[i].icon;
            }
        }
        if (next != null)
        {
            icon = next;
        }
        else
        {
            next = icon;
        }

        for (int i = 0; i < iconTypes.Count; i++)
        {
            bool flag = iconTypes[i].icon == next;
            if (iconTypes[i].itemTypeRoot != null)
            {
                // SetActive is called only when the state actually changes.
                if (iconTypes[i].itemTypeRoot.activeSelf != flag)
                {
                    iconTypes[i].itemTypeRoot.SetActive(flag);
                }
            }
            if (iconTypes[i].icon.gameObject.activeSelf != flag)
	        {
                iconTypes[i].icon.gameObject.SetActive(flag);
        	}
        }
    }

    public void OnPurchaseClick()
    {
        if (item.goodCount == 0)
        {
            return;
        }
        // If the tip flag is set and the first-purchase reward has not been granted yet, the flag
        // is cleared. The tip is then queued to run when the reward tip panel hides, instead of
        // running now.
        if(showedItemAniamtor && !FirstPurchaseSingleton.instance.FirstPurchaseReward )
        {
            showedItemAniamtor = false;
            FirstPurchaseSingleton.instance.actionAfterFirstRewardTip = ShowItemAniamtorWithoutCheck;
        }
        // Bills the picked record's purchaseId; BuySucceeded is this component's success override.
        SDKManager.Instance().BillItem(this, sellPromotionInfoItem.purchaseId);

        if (isOutletPanel)
        {
            // The analytics label depends on the panel kind, with the purchase id appended
            // directly.
            AnalyticsEvent.LogItemClickEvent("outlets item" + sellPromotionInfoItem.purchaseId);
        }
        else
        {

            AnalyticsEvent.LogItemClickEvent("first purchase item" + sellPromotionInfoItem.purchaseId);
        }
    }

	public override void BuySucceeded(){
        // FillInfo runs again after the sale so the flags and promotion root reflect the updated
        // stock.
        Main.SellUnlockItems(item);
        FillInfo(item);
        if (ItemAniamtionInitEvenet != null)
        {
            ItemAniamtionInitEvenet.Invoke();
        }

        if (purchaseReward != null)
        {
            purchaseReward.Invoke();
        }

    }

    public void ShowItemAniamtor()
    {

        if(!showedItemAniamtor)
        {

            return;
        }

        ShowItemAniamtorWithoutCheck();
    }

    [ContextMenu("ShowItemAniamtorWithoutDelay")]
    public void ShowItemAniamtorWithoutCheck()
    {
        // A DOTween call delays the tip by 0.5 seconds.
        DOVirtual.DelayedCall(0.5f, () => {
            ShowItemAniamtorWithoutDelay();

        } );

    }

    private void ShowItemAniamtorWithoutDelay()
    {
        // Only outlet entries show the tip; other entries return without clearing
        // showedItemAniamtor.
        if(!isOutletPanel)
        {

            return;
        }

        showedItemAniamtor = false;
        // Pushes the outlets tip panel, passes it this entry's icon sprite and makes
        // AniamtorAfterTip run when that panel hides.
        WidgetManager.Instance.Push(WidgetName.OutletsTipPanel, true, true,false, false, false);
        var w = WidgetManager.Instance.GetWidget(WidgetName.OutletsTipPanel)as ItemsTipW;
        w.SetIcons(true,new Sprite[]{icon.sprite});
        w.OnHide.AddListener(AniamtorAfterTip);
    }
    [ContextMenu("AniamtorAfterTip")]
    void AniamtorAfterTip()
    {
        if (ItemAniamtionEvenet != null)
        {
            // ItemAniamtionEvenet fires one second after the tip hides.
            DOVirtual.DelayedCall(1f, () => {
                ItemAniamtionEvenet.Invoke();
            } );
        }
    } 
    
    public void SetState(bool isSetMask = true)
    {
        if(mask == null) return;
        // Remove-ads mode: result stays true only when both the interstitial flag and the banner
        // flag are open. Then the mask shrinks to zero scale and the buttons are enabled;
        // otherwise the mask is full size and the buttons are off. When isSetMask is false, the
        // mask scale is left alone.
        if (isRemoveAdOption)
        {
            bool result = true;
            if (result && !SDKManager.Instance().isAdmobInterstitialOpen)
            {
                result = false;
            }

            if(result&& !SDKManager.Instance().isAdmobBannerOpen)
            {
                result = false;
            }
            
            if (result && isSetMask)
            {
                mask.GetComponent<RectTransform>().localScale = Vector3.zero;
            }
            else if (isSetMask)
            {
                mask.GetComponent<RectTransform>().localScale = Vector3.one;
            }

            gameObject.GetComponent<Button>().enabled = result;
            buyButton.gameObject.SetActive(result);
            return;
        }

        List<GDECarData> addData = new List<GDECarData>();
        // Loads every car record in key order so index can select one. An unlocked car shows the
        // mask and disables buying, and a locked car does the reverse.
        List<string>list = GDEDataExtensions.GetKeysList("Car");
        for (int i = 0; i < list.Count; i++)
        {
            GDECarData a;
            GDEDataManager.DataDictionary.TryGetCustom(list[i], out a);
            addData.Add(a);
        }

        if (addData[index].isunlock)
        {
            if (isSetMask)
            {
                mask.GetComponent<RectTransform>().localScale = Vector3.one;
            }
            gameObject.GetComponent<Button>().enabled = false;
            buyButton.gameObject.SetActive(false);
        } 
    else 
    {
        if(isSetMask)
        {
            mask.GetComponent<RectTransform>().localScale = Vector3.zero;
        }
            gameObject.GetComponent<Button>().enabled = true;
            buyButton.gameObject.SetActive(true);
        }
    }
}
