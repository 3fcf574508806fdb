/*
 * On pointer release, when SDKManager's AdMob interstitial flag is set, resets TimeManager.scale
 * to 1 and pushes the shop panel; otherwise the button is greyed at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using milaTor.Widget;

public class RemoveAdButton : MonoBehaviour, IPointerUpHandler
{


    public void OnPointerUp(PointerEventData eventData)
    {
        if (SDKManager.Instance().isAdmobInterstitialOpen)
        {
            TimeManager.scale = 1;
            wSingleton<WidgetManager>.Instance.Push(WidgetName.ShopPanle, true, false, false, false, true);
        }
    }

    void Start()
    {
        if (!SDKManager.Instance().isAdmobInterstitialOpen)
        {
            GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
    }
}
