/*
 * Singleton fuel system that refills oil over real time, drains it while the throttle is used, and
 * keeps its timing in PlayerPrefs. Timestamps are seconds: day-of-year times
 * NotificationCenter.seconds_of_a_day, plus seconds since midnight, stored as strings. Start
 * derives the refill interval and the per-tick drain from user data and starts a self-restarting
 * drain coroutine. Update compares the stored next-refill time with now to grant units and to
 * compute the countdown OiShowlPanel shows. A real-money purchase flag stops the drain and allows
 * refills in the ingame scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OilAdder : SDKComponent
{
    public bool waitToAddOne = true;

    /// <summary>
    /// Seconds until the tank is full, read by the oil panel.
    /// </summary>
    public float remainAddoilTime = 0f;
    //上一次掉血的时间距离现在日子的时间
    private double lastLifeTime = 0;
    /// <summary>
    /// Seconds per refilled unit; for example, an oilAddTime of 600 and a MaxOil of 100 give 6.
    /// </summary>
    private float oneLifeWaitTime;
    public float RemainTime_24Hour = 0f;
    private float WaitTime_24Hour = 86400000f;
    public string lastRemainTime_Oil = "lastRemainTime_Oil";
    public string realMoneyBuy_Oil = "realMoneyBuy_Oil";
    //是否未来24小时判断
    public string futureTime_24Hour_Oil = "futureTime_24Hour_Oil";
    //for states
    public bool postOnBuyOil = true;
    private double futureTime_24Hour = 0;   //24小时未来时间
    public bool decreaseOil = true;

    public bool showADsFlag = true;

    static OilAdder sington = null;
    /// <summary>
    /// Created on first call on its own persistent GameObject, so its coroutine and Update survive
    /// scene loads.
    /// </summary>
    public static OilAdder GetSington()
    {
        if (sington == null)
        {
            GameObject pObj = new GameObject();
            pObj.name = "OilAdderSington";
            DontDestroyOnLoad(pObj);
            sington = pObj.AddComponent<OilAdder>();
        }
        return sington;
    }

    /// <summary>
    /// Interval of the drain coroutine, in seconds.
    /// </summary>
    private float waitTimeToCheckDecreaseOil = 0.1f;

    /// <summary>
    /// Despite its name, Start sets this to the amount drained per 0.1-second tick.
    /// </summary>
    public float DecreaseOilPerSecond = 20;

    private void Start()
    {
        oneLifeWaitTime = Main.Sington().GetUserData().oilAddTime / Main.Sington().GetUserData().MaxOil;
        // For example, a MaxOil of 100 and an emptyTime of 50 give 2 per second, or 0.2 per tick,
        // so a full tank empties after emptyTime seconds of throttle.
        DecreaseOilPerSecond =  Main.Sington().GetUserData().MaxOil / Main.Sington().GetUserData().emptyTime * waitTimeToCheckDecreaseOil;
        // First run: the first refill is scheduled one interval from now and the purchase flag is
        // cleared.
        if (PlayerPrefs.GetInt("fristStart_Oil", 0) == 0)
        {
            PlayerPrefs.SetInt("fristStart_Oil", 1);
            PlayerPrefs.SetString(lastRemainTime_Oil, (DateTime.Now.DayOfYear * NotificationCenter.seconds_of_a_day + DateTime.Now.TimeOfDay.TotalSeconds + oneLifeWaitTime).ToString());
            PlayerPrefs.SetString(futureTime_24Hour_Oil, (DateTime.Now.DayOfYear * NotificationCenter.seconds_of_a_day + DateTime.Now.TimeOfDay.TotalSeconds + WaitTime_24Hour).ToString());
            PlayerPrefs.SetInt(realMoneyBuy_Oil, 0);
        }
        // Safe to parse because the first-run block guarantees the key exists; lastLifeTime holds
        // the next refill time, not a past one.
        lastLifeTime = double.Parse(PlayerPrefs.GetString(lastRemainTime_Oil));
        StartCoroutine(DecreaseOil());
        showADsFlag = true;
    }


    //给玩家回血
    private void Update()
    {
        // False when the tank is full, or when in free mode in the ingame scene.
        if (CanUpdateOil())
        {
            // Seconds left until the next unit is due; the value is negative once that time has
            // passed.
            float restChanceTime = (float)(lastLifeTime - (DateTime.Now.DayOfYear * NotificationCenter.seconds_of_a_day + DateTime.Now.TimeOfDay.TotalSeconds));
            // A value far above one interval means the stored time is from last year while the
            // day-of-year clock has wrapped, so last year's length is subtracted.
            if (restChanceTime > oneLifeWaitTime + 10)
            {
                restChanceTime = (float)(lastLifeTime - (DateTime.Now.DayOfYear * NotificationCenter.seconds_of_a_day + DateTime.Now.TimeOfDay.TotalSeconds) - NotificationCenter.seconds_of_a_day * (DateTime.IsLeapYear(DateTime.Now.Year - 1) ? 366 : 365));
            }

            if (restChanceTime < -oneLifeWaitTime)//加一条油，且还有剩余时间
            {
                // Whole intervals elapsed; for example, -20 with a 6-second interval gives 3
                // units, and the next refill is then rescheduled from now.
                int count = (int)Mathf.Abs(restChanceTime / oneLifeWaitTime);
                AddPlayerLife(count);
                PlayerPrefs.SetString(lastRemainTime_Oil, (DateTime.Now.DayOfYear * NotificationCenter.seconds_of_a_day + DateTime.Now.TimeOfDay.TotalSeconds + oneLifeWaitTime).ToString());
                lastLifeTime = double.Parse(PlayerPrefs.GetString(lastRemainTime_Oil));
                // Returns before remainAddoilTime is updated, so the countdown refreshes on the
                // next frame.
                return;
            }
            else if (restChanceTime <= 0)

            {
                // Exactly one unit is due, between zero and one interval overdue.
                AddPlayerLife(1);
                PlayerPrefs.SetString(lastRemainTime_Oil, (DateTime.Now.DayOfYear * NotificationCenter.seconds_of_a_day + DateTime.Now.TimeOfDay.TotalSeconds + oneLifeWaitTime).ToString());
                lastLifeTime = double.Parse(PlayerPrefs.GetString(lastRemainTime_Oil));
            }
            // Missing units times the interval plus the current wait; for example, MaxOil 100,
            // gameOil 90, interval 6 and rest 4 give 64 seconds.
            remainAddoilTime = (Main.Sington().GetUserData().MaxOil - Main.Sington().GetUserData().gameOil) * oneLifeWaitTime + restChanceTime;

        }
        else
        {
            //加满油那么就没有血
            remainAddoilTime = (Main.Sington().GetUserData().MaxOil - Main.Sington().GetUserData().gameOil) * oneLifeWaitTime;
            // Pushes a passed schedule forward to now plus one interval, so the countdown starts
            // fresh once oil drops below full.
            if ((float)(lastLifeTime - (DateTime.Now.DayOfYear * NotificationCenter.seconds_of_a_day + DateTime.Now.TimeOfDay.TotalSeconds)) <= 0)         //将最后加油时间改为现在时间
            {
                PlayerPrefs.SetString(lastRemainTime_Oil, (DateTime.Now.DayOfYear * NotificationCenter.seconds_of_a_day + DateTime.Now.TimeOfDay.TotalSeconds + oneLifeWaitTime).ToString());
                lastLifeTime = double.Parse(PlayerPrefs.GetString(lastRemainTime_Oil));
            }
        }
    }

    //生命值百分比
    public float OilPesent()
    {
        float pesent;
        // With a MaxOil of 100, gameOil is already a percentage; otherwise it is scaled, so 30 of
        // 60 gives 50.
        if (Main.Sington().GetUserData().MaxOil == 100)
            pesent = Main.Sington().GetUserData().gameOil;
        else
            pesent = 100 * (Main.Sington().GetUserData().gameOil / Main.Sington().GetUserData().MaxOil);
        return pesent;
    }

    public bool OilIsFull()
    {
        if (Main.Sington().GetUserData().gameOil >= Main.Sington().GetUserData().MaxOil)
            return true;
        return false;
    }

    /// <summary>
    /// 是否购买
    /// </summary>
    /// <returns></returns>
    public bool CanAddOil()
    {
        // Purchased oil can always be added; otherwise refills are blocked while the loaded level
        // is "ingame".
        if (PlayerPrefs.GetInt(GetSington().realMoneyBuy_Oil) == 1)
        {
            return true;
        }
        if (Application.loadedLevelName == "ingame")
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 是否能更新
    /// </summary>
    /// <returns></returns>
    public bool CanUpdateOil()
    {
        if (Application.loadedLevelName == "ingame" && ModeInfo.GetSington().IsInFreeMode)
        {
            return false;
        }
        if (Main.Sington().GetUserData().gameOil < Main.Sington().GetUserData().MaxOil)
        {
            return true;
        }
        return false;
    }


    //加血
    public void AddPlayerLife(float i)
    {
        if (CanAddOil())
        {
            if (Main.Sington().GetUserData().gameOil < Main.Sington().GetUserData().MaxOil)
            {
                // The total is clamped to MaxOil, and CheckBuyState is posted only when oil was
                // below full.
                if (Main.Sington().GetUserData().gameOil+ i < Main.Sington().GetUserData().MaxOil)
                {
                    Main.Sington().GetUserData().gameOil += i;
                }
                else
                {
                    Main.Sington().GetUserData().gameOil = Main.Sington().GetUserData().MaxOil;
                }
                NotificationCenter.DefaultCenter.PostNotification(this, "CheckBuyState");
            }

        }
    }

    /// <summary>
    /// Same clamped add as AddPlayerLife but without the CanAddOil gate, so an ad reward also works
    /// in the ingame scene.
    /// </summary>
    public void WatchADsdPlayerLife(float i)
    {
        if (Main.Sington().GetUserData().gameOil < Main.Sington().GetUserData().MaxOil)
        {
            if (Main.Sington().GetUserData().gameOil + i <= Main.Sington().GetUserData().MaxOil)
            {
                Main.Sington().GetUserData().gameOil += i;
            }
            else
            {
                Main.Sington().GetUserData().gameOil = Main.Sington().GetUserData().MaxOil;
            }
            NotificationCenter.DefaultCenter.PostNotification(this, "CheckBuyState");
        }
    }

    //减少血量
    public void DecreasePLayerLife(float i)
    {
        // No drain at all once the real-money purchase flag is 1.
        if (PlayerPrefs.GetInt(realMoneyBuy_Oil) == 0)
        {
            if (Main.Sington().GetUserData().gameOil > 0)
            {
                // The subtraction is not clamped, so oil can go slightly below zero; the next call
                // then sets it to 0.
                Main.Sington().GetUserData().gameOil -= i;
            }
            else
            {
                Main.Sington().GetUserData().gameOil = 0;
                // Acts as a one-shot latch: it is cleared before scheduling, so repeated empty
                // ticks post again only after something sets it back to true.
                if (postOnBuyOil)
                {
                    postOnBuyOil = false;
                    if (showADsFlag)
                    {
                        showADsFlag = false;
                    }
                    // Invoke runs DelayPost by name after 0.1 seconds.
                    Invoke("DelayPost", 0.1f);
                }
            }
        }
    }

    /// <summary>
    /// Posts OnBuyOil, which OiShowlPanel answers by spawning the purchase canvas, and stops the
    /// drain; OilUseCheck.CheckUse rewrites decreaseOil every frame while it runs.
    /// </summary>
    public void DelayPost()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "OnBuyOil");
        decreaseOil = false;
    }

    /// <summary>
    /// Each pass waits one tick, drains if enabled, then starts a new copy of itself, so the loop
    /// runs for the object's lifetime.
    /// </summary>
    IEnumerator DecreaseOil()
    {
        yield return new WaitForSeconds(waitTimeToCheckDecreaseOil);
        if (decreaseOil)
        {
            DecreasePLayerLife(DecreaseOilPerSecond);
        }
        StartCoroutine(DecreaseOil());
    }

    /// <summary>
    /// Below an hour the format is mm:ss, so 125 gives "02:05"; from an hour up it is hh:mm:ss, so
    /// 3725 gives "01:02:05".
    /// </summary>
    public void SetTime(Text text, float time)
    {
        if (time < 3600)
        {
            int minute, second;
            minute = (int)(time / 60);
            second = (int)(time - minute * 60);
            text.text = minute.ToString("00") + ":" + second.ToString("00");
        }
        else
        {
            System.TimeSpan t = System.TimeSpan.FromSeconds(time);
            text.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
        }
    }
}
