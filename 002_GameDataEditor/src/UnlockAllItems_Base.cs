using UnityEngine;
using GameDataEditor;
using System.Collections.Generic;
using milaTor.Widget;
using DG.Tweening;

/// <summary>
/// A panel that unlocks every item in allDatas and hides itself once nothing is left locked.
/// </summary>
public class UnlockAllItems_Base<T> : AnalyticsEvent
    where T : IGDEPropertyIsunlock
{
    [Header("解锁成功回传的通知")]
    public List<string> unlockSuccessMessages = new List<string>() { "" };

    public UnlockTypePanel unlockTypePanel;

    public List<T> allDatas = new List<T>();

    public void SetDatas(List<T> list)
    {
        allDatas = list;

        FreshState();
    }

    void Start()
    {
        unlockTypePanel.UpdatePriceTexts();

        unlockTypePanel.SetUnlockAnalyticsAction(analyticsKeyWord);

        unlockTypePanel.SetUnlockSuccessCallback(UnlockAllSuccess, null);

        NotificationCenter.DefaultCenter.AddObserver(this, "PurchaseRewardEvent");
    }

    public void PurchaseRewardEvent()
    {
        FreshState();
    }


    [ContextMenu("FreshState")]
    public void FreshState()
    {
        bool isInShow = IsInShowCondition();

        gameObject.SetActive(isInShow);
    }

    [ContextMenu("UnlockAllSuccess")]
    public virtual void UnlockAllSuccess()
    {
        List<T> list = allDatas;

        for (int i = 0; i < list.Count; i++)
        {
            SetItemUnlock(list[i]);
        }

        for (int i = 0; i < unlockSuccessMessages.Count; i++)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, unlockSuccessMessages[i]);
        }

        FreshState();

        // Other panels listening for this event refresh too, so overlapping offers disappear.
        NotificationCenter.DefaultCenter.PostNotification(this, "PurchaseRewardEvent");
    }

    public virtual void SetItemUnlock(T data)
    {
        data.isunlock = true;
    }

    public virtual bool IsInShowCondition()
    {
        bool result = HasLockItems(allDatas);
        return result;
    }

    public static bool HasLockItems<DataType>(List<DataType> list) where DataType : IGDEPropertyIsunlock
    {
        bool result = false;

        // When purchases are not allowed, nothing counts as locked, so the panel stays hidden.
        if (!PurchaseAllowableControl.allowable) return result;

        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].isunlock)
            {
                result = true;
            }
        }

        return result;
    }
}
