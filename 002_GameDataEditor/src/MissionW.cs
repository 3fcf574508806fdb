/*
 * Fills in the mission reward and time texts. After delayPlayTime, it shows the "MissionBg" tween
 * and moves both roots to their target positions over animationTime. When the time root's move
 * completes, it runs backAction, pops the MissionPanel widget and hides the uiTweenName tween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using milaTor.Widget;
using UnityEngine.Events;

public class MissionW : Widget
{
    public Text missionReward;
    public Text missionTime;
    public GameObject missionRoot;
    public GameObject missionTimeRoot;
    public Transform targetReward;
    public Transform targetTime;
    public float animationTime;
    public string uiTweenName;

    public void SetInfo(int missionReward, float missionTime, float delayPlayTime = 2, float disaaperTime = 1, UnityAction backAction = null)
    {
        this.missionReward.text = missionReward + "";
        this.missionTime.text = missionTime + "";
        DOVirtual.DelayedCall(delayPlayTime, () => 
        {
            UITween.ShowTween("MissionBg");
            missionRoot.transform.DOMove(targetReward.position, animationTime);
            // Only the time root's tween carries the completion step, so the reward root's move is
            // not waited on.
            missionTimeRoot.transform.DOMove(targetTime.position, animationTime).OnComplete(() => {
                if (backAction != null)
                {
                    backAction();
                }
                WidgetManager.Instance.Pop(WidgetName.MissionPanel);
                UITween.HideTween(uiTweenName);
            });
        });
    }
}
