using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;

public class WatchAdToSkipLevelControl : MonoBehaviour
{
    public WatchAdButtonWithTwoStates[] skipButtons;

    /// <summary>
    /// Unity calls Reset when the component is added in the editor, which fills the buttons
    /// automatically.
    /// </summary>
    public void Reset()
    {
        GetSkipButtons();
    }

    [ContextMenu("GetSkipButtons")]
    public void GetSkipButtons()
    {
        skipButtons = gameObject.GetComponentsInChildren<WatchAdButtonWithTwoStates>(true);
    }

    private void Start()
    {
        if (skipButtons.Length == 0)
        {
            GetSkipButtons();
        }

        if (CanShowSkipButton())
        {
            for (int i = 0; i < skipButtons.Length; i++)
            {
                skipButtons[i].onNoAvailable.AddListener(OnAdNoAvailable);
                skipButtons[i].OnReward.AddListener(OnSkilLevel);
            }
        }
        else
        {
            for (int i = 0; i < skipButtons.Length; i++)
            {
                skipButtons[i].gameObject.SetActive(false);
            }
        }
    }

    void OnAdNoAvailable()
    {
        InfoWindowsCtrl.AddInfo(this.gameObject, "没有广告 请检查您的网络连接.", "", true);
    }

    /// <summary>
    /// Checks the conditions again, since the reward can arrive after the state has changed.
    /// </summary>
    void OnSkilLevel()
    {
        if (CanShowSkipButton())
        {
            // Being disabled marks that the skip was used, and CanShowSkipButton checks this.
            this.enabled = false;

            Main.Sington().nowlevel++;
            Main.Sington().GetNowLevelData(Main.Sington().nowlevel).isunlock = true;
            MasterAudio.StopEverything();
            TimeManager.scale = 1;

            // The level reloads with the next level index; audio and time scale are reset first so
            // they do not carry over.
            Loading.LoadScene(Application.loadedLevelName, "Loading");
        }
    }

    /// <summary>
    /// Hidden when there is no next level, when the next level is already unlocked, or when a skip
    /// was already used here.
    /// </summary>
    private bool CanShowSkipButton()
    {
        bool canShow = true;

        if (canShow && !GDEDataExtensions.ExistKey(Main.Sington().GetLevelKey(Main.Sington().nowlevel + 1)))
        {
            Debug.Log(" Last Level");
            canShow = false;
        }
        else
        {
            Debug.Log(Main.Sington().GetNowLevelData(Main.Sington().nowlevel + 1).Key);
        }

        if (canShow && Main.Sington().GetNowLevelData(Main.Sington().nowlevel + 1).isunlock)
        {
            Debug.Log("Next Level unlocked");
            canShow = false;
        }

        if (canShow && !this.enabled)
        {
            Debug.Log("Has Skip Level");
            canShow = false;
        }

        Debug.Log("Can Show Skip Button : " + Main.Sington().nowlevel + " --> " + canShow);
        return canShow;
    }
}
