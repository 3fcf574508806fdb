/*
 * Lays out a widget for whether a TopBarW instance exists when the widget awakes. With a top bar,
 * the panel root's top edge is pulled down and the top-bar items are shown. Without one, the
 * offset is reset and the close button and the other item list appear instead.
 */
using UnityEngine;
using System.Collections.Generic;
using milaTor.Widget;

public class WidgetConflictTopBarW : Widget
{
    public RectTransform panelRootAdjustTopAnchor;
    public float topBarTopAdjustValue = -80f;
    public List<GameObject> itemWithTopbar = new List<GameObject>();
    public List<GameObject> itemsWithoutTopbar = new List<GameObject>();
    public bool hasTopBar = true;
    public GameObject closeButton;
    protected override void Awake()
    {
        base.Awake();
        CheckAdjust();
    }

    [ContextMenu("CheckAdjust")]
    public void CheckAdjust()
    {
        SetState(TopBarW.instance != null);
    }

    public void SetState(bool flag)
    {
        hasTopBar = flag;
        if (panelRootAdjustTopAnchor != null)
        {
            if (hasTopBar)
            {
                // offsetMax.y of -80 puts the rect's top edge 80 units below its top anchor, and x
                // is zeroed in both branches.
                panelRootAdjustTopAnchor.offsetMax = new Vector2(0f, topBarTopAdjustValue);
            }
            else
            {
                panelRootAdjustTopAnchor.offsetMax = new Vector2(0f, 0f);
            }
        }
        UnlockTypePanel.ToggleOjectActive(closeButton, !hasTopBar);
        UnlockTypePanel.ToggleOjectActive(itemWithTopbar, hasTopBar);
        UnlockTypePanel.ToggleOjectActive(itemsWithoutTopbar, !hasTopBar);
    }

}
