/*
 * Runs the first-purchase menu. Start builds the item list through FirstPurchaseFill and sets the
 * paging buttons, and OnEnable and OnDisable add and remove the click listeners. FistPurchase
 * grants a bought item according to its item type key: it sets isunlock flags on car or scene
 * data, adds money, or closes ads. It then posts NotificationCenter messages such as "FreashPage"
 * so that listeners can refresh. RewardItem is a static variant for callers outside this menu, and
 * it handles only cash packs and vehicles.
 */
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;
using System.Collections.Generic;

public class FirstPurchaseControl : MonoBehaviour
{
    public SelectType1 selectType1;
    public Button leftButton;
    public Button rightButton;
    public FirstPurchaseFill purchaseFill;
    public string analyticsKeyWord = "first purchase menu";

    void Start()
    {
        purchaseFill.CreateItems();
        FreshButtonState();
    }

    void OnEnable()
    {
        AnalyticsEvent.LogItemShowMenuEvent(analyticsKeyWord);
        // Listeners are added on every enable and removed in OnDisable, so each button keeps one
        // subscription while this component is active.
        leftButton.onClick.AddListener(OnLeft);
        rightButton.onClick.AddListener(OnRight);
    }

    private void OnDisable()
    {
        leftButton.onClick.RemoveListener(OnLeft);
        rightButton.onClick.RemoveListener(OnRight);
    }

    /// <summary>
    /// The branch is chosen by itemdata.itemType.Key. An item whose type matches none of the four
    /// branches grants nothing, but its animation still plays at the end.
    /// </summary>
    public void FistPurchase(FirstPurchaseItem evt)
    {
        AnalyticsEvent.LogItemSuccessEvent(analyticsKeyWord +" -> " +evt.item.purchaseId +" promotion: " + evt.sellPromotionInfoItem.purchaseId +" - purchased");
        Debug.Log("has analytics error");

        GDEUnLockItemData itemdata = evt.item;

        if (itemdata.itemType.Key == "Vehicle")
        {
            // When a Garage is in the scene, its car list is used so the unlock flag is set on the
            // entries that Garage holds. Otherwise every "Car" key is loaded from the data
            // dictionary.
            Garage g = GameObject.FindObjectOfType<Garage>();
            List<GDECarData> cardata = null;
            if (g != null)
            {
                cardata = g.cars;
            }
            else
            {
                cardata = new List<GDECarData>();
                var cardatakey = GDEDataExtensions.GetKeysList("Car");
                for (int i = 0; i < cardatakey.Count; i++)
                {
                    GDECarData cardataitem;
                    GDEDataManager.DataDictionary.TryGetCustom(cardatakey[i], out cardataitem);
                    cardata.Add(cardataitem);
                }
            }

            for (int i = 0; i < cardata.Count; i++)
            {
                // Only the first car whose unLockItem key equals the purchased item key is
                // rewarded. The logged index is that car's position in whichever list was used.
                if (cardata[i].unLockItem.Key == itemdata.Key)
                {
                    CarReward(cardata[i]);
                    Debug.Log("car reward");

                    AnalyticsEvent.LogItemSuccessEvent("First Purchase Vehicle Index " + i.ToString());
                    break;
                }
            }
        }
        else if (itemdata.itemType.Key == "CashPack")
        {
            CashReward(itemdata.coin);
            AnalyticsEvent.LogItemSuccessEvent("First Purchase Coin Package " + itemdata.coin);
        }
        else if (itemdata.itemType.Key == "RemoveAd")
        {
            RemoveAdReward();
            AnalyticsEvent.LogItemSuccessEvent("First Purchase RemoveAd " + itemdata.coin);
        }
        else if (itemdata.itemType.Key == GDEItemTypeDataKeys.Scene.ToString())
        {
            var mapdata = GDEDataExtensions.GetDataList<GDESceneDataData>();
            for (int i = 0; i < mapdata.Count; i++)
            {
                if (mapdata[i].unLockItem.Key == itemdata.Key)
                {
                    MapReward(mapdata[i]);
                    AnalyticsEvent.LogItemSuccessEvent("First Purchase Map Index " + i.ToString());
                    break;
                }
            }
            // This is posted after the loop whether or not a scene matched.
            NotificationCenter.DefaultCenter.PostNotification(this,"ReloadData");
        }

        evt.ShowItemAniamtor();
    }

    public void CashReward(int number)
    {
        Main.EarnMoney(number, false);
    }

