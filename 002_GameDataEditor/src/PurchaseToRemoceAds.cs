/*
 * Remove-ads purchase panel: the buy button asks SDKManager to bill the key with this component as
 * receiver, and the close button destroys the panel. BuySucceeded grants bonus cash, turns off
 * interstitial and banner ads, refreshes SDK components, posts CheckAdsState so
 * RemoveAdsController can hide its button, shows a success tip, and closes the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PurchaseToRemoceAds : SDKComponent
{
    [SerializeField]
    private Button buyBtn;
    [SerializeField]
    private Button closeBtn;

    /// <summary>
    /// Store product key passed to SDKManager.BillItem.
    /// </summary>
    private string key = "ads_1.99";
    private int addCash = 60000;
    private string panelPath = "RemoveAds/RemoveAdsTipPanel";

    void Start()
    {
        buyBtn.onClick.AddListener(BuyToRemoveAds);
        closeBtn.onClick.AddListener(OnCloseBtnClick);
    }

    void BuyToRemoveAds()
    {
        SDKManager.Instance().BillItem(this, key);
        AnalyticsEvent.LogItemClickEvent("Purchase Remove Ad", "ByDollar");
    }

    public override void BuySucceeded()
    {
        OnRewardAdCompleted();
        Main.EarnMoney(addCash, false);
        Debug.Log("BuyOK");
        SDKManager.Instance().CloseAdMobeInterstitialAllTheTime();
        SDKManager.Instance().CloseAdMobeBannerAllTheTime();
        SDKManager.Instance().FreashSDKComponents();
        NotificationCenter.DefaultCenter.PostNotification(this, "CheckAdsState");
        TipSuccess();
        // Destroy is deferred to the end of the frame, so the success event below is still logged.
        OnCloseBtnClick();

        AnalyticsEvent.LogItemSuccessEvent("Purchase Remove Ad", "ByDollar");
    }

    void TipSuccess()
    {
        // The prefab is loaded from Resources at this path and reset to unit scale at the local
        // origin.
        var obj = Instantiate(Resources.Load<GameObject>(panelPath));
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
    }

    private void OnCloseBtnClick()
    {
        Destroy(gameObject);
        AnalyticsEvent.LogItemClickEvent("close removeAds", "ByDollar");
    }
}
