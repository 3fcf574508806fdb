/*
 * Controls the mode selection panel. It keeps the mode buttons ordered left to right, decides
 * which one starts selected, and marks one button selected at a time, remembering its index in
 * PlayerPrefs. InitSelect runs from Start, after the panel is optionally hidden without animation.
 * Later selections come through OnModeSelect, and TogglePanel animates the "ModelPanel" tween.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using milaTor.Widget;

public class ModeSelect : MonoBehaviour
{
    [SerializeField]
    private bool initWithLockMode;
    [SerializeField]
    private bool onlyFirstShowInitWithLockMode;
    [SerializeField]
    private bool initWithLastMode;

    /// <summary>
    /// Static, so all panels share it for the whole session. InitSelect clears it, which lets
    /// onlyFirstShowInitWithLockMode limit the locked-mode preference to the first showing.
    /// </summary>
    public static bool isFirstShowUp = true;
    private const string LastChooseModeIndexPrefKey = "LastChooseModeIndex";
    public int LastChooseModeIndex
    {
        get
        {
            return PlayerPrefs.GetInt(LastChooseModeIndexPrefKey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(LastChooseModeIndexPrefKey, value);
        }
    }
    [SerializeField]
    private bool autoHideInStart = true;
    [Header("Sort From Left To Right")]
    public List<ModeSelectBaseButton> modeList = new List<ModeSelectBaseButton>();
    public ModeSelectBaseButton currentModeButton;

    [ContextMenu("GetModeList")]
    public void GetModeList()
    {
        modeList.Clear();
        modeList.AddRange(gameObject.GetComponentsInChildren<ModeSelectBaseButton>(true));
        // Sorts by ascending world x; Math.Sign turns the float difference into -1, 0 or 1 for the
        // comparer.
        modeList.Sort((a, b) => { return Math.Sign(a.transform.position.x - b.transform.position.x); });
    }

    void Start()
    {
        if (autoHideInStart)
        {
            TogglePanel(false, true);
        }
        InitSelect();
    }

    [ContextMenu("InitSelect")]
    public void InitSelect()
    {
        ModeSelectBaseButton Rvalue = null;
        // The fallback is the current button, else the last button in the list. An empty list with
        // no current button throws here.
        Rvalue = currentModeButton != null ? currentModeButton : modeList[modeList.Count - 1];
        // Example: with both lock options on, the first call picks the first locked button and
        // later calls go to the last-mode branch if it is enabled. If every mode is unlocked, the
        // fallback stays.
        if (initWithLockMode && (isFirstShowUp || !onlyFirstShowInitWithLockMode))
        {
            for (int i = 0; i < modeList.Count; i++)
            {
                if (!modeList[i].isUnlock)
                {
                    Rvalue = modeList[i];
                    break;
                }
            }
        }
        else if (initWithLastMode)
        {
           // The stored index must still be inside modeList.
           Rvalue= modeList[LastChooseModeIndex];
        }
        isFirstShowUp = false;
        // forceFresh refreshes every button even if Rvalue is already current.
        OnModeSelect(Rvalue, true);

    }

    public void OnPlayCurrentSeelctMode()
    {
        currentModeButton.PlayMode();
    }


    public void OnModeSelect(ModeSelectBaseButton evt)
    {
        OnModeSelect(evt, false);
    }

    public void OnModeSelect(ModeSelectBaseButton evt, bool forceFresh)
    {
        if (evt == null)
        {
            Debug.LogError("Null evt Error", this.gameObject);
            return;
        }
        // Reselecting the current button only refreshes its own info; no other button changes and
        // the index is not saved.
        if (!forceFresh && evt == currentModeButton)
        {
            evt.FreshModeInfo();
            return;
        }
        for (int i = 0; i < modeList.Count; i++)
        {
            bool thisFlag = modeList[i] == evt;
            if (thisFlag)
            {
                LastChooseModeIndex = i;
            }
            else
            {
                modeList[i].FreshSelectState(thisFlag);
            }

        }
        evt.FreshSelectState(true);
        currentModeButton = evt;
    }

    public void TogglePanel(bool flag)
    {
        TogglePanel(flag, false);
    }
    public void TogglePanel(bool flag, bool init)
    {
        if (init)
        {
            if (flag)
            {
                milaTor.Widget.UITween.SetTweenTarget("ModelPanel");
            }
            else
            {
                milaTor.Widget.UITween.SetTweenHide("ModelPanel");
            }
        }
        else
        {
            if (flag)
            {
                AnalyticsEvent.LogItemShowEvent("Unlock Mode panel");
                milaTor.Widget.UITween.ShowTween("ModelPanel", true);
            }
            else
            {
                AnalyticsEvent.LogEventName("Hide Unlock Mode panel");
                milaTor.Widget.UITween.HideTween("ModelPanel", true);
            }
        }

    }
}
