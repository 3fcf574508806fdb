/*
 * Runs the timed flying gift. Update counts nowTime down from intervalTime, and at zero StartShow
 * switches to gift music, shows the gift and sends the child FlyFollowSpline along a randomly
 * chosen path. isShowing halts the countdown until ShowOver hides the gift, restores the game
 * playlist and resets the timer. Clicking the gift opens DialogPanel_FlyReward with a watch-ad
 * offer. On success that offer invokes watchAdSucceedEvents and ends the show.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using FluffyUnderware.Curvy;
using DarkTonic.MasterAudio;
using UnityEngine.Events;

/// <summary>
/// Gift飞行控制器
/// </summary>
public class FlyRewardControl : MonoBehaviour
{
    [Header("---出现时间间隔（单位：秒）")]
    public float intervalTime = 120;

    [Header("---当前剩余时间（单位：秒）")]
    public float nowTime = 120;

    [Header("---Gift背景音乐列表（随机）")]
    public List<string> giftBGMusics = new List<string>() {"GIFT" };
    private string gameBGMusic;

    [Header("---飞行曲线列表列表（随机）")]
    public List<CurvySplineBase> pathList = new List<CurvySplineBase>();

    [Header("")]
    public DialogPanel_FlyReward dialogPanel_FlyReward;

    [SerializeField]
    private FlyFollowSpline _flyFollowSpline;
    /// <summary>
    /// Looks the follower up among the children on first use when none is assigned in the
    /// inspector.
    /// </summary>
    public FlyFollowSpline flyFollowSpline
    {
        get {
            CheckFlyFollowSpline();return _flyFollowSpline;
        }
    }

    public GameObject flyingGift;
    private bool isShowing;

    public UnityEvent watchAdSucceedEvents = new UnityEvent();
    void Start ()
    {
        Init();
    }

    private void CheckFlyFollowSpline()
    {
        if(_flyFollowSpline==null)
            _flyFollowSpline = GetComponentInChildren<FlyFollowSpline>();
    }

    public void Init()
    {
        // Removes null or destroyed paths; i is stepped back after RemoveAt so that the item
        // shifted into slot i is also checked.
        for (int i = 0; i < pathList.Count; i++)
        {
            if (!pathList[i])
            {
                pathList.RemoveAt(i);
                i--;
            }
        }
        CheckFlyFollowSpline();
        flyingGift.gameObject.SetActive(false);
        nowTime = intervalTime;
    }

    public void Update()
    {
        if (isShowing)
        {
            return;
        }

        if (nowTime <= 0)
        {
            StartShow();
        }
        else
        {
            nowTime -= Time.deltaTime;
        }
    }

    public void StartShow()
    {
        ChangeToGiftStateMusic();
        flyingGift.gameObject.SetActive(true);
        isShowing = true;
        // The spline must be assigned before ReStart, because StartMove reads Spline as soon as
        // the coroutine begins.
        flyFollowSpline.Spline = RandomGiftPath();
        flyFollowSpline.ReStart();

        Debug.Log(
            gameObject.name+" StartShow "+
            flyFollowSpline.Spline.gameObject.name+
            " --> Time "+Time.time
            , gameObject);
    }

    public CurvySplineBase RandomGiftPath()
    {
        // With no valid paths the follower reuses whatever spline it already has.
        if (pathList.Count == 0)
        {
            Debug.LogError("Empty Gift path",gameObject);
            return flyFollowSpline.Spline;
        }
        // Integer Random.Range excludes the upper bound. With 3 paths it draws 0..299, and the
        // remainder mod 3 gives 0, 1 or 2 with equal chance.
        int randomIndex = UnityEngine.Random.Range(0, pathList.Count * 100) % pathList.Count;
        return pathList[randomIndex];
    }

    public void ShowOver()
    {
        Debug.Log(gameObject.name + " ShowOver --> Time " + Time.time, gameObject);
        flyingGift.gameObject.SetActive(false);
        nowTime = intervalTime;
        isShowing = false;
        ChangeToNormalMusic();
    }

    public void OnWatchAdSucceed()
    {
        if (watchAdSucceedEvents !=null)
        {
            watchAdSucceedEvents.Invoke();
        }
        Close();
        GoogleAnalyticsLogEvent("Fly Git OnWatchAdSucceed");
    }

    public void Close() {
        ShowOver();
    }

    public void OnClickGift()
    {
        dialogPanel_FlyReward.ShowInfo("Get a gift by watching a short video!"
            , null,false,OnWatchAdSucceed,OnNoAD);
        GoogleAnalyticsLogEvent("Fly Git On Click Gift");
    }

    public void OnNoAD()
    {
        dialogPanel_FlyReward.ShowInfo("No Ad Available!\n PLEASE CHECK YOUR INTERNET CONNECTION");
    }

    public void ChangeToGiftStateMusic()
    {
        // Remembers the playlist the controller started with so that ChangeToNormalMusic can
        // restore it afterwards.
        gameBGMusic = DarkTonic.MasterAudio.PlaylistController.InstanceByName("PlaylistController", true).startPlaylistName;
        string bgm = RandomGiftBgMusic();
        MasterAudio.StartPlaylist("PlaylistController",bgm);
    }

    public string RandomGiftBgMusic()
    {
        List<string> toRondomList = new List<string>();
        toRondomList.AddRange(giftBGMusics);
        // Excludes the current game track so the gift music differs from it; if that leaves
        // nothing, the game track itself is returned.
        toRondomList.Remove(gameBGMusic);
        if (toRondomList.Count == 0)
        {
            return gameBGMusic;
        }
        int randomIndex = UnityEngine.Random.Range(0, toRondomList.Count * 100) % toRondomList.Count;
        return toRondomList[randomIndex];
    }

    public void ChangeToNormalMusic()
    {
        MasterAudio.StartPlaylist("PlaylistController", gameBGMusic);
        // Cleared after restoring; the next ChangeToGiftStateMusic reads the playlist name again.
        gameBGMusic = "";
    }

    public static void GoogleAnalyticsLogEvent(string eventCategory)
    {
        AnalyticsEvent.LogEventName(eventCategory);
    }
}
