/*
 * Drives music and sound toggle buttons whose state mirrors the SoundSetting mute flags. Start
 * reads the flags and draws both icons. Each tap flips the local flag, writes the inverse to
 * SoundSetting and redraws. With isHide set, the on and off objects are swapped and missing ones
 * are skipped. Otherwise only the off image is enabled or disabled, so it must be assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class EasySetting : MonoBehaviour
{
    public bool isHide;
    public bool music = true;
    public bool sound = true;
    public Image musicOff;
    public GameObject musicOn;
    public Image soundOff;
    public GameObject soundOn;
    private void Start()
    {
        if (SoundSetting.MixerMuted) {
            sound = false;
        }
        if (SoundSetting.MusicMuted) {
            music = false;
        }
        FreashMusicImage();
        FreashSoundImage();
    }

    void FreashMusicImage()
    {
        if (isHide)
        {
            if (musicOff)
            {
                musicOff.gameObject.SetActive(!music);
            }
            if (musicOn)
            {
                musicOn.SetActive(music);
            }
        }
        else
        {
            musicOff.enabled = !music;
        }
    }
    void FreashSoundImage()
    {
        if (isHide)
        {
            if (soundOff)
            {
                soundOff.gameObject.SetActive(!sound);
            }
            if (soundOn)
            {
                soundOn.SetActive(sound);
            }
        }
        else
        {
            soundOff.enabled = !sound;
        }
    }
    public void OnSound()
    {
        // The mute flag is the inverse of "on", so sound true stores MixerMuted false.
        sound = !sound;
        SoundSetting.MixerMuted = !sound;
        FreashSoundImage();
    }
    public void OnMusic()
    {
        music = !music;
        SoundSetting.MusicMuted = !music;
        FreashMusicImage();
    }
}
