/*
 * A button that pushes a widget page through WidgetManager, by default ShopPanle, and then raises
 * btnShow. With isRemoveButton set, when SDKManager reports isAdmobInterstitialOpen as false the
 * image is greyed and clicks do nothing. Update repeats that check every frame until it has greyed
 * the button once, so the flag can change after Start. The Button and Image must sit on the same
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using milaTor.Widget;
using UnityEngine.Events;
/// <summary>
/// 按钮自动打开一个商城，
/// 提供一个面板打开按钮事件；
/// </summary>

public class popButton : MonoBehaviour {
    /// <summary>
    /// 自动打开的页面类型
    /// </summary>
    public WidgetName _tWidgetType = WidgetName.ShopPanle;

    public popEvent btnShow = new popEvent();
    public popEvent btnNormal = new popEvent();

    [System.Serializable]
    public class popEvent : UnityEvent { }
    public bool isRemoveButton;
    public milaTor.Widget.UITween firstPurchasePanel;
    void Start () {
        if (isRemoveButton && !SDKManager.Instance().isAdmobInterstitialOpen)
        {
            gameObject.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        thisBtn = gameObject.GetComponent<Button>();
        thisBtn.onClick.AddListener(ShopOnClick);
    }
    bool isNeedFresh = true;
    private void Update()
    {
        if (isRemoveButton && !SDKManager.Instance().isAdmobInterstitialOpen && isNeedFresh)
        {
            // Cleared after the first greying, so the colour is set only once.
            isNeedFresh = false;
            gameObject.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
    }
    public void ShopOnClick()
    {
        // The click is dropped while the remove button is greyed, and btnShow is not raised.
        if (isRemoveButton && !SDKManager.Instance().isAdmobInterstitialOpen)
        {
            return;
        }
        milaTor.Widget.WidgetManager.Instance.Push(_tWidgetType,true,false,false,false,true);
        btnShow.Invoke();
    }

    private Button thisBtn;
}
