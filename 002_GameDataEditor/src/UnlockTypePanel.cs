/*
 * Presents and performs the ways an item can be unlocked: coins, gold, real-money purchase,
 * rewarded ad or gift. A GDEUnLockItemData's unlockType key lists the allowed methods. Setting
 * data stores the item and callbacks and toggles each method's button root or its mask root. Click
 * handlers run analytics hooks, then either pay in-game money directly or hand off to SDKManager,
 * whose results return through the BuySucceeded and OnRewardAdCompleted overrides. Every success
 * path ends in UnlockSuccess. Static helpers cover availability checks, null-tolerant toggling,
 * and USD price formatting and parsing.
 */
using DG.Tweening;
using GameDataEditor;
using milaTor.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// local variables :　 gdeData.item.unlockType;
/// show list -> unlocklist
/// </summary>
public class UnlockTypePanel : SDKComponent
{
    public Action successCallback;
    /// <summary>
    /// usdPriceHeader is the "$ " prefix that a formatted price starts with; usdPriceSigner is the
    /// bare symbol stripped before parsing or reformatting.
    /// </summary>
    const string usdPriceHeader = "$ ";
    const string usdPriceSigner = "$";
    /// <summary>
    /// Set when an after-first-purchase callback is supplied. UnlockSuccess runs that callback only
    /// while this is true, and UnLockByPurchassItem passes the flag by reference to
    /// FirstPurchaseSingleton.
    /// </summary>
    bool checkCallbackAfterFirstPurchase;


    /// <summary>
    /// if target is first purchase
    /// after rewardFinish callback invoke , check level is first reward tips
    /// and then excute the callback , to decuct the show first reward panel(shop)  when unlock target successed
    /// </summary>
    public Action successCallbackAfterFirstpurchase;
    /// <summary>
    /// uk types header show all ,and unlock 
    /// </summary>
    public GameObject unlockTypesRoot, unlockTypeMaskRoot;

    #region coinpanels
    //coins items
    [Header("Coin Items")]
    public Text coinPriceText;
    public GameObject coinUnlockRoot, coinUnlockMaskRoot;
    public Action coinClickAnalyticsAction, coinSuccessAnalyticsAction;
    #endregion

    #region new watch ad panels
    //watch ads items
    [Header("Watch Ad Items")]
    public GameObject watchUnlockRoot, watchUnlockMaskRoot;
    /// <summary>
    /// watchAdClickAdditionAction is an extra hook run on each watch-ad click;
    /// SetUnlockAnalyticsAction does not set it.
    /// </summary>
    public Action watchAdClickAdditionAction, watchAdClickAnalyticsAction, watchAdSuccessAnalyticsAction;
    #endregion

    #region new dollar panel
    [Header("Dollar Items")]
    public bool dollarPurchaseRemoveAd;
    public Text dollarPrice;
    public GameObject dollarUnlockRoot, dollarUnlockMaskRoot;
    public Action dollarClickAnalyticsAction, dollarSuccessAnalyticsAction;
    #endregion

    #region new gift panel
    [Header("Gift Items")]
    public GameObject giftUnlockRoot, giftUnlockMaskRoot;
    #endregion

    #region new gold panels
    [Header("Gold Items")]
    public Text goldPriceText;
    public GameObject goldUnlockRoot, goldUnlockMaskRoot;
    public Action goldClickAnalyticsAction, goldSuccessAnalyticsAction;

    #endregion

    #region SetData

    //set the Unlock item for unlock  by cash,watchAd ,or gold
    public void SetUnlockData<T>(T itemData, Action unlockSuccessCallback = null, Action callbackAfterFirstpurchase = null) where T : IGDEData, IGDEPropertyIsunlock, IGDEPropertyUnLockItem
    {
        // An item that is already unlocked shows its mask roots instead of its buttons, because
        // availableFlag is the inverse of isunlock.
        SetUnlockType(itemData.unLockItem, unlockSuccessCallback, !itemData.isunlock, callbackAfterFirstpurchase);
    }
    /// <summary>
    /// if null or empty , do not set unlockitem
    /// </summary>
    /// <param name="unLockItem"></param>
    /// <param name="unlockSuccessCallback"></param>
    public void SetUnlockType(GDEUnLockItemData unLockItem, Action unlockSuccessCallback = null, bool availableFlag = true, Action callbackAfterFirstpurchase = null)
    {
        // A null item keeps the previously stored one, but both callbacks are always replaced,
        // even with null.
        if (unLockItem != null)
            this.unLockItem = unLockItem;
        SetUnlockSuccessCallback(unlockSuccessCallback, callbackAfterFirstpurchase);
        SetUnlockType(availableFlag);
    }

