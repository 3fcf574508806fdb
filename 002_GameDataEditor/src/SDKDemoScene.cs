/*
 * Provides a demo scene's test controls. A dot glides toward the last mouse click, and buttons
 * load scenes, trigger level completion and the rate-me dialog, change the time scale, log
 * analytics events and clear PlayerPrefs. The static count persists across scene loads. It is set
 * from the level index field, raised by TestAnalytics, and decides which interstitial ShowAd
 * requests.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SDKDemoScene : MonoBehaviour
{
    public float speed = 30f;
    public RectTransform dot;
    public Vector3 targetPosition;
    /// <summary>
    /// Being static, it keeps its value across scene loads and is logged on each Start.
    /// </summary>
    static public int count;
    public string coverSceneName = "";
    public string gameScenName = "";
    public InputField levelInputField;
    public Text timeScaleText;
    public InputField levelIndexInputField;

    void Awake()
    {

        // An ad is shown in Awake only when this component is enabled and the current scene name
        // contains gameScenName.
        if (enabled && SceneLoading.GetCurrentSceneName().Contains(gameScenName))
        {
            ShowAd();
        }
    }

    void Start()
    {
        Debug.Log(typeof(SDKDemoScene) + " -> Start ");
        if (dot != null) { targetPosition = dot.transform.position; }
        AnalyticsEvent.LogEventHit("Change Scene", "Count:", count);
        if (levelIndexInputField != null)
        {
            levelIndexInputField.text = count.ToString();
        }
    }

    public void LevelIndexChange()
    {
        if (levelIndexInputField != null)
        {
            // If the text does not parse, TryParse sets count to 0.
            int.TryParse(levelIndexInputField.text, out count);
        }
    }

    public void ShowAd()
    {
        // A count of 1 requests a normal interstitial; any other value, 0 included, requests the
        // full-screen house ad.
        SDKManager.InterstitialAdsType ads = count == 1 ? SDKManager.InterstitialAdsType.InterstitialAd : SDKManager.InterstitialAdsType.FullScreenInterstitialHouseAd;
        SDKManager.Instance().ShowInterstitialAds(ads);
    }

    // Update is called once per frame
    void Update()
    {
        if (dot != null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                targetPosition = Input.mousePosition;

            }

            // MoveTowards moves the dot at most speed * deltaTime per frame without overshooting;
            // at speed 30 and 60 fps, each step is 0.5 units.
            dot.transform.position = Vector3.MoveTowards(dot.transform.position, targetPosition, speed * Time.deltaTime);
        }

        if (timeScaleText != null)
        {
            timeScaleText.text = TimeManager.scale.ToString();
        }
    }

    public void LoadCoverScene()
    {
        SceneLoading.LoadLevel(coverSceneName);
    }

    public void LoadGameScene()
    {
        SceneLoading.LoadLevel(gameScenName);
    }

    public void LoadLevel(string gameScenName)
    {
        SceneLoading.LoadLevel(gameScenName);
    }

    public void Reload()
    {
        SceneLoading.LoadLevel(SceneLoading.GetCurrentSceneName());
    }

    public void TriggerComplete()
    {
        // ShowWinmenuButton is passed as the completion callback, and it then opens the rate-me
        // dialog.
        RatemeLevelHandler.GetInstance().CompleteLevel(levelInputField.text, ShowWinmenuButton);
    }

    public void ShowWinmenuButton()
    {
        Debug.Log("Show Winmenu Buttons");
        ShowRateme();
    }

    public void ShowRateme()
    {
        RatemeLevelHandler.GetInstance().ShowRatemeDialog();
    }

    public void ResetShowRateme()
    {
        SDKManager.Instance().ResetRateme();
    }

    public void SetTimeScaleFreeze()
    {
        TimeManager.scale = 0;
    }

    public void SetTimeScaleNormal()
    {
        TimeManager.scale = 1;
    }

    public void QuitGame()
    {
        ExitGame.QuitGame();
    }

    public void TestAnalytics()
    {
        TestAnalytics(levelInputField.text);
    }

    public void TestAnalytics(string eventString)
    {
        // count rises before logging, so starting from 0 the first event logs 1.
        count++;
        AnalyticsEvent.LogEventHit(eventString, "Count:", count);
    }


    [ContextMenu("DeleteAllPlayerPrefs")]
    public void DeleteAllPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
