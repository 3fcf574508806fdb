using GameDataEditor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the special offers in turn: an offer waits its normalWaitTime hidden, then its timer shows
/// for showDuration seconds. Buying it grants its items and waits purchaseWaitTime before the next
/// offer. Offers that are not available or sold out are skipped. The phase survives restarts in
/// PlayerPrefs; times are seconds from SpecialOfferTime.TotalSecondFormTimeStart.
/// </summary>
public class SpecialOfferScroll : MonoBehaviour
{
    public static SpecialOfferScroll Instance;

    public const string offerIndexKey = "SpecialOfferScrollIndex";
    public const string showingTimerKey = "SpecialOfferScrollShowing";
    public const string phaseEndTimeKey = "SpecialOfferScrollPhaseEnd";

    public GameObject timerRoot;
    public GameObject itemsRoot;
    public List<Text> showingTimeRemains = new List<Text>();
    public List<SpecialOfferItemsLayout> layouts = new List<SpecialOfferItemsLayout>();
    public UnlockTypePanel unlockPanel;
    public string analyticsKeyWord = "Special Offer";

    public bool inShowingTimer;
    public bool inShowingItems;
    public int currentOfferIndex;
    public GDESpecialOfferData currentOffsetData;
    public List<GDESpecialOfferData> offers = new List<GDESpecialOfferData>();

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Start()
    {
        offers = GDEDataExtensions.GetDataList<GDESpecialOfferData>();
        currentOfferIndex = PlayerPrefs.GetInt(offerIndexKey, 0);
        inShowingTimer = PlayerPrefs.GetInt(showingTimerKey, 0) == 1;
        if (!SelectOffer(0))
        {
            inShowingTimer = false;
        }
        // The first launch starts with a wait, like SpecialOfferTime.
        if (!PlayerPrefs.HasKey(phaseEndTimeKey) && currentOffsetData != null)
        {
            PlayerPrefs.SetInt(phaseEndTimeKey, SpecialOfferTime.TotalSecondFormTimeStart() + currentOffsetData.normalWaitTime);
        }
        hideSpecialOfferItems();
        ToggleSpecialOfferTimer(inShowingTimer);
    }

    void Update()
    {
        if (currentOffsetData == null)
        {
            return;
        }
        int now = SpecialOfferTime.TotalSecondFormTimeStart();
        int remain = PlayerPrefs.GetInt(phaseEndTimeKey, 0) - now;
        if (inShowingTimer)
        {
            SpecialOfferTime.SetTime(showingTimeRemains, remain);
            if (remain <= 0)
            {
                EndOffer(currentOffsetData.normalWaitTime);
            }
        }
        else if (remain <= 0 && SelectOffer(0))
        {
            inShowingTimer = true;
            SaveState(now + currentOffsetData.showDuration);
            ToggleSpecialOfferTimer(!inShowingItems);
        }
    }

    /// <summary>
    /// Makes the first usable offer from currentOfferIndex + step on the current one.
    /// </summary>
    bool SelectOffer(int step)
    {
        for (int i = 0; i < offers.Count; i++)
        {
            int index = (int)Mathf.Repeat(currentOfferIndex + step + i, offers.Count);
            if (offers[index].available && Main.CheckUnlockItemsAvailable(offers[index].unLockItem))
            {
                currentOfferIndex = index;
                currentOffsetData = offers[index];
                return true;
            }
        }
        return false;
    }

    void EndOffer(int waitTime)
    {
        inShowingTimer = false;
        hideSpecialOfferItems();
        ToggleSpecialOfferTimer(false);
        SelectOffer(1);
        SaveState(SpecialOfferTime.TotalSecondFormTimeStart() + waitTime);
    }

    void SaveState(int phaseEndTime)
    {
        PlayerPrefs.SetInt(offerIndexKey, currentOfferIndex);
        PlayerPrefs.SetInt(showingTimerKey, inShowingTimer ? 1 : 0);
        PlayerPrefs.SetInt(phaseEndTimeKey, phaseEndTime);
    }

    public void ToggleSpecialOfferTimer(bool flag)
    {
        UnlockTypePanel.ToggleOjectActive(timerRoot, flag && inShowingTimer);
    }

    /// <summary>
    /// Opens the current offer's items with its price; the timer button hides meanwhile.
    /// </summary>
    public void showSpecialOfferItems()
    {
        if (!inShowingTimer)
        {
            return;
        }
        inShowingItems = true;
        UnlockTypePanel.ToggleOjectActive(itemsRoot, true);
        ToggleSpecialOfferTimer(false);
        SetItemLayout(layouts, currentOffsetData);
        if (unlockPanel != null)
        {
            unlockPanel.SetUnlockType(currentOffsetData.unLockItem, OnBuySpecialOfferSuccess, true, null);
        }
        AnalyticsEvent.LogItemShowMenuEvent(analyticsKeyWord);
    }

    public void hideSpecialOfferItems()
    {
        inShowingItems = false;
        UnlockTypePanel.ToggleOjectActive(itemsRoot, false);
    }

    /// <summary>
    /// Shows the offer on the layout made for its item count (or the first with enough slots) and
    /// hides the others.
    /// </summary>
    public static void SetItemLayout(List<SpecialOfferItemsLayout> layouts, GDESpecialOfferData offer)
    {
        SpecialOfferItemsLayout target = layouts.Find(x => x != null && x.itemLayouts.Count == offer.items.Count);
        if (target == null)
        {
            target = layouts.Find(x => x != null && x.itemLayouts.Count >= offer.items.Count);
        }
        for (int i = 0; i < layouts.Count; i++)
        {
            UnlockTypePanel.ToggleOjectActive(layouts[i], layouts[i] == target);
        }
        if (target != null)
        {
            target.SetItemLayout(offer);
        }
    }

    /// <summary>
    /// Called by the unlock panel once the offer is paid (it takes the offer's own stock); grants
    /// every item, then waits purchaseWaitTime.
    /// </summary>
    public void OnBuySpecialOfferSuccess()
    {
        GDESpecialOfferData offer = currentOffsetData;
        for (int i = 0; i < offer.items.Count; i++)
        {
            FirstPurchaseControl.RewardItem(this, offer.items[i], analyticsKeyWord, false);
        }
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashPage");
        NotificationCenter.DefaultCenter.PostNotification(this, "PurchaseRewardEvent");
        EndOffer(offer.purchaseWaitTime);
    }
}
