using GameDataEditor;
using System.Collections.Generic;

public static class ItemsLayoutExtension
{
    /// <summary>
    /// Slot i shows item i; slots past the last item are hidden.
    /// </summary>
    public static void SetItemLayout<T>(this List<T> layouts, List<GDEUnLockItemData> items) where T : ItemsLayout
    {
        for (int i = 0; i < layouts.Count; i++)
        {
            if (layouts[i] == null)
            {
                continue;
            }
            bool show = items != null && i < items.Count;
            UnlockTypePanel.ToggleOjectActive(layouts[i], show);
            if (show)
            {
                layouts[i].SetItem(items[i]);
            }
        }
    }
}
