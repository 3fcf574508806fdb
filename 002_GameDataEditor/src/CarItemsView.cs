/*
 * Shows one paint or wheel item and handles a click on it.
 */
using EnhancedUI.EnhancedScroller;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;

public class CarItemsView : ScrollerElementViewBase<GDEItemData>
{
    public enum ItemType {
        wheel,
        paint
    }
    public ItemType type; 

    public string unlockMessage = "Do you wanna unlock this paint?";
    public string changeDataMessage = "ChangeColor";

    public override void RefreshCellView()
    {
        base.RefreshCellView();
        
    }

    /// <summary>
    /// The change notification is posted even for a locked item, so picking it still updates
    /// whatever listens, while the unlock prompt stays open.
    /// </summary>
    public override void OnClick()
    {
        if (_data.isunlock)
        {
            WatchAdToUnlockItem.CloseInfo();
        }
        else
        {
            WatchAdToUnlockItem.AddInfo(gameObject, unlockMessage, _data.unLockItem, UnlockSuccess);
        }
        
        ChangeData();
    }

    /// <summary>
    /// Called once the unlock succeeds: it marks the data unlocked, clears the lock display,
    /// notifies again and plays the purchase sound.
    /// </summary>
    void UnlockSuccess()
    {
        _data.isunlock = true;
        SetLock(false);
        ChangeData();
        //播放解锁声音
        DarkTonic.MasterAudio.MasterAudio.PlaySound("Buy");
    }

    /// <summary>
    /// 通知改变数据
    /// </summary>
    void ChangeData()
    {
        // An empty message name turns the notification off.
        if (!string.IsNullOrEmpty(changeDataMessage))
        {
            NotificationCenter.DefaultCenter.PostNotification(this, changeDataMessage);
        }
    }
    
}
