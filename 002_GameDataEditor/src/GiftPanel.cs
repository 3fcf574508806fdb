/*
 * Grants a random cash gift and plays its reveal. GetReward draws an amount, adds it to the user's
 * money, shows it and starts GetAnimation. After animationTime, GetAnimation pops the top widget
 * and pushes a tip panel showing the amount. Three seconds later Close pops again and tells Garage
 * to close the claim dialog.
 */
using UnityEngine;
using milaTor.Widget;
using DG.Tweening;
using UnityEngine.UI;

public class GiftPanel : MonoBehaviour
{
    public static bool FirstEnter = true;
    private string LastGetReward = "LastGetReward";
    public int minReward;
    public int maxReward;
    public float animationTime;
    public UiAnimation animation;
    public GetRewardAnim getRewardAnimation;
    public Text getText;
    public int getRewrd;
    public void Close()
    {
        Garage.garage.CloseClaimDiaglog();
        WidgetManager.Instance.Pop(true);
    }

    public void GetReward()
    {
        // The stored floor defaults to minReward and is clamped to maxReward, so the draw never
        // starts above maxReward.
        int max = PlayerPrefs.GetInt(LastGetReward, minReward);
        if (max >= maxReward)
        {
            max = maxReward;
        }
        getRewrd = Random.Range(max, maxReward);
        Main.Sington().GetUserData().money += getRewrd;
        getText.text = getRewrd + "";
        GetAnimation();
    }


    [ContextMenu("PlayANimation")]
    public void GetAnimation()
    {
        UITween.ShowTween("GetGift", true);
        animation.gameObject.SetActive(true);
        DOVirtual.DelayedCall(animationTime, delegate { 
            WidgetManager.Instance.Pop(true);
            var panel = (ItemsTipW)WidgetManager.Instance.Push(WidgetName.OutletsTipPanel, true, true);
            panel.SetText(getRewrd.ToString());
            panel.SetIcons(false, Resources.Load<Sprite>("Icon/CashPack/cash3"));
            DOVirtual.DelayedCall(3.0f, delegate {
                Close();
                }, true);
        }, true);
    }
}
