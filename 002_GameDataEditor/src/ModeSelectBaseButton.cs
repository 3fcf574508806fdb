/*
 * Base for one mode button. It writes the mode name to its texts and GameObject, shows lock or
 * unlocked visuals and selection flags, and while locked configures the unlock panel with its
 * price. Subclasses supply the real unlock flag, the current-mode check, the entry action and mode
 * saving. The base reports never unlocked and never current, and ignores writes to isUnlock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using milaTor.Widget;
using GameDataEditor;

public class ModeSelectBaseButton : MonoBehaviour
{
    public List<Text> modeNameTexts = new List<Text>();

    public string modeName;

    /// <summary>
    /// {0} is filled with modeName in FreshModeInfo.
    /// </summary>
    public string lockDescribleFormat = "Unlock {0} Now?";
    public string hasUnLockDescribleFormat = "{0} Unlocked";

    public bool autoEnterModeAfterUnlock = false;

    [Header("Lock State Info")]
    public Text unlockStateDescribleText;
    public List<GameObject> lockStateItems = new List<GameObject>();
    public List<GameObject> hasUnLockStateItems = new List<GameObject>();

    [Header("Select State Info")]
    public List<GameObject> selectFlags = new List<GameObject>();
    public List<GameObject> unSelectFlags = new List<GameObject>();

    public UnlockTypePanel unLockType;

    public GDEUnLockItemData unLockItemPrice;

    void Start()
    {
        FreshModeNameText();
    }

    [ContextMenu("FreshModeNameText")]
    public void FreshModeNameText()
    {
        gameObject.name = modeName;
        if (modeNameTexts.Count > 0)
        {
            for (int i = 0; i < modeNameTexts.Count; i++)
            {
                modeNameTexts[i].text = modeName;
            }
        }
    }


    public void FreshSelectState(bool flag)
    {
        if (flag)
        {
            // Only selection refreshes info, so only the selected button logs a click event and
            // updates the unlock panel.
            FreshModeInfo();
        }
        UnlockTypePanel.ToggleOjectActive(selectFlags, flag);
        UnlockTypePanel.ToggleOjectActive(unSelectFlags, !flag);
    }

    public void FreshModeInfo()
    {
        FreshModeNameText();
        AnalyticsEvent.LogItemClickEvent(modeName + " Click");
        // showFlag is true while locked; it picks the lock items, the unlock panel setup and the
        // lock text format.
        bool showFlag = !isUnlock;

        UnlockTypePanel.ToggleOjectActive(lockStateItems, showFlag);
        UnlockTypePanel.ToggleOjectActive(hasUnLockStateItems, !showFlag);
        if (showFlag)
        {
            Action acion = null;
            if (autoEnterModeAfterUnlock)
            {
                acion = PlayMode;
            }
            // When autoEnterModeAfterUnlock is set, PlayMode is passed as the extra action.
            unLockType.SetUnlockType(unLockItemPrice, UnlockSuccess, true, acion);
            unLockType.SetUnlockAnalyticsAction(modeName);
        }
        if (unlockStateDescribleText != null)
        {
            unlockStateDescribleText.text = string.Format(showFlag ? lockDescribleFormat : hasUnLockDescribleFormat, modeName);
        }


    }
    public void UnlockSuccess()
    {
        isUnlock = true;
        // Redraws from isUnlock, so the unlocked view appears only if the subclass setter
        // persisted the flag.
        FreshModeInfo();
    }

    public static void LoadGameScene(string sceneName)
    {
        Loading.LoadScene(sceneName, "Loading");
    }

    public virtual bool isUnlock
    {
        get
        {
            return false;
        }

        set
        {
            return;
        }
    }

    public virtual bool IsCurrentMode
    {
        get
        {
            return false;
        }
    }

    public virtual void PlayMode()
    {
        AnalyticsEvent.LogItemClickEvent(modeName + " Enter");
        return;
    }

    public virtual void SaveChangeMode()
    {
        // Posts "SetModeUI", which ModeSelectUISetter observes to redraw the mode-specific items.
        NotificationCenter.DefaultCenter.PostNotification(this, "SetModeUI");
        return;
    }

}
