/*
 * Binds Unity UI toggles to two global mute switches, sound (the MasterAudio mixer volume) and
 * music (the playlist volume), both stored in PersistentAudioSettings as 0 for muted and 1
 * otherwise, and wraps MasterAudio calls for sounds and playlists. Extra AudioSources registered
 * in static lists are muted, paused and unpaused together with those switches. One of those lists
 * is also silenced while TimeManager reports a time freeze. A hidden SoundSetting, created on
 * demand and kept across scene loads, polls in Update for freeze and scene changes, and every
 * started instance is kept in a static list so click handlers can resync all toggles.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class SoundSetting : MonoBehaviour {
    public bool debugLog = false;
    public bool addChangeEventListener = true;
    public Toggle music;
    public Toggle sound;

    /// <summary>
    /// Cached MasterAudio; while it is null, CheckMasterAudion fetches MasterAudio.Instance once
    /// per scene change and reapplies both mute states.
    /// </summary>
    [SerializeField]
    [Header("View Infos")]
    MasterAudio masterAudio;
    /// <summary>
    /// Guards Init so listeners are added at most once, even when Init is called both externally
    /// and from Start.
    /// </summary>
    private bool hasInit = false;
    /// <summary>
    /// Scene name last seen by CheckMasterAudion; it starts empty, so the first check without a
    /// MasterAudio reference performs a fetch.
    /// </summary>
    private string nowScene = "";

    void Start() {
        // Each started instance is registered here, whether or not Init already ran, so
        // ForceAllFreshState can reach it.
        soundSettingList.Add(this);
        Init();
    }
    public void Init() {
        if (hasInit) {
            return;
        }
        CheckTimeFreezeCheckerManager();
        hasInit = true;
        if (sound != null) {
            if (addChangeEventListener) {
                sound.onValueChanged.AddListener(OnSound);
            }
        }
        if (music != null) {
            if (addChangeEventListener) {
                music.onValueChanged.AddListener(OnMusic);
            }
        }
        // Listeners are attached before the toggles are set, so setting isOn may call OnSound or
        // OnMusic, which write back the mute state already stored and so reapply it to the
        // registered sources.
        FreshState();
        FreshStaticList();
    }
    public void ForceAllFreshState() {
        for (int i = 0; i < soundSettingList.Count; i++) {
            // Destroyed components compare equal to null in Unity; they are removed and the index
            // stepped back so the element shifted into this slot is not skipped.
            if (soundSettingList[i] == null) {
                soundSettingList.RemoveAt(i);
                i--;
                continue;
            }
            soundSettingList[i].FreshState();
        }
    }
    void FreshState() {
        if (debugLog) {
            Debug.LogError(gameObject.name + " -> FreshState " + Time.realtimeSinceStartup, gameObject);
        }
        if (sound != null) {
            // A toggle that is on means unmuted; with a stored mixer volume of 0 the sound toggle
            // is switched off.
            sound.isOn = !MixerMuted;
            if (debugLog) {
                Debug.LogError(gameObject.name + " -> sound toggle item (" + sound.gameObject.name + ") -> set isOn " + !MixerMuted + " -> " + Time.realtimeSinceStartup, sound.gameObject);
            }
        }
        if (music != null) {
            music.isOn = !MusicMuted;
            if (debugLog) {
                Debug.LogError(gameObject.name + " -> music toggle item (" + music.gameObject.name + ") -> set isOn " + !MusicMuted + " -> " + Time.realtimeSinceStartup, music.gameObject);
            }
        }
    }

    [ContextMenu("FreshStaticList")]
    public void FreshStaticList() {
        // Assigns the shared static list objects, not copies, to serialized fields, so the
        // inspector shows their current contents, including sources added later.
        viewAdditionSoundList = additionSoundList;
        viewAdditionSoundMuteInTimeFreezeList = additionSoundMuteInTimeFreezeList;
        viewAdditionMusicList = additionMusicList;
    }


    #region Static Area
    static List<SoundSetting> soundSettingList = new List<SoundSetting>();


    /// <summary>
    /// Sources muted with the sound switch only.
    /// </summary>
    static List<AudioSource> additionSoundList = new List<AudioSource>();
    /// <summary>
    /// Sources muted with the sound switch and also while time is frozen.
    /// </summary>
    static List<AudioSource> additionSoundMuteInTimeFreezeList = new List<AudioSource>();
    /// <summary>
    /// Sources muted with the music switch.
    /// </summary>
    static List<AudioSource> additionMusicList = new List<AudioSource>();
    /// <summary>
    /// Hidden instance created by CheckTimeFreezeCheckerManager so that polling in Update continues
    /// after scene loads.
    /// </summary>
    static SoundSetting TimeFreezeChecker;


    [SerializeField]
    List<AudioSource> viewAdditionSoundList = new List<AudioSource>();
    [SerializeField]
    List<AudioSource> viewAdditionSoundMuteInTimeFreezeList = new List<AudioSource>();
    [SerializeField]
    List<AudioSource> viewAdditionMusicList = new List<AudioSource>();


    public static bool IsTimeFreeze {
        get {
            return TimeManager.IsTimeFreeze;
        }
    }
    public static void CheckTimeFreezeCheckerManager() {
        if (TimeFreezeChecker == null) {
            // The new GameObject survives scene loads, so freeze tracking and the MasterAudio
            // refresh go on after the scene that first needed them unloads.
            TimeFreezeChecker = new GameObject("SoundsTimeFreezeChecker").AddComponent<SoundSetting>();
            DontDestroyOnLoad(TimeFreezeChecker.gameObject);
        }
    }
    void Update() {
        // Fires only when the freeze state differs from the last recorded one; since it is
        // recorded only while sound is unmuted, a freeze change during mute is handled on the
        // first frame after unmuting.
        if (preNotMuteTimeFreeze != IsTimeFreeze) {
            CheckTimeScaleAdditionMixerMuted();
        }
        CheckMasterAudion();
    }

    [ContextMenu("CheckMasterAudion")]
    void CheckMasterAudion() {
        if (masterAudio != null) {
            nowScene = Application.loadedLevelName;
            return;
        }
        if (nowScene == Application.loadedLevelName) {
            return;
        }
        nowScene = Application.loadedLevelName;
        masterAudio = MasterAudio.Instance;
        // Assigning each switch its own value runs the setters again, reapplying source mutes and
        // playlist pause or resume for the newly found MasterAudio.
        MusicMuted = MusicMuted;
        MixerMuted = MixerMuted;
    }

    #region OnControlStaticEvent
    /// <summary>
    /// Reference to register toggle events.
    /// </summary>
    /// <param name="ison"></param>
    public void OnSound(bool ison) {
        if (debugLog) {
            Debug.LogError(gameObject.name + " -> OnSound set isOn " + ison + " -> " + Time.realtimeSinceStartup);
        }
        // Toggle on means sound on, so the mute flag is the inverse.
        MixerMuted = !ison;
    }
    /// <summary>
    /// Reference to register click events.
    /// </summary>
    public void OnSoundToggle() {
        // Flips the stored state, then pushes it to every registered instance's toggles so all UI
        // agrees.
        MixerMuted = !MixerMuted;
        ForceAllFreshState();
    }
    /// <summary>
    /// Reference to register toggle events.
    /// </summary>
    /// <param name="ison"></param>
    public void OnMusic(bool ison) {
        if (debugLog) {
            Debug.LogError(gameObject.name + " -> OnMusic set isOn " + ison + " -> " + Time.realtimeSinceStartup);
        }
        MusicMuted = !ison;
    }
    /// <summary>
    /// Reference to register click events.
    /// </summary>
    public void OnMusicToggle() {
        MusicMuted = !MusicMuted;
        ForceAllFreshState();
    }
    #endregion



    #region GameListener
    public static void CheckTimeScaleAdditionMixerMuted() {
        // Skipped while sound is muted, because the mute already silenced the freeze list;
        // otherwise that list follows the freeze: freeze begins, it is muted and paused; freeze
        // ends, it is unmuted and resumed.
        if (!MixerMuted) {
            preNotMuteTimeFreeze = IsTimeFreeze;
            if (IsTimeFreeze) {
                ToggleMute(additionSoundMuteInTimeFreezeList, true);
            }
            else {
                ToggleMute(additionSoundMuteInTimeFreezeList, false);
            }
        }
    }
    /// <summary>
    /// Freeze state as of the last unmuted check, compared in Update to detect a change.
    /// </summary>
    static bool preNotMuteTimeFreeze = false;
    #endregion

    #region Sound API

    /// <param name="sType"></param>
    public static void PlaySoundDelay(string sType, float delay) {
        PlaySound(sType, 1, 1, delay);
    }


    public static void PlaySound(string sType, float volume = 1, float pitch = 1, float delay = 0) {
        // Null or empty names are ignored rather than passed to MasterAudio.
        if (!string.IsNullOrEmpty(sType)) {
            MasterAudio.PlaySound(sType, volume, pitch, delay);
            /// <see cref="DarkTonic.MasterAudio.MasterAudio.PlaySound"/>
        }
    }
    /// <summary>
    /// Plays the sound at parent through MasterAudio.PlaySound3DAtTransform.
    /// </summary>
    public static void PlaySound(string sType, Vector3 sposition, Transform parent, float volume = 1, float pitch = 1, float delay = 0) {
        if (!string.IsNullOrEmpty(sType)) {
            MasterAudio.PlaySound3DAtTransform(sType, parent, volume, pitch, delay);
        }
    }
    /// <summary>
    /// Returns the AudioSource of the variation MasterAudio played, so the caller can adjust it;
    /// null when the name is empty or nothing played.
    /// </summary>
    public static AudioSource PlaySoundWithReturn(string sType, float pitch = 1) {
        AudioSource result = null;
        if (!string.IsNullOrEmpty(sType)) {
            PlaySoundResult playResult = MasterAudio.PlaySound(sType, 1, pitch);
            if (playResult != null && playResult.ActingVariation != null) {
                result = playResult.ActingVariation.GetComponent<AudioSource>();
            }
            else {
                result = null;
            }
        }
        else {
            result = null;
        }
        return result;
    }
    public static void StopSound(string sType) {
        if (!string.IsNullOrEmpty(sType)) {
            MasterAudio.StopAllOfSound(sType);
        }
    }
    public static void FadeOutAllOfSound(string sType, float fadeTime) {
        if (!string.IsNullOrEmpty(sType)) {
            MasterAudio.FadeOutAllOfSound(sType, fadeTime);
        }
    }
    #endregion
    #region Music API

    /// <param name="playlistName"></param>
    /// <param name="delayTime"> 删除Invoke，采用DOTween进行替换并且扩展Timer控制 ignoreTimeScale</param>
    public static void PlayMusic(string playlistName, float delayTime = 0.5f, bool ignoreTimeScale = true) {
        if (!string.IsNullOrEmpty(playlistName)) {

            // A zero or negative delay starts at once; otherwise DOTween schedules the start, and
            // ignoreTimeScale lets the delay elapse even when timeScale is zero.
            if (delayTime <= 0) {
                StartPlaylist(playlistName);
            }
            else {
                DOVirtual.DelayedCall(delayTime, delegate
                {
                    StartPlaylist(playlistName);
                }, ignoreTimeScale);
            }
        }
    }
    static void StartPlaylist(string playlistName) {
        // Starts the playlist when nothing is playing and switches to it when a different playlist
        // is current; when the requested one is already playing, neither branch fires, so it is
        // not restarted.
        if (MasterAudio.OnlyPlaylistController.PlaylistState != PlaylistController.PlaylistStates.Playing) {
            MasterAudio.StartPlaylist(playlistName);
        }
        if (MasterAudio.OnlyPlaylistController.PlaylistName != playlistName) {
            MasterAudio.StartPlaylist(playlistName);
        }
    }
    public static void PauseMusic() {
        MasterAudio.PauseAllPlaylists();
    }
    public static void ResumeMusic() {
        MasterAudio.UnpauseAllPlaylists();
    }
    public static void StopMusic() {
        MasterAudio.StopAllPlaylists();
    }
    #endregion

    #region Mixer
    /// <summary>
    /// 取得静音
    /// </summary>
    public static bool MixerMuted {
        get {
            // Muted means a stored mixer volume of exactly 0; any other value counts as unmuted.
            return PersistentAudioSettings.MixerVolume == 0;
        }
        set {
            // Only full or zero volume is written, so unmuting sets the volume to 1 regardless of
            // any earlier partial value.
            PersistentAudioSettings.MixerVolume = value == true ? 0 : 1;
            ToggleMute(additionSoundList, value);
            // The freeze list is muted whenever sound is muted but unmuted only outside a freeze;
            // for example, unmuting during a freeze leaves it silent until Update sees the freeze
            // end.
            if (value || !IsTimeFreeze) {
                ToggleMute(additionSoundMuteInTimeFreezeList, value);
            }
        }
    }
    /// <summary>
    /// Addition By Music/Sound Toggle
    /// </summary>
    /// <param name="audio"></param>
    /// <param name="muteInTimeFreeze"></param>
    public static void AdditionSoundAudio(AudioSource audio, bool muteInTimeFreeze) {
        // Ensures the checker exists so freeze changes are tracked even for sources registered
        // before any SoundSetting started.
        CheckTimeFreezeCheckerManager();
        if (muteInTimeFreeze) {
            AddToList(ref additionSoundMuteInTimeFreezeList, audio, MixerMuted);
        }
        else {
            AddToList(ref additionSoundList, audio, MixerMuted);
        }
    }
    public static void AdditionSoundAudio(List<AudioSource> audios, bool muteInTimeFreeze) {
        CheckTimeFreezeCheckerManager();
        if (muteInTimeFreeze) {
            AddToList(ref additionSoundMuteInTimeFreezeList, audios, MixerMuted);
        }
        else {
            AddToList(ref additionSoundList, audios, MixerMuted);
        }
    }
    #endregion
    #region Music
    /// <summary>
    /// 取得静音
    /// </summary>
    public static bool MusicMuted {
        get {
            return PersistentAudioSettings.MusicVolume == 0;
        }
        set {
            PersistentAudioSettings.MusicVolume = value == true ? 0 : 1;
            // Passes the getter's re-read of the stored volume rather than value itself.
            ToggleMute(additionMusicList, MusicMuted);
            // Besides muting registered sources, muting pauses all MasterAudio playlists and
            // unmuting unpauses them.
            if (value) {
                //停止背景音樂才交付靜音处理
                PauseMusic();
            }
            else {
                ResumeMusic();
            }
        }
    }

    public static void AdditionMusicAudio(AudioSource audio) {
        // Music sources get no time-freeze handling; they follow the music switch only.
        AddToList(ref additionMusicList, audio, MusicMuted);
    }
    public static void AdditionMusicAudio(List<AudioSource> audios) {
        AddToList(ref additionMusicList, audios, MusicMuted);
    }
    #endregion


    static void ToggleMute(List<AudioSource> list, bool mute) {
        if (list.Count == 0) {
            return;
        }
        for (int i = 0; i < list.Count; i++) {
            if (list[i] != null) {
                // Only sources whose mute flag differs are touched, so those already in the
                // requested state keep their playing or paused status.
                if (list[i].mute != mute) {
                    list[i].mute = mute;
                    // Muting pauses a playing source; unmuting unpauses one that is not playing,
                    // so playback continues where it stopped.
                    if (mute) {
                        if (list[i].isPlaying) {
                            list[i].Pause();
                        }
                    }
                    else {
                        if (!list[i].isPlaying) {
                            list[i].UnPause();
                        }
                    }
                }
            }
        }
    }
    static void AddToList(ref List<AudioSource> list, AudioSource item, bool mute) {
        // Destroyed entries are pruned on every add so the lists do not keep dead references.
        RemoveNullElement(ref list);
        // Null and duplicate items are ignored; a source already listed keeps its current mute.
        if (item != null && !list.Contains(item)) {
            list.Add(item);
            item.mute = mute;
        }
    }
    static void AddToList(ref List<AudioSource> list, List<AudioSource> items, bool mute) {
        RemoveNullElement(ref list);
        for (int i = 0; i < items.Count; i++) {
            if (items[i] != null && !list.Contains(items[i])) {
                list.Add(items[i]);
            }
        }
        // Unlike the single-item overload, the mute is applied to every passed source, including
        // ones already listed, through ToggleMute, which also pauses or unpauses them.
        ToggleMute(items, mute);
    }

    static void RemoveNullElement(ref List<AudioSource> list) {
        if (list.Count == 0) {
            return;
        }
        for (int i = 0; i < list.Count; i++) {
            // Destroyed sources compare equal to null; stepping i back rechecks the slot that the
            // removal shifted down.
            if (list[i] == null) {
                list.RemoveAt(i);
                i--;
            }
        }
    }

    #endregion

}
