/*
 * Grants a one-time reward when this tip is hidden or its item animation finishes, whichever comes
 * first. GetReward checks and then sets hasGetReward, so a second call does nothing. The reward
 * adds coinNumber coins when it is positive, clears the top bar's selection, and posts the
 * "FreashPage" and "PurchaseRewardEvent" notifications.
 */
using DG.Tweening;
using DG.Tweening.Plugins;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FirstPurchaseTipW : ItemsTipW
{
    public int coinNumber = 100000;
    public GameDataEditor.GDEUnlockTypeDataKeys rewardItemUnlockType = GameDataEditor.GDEUnlockTypeDataKeys.Gift;
    public bool removeAd = true;
    private bool hasGetReward;
    protected override void Start()
    {
        // Registered before base.Start so that closing the tip early still pays the reward.
        OnHide.AddListener(GetReward);
        base.Start();
    }

    protected override void PlayItemAnimFinish()
    {
        GetReward();
        base.PlayItemAnimFinish();
    }

    public void GetReward()
    {
        if (hasGetReward) return;
        hasGetReward = true;
        if (coinNumber > 0)
        {
            Main.EarnMoney(coinNumber, false);
        }
        if (TopBarW.instance != null)
        {
            TopBarW.instance.SetAllUnchoosed();
        }
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashPage");
        NotificationCenter.DefaultCenter.PostNotification(this, "PurchaseRewardEvent");
    }
}
