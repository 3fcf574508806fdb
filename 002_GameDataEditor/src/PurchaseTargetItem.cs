/*
 * Purchase button linked to SDKManager: OnPurchase asks it to bill purchaseId with this component
 * as the receiver. The BuySucceeded override reports the result, turns off interstitial ads when
 * removeAds is set, and handles the first-purchase reward.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PurchaseTargetItem : SDKComponent
{
    public string purchaseId = "";
    public bool removeAds = true;
    public UnityEvent firstPurchaseReward = new UnityEvent();
    public Text testInfoText;

    public void OnPurchase()
    {
        SDKManager.Instance().BillItem(this, purchaseId);
    }
    public override void BuySucceeded()
    {
        string showInfo = gameObject.name + "-> purchased _> Removead : "+removeAds;
        if (testInfoText != null)
        {
            testInfoText.text = showInfo;
        }
        if (removeAds)
        {
            SDKManager.Instance().CloseAdMobeInterstitialAllTheTime();
        }
        Debug.Log(showInfo);
        // The reward fires only when the total purchase count is exactly one; afterwards
        // FirstPurchaseRewardButton refreshes its button states.
        if (SDKManager.Instance().TotalPurchaseCount() == 1)
        {
            if(firstPurchaseReward != null)
            {
                firstPurchaseReward.Invoke();
            }
            FirstPurchaseRewardButton.CheckAllButtonState();
        }


    }
}
