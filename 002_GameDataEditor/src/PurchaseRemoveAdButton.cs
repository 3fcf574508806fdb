/*
 * A remove-ads purchase button that is visible only while purchases are allowed and the ads it
 * would remove are still on. A click bills purchaseId through SDKManager with this component as
 * receiver. On BuySucceeded it runs the extra actions, turns off the selected ads, posts a
 * notification to recheck ad state and, after half a second, fires the tip action once. FreashData
 * re-runs the visibility check.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class PurchaseRemoveAdButton : SDKComponent {
	public string purchaseId;

    public bool removeInterstitailAd = true;
    public bool removeBannerAd = true;
    /// <summary>
    /// Starts true and is cleared when the tip fires, so ShowItemAniamtor acts once per instance;
    /// ShowItemAniamtorWithoutCheck ignores it.
    /// </summary>
    private bool showedItemTipAniamton=true;
    public UnityEvent RemoveADAdditionAction=new UnityEvent();
    public UnityEvent removeAdItemTipAction = new UnityEvent();


	// Use this for initialization
	void Start () {
		CheckButtonState();
	}

	void CheckButtonState(){
        bool btnState = CheckAvailable();
		this.gameObject.SetActive(btnState);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void OnPurchaseClick(){
        // Rechecked on click because the ad state may have changed since the button was shown.
        if (CheckAvailable())
        {
            SDKManager.Instance().BillItem(this, purchaseId);

        }
	}
	
	
	public override void BuySucceeded ()
	{
		if(RemoveADAdditionAction!=null)
            RemoveADAdditionAction.Invoke();
		CloseAds();
        this.ShowItemAniamtor();

	}
    public void ShowItemAniamtor()
    {

        if (!showedItemTipAniamton)
           return;

        ShowItemAniamtorWithoutCheck();
    }
    [ContextMenu("ShowItemAniamtorWithoutDelay")]
    public void ShowItemAniamtorWithoutCheck()
    {
        DOVirtual.DelayedCall(0.5f, () =>
        {
            ShowItemAniamtorWithoutDelay();
        });
    }
    void ShowItemAniamtorWithoutDelay()
    {
        showedItemTipAniamton = false;
        if (removeAdItemTipAction != null)
            removeAdItemTipAction.Invoke();
    }

    public override void FreashData()
	{
		CheckButtonState();
	}
    public bool CheckAvailable()
    {
        return CheckAvailable(removeInterstitailAd, removeBannerAd);
    }
    [ContextMenu("CloseAds")]
    public void CloseAds()
    {
        CloseAds(removeInterstitailAd, removeBannerAd);
        NotificationCenter.DefaultCenter.PostNotification(this, "CheckAdsState");
        Debug.LogError("close ad  fff");
    }
    /// <summary>
    /// Disallowed purchases always give false. Otherwise each selected ad type must still be open:
    /// with both flags set, an interstitial already closed gives false even if the banner is open.
    /// </summary>
    public static bool CheckAvailable(bool removeInterstitailAd,bool removeBannerAd)
    {
        bool btnState = true;
        if (!PurchaseAllowableControl.allowable)
        {
            btnState = false;
            return btnState;
        }

        if (btnState && removeInterstitailAd && !SDKManager.Instance().isAdmobInterstitialOpen)
        {
            btnState = false;
        }

        if (btnState && removeBannerAd && !SDKManager.Instance().isAdmobBannerOpen)
        {
            btnState = false;
        }

        return btnState;
    }
    public static void CloseAds(bool removeInterstitailAd, bool removeBannerAd)
    {

        if (removeInterstitailAd)
        {
            SDKManager.Instance().CloseAdMobeInterstitialAllTheTime();
        }
        if (removeBannerAd)
        {
            SDKManager.Instance().CloseAdMobeBannerAllTheTime();
        }
        SDKManager.Instance().FreashSDKComponents();

    }
}
