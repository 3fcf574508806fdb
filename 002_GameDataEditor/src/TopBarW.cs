/*
 * Top-bar widget that keeps a static instance and wires its buttons to panel pushes. Most
 * ThreeStateButtons go through WidgetDialogButtonClick, which toggles. An unchosen button pushes
 * its panel, clears the other choices and marks itself chosen; a chosen one backs out by popping
 * the stack. Choices are also reset through the SetAllUnchoosed notification, which it observes.
 * The daily button's light follows the ads reward state and is re-read three seconds after
 * DailyBonusControl reports a reward. The cash and gold buttons push the shop panels directly,
 * without any chosen state.
 */
using UnityEngine;
using UnityEngine.UI;
using milaTor.Widget;
using DG.Tweening;

public class TopBarW : Widget
{
    public static TopBarW instance;

    public ThreeStateButton dailyButton;
    public ThreeStateButton dailySpinButton;
    public ThreeStateButton photosButton;
    public ThreeStateButton outletsButton;

    public ThreeStateButton firstPuechaseButton;

    public ThreeStateButton infoButton;

    public ThreeStateButton settingButton;

    public ThreeStateButton newsButton;

    public Button cashButton;
    public Button golaButton;

    protected override void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("Conflict TopBarW Items ", gameObject);
        }

        // The AddListener overloads skip null buttons, so any of these fields may be left
        // unassigned.
        AddListener(dailyButton, OnDailyClick);
        AddListener(dailySpinButton, OnDailySpinClick);
        AddListener(outletsButton, OnOutlestClick);
        AddListener(firstPuechaseButton, OnFirstPuechaseClick);
        AddListener(photosButton, OnPhotoClick);
        AddListener(settingButton, OnSettingClick);
        AddListener(infoButton, OnInfoClicked);
        AddListener(newsButton, OpenNewsPanel);
        AddListener(cashButton, OnCashClick);
        AddListener(golaButton, OnGoldClick);
        // Assigned unconditionally, so the TopBarW that awoke most recently is the one kept in
        // instance, even after the conflict log.
        instance = this;
    }

    void Start()
    {
        SetAllUnchoosed();

        NotificationCenter.DefaultCenter.AddObserver(this, NotificationName.SetAllUnchoosed.ToString());
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationName.FreshRedPointSymbol.ToString());

        NotificationCenter.DefaultCenter.AddObserver(this, NotificationName.FreshDailySpinButton.ToString());

        // Each reward calls FreshRedPointSymbol, which refreshes the daily light after a delay.
        DailyBonusControl.OnGetReward += FreshRedPointSymbol;

        FreshDailyLightState();

        FreshDailySpinButton();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void FreshDailySpinButton()
    {
    }

    public void FreshDailyLightState()
    {
        // The light is on while the ads reward has not yet been taken.
        ThreeStateButton.SetLight(!DailyBonusControl.HasGotAdsReward(), dailyButton);
    }

    public void FreshRedPointSymbol()
    {
        DOVirtual.DelayedCall(3f, () =>
        {
            FreshDailyLightState();
        });
    }


    public void OnBack()
    {
        SetAllUnchoosed();

        // The stack is popped only when it holds a widget. With an empty stack, only the choices
        // are cleared.
        if (WidgetManager.Instance.nowStackSize >= 1)
        {
            WidgetManager.Instance.Pop(true);
        }
    }

    void OnDestroy()
    {
        RemoveListener(dailyButton, OnDailyClick);
        RemoveListener(dailySpinButton, OnDailySpinClick);
        RemoveListener(outletsButton, OnOutlestClick);
        RemoveListener(firstPuechaseButton, OnFirstPuechaseClick);
        RemoveListener(settingButton, OnSettingClick);

        RemoveListener(cashButton, OnCashClick);

        DestroyWidget();
    }

    private void OnShopClick()
    {
        SetAllUnchoosed();
        WidgetManager.Instance.Push(WidgetName.ShopPanle, true, true);
    }

    private void OnGoldShopClick()
    {
        SetAllUnchoosed();
        WidgetManager.Instance.Push(WidgetName.GoldShopPanel, true, true);
    }

    public void OnCashClick()
    {
        OnShopClick();
    }

    public void OnGoldClick()
    {
        OnGoldShopClick();
    }

    public void OnDailyClick()
    {
        WidgetDialogButtonClick(dailyButton, WidgetName.DailyPanel);
    }

    public void OnDailySpinClick()
    {
        WidgetDialogButtonClick(dailySpinButton, WidgetName.SpinPrizeWheelPanel);
    }

    public void OnSettingClick()
    {
        WidgetDialogButtonClick(settingButton, WidgetName.SettingPanel, "SettingButton");
    }

    public void OnFirstPuechaseClick()
    {
        Debug.Log($"OnFirstPuechaseClick : {Time.time}");
        WidgetDialogButtonClick(firstPuechaseButton, WidgetName.FirstPurchasePanel);
    }
    public void OnOutlestClick()
    {
        WidgetDialogButtonClick(outletsButton, WidgetName.OutletsPanel);
    }

    public void OnPhotoClick()
    {
        WidgetDialogButtonClick(photosButton, WidgetName.PhotoPanel);
    }

    public void OpenNewsPanel()
    {
        WidgetDialogButtonClick(newsButton, WidgetName.NewsPanel);
    }

    public void OnInfoClicked()
    {
        WidgetDialogButtonClick(infoButton, WidgetName.InfoContact);
    }

    public void WidgetDialogButtonClick(ThreeStateButton dialogButton, WidgetName id, string tweenName = "")
    {
        // Without a button there is no chosen state to toggle. The panel is pushed with the
        // two-argument form, and no follow-up check is scheduled.
        if (dialogButton == null)
        {
            WidgetManager.Instance.Push(id, true);
            return;
        }

        // An unchosen button opens its panel; a chosen one closes it through OnBack.
        if (!dialogButton.choosed)
        {
            WidgetManager.Instance.Push(id, true, true);
            // Cleared after the push and before marking this button, so this button is the one
            // left chosen.
            SetAllUnchoosed();
            dialogButton.SetChoosed(true);
            if (!string.IsNullOrEmpty(tweenName))
            {
                UITween.ShowTween(tweenName, true);
            }
        }
        else
        {
            OnBack();
            if (!string.IsNullOrEmpty(tweenName))
            {
                UITween.HideTween(tweenName, true);
            }
        }

        // Invoked by name, so renaming ChechTweenOverButtonState breaks this call without a
        // compile error. It runs 0.6 seconds later on both paths.
        Invoke("ChechTweenOverButtonState", 0.6f);
    }

    public void SetAllUnchoosed()
    {
        ThreeStateButton.SetChoosed(false, dailyButton, dailySpinButton, settingButton, firstPuechaseButton, outletsButton, photosButton, newsButton, infoButton);
    }

    /// <summary>
    /// If the top widget's GameObject became inactive, this marks that widget with SetPopOver and
    /// clears every choice, so no top-bar button stays chosen for a panel that is no longer shown.
    /// </summary>
    public void ChechTweenOverButtonState()
    {
        if (WidgetManager.Instance.nowStackSize >= 1)
        {
            if (!WidgetManager.Instance.GetTopWidget().gameObject.activeSelf)
            {
                WidgetManager.Instance.SetPopOver(WidgetManager.Instance.GetTopWidget().Id);
                SetAllUnchoosed();
            }
        }
    }

    /// <summary>
    /// Unwraps the ThreeStateButton to its inner _button, and ignores a null wrapper.
    /// </summary>
    public static void AddListener(ThreeStateButton item, UnityEngine.Events.UnityAction action)
    {
        if (item != null)
            AddListener(item._button, action);
    }

    public static void AddListener(UnityEngine.UI.Button item, UnityEngine.Events.UnityAction action)
    {
        if (item != null)
            item.onClick.AddListener(action);
    }

    public static void RemoveListener(ThreeStateButton item, UnityEngine.Events.UnityAction action)
    {
        if (item != null)
            RemoveListener(item._button, action);
    }

    public static void RemoveListener(UnityEngine.UI.Button item, UnityEngine.Events.UnityAction action)
    {
        if (item != null)
            item.onClick.RemoveListener(action);
    }
}
