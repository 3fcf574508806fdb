/*
 * Switches a group of UI items between an available and an unavailable layout, depending on
 * whether any listed conflicting widget is showing. Start applies the layout once. Update then
 * polls CheckAvailable every frame and reapplies only when the result differs from preStateFlag,
 * the last state applied. Applying a state toggles two object lists in opposite directions and
 * gives every scale and position item one shared value.
 */
using milaTor.Widget;
using System.Collections.Generic;
using UnityEngine;

public class WidgetConflictDetect : MonoBehaviour
{
    public bool stateFlag;
    /// <summary>
    /// Start calls SetState(bool) directly and leaves this untouched. If the first check is false,
    /// Update therefore sees a change on the first frame, reapplies and stores it.
    /// </summary>
    public bool preStateFlag = true;
    public List<GameObject> setActiveItems = new List<GameObject>();
    public List<GameObject> setInverseActiveItems = new List<GameObject>();
    public List<RectTransform> scaleItems = new List<RectTransform>();
    public Vector3 availableStateScale = Vector3.one;
    public Vector3 unAvailableStateScale = Vector3.one;
    public List<RectTransform> positionItems = new List<RectTransform>();
    public Vector3 availableStatePosition;
    public Vector3 unAvailableStatePosition;
    public bool requireTopWidget = true;
    public List<WidgetName> conflictWidgets = new List<WidgetName>();
    private void Start()
    {
        this.SetState(CheckAvailable());
    }
    private void Update()
    {
        CheckState();
    }
    [ContextMenu("CheckState")]
    public void CheckState()
    {
        stateFlag = CheckAvailable();
        if (preStateFlag != stateFlag)
        {
            SetState();
        }
    }
    [ContextMenu("SetState")]
    public void SetState()
    {
        var flag = stateFlag;
        preStateFlag = flag;
        SetState(flag);
    }
    public void SetState(bool flag)
    {
        UnlockTypePanel.ToggleOjectActive(setActiveItems, flag);
        UnlockTypePanel.ToggleOjectActive(setInverseActiveItems, !flag);

        // With flag false, every scale item gets unAvailableStateScale and every position item
        // gets unAvailableStatePosition.
        SetScale(flag ? availableStateScale : unAvailableStateScale);
        SetPosition(flag ? availableStatePosition : unAvailableStatePosition);
    }
    public void SetScale(Vector3 scale)
    {
        for (int i = 0; i < this.scaleItems.Count; i++)
        {
            scaleItems[i].localScale = scale;
        }
    }
    public void SetPosition(Vector3 anchoredPosition3D)
    {
        for (int i = 0; i < this.positionItems.Count; i++)
        {
            positionItems[i].anchoredPosition3D = anchoredPosition3D;
        }
    }
    public bool CheckAvailable()
    {
        // An empty conflictWidgets list means always available, and a single conflicting entry
        // makes the whole check false.
        for (int i = 0; i < conflictWidgets.Count; i++)
        {
            if (!CheckAvailable(conflictWidgets[i]))
            {
                return false;
            }
        }
        return true;
    }
    public bool CheckAvailable(WidgetName id)
    {
        // A widget conflicts when it is top of the stack. When requireTopWidget is false, it also
        // conflicts whenever it merely exists.
        if (WidgetManager.Instance.CheckTopWidget(id)
            || (!requireTopWidget && WidgetManager.Instance.GetWidget(id) != null))
        {
            return false;
        }
        else if (id == WidgetName.SpecialOfferScroll && SpecialOfferScroll.Instance != null
            && SpecialOfferScroll.Instance.inShowingItems)
        {
            return false;
        }
        return true;
    }
}
