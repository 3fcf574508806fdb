/*
 * Tab widget that mirrors the SpecialOfferScroll singleton. It registers its remaining-time texts
 * with the scroll and removes them in OnDestroy. On every UpdateWidget it shows or hides itself in
 * the parent composite to match the scroll's inShowingTimer. It also rebinds the unlock panel and
 * item layout whenever the scroll's current offer changes.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine.UI;

public class SpecialOfferLayoutW : milaTor.Widget.Widget
{
	public milaTor.Widget.CompositieWidget parentCompositieWidget;
    public List<Text> remainTimeText = new List<Text>();
    public SpecialOfferScroll offerScroll;
    public UnlockTypePanel unlockPanel;
    public List<SpecialOfferItemsLayout> layouts = new List<SpecialOfferItemsLayout>();
    /// <summary>
    /// False until the first state check, so that first check always applies a tab toggle.
    /// </summary>
    private bool initedState;
    public bool nowOfferState;
    public bool preStateShowState;
    public GDESpecialOfferData currentOffer;
    public void SetItemLayout(GDESpecialOfferData offer)
    {
        currentOffer = offer;
        SpecialOfferScroll.SetItemLayout(layouts, offer);
    }

    public void Start()
    {
        CheckSpecialOfferInstance();
    }

    private void CheckSpecialOfferInstance()
    {
        // The lookup runs only while offerScroll is null, so a missing instance is retried on the
        // next UpdateWidget, and the texts are added once per found instance. An offerScroll
        // assigned in the Inspector skips this block, and its texts are not registered.
        if (offerScroll == null)
        {
            offerScroll = SpecialOfferScroll.Instance;
            if(offerScroll != null)
            {
                offerScroll.showingTimeRemains.AddRange(remainTimeText);
            }
        }

    }

    public override void UpdateWidget()
    {
        base.UpdateWidget();
        CheckSpecialOfferInstance();
        CheckSpecialOfferState();
    }

    [ContextMenu("CheckSpecialOfferState")]
    private void CheckSpecialOfferState()
    {
        nowOfferState = offerScroll != null && offerScroll.inShowingTimer;
        // Toggles only on the first call or when the showing state flips, not on every update. For
        // example, false then false does nothing after the first call.
        if(!initedState || nowOfferState != preStateShowState)
        {
            initedState = true;
            preStateShowState = nowOfferState;
            parentCompositieWidget.ToggleTabWidget(this, nowOfferState);
        }
        if(offerScroll != null)
        {
            // A reference comparison, so the unlock panel and layout are rebuilt only when the
            // scroll switches to a different offer object.
            if(currentOffer != offerScroll.currentOffsetData)
            {
                currentOffer = offerScroll.currentOffsetData;
                unlockPanel.SetUnlockType(offerScroll.currentOffsetData.unLockItem, offerScroll.OnBuySpecialOfferSuccess, true, null);
                SetItemLayout(currentOffer);
            }
        }
    }

    private void OnDestroy()
    {
        if (offerScroll != null)
        {
            // Removes exactly the texts this widget added, leaving other widgets' entries in the
            // scroll's list.
            for (int i = 0; i < remainTimeText.Count; i++)
            {
                offerScroll.showingTimeRemains.Remove(remainTimeText[i]);
            }
        }
        DestroyWidget();
    }
}
