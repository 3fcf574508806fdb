/*
 * Draws a car cell and shows its gift image only when the car's unlock type allows a gift unlock.
 */
using EnhancedUI.EnhancedScroller;
using GameDataEditor;
using UnityEngine;


public class BuyCarItemView : ScrollerElementViewBase<GDECarData> {
    public GameObject giftImage;
    public override void RefreshCellView() {
        base.RefreshCellView();
        if (UnlockTypePanel.GiftUnlockAvailable(_data.unLockItem.unlockType))
        {
            giftImage.SetActive(true);
        }
        else {
            giftImage.SetActive(false);
        }
    }
    /// <summary>
    /// A click only calls OnClick_Jump from the base view.
    /// </summary>
    public override void OnClick() {
        OnClick_Jump();
    }
}
