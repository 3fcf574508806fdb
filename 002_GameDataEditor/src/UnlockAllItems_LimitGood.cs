using UnityEngine;
using GameDataEditor;

public class UnlockAllItems_LimitGood<T> : UnlockAllItems_Base<T>
    where T : IGDEPropertyIsunlock, IGDEPropertyUnLockItem
{
    /// <summary>
    /// The item also goes through Main.SellUnlockItems after its flag is set.
    /// </summary>
    public override void SetItemUnlock(T data)
    {
        base.SetItemUnlock(data);

        Main.SellUnlockItems(data);
    }
}
