/*
 * Runs a repeating special-offer cycle that survives restarts through PlayerPrefs: a hidden wait
 * of waitTime seconds, a shown phase of showTime seconds, then waiting again.
 * SpecialOfferTimerShowFlag picks the phase. At 0 the panel waits at scale zero with its countdown
 * in remainShowTime. At 1 the panel shows at scale one with its countdown in remainTime and
 * remainTime2. Deadlines are stored as strings of seconds counted from the day of the year, and
 * Update compares them with the same count for the present moment on every frame.
 */
using UnityEngine.UI;

public class SpecialOfferTime : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Cached copy of the wait deadline saved under lastRemainTime, so the wait phase does not
    /// parse PlayerPrefs on every frame.
    /// </summary>
    private double _lastRemainTime;

    private double futureTime_24Hour;

    public float waitTime = 3600f;

    public float showTime = 1800f;

    public const string lastRemainTime = "lastRemainTime";

    public const string futureTime_30min = "futureTime_30min";

    public const string SpecialOfferTimerShowFlag = "SpecialOfferTimerShowFlag";

    public UnityEngine.UI.Text remainTime;

    public UnityEngine.UI.Text remainTime2;

    public UnityEngine.UI.Text remainShowTime;

    public UnityEngine.GameObject special;

    private void Start() {
        special.GetComponent<milaTor.Widget.UITween>().SetHide();
        hideSpecialOffer();
        // The keys are seeded only on the first launch; later launches resume the saved deadlines,
        // which the parse below needs to exist.
        if (UnityEngine.PlayerPrefs.GetInt("fristStart_SpecialOffer", 0) == 0)
        {
            UnityEngine.PlayerPrefs.SetInt("fristStart_SpecialOffer", 1);
            UnityEngine.PlayerPrefs.SetInt("SpecialOfferTimerShowFlag", 0);
            // A moment is the day of the year × seconds_of_a_day plus the seconds elapsed today.
            // Both sides of every comparison use this form, so the day offset cancels out.
            UnityEngine.PlayerPrefs.SetString("lastRemainTime", (System.DateTime.Now.DayOfYear * NotificationCenter.seconds_of_a_day + System.DateTime.Now.TimeOfDay.TotalSeconds + waitTime).ToString());
            UnityEngine.PlayerPrefs.SetString("futureTime_30min", (System.DateTime.Now.DayOfYear * NotificationCenter.seconds_of_a_day + System.DateTime.Now.TimeOfDay.TotalSeconds + showTime).ToString());
        }
        _lastRemainTime = double.Parse(UnityEngine.PlayerPrefs.GetString("lastRemainTime"));
    }

    private void Update() {
        if (CanUpdateTime())
        {
            hideSpecialOffer();
            float remaining = (float)RemainingAcrossYear(_lastRemainTime - (System.DateTime.Now.DayOfYear * NotificationCenter.seconds_of_a_day + System.DateTime.Now.TimeOfDay.TotalSeconds));
            if (remainShowTime != null)
            {
                SetTime(remainShowTime, remaining);
            }
            if (remaining <= 0f)
            {
                UnityEngine.PlayerPrefs.SetInt("SpecialOfferTimerShowFlag", 1);
                // The next wait deadline spans the offer plus the wait after it. With the defaults
                // it is now + 1800 + 3600 = 5400 s, so 3600 s remain when the offer closes.
                UnityEngine.PlayerPrefs.SetString("lastRemainTime", (System.DateTime.Now.DayOfYear * NotificationCenter.seconds_of_a_day + System.DateTime.Now.TimeOfDay.TotalSeconds + showTime + waitTime).ToString());
                _lastRemainTime = double.Parse(UnityEngine.PlayerPrefs.GetString("lastRemainTime"));
                UnityEngine.PlayerPrefs.SetString("futureTime_30min", (System.DateTime.Now.DayOfYear * NotificationCenter.seconds_of_a_day + System.DateTime.Now.TimeOfDay.TotalSeconds + showTime).ToString());
                return;
            }
        }
        else
        {
            showSpecialOffer();
            float offerRemaining = (float)RemainingAcrossYear(double.Parse(UnityEngine.PlayerPrefs.GetString("futureTime_30min")) - (System.DateTime.Now.DayOfYear * NotificationCenter.seconds_of_a_day + System.DateTime.Now.TimeOfDay.TotalSeconds));
            SetTime(remainTime, offerRemaining);
            SetTime(remainTime2, offerRemaining);
            if (offerRemaining <= 0f)
            {
                // Only the flag changes here; the wait deadline was already set when the offer
                // opened.
                UnityEngine.PlayerPrefs.SetInt("SpecialOfferTimerShowFlag", 0);
                hideSpecialOffer();
            }
        }
    }

    // A deadline set in the previous year counts its days from that year's start, so the days of
    // that year are taken off when the remaining time exceeds anything a deadline can hold.
    private double RemainingAcrossYear(double remaining) {
        // With the defaults the limit is 5400 s, the longest countdown Update stores.
        if (remaining > waitTime + showTime)
        {
            int lastYear = System.DateTime.Now.Year - 1;
            remaining -= (System.DateTime.IsLeapYear(lastYear) ? 366 : 365) * NotificationCenter.seconds_of_a_day;
        }
        return remaining;
    }

    public void OnShow() {
        special.GetComponent<milaTor.Widget.UITween>().ShowAllThisName();
    }

    public void OnClose() {
        special.GetComponent<milaTor.Widget.UITween>().HideAllThisName();
    }

    public bool CanUpdateTime() {
        if (UnityEngine.PlayerPrefs.GetInt("SpecialOfferTimerShowFlag") == 1)
        {
            return false;
        }
        return true;
    }

    public void showSpecialOffer() {
        if (transform.localScale != UnityEngine.Vector3.one)
        {
            transform.localScale = UnityEngine.Vector3.one;
        }
    }

    public void hideSpecialOffer() {
        // Only a change of scale triggers OnClose, so the UITween hide runs once per hide rather
        // than on every frame of the wait phase.
        if (transform.localScale != UnityEngine.Vector3.zero)
        {
            transform.localScale = UnityEngine.Vector3.zero;
            OnClose();
        }
    }

    public static void SetTime(UnityEngine.UI.Text text, float time) {
        if (text != null)
        {
            text.text = GetTimeString(time);
        }
    }

    /// <summary>
    /// Null entries are logged with their index and skipped.
    /// </summary>
    public static void SetTime(System.Collections.Generic.List<UnityEngine.UI.Text> timeText, float time) {
        string timeString = GetTimeString(time);
        for (int i = 0; i < timeText.Count; i++)
        {
            if (timeText[i] != null)
            {
                timeText[i].text = timeString;
            }
            else
            {
                UnityEngine.Debug.LogError("timeText list has Null object in element index " + i);
            }
        }
    }

    /// <summary>
    /// Negative times show as zero. Under an hour the format is mm:ss, so 125 s gives 02:05;
    /// otherwise it is hh:mm:ss, so 3725 s gives 01:02:05.
    /// </summary>
    private static string GetTimeString(float time) {
        if (time < 0f)
        {
            time = 0f;
        }
        string result = "";
        if (time < 3600f)
        {
            int minutes = (int)(time / 60f);
            int seconds = (int)(time - minutes * 60);
            result = string.Format("{0:D2}:{1:D2}", minutes, seconds);
        }
        else
        {
            System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(time);
            result = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }
        return result;
    }

    /// <summary>
    /// Returns seconds since the Unix epoch in UTC, truncated to int. The epoch DateTime is built
    /// on the first call and cached in the static fields below.
    /// </summary>
    public static int TotalSecondFormTimeStart() {
        if (!hasInitEpochStart)
        {
            epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            hasInitEpochStart = true;
        }
        return (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
    }

    private static bool hasInitEpochStart;

    private static System.DateTime epochStart;
}
