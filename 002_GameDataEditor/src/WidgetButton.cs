/*
 * Button that opens or closes the one widget described by widgetData, after a DOTween delay of
 * actionDelayTime seconds. With addCanvas set, it instantiates that widget's prefab from Resources
 * instead of using the stack. Otherwise, if togglePushAndPopClick is on and the widget is already
 * on top, a click pops it; else it pushes widgetData. Each frame the optional ThreeStateButton is
 * marked chosen exactly when that widget is on top.
 */
using UnityEngine;
using UnityEngine.UI;
using milaTor.Widget;
using DG.Tweening;

public class WidgetButton : MonoBehaviour
{
    public bool addCanvas;
    public Button button;

    public WidgetPushData widgetData = new WidgetPushData(WidgetName.DailyPanel, true, false, false, false, true);

    public ThreeStateButton widgetStateItem;

    public bool togglePushAndPopClick = true;

    public float actionDelayTime = 0.3f;

    public void Reset()
    {
        button = gameObject.GetComponent<Button>();
        widgetStateItem = gameObject.GetComponent<ThreeStateButton>();
    }

    private void Start()
    {
        if (button != null)
        {
            button.onClick.AddListener(OnButtonClickWithDelay);
        }
    }

    private void Update()
    {
        if (widgetStateItem != null)
        {
            widgetStateItem.SetChoosed(CheckTopWidget(widgetData.id));
        }
    }

    public void OnButtonClickWithDelay()
    {
        DOVirtual.DelayedCall(actionDelayTime, () =>
        {
            OnButtonClick();
        });
    }

    public void OnButtonClick()
    {
        if (addCanvas)
        {
            OnIntiGameobject();
        }
        else if (togglePushAndPopClick && CheckTopWidget(widgetData.id))
        {
            OnPopClick();
        }
        else
        {
            OnPushClick();
        }
    }

    public static bool CheckTopWidget(WidgetName id)
    {
        return WidgetManager.Instance.CheckTopWidget(id);
    }

    public void OnPushClick()
    {
        widgetData.Push();
    }

    public void OnPopClick()
    {
        // Pops whatever widget is on top, and is guarded against an empty stack.
        if (WidgetManager.Instance.nowStackSize >= 1)
        {
            WidgetManager.Instance.Pop(true);
        }
    }

    public void OnIntiGameobject()
    {
        // Loads the prefab at the path WidgetManager reports and instantiates it directly, without
        // calling Push.
        Instantiate(Resources.Load(WidgetManager.Instance.GetWidgetPrefabPath(widgetData.id)));
    }
}