    /// <summary>
    /// This is the static counterpart used by RewardItem, and it ignores aSender.
    /// </summary>
    public static void CashReward(Component aSender, int number)
    {
        Main.EarnMoney(number, false);
    }

    /// <summary>
    /// Closes AdMob interstitials and banners through SDKManager and refreshes its components, then
    /// posts "SetButtonState".
    /// </summary>
    public void RemoveAdReward()
    {
        SDKManager.Instance().CloseAdMobeInterstitialAllTheTime();
        SDKManager.Instance().CloseAdMobeBannerAllTheTime();
        SDKManager.Instance().FreashSDKComponents();
        NotificationCenter.DefaultCenter.PostNotification(this, "SetButtonState");
    }

    /// <summary>
    /// init garage car data used only
    /// </summary>
    public void CarReward(string carkey)
    {
        // Sets isunlock both on the matching Garage car, if a Garage exists, and on the dictionary
        // entry through the private overload. With a Garage present, "FreashPage" is therefore
        // posted twice.
        Garage g = GameObject.FindObjectOfType<Garage>();
        if (g != null)
        {
            for (int i = 0; i < g.cars.Count; i++)
            {
                if (g.cars[i].Key == carkey)
                {
                    g.cars[i].isunlock = true;
                    NotificationCenter.DefaultCenter.PostNotification(this, "FreashPage");
                    break;
                }
            }
        }
        GDECarData cardata;
        GDEDataManager.DataDictionary.TryGetCustom(carkey, out cardata);
        CarReward(cardata);
    }

    private void CarReward(GDECarData cardata)
    {
        cardata.isunlock = true;
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashPage");
    }

    private static void CarReward(Component aSender, GDECarData cardata)
    {
        // Unlike the instance overload, this skips null or empty data, calls Main.SellUnlockItems,
        // and posts no notification of its own.
        if (!cardata.IsNullOrEmpty())
        {
            cardata.isunlock = true;
            Main.SellUnlockItems(cardata.unLockItem);
        }
    }

    public void MapReward(GDESceneDataData sceneData)
    {
        // The notifications below are posted even when sceneData is null or empty.
        if (!sceneData.IsNullOrEmpty())
            sceneData.isunlock = true;
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashPage");
        NotificationCenter.DefaultCenter.PostNotification(this, "PurchaseRewardEvent");
    }

    public void OnLeft()
    {
        // After each page step, FreshButtonState rereads the interactable state of both buttons
        // from selectType1.
        selectType1.PageStep(-1);
        FreshButtonState();
    }

    public void OnRight()
    {
        selectType1.PageStep(1);
        FreshButtonState();
    }

    public void FreshButtonState()
    {
        leftButton.interactable = selectType1.IsPrePageActionAble;
        rightButton.interactable = selectType1.IsNextPageActionAble;
    }

    /// <summary>
    /// global reward item
    /// </summary>
    public static void RewardItem(Component aSender, GDEUnLockItemData item, string keyword = "", bool postNotification = true)
    {
        // Only CashPack and Vehicle types grant anything here. The keyword argument prefixes each
        // analytics message.
        if (item.itemType.Key == GDEItemTypeDataKeys.CashPack.ToString())
        {
            CashReward(aSender, item.coin);
            AnalyticsEvent.LogItemSuccessEvent(keyword +" Coin Package " + item.coin);
        }
        else if (item.itemType.Key == GDEItemTypeDataKeys.Vehicle.ToString())
        {
            // This branch reads the static Garage.garage instead of searching the scene. When it
            // is null, all GDECarData entries come from GetDataList.
            Garage g = Garage.garage;
            List<GDECarData> cardata = null;
            if (g != null)
            {
                cardata = g.cars;
            }
            else
            {
                cardata = GDEDataExtensions.GetDataList<GDECarData>();
            }

            for (int i = 0; i < cardata.Count; i++)
            {
                if (cardata[i].unLockItem.Key == item.Key)
                {
                    CarReward(aSender, cardata[i]);

                    AnalyticsEvent.LogItemSuccessEvent(keyword + " Vehicle Index " + i.ToString());
                    break;
                }
            }
        }
        item = GDEDataExtensions.TryGetCustom<GDEUnLockItemData>(item.Key);

        // Passing false skips the "FreashPage" and "PurchaseRewardEvent" posts, and the static car
        // path posts none itself.
        if (postNotification)
        {
            NotificationCenter.DefaultCenter.PostNotification(aSender, "FreashPage");
            NotificationCenter.DefaultCenter.PostNotification(aSender, "PurchaseRewardEvent");
        }
    }
}
