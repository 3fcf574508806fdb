// Stand-in for Dark Tonic's Master Audio (DarkTonic.MasterAudio): no mixing; it records the sounds asked
// for, plays them on one AudioSource per sound group under the scene's MasterAudio, and keeps the
// playlist and volume state that callers read back.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class PlaySoundResult
    {
        public bool SoundPlayed;
        public SoundGroupVariation ActingVariation;
    }

    // One playing voice of a sound group; its AudioSource sits on the same object.
    public class SoundGroupVariation : MonoBehaviour { }

    public class MasterAudio : MonoBehaviour
    {
        static MasterAudio _instance;
        // Every sound name asked for, in order (tests read it).
        public static readonly List<string> PlayedSounds = new List<string>();
        public static float MasterVolumeLevel = 1f;
        readonly Dictionary<string, SoundGroupVariation> groups = new Dictionary<string, SoundGroupVariation>();

        public static MasterAudio Instance
        {
            get { if (_instance == null) _instance = FindObjectOfType<MasterAudio>(); return _instance; }
            set { _instance = value; }
        }
        void Awake()
        {
            if (_instance == null) _instance = this;
            MasterVolumeLevel = PersistentAudioSettings.MixerVolume ?? MasterVolumeLevel;
        }

        SoundGroupVariation Variation(string sType, bool create)
        {
            // Any name, even one never set up, gets a group made on first request with an
            // AudioSource that has no clip, so playing it is silent; Master Audio plays only
            // groups set up in the scene.
            if ((!groups.TryGetValue(sType, out var v) || v == null) && create)
            {
                var go = new GameObject(sType);
                go.transform.SetParent(transform, false);
                go.AddComponent<AudioSource>();
                groups[sType] = v = go.AddComponent<SoundGroupVariation>();
            }
            return v;
        }

        static PlaySoundResult Play(string sType, float volume, float? pitch, Vector3? at)
        {
            PlayedSounds.Add(sType);
            var ma = Instance;
            if (ma == null || string.IsNullOrEmpty(sType)) return new PlaySoundResult();
            var v = ma.Variation(sType, true);
            var src = v.GetComponent<AudioSource>();
            src.volume = volume * MasterVolumeLevel;
            src.pitch = pitch ?? 1f;
            if (at.HasValue) v.transform.position = at.Value;
            src.Play();
            return new PlaySoundResult { SoundPlayed = true, ActingVariation = v };
        }

        /// <summary>
        /// The delay, the variation name and the scheduling and chaining flags are ignored, so the
        /// sound starts at once, unlike Master Audio, which waits delaySoundTime seconds first.
        /// </summary>
        public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f,
            string variationName = null, double? timeToSchedulePlay = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
        { return Play(sType, volumePercentage, pitch, null); }
        public static PlaySoundResult PlaySound3DAtVector3(string sType, Vector3 sourcePosition, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
        { return Play(sType, volumePercentage, pitch, sourcePosition); }
        public static PlaySoundResult PlaySound3DAtTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
        { return Play(sType, volumePercentage, pitch, sourceTrans != null ? sourceTrans.position : (Vector3?)null); }

        public static void StopAllOfSound(string sType)
        {
            var v = Instance != null ? Instance.Variation(sType, false) : null;
            if (v != null) v.GetComponent<AudioSource>().Stop();
        }
        // No fading: the group stops at once.
        public static void FadeOutAllOfSound(string sType, float fadeTime) { StopAllOfSound(sType); }
        public static void StopEverything()
        {
            if (Instance != null) foreach (var k in new List<string>(Instance.groups.Keys)) StopAllOfSound(k);
            StopAllPlaylists();
        }

        public static PlaylistController OnlyPlaylistController
        {
            get
            {
                var all = FindObjectsOfType<PlaylistController>();
                if (all.Length > 0) return all[0];
                var go = new GameObject("PlaylistController");
                DontDestroyOnLoad(go);
                return go.AddComponent<PlaylistController>();
            }
        }
        public static void StartPlaylist(string playlistName) { OnlyPlaylistController.StartPlaylist(playlistName); }
        public static void StartPlaylist(string playlistControllerName, string playlistName)
        {
            var pc = PlaylistController.InstanceByName(playlistControllerName);
            if (pc != null) pc.StartPlaylist(playlistName);
        }
        public static void StopAllPlaylists() { foreach (var pc in FindObjectsOfType<PlaylistController>()) pc.StopPlaylist(); }
        public static void PauseAllPlaylists() { foreach (var pc in FindObjectsOfType<PlaylistController>()) pc.PausePlaylist(); }
        public static void UnpauseAllPlaylists() { foreach (var pc in FindObjectsOfType<PlaylistController>()) pc.UnpausePlaylist(); }
    }

    // A music player: it keeps which playlist it plays and in what state.
    public class PlaylistController : MonoBehaviour
    {
        public enum PlaylistStates { NotInScene, Stopped, Playing, Paused, Crossfading }
        public string startPlaylistName;
        public static float PlaylistMasterVolume = 1f;
        public PlaylistStates PlaylistState { get; private set; } = PlaylistStates.Stopped;
        public string PlaylistName { get; private set; }

        void Start() { if (!string.IsNullOrEmpty(startPlaylistName) && PlaylistState == PlaylistStates.Stopped) StartPlaylist(startPlaylistName); }

        public static PlaylistController InstanceByName(string playlistControllerName, bool errorIfNotFound = true)
        {
            if (FindObjectsOfType<PlaylistController>().Length == 0) MasterAudio.OnlyPlaylistController.name = playlistControllerName;
            foreach (var pc in FindObjectsOfType<PlaylistController>()) if (pc.name == playlistControllerName) return pc;
            if (errorIfNotFound) Debug.LogError("Could not find Playlist Controller '" + playlistControllerName + "'.");
            return null;
        }
        public void StartPlaylist(string playlistName) { PlaylistName = playlistName; PlaylistState = PlaylistStates.Playing; }
        public void StopPlaylist() { PlaylistState = PlaylistStates.Stopped; }
        public void PausePlaylist() { if (PlaylistState == PlaylistStates.Playing) PlaylistState = PlaylistStates.Paused; }
        public void UnpausePlaylist() { if (PlaylistState == PlaylistStates.Paused) PlaylistState = PlaylistStates.Playing; }
    }

    // Saved volumes, kept in PlayerPrefs; null until first set.
    public static class PersistentAudioSettings
    {
        const string MixerKey = "MA_mixerVolume", MusicKey = "MA_musicVolume";
        static float? Get(string key) { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetFloat(key) : (float?)null; }
        static void Set(string key, float? value)
        {
            if (value.HasValue) PlayerPrefs.SetFloat(key, value.Value); else PlayerPrefs.DeleteKey(key);
            PlayerPrefs.Save();
        }
        public static float? MixerVolume
        {
            get { return Get(MixerKey); }
            set { Set(MixerKey, value); MasterAudio.MasterVolumeLevel = value ?? 1f; }
        }
        public static float? MusicVolume
        {
            get { return Get(MusicKey); }
            set { Set(MusicKey, value); PlaylistController.PlaylistMasterVolume = value ?? 1f; }
        }
    }
}