    public void SetAvailable(bool flag)
    {
        //toggle the entire root ,reset activitity
        SetUnlockType(flag);
    }
    /// <summary>
    /// set unlock type
    /// </summary>
    public void SetUnlockType(bool availableFlag = true)
    {
        // Uses the unlock type key of the stored unLockItem, so the intended item must already be
        // set through the other overload or the inspector.
        SetUnlockType(unLockItem.unlockType.Key, availableFlag);
    }
    public void SetUnlockType(string unlockType, bool availableFlag = true)
    {
        //toggle the main root
        ToggleOjectActive(unlockTypesRoot, availableFlag);
        ToggleOjectActive(unlockTypeMaskRoot, !availableFlag);

        //coin toggles
        bool unlockCoinAvailable = CoinUnlockAvailable(unlockType);
        if (unlockCoinAvailable)
            UpdateCoinPriceText();
        ToggleOjectActive(coinUnlockRoot, unlockCoinAvailable && availableFlag);
        ToggleOjectActive(coinUnlockMaskRoot, unlockCoinAvailable && !availableFlag);

        //watch ad toggles
        bool watchAdAvailable = WatchUnlockAvailable(unlockType);
        ToggleOjectActive(watchUnlockRoot, watchAdAvailable && availableFlag);
        ToggleOjectActive(watchUnlockMaskRoot, watchAdAvailable && !availableFlag);
        //dollar toggles
        bool dollarAvailable = DollarUnlockAvailable(unlockType);
        if (dollarAvailable)
            UpdateDollarPriceText();
        ToggleOjectActive(dollarUnlockRoot, dollarAvailable && availableFlag);
        ToggleOjectActive(dollarUnlockMaskRoot, dollarAvailable && !availableFlag);
        //gift toggles
        bool giftAvailable = GiftUnlockAvailable(unlockType);
        ToggleOjectActive(giftUnlockRoot, giftAvailable && availableFlag);
        ToggleOjectActive(giftUnlockMaskRoot, giftAvailable && !availableFlag);


    }
    public void SetUnlockSuccessCallback(Action unlockSuccessCallback, Action callbackAfterFirstpurchase = null)
    {
        successCallback = unlockSuccessCallback;
        successCallbackAfterFirstpurchase = callbackAfterFirstpurchase;
        // Derived from the callback so that a later UnlockSuccess knows whether to run it.
        checkCallbackAfterFirstPurchase = successCallbackAfterFirstpurchase != null;
    }

    #endregion


    #region Analytics Action
    /// <summary>
    /// Replaces all eight analytics hooks at once; InvokeAction later skips any that are null.
    /// </summary>
    public void SetUnlockAnalyticsAction(Action coinClickAction, Action coinSuccessAction, Action watchClickAdAction, Action watchSuccessAdAction, Action dollarClickAction, Action dollarSuccessAction, Action goldClickAction, Action goldSuccessAction)
    {
        coinClickAnalyticsAction = coinClickAction;
        coinSuccessAnalyticsAction = coinSuccessAction;

        watchAdClickAnalyticsAction = watchClickAdAction;
        watchAdSuccessAnalyticsAction = watchSuccessAdAction;

        dollarClickAnalyticsAction = dollarClickAction;
        dollarSuccessAnalyticsAction = dollarSuccessAction;

        goldClickAnalyticsAction = goldClickAction;
        goldSuccessAnalyticsAction = goldSuccessAction;
    }
    [Header("Datas And Items")]
    public string analyticsKeyWord = "";
    /// <summary>
    /// Initialised to a new instance so the field is not null before SetUnlockType supplies an
    /// item.
    /// </summary>
    public GDEUnLockItemData unLockItem = new GDEUnLockItemData();
    /// <summary>
    /// Extra listeners run by UnlockSuccess after successCallback; exceptions they throw are logged
    /// there instead of stopping the rest of the success path.
    /// </summary>
    public UnityEvent successAdditionAction = new UnityEvent();
    public void SetUnlockAnalyticsAction(string keyword)
    {
        analyticsKeyWord = keyword;
        // The lambdas capture this instance and read analyticsKeyWord when they run, so a later
        // change to the keyword also changes what they log. Gold hooks are left null, and an empty
        // keyword clears every hook.
        if (!string.IsNullOrEmpty(analyticsKeyWord))
        {
            SetUnlockAnalyticsAction(() =>
            {
                AnalyticsEvent.LogUnlockItemClickEvent(analyticsKeyWord, "", "ByCoins");
            }, () =>
            {
                AnalyticsEvent.LogUnlockItemSuccessEvent(analyticsKeyWord, "", "ByCoins");
            }, () =>
            {
                AnalyticsEvent.LogUnlockItemClickEvent(analyticsKeyWord, "", "ByWatch Ad");
            }, () =>
            {
                AnalyticsEvent.LogUnlockItemSuccessEvent(analyticsKeyWord, "", "ByWatch Ad");
            }, () =>
            {
                AnalyticsEvent.LogUnlockItemClickEvent(analyticsKeyWord, "", "ByDollar");
            }, () =>
            {
                AnalyticsEvent.LogUnlockItemSuccessEvent(analyticsKeyWord, "", "ByDollar");
            }, null, null);
        }
        else
        {
            SetUnlockAnalyticsAction(null, null, null, null, null, null, null, null);
        }
    }

