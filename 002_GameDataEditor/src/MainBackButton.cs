/*
 * Drives a back button that undoes one UI level per click. It first flushes cached widgets, else
 * pops the widget stack, else hides the special-offer items, else loads backSceneName.
 * NeedBackButton runs the same checks without acting, so that, when checkifNeedItem is set, Update
 * hides the button and shows the conflicting items whenever a click would do nothing. Clicks run
 * after a DOTween delay of actionDelayTime, and a click within clickMinInterval seconds of the
 * last accepted one is dropped.
 */
using System.Collections.Generic;
using DG.Tweening;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

public class MainBackButton : MonoBehaviour
{
    public Button backButton;
    public float actionDelayTime = 0.3f;
    public string backSceneName = "";

    public bool checkifNeedItem;

    public List<GameObject> conflitItems = new List<GameObject>();

    // Limit double click.
    public float clickMinInterval = 1f;//如果两次点击间隔小于 clickMinInterval 则判定为重复点击

    /// <summary>
    /// Starting at -1 lets the first click through: realtimeSinceStartup minus -1 is at least 1,
    /// which is not below the default interval of 1.
    /// </summary>
    public float lastClickTime = -1f;

    private void Start()
    {
        if (backButton != null)
        {
            backButton.onClick.AddListener(OnBackClickWithDelay);
        }
    }

    private void Update()
    {
        if (checkifNeedItem)
        {
            bool needButton = NeedBackButton(backSceneName);
            // Scale zero hides the button while its GameObject stays active, so this Update keeps
            // running and can show it again.
            transform.localScale = needButton ? Vector3.one : Vector3.zero;
            UnlockTypePanel.ToggleOjectActive(conflitItems, !needButton);
        }
    }

    private void Reset()
    {
        // Reset runs in the editor when the component is added or reset, and takes the Button on
        // the same object.
        backButton = GetComponent<Button>();
    }

    private void OnDestroy()
    {
        if (backButton != null)
        {
            backButton.onClick.RemoveListener(OnBackClickWithDelay);
        }
    }

    public void OnBackClickWithDelay()
    {
        DOVirtual.DelayedCall(actionDelayTime, () =>
        {
            OnBackClick();
        });
    }

    public void OnBackClick()
    {
        // The interval is measured when the delayed call fires, not when the tap happened.
        if (Time.realtimeSinceStartup - lastClickTime < clickMinInterval)
        {
            Debug.LogError("Ignore Double Click");
            return;
        }
        lastClickTime = Time.realtimeSinceStartup;
        OnBackAction(this, backSceneName);
    }

    /// <summary>
    /// Same four conditions, in the same order, as OnBackAction. Any one of them being true means a
    /// back step is available.
    /// </summary>
    public static bool NeedBackButton(string backSceneName)
    {
        bool needPopOrLoad = false;

        WidgetManager.Instance.ClearNullItems();
        if (WidgetPopAndCacheButton.CheckPushCacheWidgets(false))
        {
            needPopOrLoad = true;
        }
        else if (WidgetManager.Instance.nowStackSize >= 1)
        {
            needPopOrLoad = true;
        }
        else if (SpecialOfferScroll.Instance != null && SpecialOfferScroll.Instance.inShowingItems)
        {
            needPopOrLoad = true;
        }
        else if (!string.IsNullOrEmpty(backSceneName))
        {
            needPopOrLoad = true;
        }

        return needPopOrLoad;
    }

    public static bool OnBackAction(Component aSender, string backSceneName = "")
    {
        bool needPopOrLoad = false;

        if (WidgetPopAndCacheButton.CheckPushCacheWidgets(false))
        {
            WidgetPopAndCacheButton.PushCacheWidgets();
            needPopOrLoad = true;
        }
        else if (WidgetManager.Instance.nowStackSize >= 1)
        {
            WidgetManager.Instance.Pop(true);
            needPopOrLoad = true;
        }
        else if (SpecialOfferScroll.Instance != null && SpecialOfferScroll.Instance.inShowingItems)
        {
            // This branch hides the items but leaves the result false.
            SpecialOfferScroll.Instance.hideSpecialOfferItems();
            if (SpecialOfferScroll.Instance.inShowingTimer)
            {
                SpecialOfferScroll.Instance.ToggleSpecialOfferTimer(true);
            }
        }
        else if (!string.IsNullOrEmpty(backSceneName))
        {
            // Before leaving for another scene, the garage gets its CheckCarSurface call if a
            // garage exists.
            if (Garage.garage != null)
            {
                Garage.garage.CheckCarSurface();
            }
            Loading.LoadScene(backSceneName, "Loading");
            needPopOrLoad = true;
        }

        // Posted on every call, whichever branch ran or none. TopBarW registers as an observer of
        // this name.
        NotificationCenter.DefaultCenter.PostNotification(aSender, NotificationName.SetAllUnchoosed.ToString());

        return needPopOrLoad;
    }
}
