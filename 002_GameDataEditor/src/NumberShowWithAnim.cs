/*
 * Shows an integer in a Text. When the value changes, it counts from the old value to the new one
 * over one second and plays a sound. moneyShow drives this by reading the user's money at once and
 * then every half second, passing each value to FreashCoins. A value that arrives while a count is
 * running is dropped, and the next poll picks it up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class moneyShow : NumberShowWithAnim {
    public enum moneyType {
        money = 0
    }

    public moneyType _moneyType;

    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    public override IEnumerator DoUpdate() {
        FreashCoins(Main.Sington().GetUserData().money);
        while (true)
        {
            if (TimeManager.scale == 0f)
            {
                // While TimeManager.scale is zero, the wait is timed with realtimeSinceStartup
                // instead of WaitForSeconds, which counts scaled time.
                yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
            }
            FreashCoins(Main.Sington().GetUserData().money);
        }
    }
}

public class NumberShowWithAnim : MonoBehaviour {
    public static class CoroutineUtil {
        public static IEnumerator WaitForRealSeconds(float time) {
            float start = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < start + time)
            {
                yield return null;
            }
        }
    }

    public Text text;

    private bool firstEnter = true;

    /// <summary>
    /// False while a count is running; FreashCoins ignores new values until DoAnim's callback sets
    /// it back.
    /// </summary>
    private bool FreshFlag = true;

    /// <summary>
    /// Holds the last target value. The first FreashCoins call overwrites it without animating.
    /// </summary>
    private int money = 232;

    private Coroutine updateRoutine;

    private void Start() {}

    public virtual void OnEnable()
    {
        StartUpdate();
    }

    public virtual void OnDisable()
    {
        StopUpdate();
        // Deactivation stops a running count, so its end state is applied here.
        if (!FreshFlag)
        {
            text.text = money.ToString();
            FreshFlag = true;
        }
    }

    public void StartUpdate() {
        updateRoutine = StartCoroutine(DoUpdate());
    }

    public void StopUpdate() {
        if (updateRoutine != null)
        {
            StopCoroutine(updateRoutine);
            updateRoutine = null;
        }
    }

    public virtual IEnumerator DoUpdate() {
        yield return null;
    }

    public void FreashCoins(int targetNumber) {
        if (!FreshFlag)
        {
            return;
        }
        if (firstEnter)
        {
            text.text = targetNumber.ToString();
            money = targetNumber;
            firstEnter = false;
        }
        if (targetNumber != money)
        {
            FreshFlag = false;
            money = targetNumber;
            Text text = this.text;
            // The count starts from what the Text shows, so the Text must hold a plain integer.
            int from = int.Parse(text.text);
            StartCoroutine(DoAnim(this.text, from, targetNumber, 1f, delegate { FreshFlag = true; }));
            DarkTonic.MasterAudio.MasterAudio.PlaySound("GetReward", 1f, null, 0f, null, null, false, false);
        }
    }

    public IEnumerator DoAnim(Text numberText, int from, int to, float time = 2f, System.Action callback = null) {
        float timer = 0f;
        while (timer <= time)
        {
            if (TimeManager.scale == 0f)
            {
                timer += Time.unscaledDeltaTime;
            }
            else
            {
                timer += Time.deltaTime;
            }
            // Linear step, truncated: counting from 100 to 200 over 1 s, a timer of 0.25 shows
            // 125.
            numberText.text = ((int)(from + timer / time * (to - from))).ToString();
            yield return null;
        }
        // Writes the exact target, since the last step can fall short of it or pass it.
        numberText.text = to.ToString();
        callback?.Invoke();
    }
}
