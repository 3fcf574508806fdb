/*
 * Runs a daily login bonus cycle whose progress lives in PlayerPrefs under the four key strings:
 * the day-of-year of the last claim, the index into dayList, and claimed flags for the normal and
 * ad rewards. Start first advances or resets that index with CheckIsNewDay, then draws the list
 * and buttons with FreshDayState, which reads the index straight into dayList, so the order
 * matters. Claiming goes through the OneDayItem for today. Its completion callback saves the flags
 * and the day, redraws, posts notifications and raises OnGetReward. Once the normal reward is
 * taken, a rewarded ad can unlock a second reward through FinishWatchAd.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class DailyBonusControl : MonoBehaviour
{
    /// <summary>
    /// Raised at the end of each completed claim, after the saved state and the display are
    /// updated.
    /// </summary>
    public delegate void GetReward();
    public static event GetReward OnGetReward;
    void Start()
    {
        CheckIsNewDay();
        if (watchAdToGetMoreReward != null)
        {
            // Hands the ad button its callbacks: a tap asks the SDK for a rewarded ad, and a
            // finished ad claims the ad reward.
            watchAdToGetMoreReward.finishWatchAdAction = FinishWatchAd;
            watchAdToGetMoreReward.availableActionButton = OnClickWatchVideo;
        }
        getRewardButton.onClick.AddListener(OnClickGetRewards);
        FreshDayState();
    }

    public List<OneDayItem> dayList;
    [HideInInspector]
    public string NowDay = "NowDay";
    //今天
    [HideInInspector]
    public string DayNumber = "DayNumber";
    //第几天；
    [HideInInspector]
    public string HasGotReward = "HasGotReward";
    //是否已领取今天的奖励;
    [HideInInspector]
    public string HasGotADsReward = "HasGotADsReward";
    //是否已领取今天看完广告后的奖励;

    /// <summary>
    /// 设置第几天，
    /// 设置是否已领取奖励，
    /// </summary>
    public void CheckIsNewDay()
    {
        // Holds the day-of-year saved by the last claim, or 0 if nothing was ever claimed. The
        // same day skips the whole block, so a reopened game keeps today's state.
        int nowday = PlayerPrefs.GetInt(NowDay, 0);
        if (System.DateTime.Now.DayOfYear != nowday)//非同一天时；
        {
            // A one-day gap with today's reward still unclaimed means today was already counted.
            if ((System.DateTime.Now.DayOfYear - nowday) == 1 && PlayerPrefs.GetInt(HasGotReward) == 0 && PlayerPrefs.GetInt(DayNumber, -1) != -1)
            {
                return;
            }
            PlayerPrefs.SetInt(HasGotReward, 0);
            PlayerPrefs.SetInt(HasGotADsReward, 0);
            int daynum = PlayerPrefs.GetInt(DayNumber, -1);
            // This step runs at the end of the cycle. Restart sets -1, which the next branch turns
            // into 0. ContinueLastDay steps back one, so the increment lands on the last day
            // again. For example, with 7 days: 6 becomes 5, and then 5 + 1 = 6.
            if (daynum == dayList.Count-1)
            {
                if (dayLoop == loopType.restart)
                {
                    daynum = -1;
                    PlayerPrefs.SetInt(DayNumber, daynum);
                }
                if (dayLoop == loopType.continueLastDay)
                {
                    daynum = dayList.Count - 2;
                    PlayerPrefs.SetInt(DayNumber, daynum);
                }
            }
            // -1 means no day was ever stored, or restart just wrapped the cycle. Either way the
            // player starts on the first entry, whatever the gap.
            if (daynum == -1)
            {
                daynum = 0;
                PlayerPrefs.SetInt(DayNumber, daynum);
            }
            else
            {
                // Only a gap of exactly one day advances the cycle. For example, with a last claim
                // on day 100 and today 101, the index rises by one. Across New Year, 1 - 365 =
                // -364, so that also resets to 0.
                if ((System.DateTime.Now.DayOfYear - nowday) == 1)
                {
                    daynum++;
                    PlayerPrefs.SetInt(DayNumber, daynum);
                    return;
                }
                else//大于1天，或者关闭一年；
                {
                    daynum = 0;
                    PlayerPrefs.SetInt(DayNumber, daynum);            
                }
            }
        }
    }
    /// <summary>
    /// 刷新状态；
    /// </summary>
    public void FreshDayState()
    {
        // A -1 here would fail at dayList[dayIndex].
        int dayIndex = PlayerPrefs.GetInt(DayNumber, -1);
        // Three displays follow from here: today's reward waiting, everything done for today, or
        // the ad offer.
        if (HasGot_NomalReward() == false)//第一阶段：等待领取今日普通奖励阶段；
        {

            // Earlier days show as taken and today is highlighted, because today's reward is still
            // open.
            for (int i = 0; i < dayList.Count; i++)
            {
                if (i < dayIndex)
                {
                    dayList[i].SetToHasGet();
                }
            }
            dayList[dayIndex].SetTodayChoosed();
            SetActive(getRewardButton, true);
            SetActive(watchAdToGetMoreReward, false);
            tomorrowText.transform.localScale = Vector3.zero;
        }
        else
        {//阶段二：今日普通奖励已经领取；显示观看广告界面；
            dayList[dayIndex].SetGetNomalReward(false);
            // The ad stage is skipped when ads are not allowed, the ad reward is already taken, or
            // no ad button is assigned. Then today also shows as taken and the tomorrow text
            // appears.
            if (AdAllowableControl.adAllowable == false || HasGot_ADsReward() || watchAdToGetMoreReward == null)
            {
                for (int i = 0; i < dayList.Count; i++)
                {
                    if (i <= dayIndex)
                    {
                        dayList[i].SetToHasGet();
                    }
                }
                dayList[dayIndex].SetTodayChoosed();
                SetActive(getRewardButton, false);
                SetActive(watchAdToGetMoreReward, false);
                tomorrowText.transform.localScale = Vector3.one;
                return;
            }
            else
            {
                // In the ad offer, today is taken but still selected with its ad marker, and only
                // the ad button shows.
                for (int i = 0; i < dayList.Count; i++)
                {
                    if (i < dayIndex)
                    {
                        dayList[i].SetToHasGet();
                    }
                }
                dayList[dayIndex].SetTodayChoosed();
                dayList[dayIndex].SetWatchAds();
                SetActive(getRewardButton, false);
                SetActive(watchAdToGetMoreReward, true);
                tomorrowText.transform.localScale = Vector3.zero;
            }

        }

    }
    /// <summary>
    /// Both overloads pass to UnlockTypePanel.ToggleOjectActive, one for components and one for
    /// GameObjects.
    /// </summary>
    void SetActive<T>(T item,bool flag) where T : Component
    {
        UnlockTypePanel.ToggleOjectActive(item,flag);
    }
    void SetActive(GameObject item, bool flag)
    {
        UnlockTypePanel.ToggleOjectActive(item,flag);
    }
    public Button getRewardButton;//领取普通奖励按钮
    /// <summary>
    /// 检查是否用户已经领取了普通奖励；
    /// 没有领取，则领取普通奖励；
    /// </summary>
    public void OnClickGetRewards()
    {
        // Disabling the button stops repeat taps while the claim callback is pending. The flag
        // itself is only set inside that callback.
        if (HasGot_NomalReward() == false)
        {
            GetRewards();
            getRewardButton.enabled = false;
        }
    }
    public void OnClickGetRewards_Delay(float delayTime)
    {
        if (HasGot_NomalReward() == false)
        {
            // Invoke finds the method by its string name, so renaming DelayOnClickGetRewards
            // breaks this with no compile error.
            Invoke("DelayOnClickGetRewards", delayTime);
        }
    }
    void DelayOnClickGetRewards()
    {
       GetRewards();
    }
    public void GetRewards(bool nomalReward = true,bool watchAdsReward = false)
    {
        // Captured once, so both callbacks use the same day even if the stored index changes
        // before they run.
        int dayNumber = PlayerPrefs.GetInt(DayNumber, -1);
        if (nomalReward)
        {
            // Nothing is saved until OneDayItem runs this callback. If the callback never fires,
            // the reward stays unclaimed.
            dayList[dayNumber].GetNomalReward(() =>
            {
                dayList[dayNumber].InvokeRewardEvent(nomalReward, false);
                PlayerPrefs.SetInt(HasGotReward, 1);
                // The day-of-year saved here is what CheckIsNewDay compares against on the next
                // launch.
                PlayerPrefs.SetInt(NowDay, DateTime.Now.DayOfYear);
                FreshDayState();
                NotificationCenter.DefaultCenter.PostNotification(this, "FreshCheckState");
                OnGetReward();
            });
        }
        else
        {
            dayList[dayNumber].GetADsReward(() =>
            {
                dayList[dayNumber].InvokeRewardEvent(false, watchAdsReward);
                PlayerPrefs.SetInt(HasGotADsReward, 1);
                PlayerPrefs.SetInt(NowDay, DateTime.Now.DayOfYear);
                FreshDayState();
                NotificationCenter.DefaultCenter.PostNotification(this, "FreshCheckState");
                OnGetReward();
            });
        }
        // Posted right away, before either claim callback has run.
        NotificationCenter.DefaultCenter.PostNotification(this, "FreshRedPointSymbol");
    }
    /// <summary>
    /// The static checks read the literal key names. They agree with the instance checks only while
    /// the key fields keep their default strings.
    /// </summary>
    public static bool HasGotNomalReward()
    {
        if (PlayerPrefs.GetInt("HasGotReward") == 0)
        {
            return false;
        }
        else { return true; }
    }
    public static bool HasGotAdsReward()
    {
        if (PlayerPrefs.GetInt("HasGotADsReward") == 0)
        {
            return false;
        }
        else { return true; }
    }
    /// <summary>
    /// The first call on a given day-of-year saves it and returns true. Later calls that day return
    /// false.
    /// </summary>
    public static bool TodayIsFirstEnterGame()
    {
        int key = PlayerPrefs.GetInt("IsFirstEnter_TodayData", 0);
        if (System.DateTime.Now.DayOfYear != key)
        {
            PlayerPrefs.SetInt("IsFirstEnter_TodayData", System.DateTime.Now.DayOfYear);
            return true;
        }
        else
        {
            return false;
        }
    }
    public bool HasGot_NomalReward()
    {
        if (PlayerPrefs.GetInt(HasGotReward) == 0)
        {
            return false;
        }
        else { return true; }
    }
    public bool HasGot_ADsReward()
    {
        if (PlayerPrefs.GetInt(HasGotADsReward) == 0)
        {
            return false;
        }
        else { return true; }
    }

    /// <summary>
    /// Picks what CheckIsNewDay does once the last entry of dayList has been reached.
    /// </summary>
    public enum loopType
    {
        continueLastDay,
        restart
    }
    public loopType dayLoop = loopType.restart;
    public RewardWatchAdButtonItem watchAdToGetMoreReward;

    private void OnClickWatchVideo(RewardWatchAdButtonItem target)
    {
        // The SDK plays a rewarded ad for this button. FinishWatchAd, set in Start, is the
        // callback for a finished ad.
        SDKManager.Instance().WatchRewardAd(target);
    }
    public void FinishWatchAd()
    {
        // Takes the ad-reward path of GetRewards, which sets HasGotADsReward inside the item's
        // callback.
        GetRewards(false, true);
        watchAdToGetMoreReward.enabled = false;
    }
    public GameObject tomorrowText;
    [ContextMenu("查找days")]
    public void SearchDays()
    {
        // This context-menu action rebuilds dayList from the child OneDayItem components, in
        // hierarchy order.
        dayList.Clear();
        var i = GetComponentsInChildren<OneDayItem>();
        for(int u = 0; u < i.Length; u++)
        {
            dayList.Add(i[u]);
        }
    }

}
