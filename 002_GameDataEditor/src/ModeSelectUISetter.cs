/*
 * Shows the GameObject groups of the current mode and hides the others. SetModeUI reads
 * IsCurrentMode from each entry's mode button and shows or hides the groups. It then invokes the
 * init events of current entries and sets the tween target to the last current entry. It runs once
 * in Awake or Start, depending on setInAwake, and again whenever a "SetModeUI" notification is
 * posted, such as from ModeSelectBaseButton.SaveChangeMode.
 */
using System.Collections.Generic;
using UnityEngine;
using milaTor.Widget;
using UnityEngine.Events;
using GameDataEditor;

public class ModeSelectUISetter : MonoBehaviour
{
    [SerializeField]
    [ReadOnly]
    private List<bool> flags = new List<bool>();
    public List<ModeItems> modeItems = new List<ModeItems>();

    public bool setInAwake;

    void Awake()
    {
        if (setInAwake)
        {
            SetModeUI();
        }
    }
    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "SetModeUI");
        if (!setInAwake)
        {
            SetModeUI();
        }
    }

    public void SetModeUI()
    {
        flags.Clear();
        for (int i = 0; i < modeItems.Count; i++)
        {
            flags.Add(modeItems[i].IsCurrentMode);
        }
        SetModeUI(flags);
    }

    void OnLevelWasLoaded(int level)
    {
        // Registers again after each scene load.
        NotificationCenter.DefaultCenter.AddObserver(this, "SetModeUI");
    }

    [System.Serializable]
    public class ModeItems
    {
        public ModeSelectBaseButton modeType;
        public UnityEvent initAction = new UnityEvent();
        public void InvokeInit()
        {
            initAction.Invoke();
        }

        public bool IsCurrentMode
        {
            get
            {
                // An entry without a button is never current.
                if (modeType == null)
                {
                    return false;
                }
                else
                {
                    return modeType.IsCurrentMode;
                }
            }
        }

        public List<GameObject> items = new List<GameObject>();
        public string showTweenName = "ModeShow_";
    }
    public void SetModeUI(List<bool> flags, bool all = false)
    {
        int tweenShowIndex = 0;
        List<GameObject> hideItems = new List<GameObject>();
        List<GameObject> showItems = new List<GameObject>();
        for (int i = 0; i < modeItems.Count; i++)
        {
            // Entries past the end of flags count as false. all=true shows every group but runs no
            // init events.
            bool flag = all || ((i < flags.Count) && flags[i]);
            AddTOItemList(ref showItems, ref hideItems, flag, modeItems[i].items);
            if (!all && flag)
            {
                modeItems[i].InvokeInit();
                // If several entries are current, the last one sets the tween target; if none is,
                // entry 0 does.
                tweenShowIndex = i;
            }
        }
        // Hiding before showing means an object in both a hidden and a shown group ends active.
        ToggleOjectActive(hideItems, false);
        ToggleOjectActive(showItems, true);
        // An empty modeItems list throws here.
        milaTor.Widget.UITween.SetTweenTarget(modeItems[tweenShowIndex].showTweenName);
    }

    public void AddTOItemList(ref List<GameObject> showItems, ref List<GameObject> hideItems, bool showFlag, List<GameObject> items)
    {
        ModeUnlockStateItems.AddItem(ref showItems, ref hideItems, showFlag, items);
    }
    public static void ToggleOjectActive<T>(List<T> list, bool flag) where T : Component
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            ToggleOjectActive<T>(list[i], flag);
        }
    }
    public static void ToggleOjectActive<T>(T obj, bool flag) where T : Component
    {
        if (obj != null)
        {
            // Calls SetActive only when the state changes; null lists and null entries are
            // skipped.
            if (obj.gameObject.activeSelf != flag)
            {
                obj.gameObject.SetActive(flag);
            }
        }
    }
    public static void ToggleOjectActive(List<GameObject> list, bool flag)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            ToggleOjectActive(list[i], flag);
        }
    }
    public static void ToggleOjectActive(GameObject obj, bool flag)
    {
        if (obj != null)
        {
            if (obj.activeSelf != flag)
            {
                obj.SetActive(flag);
            }
        }
    }
}
