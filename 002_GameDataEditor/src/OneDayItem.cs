/*
 * Base component for one day's entry in a daily-reward list. The inspector-assigned todayReward
 * and watchADsReward events hold what is granted, and the virtual methods are hooks that
 * subclasses override to set display state and claim rewards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OneDayItem : MonoBehaviour {

    [Header("一般奖励内容")]
    public UnityEvent todayReward;
    [Header("看广告额外奖励内容")]
    public UnityEvent watchADsReward;

    public virtual void Int() {

    }

    /// <summary>
    /// The base version only runs the optional callback, so a subclass decides what claiming means.
    /// </summary>
    public virtual void GetNomalReward(System.Action callBack = null) {
        if (callBack != null) {
            callBack ();
            callBack = null;
        }
    }

    public virtual void GetADsReward(System.Action callBack = null) 
    {
        if (callBack != null) {
            callBack ();
            callBack = null;
        }
    }

    public virtual void SetGetNomalReward(bool  isNomal = true) {
    }

    public virtual void SetWatchAds() {
    }

    public virtual void SetToHasGet() {
    }

    public virtual void SetTodayChoosed() {
    }

    /// <summary>
    /// One call can fire either event or both; with the defaults only the normal reward runs.
    /// </summary>
    public virtual void InvokeRewardEvent(bool nomalReward = true, bool watchAdsReward = false) {
        if (nomalReward && todayReward != null) {
            todayReward.Invoke ();
        }

        if (watchAdsReward && watchADsReward != null) {
            watchADsReward.Invoke ();
        }
    }

}