    #endregion

    #region update price
    public void UpdatePriceTexts()
    {
        UpdateDollarPriceText();
        UpdateCoinPriceText();
    }
    public void UpdateDollarPriceText()
    {
        if (dollarPrice != null)
            dollarPrice.text = GetUsdPriceString(unLockItem.usd);
    }
    public void UpdateCoinPriceText()
    {
        if (coinPriceText != null)
            coinPriceText.text = unLockItem.coin + "";

    }
    #endregion

    #region Unlock function and Analytics --  Duo to have relationship with My SDK ###
    /// <summary>
    /// already to use , can not to use callback,mabye is use to multiview res
    /// </summary>
    public void UnLockByOnGift()
    {
        Debug.Log("UnLockByOnGift : " + Time.time);

        // Opens the first-purchase panel inside the composite shop widget. No unlock callbacks run
        // from here, and any exception from the widget push is logged instead of thrown.
        try
        {
            WidgetManager.Instance.Push(
                WidgetName.CompositeShops,
                WidgetName.FirstPurchasePanel, true);
        }
        catch (Exception e)
        {
            Debug.LogError("UnLockByOnGift Error: " + e);
        }
    }

    public void UnLockByCashBuy()
    {
        UnLockByCashOrGold(false);
    }
    public void UnLockByGoldBuy()
    {
        UnLockByCashOrGold(true);
    }

    void UnLockByCashOrGold(bool isGoldMoney)
    {
        try
        {
            // The click hook runs in its own try block, so a failing hook cannot prevent the
            // payment check below.
            InvokeAction(isGoldMoney ? goldClickAnalyticsAction : coinClickAnalyticsAction);
        }
        catch (Exception e)
        {
            Debug.LogError("Invoke Click Action Error:" + e.Message);
        }
        // With enough money, the item's coin cost is paid and success analytics and UnlockSuccess
        // follow at once. Otherwise the matching not-enough handler runs and nothing is unlocked.
        if (Main.CheckEnoughtMoney(unLockItem))
        {
            Main.PayMoeny(unLockItem.coin, true);
            InvokeAction(isGoldMoney ? goldSuccessAnalyticsAction : coinSuccessAnalyticsAction);
            UnlockSuccess();
        }
        else
        {
            if (isGoldMoney)
            {
                ShowNoEnoughGold();
            }
            else
            {
                ShowNoEnoughCoinsDialog();
            }
        }

    }
    void ShowNoEnoughCoinsDialog()
    {
        InfoWindowsCtrl.AddInfo(gameObject, InfoWindowsCtrl.notenoughMoney, "GoShop", false, "");
    }
    public void ShowNoEnoughGold()
    {
    }
    public void GoShop()
    {
        WidgetManager.Instance.Push(WidgetName.CompositeShops, WidgetName.ShopPanle, true, true);
    }
    public void UnLockByPurchassItem()
    {
        try
        {
            InvokeAction(dollarClickAnalyticsAction);
        }
        catch (Exception e)
        {
            Debug.LogError("Invoke Click Action Error:" + e.Message);
        }
        // The first-purchase flag is handed over by reference before billing, so
        // FirstPurchaseSingleton may change it and thereby decide whether UnlockSuccess later runs
        // the after-first-purchase callback. CheckActionAfterFirstPurchase is also passed as its
        // callback.
        FirstPurchaseSingleton.DetectFirstRewardTipFinishCallback(ref checkCallbackAfterFirstPurchase, CheckActionAfterFirstPurchase);
        // The unlock itself is done in the BuySucceeded override, not here.
        SDKManager.Instance().BillItem(this, unLockItem.purchaseId);
    }
    //得到了生成成功消息
    public override void BuySucceeded()
    {
        // On purchase success, logs dollar analytics, then runs the common unlock path.
        InvokeAction(dollarSuccessAnalyticsAction);
        UnlockSuccess();
    }
    void CheckActionAfterFirstPurchase()
    {
        InvokeAction(successCallbackAfterFirstpurchase);
    }

