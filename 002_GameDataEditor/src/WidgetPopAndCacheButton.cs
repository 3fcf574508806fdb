/*
 * Alternately empties the WidgetManager stack into a static cache and restores it from there.
 * CacheWidgets pops from the top until the stack is empty, inserting each entry at the front so
 * the list ends bottom-to-top. PushCacheWidgets hands that list to WidgetManager and then clears
 * it. Because the cache is static, every instance of this button shares it.
 */
using milaTor.Widget;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WidgetPopAndCacheButton : MonoBehaviour
{
    private static List<WidgetPushData> cacheWidgets = new List<WidgetPushData>();
    public static int cacheWidgetCount => cacheWidgets.Count;
    public Button button;
    public void Reset()
    {
        button = this.gameObject.GetComponent<Button>();
    }
    private void Start()
    {
        button.onClick.AddListener(OnButtonClick);
    }
    public void OnButtonClick()
    {
        if (cacheWidgetCount == 0)
        {
            CacheWidgets();
            return;
        }
        else
        {
            CheckPushCacheWidgets(true);
            return;
        }
    }

    public static bool CheckPushCacheWidgets(bool pushCache = false)
    {
        // The flag is computed before any push, and it reports whether the cache held entries
        // while the stack was empty. With pushCache true, the push happens whatever the flag is.
        bool flag = cacheWidgets.Count > 0 && WidgetManager.Instance.nowStackSize == 0;
        if (pushCache)
        {
            PushCacheWidgets();
        }
        return flag;
    }

    public static void PushCacheWidgets()
    {
        WidgetManager.Instance.PushWidgets(cacheWidgets);
        cacheWidgets.Clear();
    }

    public static void CacheWidgets()
    {
        if (cacheWidgets.Count > 0)
        {
            // This only logs, so caching goes on and adds the new entries in front of the existing
            // ones.
            Debug.LogError("Already Cache widgets before, Please push it before cache widgets again");
        }
        while (WidgetManager.Instance.nowStackSize >= 1)
        {
            var widget = WidgetManager.Instance.GetTopWidget();
            var prevWidget = WidgetManager.Instance.GetWidget(WidgetName.GachaWidget);
            // The fourth argument comes from the open GachaWidget, not from the widget being
            // popped, and is false when no GachaWidget exists.
            var data = new WidgetPushData(widget.Id, false, true, prevWidget != null ? prevWidget.CanvasGroup.interactable : false, widget.transform.GetSiblingIndex() == 0, true);
            cacheWidgets.Insert(0, data);
            // The loop relies on Pop lowering nowStackSize to end.
            WidgetManager.Instance.Pop(false);
        }
    }
}
