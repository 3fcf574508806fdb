/*
 * Drives a banner ad test UI built from three dropdown lists. The lists set the size, the screen
 * position and the promotion option of an SDKBannerAdComponent. Each change writes the chosen enum
 * value into the component's field, refreshes that list around the new value and reloads the
 * banner. Two buttons close the banner or load it directly.
 */
using System; // Required for Exception
using System.Collections.Generic;
using PromotSystem;
using UnityEngine;
using UnityEngine.Events;

public class SDKBannarTest : MonoBehaviour
{
    public SDKBannerAdComponent admobBannerLoader;

    public DropDownItem[] bannerSizeTypeItemList;
    public List<string> bannerSizeTypes = new List<string>();
    public DropDownItem[] positionTypeItemList;
    public List<string> positionTypes = new List<string>();

    void Start()
    {
        InitFoldItems();
    }

    /// <summary>
    /// ContextMenu lets this setup be run from the component's inspector menu.
    /// </summary>
    [ContextMenu("InitFoldItems")]
    void InitFoldItems()
    {
        // Without a loader nothing is set up, and each change handler also returns early, so the
        // lists stay inert.
        if (admobBannerLoader != null)
        {
            DropDownItem.Init<PromotBannerType>(admobBannerLoader.ShowOption.Size, bannerSizeTypeItemList);
            DropDownItem.AddListener(ChangeAdmobBannerSizeType, bannerSizeTypeItemList);

            DropDownItem.Init<IronSourceBannerPosition>(admobBannerLoader.ShowOption.Position, positionTypeItemList);
            DropDownItem.AddListener(ChangeLayoutPosition, positionTypeItemList);

            DropDownItem.Init<SDKBannerAdComponent.PromotBannerOption>(admobBannerLoader.promotBannerOption, bannerPromotOptionTypeItemList);
            DropDownItem.AddListener(ChangeAdmobBannerPromotOptionType, bannerPromotOptionTypeItemList);
        }
    }

    void Update()
    {

    }

    public DropDownItem[] bannerPromotOptionTypeItemList;

    public void ChangeAdmobBannerPromotOptionType(DropDownItem changeItem)
    {
        if (admobBannerLoader == null)
            return;
        try
        {

            // Only a promotion-option change closes the banner before reloading it, and only here
            // are exceptions caught and logged by message.
            admobBannerLoader.CloseBanner();

            // The component's field is passed by ref. When TryGetEnumValue succeeds, the list is
            // re-initialised so it shows the stored value.
            if (changeItem.TryGetEnumValue(ref admobBannerLoader.promotBannerOption))
            {
                DropDownItem.Init<SDKBannerAdComponent.PromotBannerOption>(admobBannerLoader.promotBannerOption, bannerPromotOptionTypeItemList);
            }

            admobBannerLoader.LoadBannerAd();
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
    }


    public void ChangeAdmobBannerSizeType(DropDownItem changeItem)
    {
        if (admobBannerLoader == null)
            return;

        if (changeItem.TryGetEnumValue(ref admobBannerLoader.ShowOption.Size))
        {
            DropDownItem.Init<PromotBannerType>(admobBannerLoader.ShowOption.Size, bannerSizeTypeItemList);
        }
        // The banner reloads even if no new value was stored.
        admobBannerLoader.LoadBannerAd();
    }


    public void ChangeLayoutPosition(DropDownItem changeItem)
    {
        if (admobBannerLoader == null)
            return;

        if (changeItem.TryGetEnumValue(ref admobBannerLoader.ShowOption.Position))
        {
            DropDownItem.Init<IronSourceBannerPosition>(admobBannerLoader.ShowOption.Position, positionTypeItemList);
        }
        admobBannerLoader.LoadBannerAd();
    }

    /// <summary>
    /// Unlike the change handlers, these two assume admobBannerLoader is assigned.
    /// </summary>
    public void CloseBannerAd()
    {
        admobBannerLoader.CloseBanner();
    }

    public void ShowBannerAd()
    {
        admobBannerLoader.LoadBannerAd();
    }
}