    public void UnLockByWatchAd()
    {
        // Both click hooks share one try block: if the analytics hook throws,
        // watchAdClickAdditionAction is skipped, though the ad request below still runs.
        try
        {
            InvokeAction(watchAdClickAnalyticsAction);
            InvokeAction(watchAdClickAdditionAction);
        }
        catch (Exception e)
        {
            Debug.LogError("Invoke Click Action Error:" + e.Message);
        }
        // When no rewarded ad is ready, a message dialog is shown instead; a finished ad is
        // handled by OnRewardAdCompleted.
        if (SDKManager.Instance().IsRewardAdReady())
        {
            SDKManager.Instance().WatchRewardAd(this);
        }
        else
        {
            ShowNoAdDialog();
        }
    }
    public void ShowNoAdDialog()
    {
        InfoWindowsCtrl.AddInfo(gameObject, "没有广告 请检查您的网络连接.", "", true, "");
    }

    //dianshru guanggao 得到了广告成功奖励
    public override void OnRewardAdCompleted()
    {
        InvokeAction(watchAdSuccessAnalyticsAction);
        UnlockSuccess();
    }
    public void UnlockSuccess()
    {
        // Records the unlock only for a non-empty item. It then runs successCallback, logging an
        // error when none is set, then successAdditionAction, and last the after-first-purchase
        // callback when the flag is still armed.
        if (!unLockItem.IsNullOrEmpty())
            Main.SellUnlockItems(unLockItem);
        if (successCallback != null)
            successCallback();
        else
            Debug.LogError("Success Callback is null");
        // A throwing listener is only logged, so the first-purchase step below still runs.
        try
        {
            successAdditionAction.Invoke();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        if (checkCallbackAfterFirstPurchase)
            CheckActionAfterFirstPurchase();
    }
    #endregion


    #region static
    /// <summary>
    /// The list and params overloads skip a null or empty collection and forward each element to
    /// the single-object overload.
    /// </summary>
    public static void ToggleOjectActive<T>(List<T> list, bool flag) where T : UnityEngine.Component
    {
        if (list == null)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            ToggleOjectActive(list[i], flag);
        }
    }
    public static void ToggleOjectActive<T>(bool flag, params T[] objs) where T : UnityEngine.Component
    {
        if (objs == null || objs.Length == 0)
            return;
        for (int i = 0; i < objs.Length; i++)
        {
            ToggleOjectActive(objs[i], flag);
        }
    }
    /// <summary>
    /// Ignores null, including destroyed Unity objects, and calls SetActive only when the state
    /// actually differs.
    /// </summary>
    public static void ToggleOjectActive<T>(T obj, bool flag) where T : UnityEngine.Component
    {
        if (obj != null && obj.gameObject.activeSelf != flag)
            obj.gameObject.SetActive(flag);
    }
    public static void ToggleOjectActive(List<GameObject> list, bool flag)
    {
        if (list == null)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            ToggleOjectActive(list[i], flag);
        }
    }
    public static void ToggleOjectActive(bool flag, params GameObject[] objs)
    {
        if (objs == null || objs.Length == 0)
            return;
        for (int i = 0; i < objs.Length; i++)
        {
            ToggleOjectActive(objs[i], flag);
        }
    }
    public static void ToggleOjectActive(GameObject obj, bool flag)
    {
        if (obj != null && obj.activeSelf != flag)
            obj.SetActive(flag);
    }


    public static void ToggleButtonInteractable(List<Button> list, bool flag)
    {
        if (list == null)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            ToggleButtonInteractable(list[i], flag);
        }
    }
    /// <summary>
    /// Ignores null buttons and writes interactable only when the value changes.
    /// </summary>
    public static void ToggleButtonInteractable(Button btn, bool flag)
    {
        if (btn != null && btn.interactable != flag)
            btn.interactable = flag;
    }



    #region static check help fucntion
    /// <summary>
    /// Each wrapper pairs an input form, a data object or a key string, with one unlock method. The
    /// Only variants below require an exact match instead of containment.
    /// </summary>
    public static bool CoinUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Coin);
    }
    public static bool CoinUnlockAvailable(string unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Coin);
    }

    public static bool WatchUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.WatchAd);
    }
    public static bool WatchUnlockAvailable(string unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.WatchAd);
    }

    public static bool DollarUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return UnlockTypeAvailable(unlockType,GDEUnlockTypeDataKeys.Dollar);
    }
    public static bool DollarUnlockAvailable(string unlockType)
    {
        return UnlockTypeAvailable(unlockType,GDEUnlockTypeDataKeys.Dollar);
    }
    public static bool GiftUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gift);
    }
    public static bool GiftUnlockAvailable(string unlockType)
    {
        return UnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gift);
    }


    public static bool OnlyCoinUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType,GDEUnlockTypeDataKeys.Coin);
    }
    public static bool OnlyCoinUnlockAvailable(string unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType,GDEUnlockTypeDataKeys.Coin);
    }

    public static bool OnlyWatchUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.WatchAd);
    }
    public static bool OnlyWatchUnlockAvailable(string unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.WatchAd);
    }

    public static bool OnlyDollarUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Dollar);
    }
    public static bool OnlyDollarUnlockAvailable(string unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Dollar);
    }
    public static bool OnlyGiftUnlockAvailable(GDEUnlockTypeData unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gift);
    }
    public static bool OnlyGiftUnlockAvailable(string unlockType)
    {
        return OnlyUnlockTypeAvailable(unlockType, GDEUnlockTypeDataKeys.Gift);
    }

    /// <summary>
    /// The data object must be non-null; only its key is checked.
    /// </summary>
    public static bool UnlockTypeAvailable(GDEUnlockTypeData unlockType, GDEUnlockTypeDataKeys targetType)
    {
        return UnlockTypeAvailable(unlockType.Key, targetType);
    }
    /// <summary>
    /// A null or empty type allows every method. Otherwise the key must contain the method name as
    /// a substring. Watch-ad also needs AdAllowableControl.adAllowable or a key that is exactly the
    /// watch-ad name. Example: with ads disallowed, a key combining Coin and WatchAd still allows
    /// coins but hides watch-ad, while a key of only WatchAd keeps it.
    /// </summary>
    public static bool UnlockTypeAvailable(string unlockType, GDEUnlockTypeDataKeys targetType)
    {
        return string.IsNullOrEmpty(unlockType) || ((unlockType.Contains(targetType.ToString()) )
            && (AdAllowableControl.adAllowable || targetType != GDEUnlockTypeDataKeys.WatchAd || unlockType == targetType.ToString()));
    }

    public static bool OnlyUnlockTypeAvailable(GDEUnlockTypeData unlockType, GDEUnlockTypeDataKeys targetType)
    {
        return OnlyUnlockTypeAvailable(unlockType.Key, targetType);
    }
    /// <summary>
    /// Exact equality, so a null or combined key matches no single method.
    /// </summary>
    public static bool OnlyUnlockTypeAvailable(string unlockType, GDEUnlockTypeDataKeys targetType)
    {
        return unlockType == targetType.ToString();
    }
    #endregion




    /// <summary>
    /// Builds a debug description "target --&gt; method -- " of a delegate. A null delegate or a
    /// static method's null target gets a fixed placeholder. The three overloads differ only in
    /// delegate type.
    /// </summary>
    public static string GetActionInfo(Action action)
    {
        string info = "";
        if (action == null)
        {
            info = " null Action";
        }
        else
        {
            info += action.Target != null ? action.Target.ToString() : " -> null target";
            info += " --> " + action.Method.Name + " -- ";
        }
        return info;
    }
    public static string GetActionInfo<T>(Action<T> action)
    {
        string info = "";
        if (action == null)
        {
            info = " null Action";
        }
        else
        {
            info += action.Target != null ? action.Target.ToString() : " -> null target";
            info += " --> " + action.Method.Name + " -- ";
        }
        return info;
    }

    public static string GetActionInfo<T1, T2>(Action<T1, T2> action)
    {
        string info = "";
        if (action == null)
        {
            info = " null Action";
        }
        else
        {
            info += action.Target != null ? action.Target.ToString() : " -> null target";
            info += " --> " + action.Method.Name + " -- ";
        }
        return info;
    }
    /// <summary>
    /// Null-tolerant invoke used for all optional hooks; exceptions thrown by the action still
    /// reach the caller.
    /// </summary>
    public static void InvokeAction(Action action)
    {
        if (action != null)
            action();
    }
    public static void InvokeAction(UnityEvent action)
    {
        if (action != null)
            action.Invoke();
    }

    public static Sprite GetIcon<T>(T item) where T : IGDEPropertyIcon, IGDEPropertyUnLockItem
    {
        return GetIcon(GetIconPath<T>(item));
    }
    public static Sprite GetIcon( string iconPath)
    {
        return Resources.Load<Sprite>(iconPath);
    }
    /// <summary>
    /// Falls back to the unlock item's firstPurchaseIcon when the item has no icon of its own.
    /// GetShowName and GetInfo fall back to unLockItem.info the same way.
    /// </summary>
    public static string GetIconPath<T>(T item) where T : IGDEPropertyIcon, IGDEPropertyUnLockItem
    {
        return string.IsNullOrEmpty(item.icon) ? item.unLockItem.firstPurchaseIcon : item.icon;
    }

    public static string GetShowName<T>(T item) where T : IGDEPropertyShowName, IGDEPropertyUnLockItem
    {
        return string.IsNullOrEmpty(item.showName) ? item.unLockItem.info : item.showName;
    }
    public static string GetInfo<T>(T item) where T : IGDEPropertyInfo, IGDEPropertyUnLockItem
    {
        return string.IsNullOrEmpty(item.info) ? item.unLockItem.info : item.info;
    }

    public static string GetUsdPriceString(float usd)
    {
        return usdPriceHeader + usd;
    }
    /// <summary>
    /// A string that already starts with the "$ " header is returned unchanged. Otherwise every "$"
    /// and space is stripped and the header prepended, so "4.99" and "$4.99" both become "$ 4.99".
    /// </summary>
    public static string GetUsdPriceString(string usd)
    {
        if (!usd.StartsWith(usdPriceHeader))
        {
            usd = usdPriceHeader + usd.Replace(usdPriceSigner, "").Replace(" ", "");
        }
        return usd;
    }
    public static float GetUsdPricePercentValue(string currentPrice, string oldPrice)
    {
        return GetUsdPriceOfferPercentValue(currentPrice, GetUsdPriceValue(oldPrice));
    }
    /// <summary>
    /// Returns the discount in whole percent, rounding the kept share down. Example: "$ 2.99"
    /// against 9.99 is 29.93%, floored to 29, giving 71.
    /// </summary>
    public static float GetUsdPriceOfferPercentValue(string current, float oldPrice)
    {
        float percent = 100.0f * (GetUsdPriceValue(current) / oldPrice);
        return 100 - Mathf.FloorToInt(percent);
    }

    public static float GetUsdPriceValue(GDEUnLockItemData item)
    {
        float priceValue = 0;
        GetUsdPriceValue(item, out priceValue);
        return priceValue;
    }
    public static bool GetUsdPriceValue(GDEUnLockItemData item, out float priceValue)
    {
        string usd = item.usd;
        bool success = GetUsdPriceValue(usd, out priceValue);
        // Logs the item key with the raw string when parsing fails; priceValue is then 0, as
        // TryParse leaves it.
        if (!success)
        {
            Debug.LogError("Error Usd Value:" + item.Key + " -> " + usd);
        }
        return success;

    }
    public static float GetUsdPriceValue(string usd)
    {
        float value = 0;
        if (!GetUsdPriceValue(usd, out value))
        {
            Debug.LogError("Error Usd Value:" + usd);
        }
        return value;

    }
    /// <summary>
    /// Strips every "$" and space before float.TryParse, which follows the current culture's number
    /// format. So "$ 4.99", "$4.99" and "4.99" parse alike.
    /// </summary>
    public static bool GetUsdPriceValue(string usd, out float priceValue)
    {
        return float.TryParse(usd.Replace(usdPriceSigner, "").Replace(" ", ""), out priceValue);

    }
    #endregion

    #region helper function
    /// <summary>
    /// Adds all of items to showList when flag is true, otherwise to hideList.
    /// </summary>
    public static void AddList<T>(ref List<T> showList, ref List<T> hideList, List<T> items, bool flag)
    {
        if (flag)
            showList.AddRange(items);
        else
            hideList.AddRange(items);
    }
    /// <summary>
    /// For each item present, removes one occurrence with List.Remove, so extra duplicates in list
    /// survive unless items repeats them.
    /// </summary>
    public static void RemoveRanger<T>(ref List<T> list, List<T> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (list.Contains(items[i]))
            {
                list.Remove(items[i]);
            }
        }
    }
    #endregion

}
