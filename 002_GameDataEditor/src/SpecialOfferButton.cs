/*
 * An offer button that bills key through the SDK manager and logs the click. On success it adds
 * AddCoin to the user's money, hides "SpecialPanel" and logs the purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using milaTor.Widget;

public class SpecialOfferButton : SDKComponent{

	public string key;
	public int AddCoin;
	public bool removeAd;
    public void ClickBuy()
    {
		SDKManager.Instance().BillItem(this, key);
        AnalyticsEvent.LogItemClickEvent("Special Offse purchase");
	}

    public override void BuySucceeded()
    {
        Main.Sington().GetUserData().money += AddCoin;
        Debug.Log("BuyOK");
		UITween.HideTween ("SpecialPanel", true);
        AnalyticsEvent.LogItemSuccessEvent("Special Offse purchase");
    }
}
