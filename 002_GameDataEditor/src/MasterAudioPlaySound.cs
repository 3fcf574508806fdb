/*
 * PlaySound plays the MasterAudio sound group named by audioGroupName.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class MasterAudioPlaySound : MonoBehaviour
{
    public string audioGroupName;

    public void PlaySound()
    {
        MasterAudio.PlaySound(audioGroupName);
    }
}
