/*
 * Shows one day of a daily reward list and switches between the normal, ad and already-claimed
 * views. Claiming plays a reward animation and then hands off to the OneDayItem base after a
 * delay. InvokeRewardEvent adds a reward sound, played from an AudioSource that this component
 * creates in Int. Int runs from Awake, so the animation and audio references exist before any
 * claim call.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.Events;
using UnityEngine.UI;


public class CoinItem : OneDayItem
{
    [Header("一般奖励显示")]
    public GameObject nomalRewardShow;
    [Header("广告奖励显示")]
    public GameObject ADRewardShow;
    [Header("已经领取显示")]
    public GameObject hasGotRewardShow;
    [Header("奖励时播放的音效")]
    public AudioClip sound;

    private AudioSource getRewardsAudio;
    public Text nomalReward, ADReward;
    public Image icon;

    private GetRewardAnim nomalRewardAnim, ADsRewardAnim;

    public Text dayText;
    void Awake()
    {
        Int();
    }
    public override void Int()
    {
        base.Int();
        nomalRewardAnim = nomalReward.GetComponent<GetRewardAnim>();
        ADsRewardAnim = ADReward.GetComponent<GetRewardAnim>();
        hasGotRewardShow.SetActive(false);
        ADRewardShow.SetActive(false);
        getRewardsAudio = gameObject.AddComponent<AudioSource>();
        SoundSetting.AdditionSoundAudio(getRewardsAudio, false);
        getRewardsAudio.clip = sound;
        getRewardsAudio.loop = false;
        getRewardsAudio.playOnAwake = false;
    }
    public override void GetNomalReward(Action callBack = null)
    {
        SetTodayChoosed();
        SetGetNomalReward(false);
        // Waits for the normal animation's own duration, so the base reward runs only once the
        // animation has played.
        float delayTime = nomalRewardAnim.animTime;
        nomalRewardAnim.PlayAnim();
        DOVirtual.DelayedCall(delayTime, () =>
        {
            base.GetNomalReward(callBack);
        });

    }

    public override void GetADsReward(Action callBack = null)
    {
        ADsRewardAnim.PlayAnim();
        // Uses a fixed two-second delay, then runs the base normal-reward path with the same
        // callback.
        DOVirtual.DelayedCall(2, () =>
        {
            base.GetNomalReward(callBack);
        });

    }

    public override void SetGetNomalReward(bool isNomal = true)
    {
    }

    public override void SetWatchAds()
    {
        base.SetWatchAds();
        ADRewardShow.SetActive(true);
        nomalRewardShow.SetActive(false);
    }

    public override void SetToHasGet()
    {
        base.SetToHasGet();
        hasGotRewardShow.SetActive(true);
        ADRewardShow.SetActive(false);
        // In the claimed state the normal view stays visible under the claimed marker, and the ad
        // view is hidden.
        nomalRewardShow.SetActive(true);
    }

    public override void SetTodayChoosed()
    {
        base.SetTodayChoosed();
        dayText.text = "今天";
    }
    public override void InvokeRewardEvent(bool nomalReward = true, bool watchAdsReward = false)
    {
        base.InvokeRewardEvent(nomalReward, watchAdsReward);
        PlaySound();
    }

    public void PlaySound()
    {
        getRewardsAudio.Play();
    }
}
