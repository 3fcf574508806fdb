/*
 * Runs the cover screen: plays its tween, syncs the music and sound toggles with MasterAudio's
 * persisted volumes, shows or hides the Setting panel and opens the Help scene.
 */
using UnityEngine;
using UnityEngine.UI;
using milaTor.Widget;
using DarkTonic.MasterAudio;

public class Cover : SDKComponent
{
    public Toggle music;
    public Toggle sound;

    /// <summary>
    /// Whether the Setting tween is shown, so OnSetting alternates show and hide; OnCloseSetting
    /// always resets it.
    /// </summary>
    bool isSettingOpen;

    // Use this for initialization
    void Start()
    {
        UITween.ShowTween("Cover");

        // A toggle is switched off only when the saved volume is exactly zero; otherwise it keeps
        // its inspector state.
        if (PersistentAudioSettings.MixerVolume == 0f)
        {
            sound.isOn = false;
        }

        if (PersistentAudioSettings.MusicVolume == 0f)
        {
            music.isOn = false;
        }
    }

    /// <summary>
    /// Volume is either full or muted; no level in between is stored.
    /// </summary>
    public void OnSound(bool ison)
    {
        if (ison)
        {
            PersistentAudioSettings.MixerVolume = 1f;
        }
        else
        {
            PersistentAudioSettings.MixerVolume = 0f;
        }
    }

    public void OnMusic(bool ison)
    {
        if (ison)
        {
            PersistentAudioSettings.MusicVolume = 1f;
        }
        else
        {
            PersistentAudioSettings.MusicVolume = 0f;
        }
    }

    public void OnSetting()
    {
        if (!isSettingOpen)
        {
            isSettingOpen = true;
            UITween.ShowTween("Setting");
        }
        else
        {
            isSettingOpen = false;
            UITween.HideTween("Setting");
        }
    }

    public void OnCloseSetting()
    {
        isSettingOpen = false;
        UITween.HideTween("Setting");
    }

    public void OnHelp()
    {
        ChangeScene.StartChange("Help", 2f);
    }
}
