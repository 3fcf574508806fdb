/*
 * Wires a RewardWatchAdButton so a click while an ad is ready starts a reward ad, and finishing it
 * skips a level. If there is a next level, it is unlocked, nowlevel moves to it and the current
 * scene reloads; otherwise the Cover scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchADsToSkipLevel : MonoBehaviour {

    public RewardWatchAdButton watchADToSkipLevel;
	// Use this for initialization
	void Start () {
        
        if (watchADToSkipLevel != null)
        {
            // Assigning replaces any callbacks already set on the button.
            watchADToSkipLevel.finishWatchAdAction = SuccessSkipLevel;
            watchADToSkipLevel.availableActionButton = OnClickWatchVideo;
        }
    }

    void OnClickWatchVideo(RewardWatchAdButton target)
    {
        SDKManager.Instance().WatchRewardAd(target);
    }

    public void SuccessSkipLevel()
    {
        // With no level after the current one, the game returns to the cover scene.
        if (Main.Sington().GetNowLevelData(Main.Sington().nowlevel + 1) == null)
        {
            Loading.LoadScene("Cover", "Loading");
        }
        else
        {
            Main.Sington().GetNowLevelData(Main.Sington().nowlevel + 1).isunlock = true;
            Main.Sington().nowlevel += 1;
            // Restores normal time scale before the scene reloads.
            TimeManager.scale = 1;
            Loading.LoadScene(Application.loadedLevelName, "Loading");
        }
    }

}
