/*
 * Shows or hides the remove-ads entry button using PurchaseRemoveAdButton.CheckAvailable, checking
 * once at Start and again on each CheckAdsState notification. ShowPurchasePanel spawns the
 * purchase panel prefab and logs a show event.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsController : MonoBehaviour
{
    [SerializeField]
    private Button openBtn;
    private string panelPath = "RemoveAds/RemoveAdsPanel";

    void Start()
    {
        CheckAdsState();
        // After a purchase, PurchaseToRemoceAds posts this notification, which can deactivate the
        // button.
        NotificationCenter.DefaultCenter.AddObserver(this, "CheckAdsState");
    }

    void CheckAdsState()
    {
        gameObject.SetActive(CheckState());
    }

    void ShowPurchasePanel()
    {
        var obj = Instantiate(Resources.Load<GameObject>(panelPath));
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        AnalyticsEvent.LogItemShowEvent("show remove ads panel");
    }

    bool CheckState()
    {
        return PurchaseRemoveAdButton.CheckAvailable(true, true);
    }
}
