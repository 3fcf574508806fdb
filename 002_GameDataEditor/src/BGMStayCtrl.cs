/*
 * After a 0.1 s delay, starts the MusicName playlist unless the single playlist controller is
 * already playing that playlist.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class BGMStayCtrl : MonoBehaviour
{
    public string MusicName = "Cover";
    // Use this for initialization
    void Start()
    {
        Invoke("PlayBGM", 0.1f);
    }

    void PlayBGM()
    {
        if (MasterAudio.OnlyPlaylistController.PlaylistState != PlaylistController.PlaylistStates.Playing)
        {
            MasterAudio.StartPlaylist(MusicName);
        }

        // Catches the case where the controller is playing, but a different playlist.
        if (MasterAudio.OnlyPlaylistController.PlaylistName != MusicName)
        {
            MasterAudio.StartPlaylist(MusicName);
        }
    }
}
