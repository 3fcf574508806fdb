/*
 * Unlocks an item through an in-app purchase and logs the click and success to analytics when
 * isUseAnalytics allows.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 广告解锁.
/// </summary>
public class UnlockItem : SDKComponent
{
	/// <summary>
	/// The BuySucceedRewar.
	/// </summary>
	public UnityEvent BuySucceedReward = new UnityEvent ();

	public string payKey;

	public bool isUseAnalytics;
	public string analyticsKey;

	public void OnRealMoneyUnlock()
	{
		// Passes this component to the billing call along with payKey.
		SDKManager.Instance().BillItem(this, payKey);
		AnalyticsEvent.CheckLogEvent(isUseAnalytics, () =>
		{
			AnalyticsEvent.LogUnlockItemClickEvent(analyticsKey, "ByDollar");
		});

	}

	/// <summary>
	/// Raises the buy success reward event.
	/// </summary>
	public override void BuySucceeded()
	{ 
        // Listeners on BuySucceedReward run before the success event is logged.
        if (BuySucceedReward != null)
        {
            BuySucceedReward.Invoke();
        }

        AnalyticsEvent.CheckLogEvent(isUseAnalytics, () =>
        {
            AnalyticsEvent.LogUnlockItemSuccessEvent(analyticsKey, "ByDollar");
        });

	}
}
