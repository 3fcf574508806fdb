// Stand-in for the cross-promotion service's video player (PromotSystem.PromotVideoPlayer): keeps the
// file it is given and hands it to its VideoPlayer; mute is kept per VideoPlayer.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

namespace PromotSystem
{
    public class PromotVideoPlayer : MonoBehaviour
    {
        static readonly HashSet<VideoPlayer> muted = new HashSet<VideoPlayer>();
        public VideoPlayer videoPlayer;
        public string videoFilePath;

        public static void SetMute(VideoPlayer player, bool mute) { if (mute) muted.Add(player); else muted.Remove(player); }
        public static bool GetMute(VideoPlayer player) => muted.Contains(player);

        public void SetVideoFilePath(string path)
        {
            videoFilePath = path;
            if (videoPlayer != null) videoPlayer.url = path;
        }
    }
}
