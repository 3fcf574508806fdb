/*
 * Tests for the game's sound, music, control-scheme, engine-sound, help, contact, settings-panel
 * and screen-sleep components, driven through Host, which loads scenes, steps frames and time, and
 * collects exceptions. Each test starts from the constructor's reset, so no static left by another
 * test leaks in. Scene registers a builder for the scene under test and then loads it. Restart
 * resets the volume statics before Host.Restart, so a setting seen after it must have been
 * restored by the components themselves. Most tests end by checking that Host.exceptions is empty.
 */
using System;
using System.Linq;
using DarkTonic.MasterAudio;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityHost;
using Xunit;

public class SettingsAndSoundTests
{
	public SettingsAndSoundTests()
	{
		Make.Fresh();
		FreshProcess();
		MasterAudio.PlayedSounds.Clear();
		// The engine-sound tests set the time scale to 0, so it is put back to 1 here.
		TimeManager.scale = 1f;
	}

	// Engine statics that a new process would start afresh.
	static void FreshProcess()
	{
		// Both volumes start at 1, so a 0 read after Restart shows that the mute was reapplied at
		// load rather than left in the static.
		MasterAudio.MasterVolumeLevel = 1f;
		PlaylistController.PlaylistMasterVolume = 1f;
	}

	/// <summary>
	/// FreshProcess runs before Host.Restart so that the restarted scene starts from full volume.
	/// The final frame lets the loaded components run their start-up code before the caller
	/// asserts.
	/// </summary>
	static void Restart(string scene)
	{
		FreshProcess();
		Host.Restart();
		Host.LoadScene(scene);
		Host.Frame();
	}

	/// <summary>
	/// All four scene names are registered each time. The named scene gets build and the others get
	/// an empty action, so loading any other of these names adds no objects.
	/// </summary>
	static void Scene(string name, Action build)
	{
		Host.SetScenes("Cover", "Garage", "Help", "Level");
		foreach (string s in new[] { "Cover", "Garage", "Help", "Level" })
			Host.OnSceneLoad(s, s == name ? build : () => { });
		Host.LoadScene(name);
		Host.Frame();
	}

	// A toggle as the scene holds it: on, its change event wired to a handler.
	static Toggle On(string name, UnityAction<bool> onChange = null)
	{
		var t = Make.Add<Toggle>(name);
		// isOn is set before the listener is added, so building the toggle does not call the
		// handler.
		t.isOn = true;
		if (onChange != null) t.onValueChanged.AddListener(onChange);
		return t;
	}

	/// <summary>
	/// Returns the first active object of type T, or null if none exists.
	/// </summary>
	static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	/// <summary>
	/// The clip loops, so isPlaying stays true until the code under test pauses or stops the
	/// source.
	/// </summary>
	static AudioSource Playing(string name)
	{
		var src = Make.Add<AudioSource>(name);
		src.clip = Resources.Load<AudioClip>(name);
		src.loop = true;
		src.Play();
		return src;
	}

	// ---- Sound and music settings ----

	[Fact]
	public void CoverTogglesMuteThroughMasterAudioAndKeepAfterRestart()
	{
		Scene("Cover", () =>
		{
			Make.Add<MasterAudio>();
			var c = Make.Add<Cover>();
			// Each toggle is wired to the Cover's own handler, so a click turns it from on to off
			// through the Cover.
			c.sound = On("sound", c.OnSound);
			c.music = On("music", c.OnMusic);
			// This tween is the one the settings-panel check later finds with Find<UITween>.
			Make.Add<UITween>("settingPanel").id = "Setting";
		});
		var cover = Find<Cover>();
		Make.Click(cover.sound);
		Make.Click(cover.music);
		Assert.Equal(0f, MasterAudio.MasterVolumeLevel);
		Assert.Equal(0f, PlaylistController.PlaylistMasterVolume);
		Assert.True(SoundSetting.MixerMuted && SoundSetting.MusicMuted);

		// After the restart the volumes were put back to 1, so the 0 values and the off toggles
		// must come from the stored settings.
		Restart("Cover");
		cover = Find<Cover>();
		Assert.False(cover.sound.isOn);
		Assert.False(cover.music.isOn);
		Assert.Equal(0f, MasterAudio.MasterVolumeLevel);
		Assert.Equal(0f, PlaylistController.PlaylistMasterVolume);

		Make.Click(cover.sound);
		Assert.Equal(1f, MasterAudio.MasterVolumeLevel);
		Assert.False(SoundSetting.MixerMuted);

		// The settings panel closed by its close button opens again on the next tap.
		var panel = Find<UITween>();
		// The sequence is show, close, show. It expects the panel to be shown at the end, so
		// closing must leave the tween able to open again.
		cover.OnSetting();
		cover.OnCloseSetting();
		cover.OnSetting();
		Assert.True(panel.isShow);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SoundSettingMutesPausesMusicAndReappliesAfterRestart()
	{
		Scene("Garage", () =>
		{
			Make.Add<MasterAudio>();
			// A playlist controller that starts the Garage playlist, so the music mute can be seen
			// as a playlist state.
			Make.Add<PlaylistController>().startPlaylistName = "Garage";
			var s = Make.Add<SoundSetting>();
			s.sound = On("sound");
			s.music = On("music");
		});
		var setting = Find<SoundSetting>();
		Make.Click(setting.sound);
		Make.Click(setting.music);
		Assert.Equal(0f, MasterAudio.MasterVolumeLevel);
		Assert.Equal(0f, PlaylistController.PlaylistMasterVolume);
		// Muting music is expected to pause the playlist, not stop it.
		Assert.Equal(PlaylistController.PlaylistStates.Paused, MasterAudio.OnlyPlaylistController.PlaylistState);

		Restart("Garage");
		Host.Frame();
		setting = Find<SoundSetting>();
		Assert.False(setting.sound.isOn);
		Assert.False(setting.music.isOn);
		Assert.Equal(0f, MasterAudio.MasterVolumeLevel);
		Assert.Equal(PlaylistController.PlaylistStates.Paused, MasterAudio.OnlyPlaylistController.PlaylistState);

		// Unmuting resumes the playlist and sets the playlist volume back to 1.
		Make.Click(setting.music);
		Assert.Equal(PlaylistController.PlaylistStates.Playing, MasterAudio.OnlyPlaylistController.PlaylistState);
		Assert.Equal(1f, PlaylistController.PlaylistMasterVolume);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ClickTogglesRefreshEverySettingAndExtraSourcesFollowMute()
	{
		Scene("Garage", () => { });
		// The two settings objects are added after the scene has loaded. Object a has no music
		// toggle.
		var a = Make.Add<SoundSetting>("a");
		a.sound = On("sa");
		var b = Make.Add<SoundSetting>("b");
		b.sound = On("sb");
		b.music = On("mb");
		// This frame lets both settings objects start and register before the shared state is
		// changed.
		Host.Frame();
		var effect = Playing("effect");
		var music = Playing("music");
		// The second argument chooses the freeze list: true registers the source so that it is
		// also muted while time is frozen, as the next test shows.
		SoundSetting.AdditionSoundAudio(effect, false);
		SoundSetting.AdditionMusicAudio(music);

		// These are direct handler calls on a, which has no music toggle. They are still expected
		// to flip the shared mute state and refresh b's toggles.
		a.OnSoundToggle();
		a.OnMusicToggle();
		Assert.False(b.sound.isOn);
		Assert.False(b.music.isOn);
		// Muting also stops playback of each registered source, not just its volume.
		Assert.True(effect.mute && !effect.isPlaying);
		Assert.True(music.mute && !music.isPlaying);
		// A source added while muted starts muted.
		var late = Playing("late");
		SoundSetting.AdditionSoundAudio(late, false);
		Assert.True(late.mute);

		// Turning sound back on through b unmutes and restarts the effect source, while the music
		// source stays muted. The two channels are independent.
		Make.Click(b.sound);
		Assert.True(!effect.mute && effect.isPlaying);
		Assert.True(music.mute);
	}

	[Fact]
	public void FreezeListMutedWhileTimeFrozenUnlessSoundMuted()
	{
		Scene("Garage", () => { });
		var src = Playing("engine");
		SoundSetting.AdditionSoundAudio(src, true);
		var requester = new GameObject("pause");
		// The freeze is tied to a requester object. The frame that follows lets the freeze reach
		// the registered source.
		TimeManager.FreezeTime(requester);
		Host.Frame();
		Assert.True(src.mute);

		// Unmuting sound while frozen leaves the freeze list muted.
		SoundSetting.MixerMuted = true;
		SoundSetting.MixerMuted = false;
		Assert.True(src.mute);

		// The freeze is released with the same requester. After a frame the source is unmuted and
		// playing again.
		TimeManager.UnFreezeTime(requester);
		Host.Frame();
		Assert.False(src.mute);
		Assert.True(src.isPlaying);
	}

	[Fact]
	public void EasySettingTogglesIconsAndKeepsChoiceAfterRestart()
	{
		Scene("Garage", () =>
		{
			var e = Make.Add<EasySetting>();
			// With isHide set, the off icon is deactivated and the soundOn object is shown while
			// sound is on.
			e.isHide = true;
			e.soundOff = Make.Add<Image>("soundOff");
			e.soundOn = new GameObject("soundOn");
			e.musicOff = Make.Add<Image>("musicOff");
		});
		var easy = Find<EasySetting>();
		Assert.False(easy.soundOff.gameObject.activeSelf);
		Assert.True(easy.soundOn.activeSelf);
		easy.OnSound();
		easy.OnMusic();
		Assert.True(easy.soundOff.gameObject.activeSelf);
		Assert.False(easy.soundOn.activeSelf);
		Assert.Equal(0f, MasterAudio.MasterVolumeLevel);
		Assert.Equal(0f, PlaylistController.PlaylistMasterVolume);

		// The builder for the restarted scene sets neither isHide nor soundOn. The off icons are
		// then expected to be shown through Image.enabled rather than through activation.
		Host.OnSceneLoad("Garage", () =>
		{
			var e = Make.Add<EasySetting>();
			e.soundOff = Make.Add<Image>("soundOff");
			e.musicOff = Make.Add<Image>("musicOff");
		});
		Restart("Garage");
		easy = Find<EasySetting>();
		// Both choices come back as off from the previous run.
		Assert.False(easy.sound || easy.music);
		Assert.True(easy.soundOff.enabled && easy.musicOff.enabled);
		// Turning music back on disables its off icon and clears the shared music mute.
		easy.OnMusic();
		Assert.False(easy.musicOff.enabled);
		Assert.False(SoundSetting.MusicMuted);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void BgmStayStartsItsPlaylistUnlessAlreadyPlaying()
	{
		Scene("Cover", () => { });
		var pc = MasterAudio.OnlyPlaylistController;
		// Garage is already playing before the BGMStayCtrl asking for Cover is added.
		pc.StartPlaylist("Garage");
		Make.Add<BGMStayCtrl>().MusicName = "Cover";
		// After 0.05 s the switch has not happened yet. By 0.15 s the Cover playlist is playing,
		// so the control acts after a short delay.
		Host.Run(0.05f);
		Assert.Equal("Garage", pc.PlaylistName);
		Host.Run(0.1f);
		Assert.Equal("Cover", pc.PlaylistName);
		Assert.Equal(PlaylistController.PlaylistStates.Playing, pc.PlaylistState);

		// The same playlist stopped is started again.
		pc.StopPlaylist();
		// A new control with the same name restarts the stopped playlist, so the "already playing"
		// check looks at the state and not just the name.
		Make.Add<BGMStayCtrl>().MusicName = "Cover";
		Host.Run(0.2f);
		Assert.Equal(PlaylistController.PlaylistStates.Playing, pc.PlaylistState);
	}

	[Fact]
	public void MasterAudioPlaySoundPlaysItsGroup()
	{
		Scene("Garage", () => Make.Add<MasterAudio>());
		var button = Make.Add<MasterAudioPlaySound>();
		button.audioGroupName = "Click";
		// PlaySound records the group name and is expected to leave a child of that name under the
		// MasterAudio object.
		button.PlaySound();
		Assert.Equal(new[] { "Click" }, MasterAudio.PlayedSounds);
		Assert.NotNull(Find<MasterAudio>().transform.Find("Click"));
	}

	// ---- Control scheme ----

	// Built inactive so its markers are set before OnEnable, as the scene's are.
	static T Inactive<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		// The object is deactivated before AddComponent, so Awake and OnEnable wait until the
		// caller activates it.
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	static CtrlChoose Picker(string name, Transform parent = null)
	{
		var c = Inactive<CtrlChoose>(name, parent);
		// Three marker objects, named after the picker with indexes 0 to 2. They are set before
		// activation so OnEnable can show the current choice.
		c.yess = Enumerable.Range(0, 3).Select(i => new GameObject(name + i)).ToArray();
		c.gameObject.SetActive(true);
		return c;
	}

	[Fact]
	public void ChosenSchemeIsSavedAndTheLevelUsesIt()
	{
		Scene("Garage", () => Picker("garagePicker"));
		var picker = Find<CtrlChoose>();
		// A new picker shows the first scheme.
		Assert.True(picker.yess[0].activeSelf);
		picker.Choose3();
		Assert.Equal(new[] { false, false, true }, picker.yess.Select(y => y.activeSelf));

		// The Level builder wires the UI, an inactive game rule, a pause object holding its own
		// picker, and three control roots.
		Host.OnSceneLoad("Level", () =>
		{
			var ui = Make.Add<CarParkUICtrl>();
			ui.blackBg = Make.Add<Image>("blackBg");
			ui.blackmask = new GameObject("blackmask");
			ui.gameTimeText = Make.Add<Text>("time");
			ui.gameRule = Inactive<CarParkGameRule>("rule");
			ui.pause = new GameObject("pause");
			Picker("pausePicker", ui.pause.transform);
			ui.ctrls = Enumerable.Range(0, 3).Select(i => new GameObject("ctrl" + i)).ToArray();
		});
		// The Level scene is loaded directly rather than through Scene, so the Garage choice saved
		// above is still present.
		UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
		Host.Frame(2);
		var level = Find<CarParkUICtrl>();
		// The level shows the third control root, the one saved as Choose3.
		Assert.Equal(new[] { false, false, true }, level.ctrls.Select(c => c.activeSelf));

		// "Next" in the pause menu wraps to the first scheme; closing the pause applies it.
		level.OpenPause();
		Find<CtrlChoose>().ChooseNExtControl();
		level.ClosePause();
		Assert.Equal(new[] { true, false, false }, level.ctrls.Select(c => c.activeSelf));
		// Closing the pause hides the pause object within 0.6 s.
		Host.Run(0.6f);
		Assert.False(level.pause.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PickersOfOneKeyRefreshTogetherAndOtherKeysKeepTheirOwn()
	{
		Scene("Garage", () => { });
		var first = Picker("first");
		var second = Picker("second");
		var crane = Picker("crane");
		// Only this picker uses a different key, so it is expected to keep its own choice.
		crane.keyId = "crane";
		// This frame lets the three pickers start before the choice is changed.
		Host.Frame();

		first.Choose2();
		// nowChoose is zero-based, so Choose2 gives 1. The other picker with the same key follows
		// at once.
		Assert.Equal(1, second.nowChoose);
		Assert.True(second.yess[1].activeSelf && !second.yess[0].activeSelf);
		Assert.Equal(0, crane.nowChoose);

		// A picker shown again picks up a choice made while it was hidden.
		second.gameObject.SetActive(false);
		// Next moves from index 1 to 2 while second is hidden. Its OnEnable is expected to pick
		// that up.
		first.ChooseNExtControl();
		second.gameObject.SetActive(true);
		Assert.True(second.yess[2].activeSelf);
	}

	// ---- Engine sound ----

	[Fact]
	public void EngineSoundsCrossfadeBySpeed()
	{
		Scene("Level", () => { });
		var car = Make.Add<VehicleController>("car");
		car.ThrottleAxisName = "AudioCtrlThrottle";
		// AudioCtrl adds two AudioSources to the car. The first is the idle sound and the second
		// is the run sound, and both play from the first frame.
		var audio = car.gameObject.AddComponent<AudioCtrl>();
		audio.lowClip = Resources.Load<AudioClip>("low");
		audio.hightClip = Resources.Load<AudioClip>("high");
		Host.Frame();
		var sources = car.GetComponents<AudioSource>();
		AudioSource moto = sources[0], run = sources[1];
		Assert.True(moto.isPlaying && run.isPlaying);

		// With full throttle at speed 3, after 2 s the run sound has pitch 0.3 and the two sounds
		// share volume 0.5 / 0.5.
		Host.SetAxis("AudioCtrlThrottle", 1f);
		car.rigibody.velocity = new Vector3(0, 0, 3f);
		Host.Run(2f);
		Assert.Equal(0.3f, run.pitch, 3);
		Assert.Equal(0.5f, run.volume, 3);
		Assert.Equal(0.5f, moto.volume, 3);

		// At speed 20 the run sound has pitch 0.6 and all the volume, and the idle sound is
		// silent.
		car.rigibody.velocity = new Vector3(0, 0, 20f);
		Host.Run(1f);
		Assert.Equal(0.6f, run.pitch, 3);
		Assert.Equal(1f, run.volume, 3);
		Assert.Equal(0f, moto.volume, 3);

		// Off the throttle the idle sound comes back and the run sound fades out.
		Host.SetAxis("AudioCtrlThrottle", 0f);
		Host.Run(0.5f);
		// Halfway through the fade, after 0.5 s, both volumes are near 0.5, checked to two decimal
		// places.
		Assert.Equal(0.5f, moto.volume, 2);
		Assert.Equal(0.5f, run.volume, 2);
		Host.Run(1f);
		Assert.Equal(1f, moto.volume);
		Assert.Equal(0f, run.pitch);

		// With the time scale at 0, the idle sound is silenced as well.
		TimeManager.scale = 0f;
		Host.Frame();
		Assert.Equal(0f, moto.volume);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HelicopterSoundFollowsRotorPower()
	{
		Scene("Level", () => { });
		var heli = Make.Add<Helicopter>("heli");
		heli.gameObject.AddComponent<HelicopterAudioCtrl>().audioClip = Resources.Load<AudioClip>("rotor");
		Host.Frame();
		var src = heli.GetComponent<AudioSource>();
		Assert.True(src.isPlaying);
		// The rotor sound plays from the start at volume 0 while power is 0.
		Assert.Equal(0f, src.volume);

		// Power 0.5 gives pitch and volume 0.6. Power 0.9 already gives pitch 1.
		heli.powerValue = 0.5f;
		Host.Frame();
		Assert.Equal(0.6f, src.pitch, 4);
		Assert.Equal(0.6f, src.volume, 4);
		heli.powerValue = 0.9f;
		Host.Frame();
		Assert.Equal(1f, src.pitch);

		// With time stopped, the volume drops to 0 while the pitch stays at 1.
		TimeManager.scale = 0f;
		Host.Frame();
		Assert.Equal(0f, src.volume);
		Assert.Equal(1f, src.pitch);
		Assert.Empty(Host.exceptions);
	}

	// ---- Help and contact ----

	static void RegisterChanger()
	{
		var changer = new GameObject("changer");
		changer.AddComponent<ChangeScene>();
		Host.RegisterResource("changer", changer);
	}

	[Fact]
	public void HelpGoesBackToCoverOrOnToGarage()
	{
		RegisterChanger();
		Scene("Help", () =>
		{
			var tween = Make.Add<UITween>("helpPanel");
			tween.id = "Help";
			Make.Add<HelpCtrl>();
		});
		// The Help tween is shown when the scene loads.
		Assert.True(Find<UITween>().isShow);
		Find<HelpCtrl>().OnBack();
		// OnBack reaches Cover within 2 s.
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Cover", 2f));

		Host.LoadScene("Help");
		Host.Run(1f);
		// One second after reloading Help, no object named "changer" is left from the previous
		// change.
		Assert.Null(GameObject.Find("changer"));
		// After OnPlay, a following OnBack does not return to Cover: Garage is reached and still
		// loaded one second later.
		Find<HelpCtrl>().OnPlay();
		Find<HelpCtrl>().OnBack();
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Garage", 2f));
		Host.Run(1f);
		Assert.Equal("Garage", Application.loadedLevelName);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FillInfoOpensCopiesContactAndCloses()
	{
		var prefab = new GameObject("InfoContact");
		// The prefab's contactText points at its own child, so an instantiated panel carries its
		// own copy of the text.
		var text = Make.Add<Text>("contact", prefab.transform);
		text.text = "support@example.com";
		prefab.AddComponent<FillInfo>().contactText = text;
		Host.RegisterResource("InfoContact", prefab);
		Scene("Cover", () => { });

		// OpenInfo on a separate FillInfo instantiates the registered prefab. The panel is then
		// found as the FillInfo that is not the button.
		Make.Add<FillInfo>("infoButton").OpenInfo();
		var panel = UnityEngine.Object.FindObjectsOfType<FillInfo>().Single(f => f.name != "infoButton");
		// The panel refers to its own cloned text, not the prefab's.
		Assert.NotSame(text, panel.contactText);
		panel.CopyToBoard();
		Assert.Equal("support@example.com", GUIUtility.systemCopyBuffer);
		panel.ClosePanel();
		// ClosePanel destroys the panel, which takes effect after the frame; the Unity null check
		// then reports it as gone.
		Host.Frame();
		Assert.True(panel == null);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SettingPanelShowsWithDailyMarkAndLeavesTheStack()
	{
		var prefab = new GameObject("SettingPanel");
		var panel = prefab.AddComponent<SettingPanelW>();
		panel.dailyPoint = new GameObject("dailyPoint");
		panel.dailyPoint.transform.SetParent(prefab.transform);
		var houses = Make.Add<UITween>("houses", prefab.transform);
		// This tween carries the HousedHide id, and the panel's HideHoused and ShowHoused calls
		// act on it.
		houses.id = "HousedHide";
		Host.RegisterResource("UI/SettingPanel", prefab);
		Scene("Garage", () =>
		{
			var db = ScriptableObject.CreateInstance<WidgetDatabase>();
			// The database maps the SettingPanel id to the registered resource path, so Push can
			// instantiate it.
			db.Add(new WidgetData { Id = WidgetName.SettingPanel, perfabPath = "UI/SettingPanel" });
			Make.Add<WidgetManager>().database = db;
		});

		var shown = (SettingPanelW)WidgetManager.Instance.Push(WidgetName.SettingPanel, false);
		Assert.True(shown.gameObject.activeInHierarchy);
		// The pushed panel is active and on top of the widget stack.
		Assert.True(WidgetManager.Instance.CheckTopWidget(WidgetName.SettingPanel));
		// No reward has been recorded for today, so the daily mark is shown.
		Assert.True(shown.dailyPoint.activeSelf);

		// Today's reward taken: shown again, the mark is off.
		PlayerPrefs.SetInt("NowDay", DateTime.Now.DayOfYear);
		PlayerPrefs.SetInt("HasGotADsReward", 1);
		shown.gameObject.SetActive(false);
		// Reactivating the panel reruns its check against the stored day and reward flag.
		shown.gameObject.SetActive(true);
		Assert.False(shown.dailyPoint.activeSelf);

		var cover = shown.GetComponentInChildren<UITween>();
		// HideHoused shows the cover tween. ShowHoused then hides it within 0.5 s.
		shown.HideHoused();
		Assert.True(cover.isShow && cover.gameObject.activeSelf);
		shown.ShowHoused();
		Host.Run(0.5f);
		Assert.False(cover.gameObject.activeSelf);

		// Destroying the panel object is expected to take it off the widget stack.
		UnityEngine.Object.Destroy(shown.gameObject);
		Host.Frame();
		Assert.Equal(0, WidgetManager.Instance.nowStackSize);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ScreenStaysAwakeWhileFocusedAndOneManagerIsKept()
	{
		Scene("Cover", () => Make.Add<ScreenSleepManager>("first"));
		var second = Make.Add<ScreenSleepManager>("second");
		Host.Frame(2);
		// The second manager is destroyed within two frames, so only the first is kept.
		Assert.True(second == null);

		// Focus gained means the screen never sleeps. Focus lost hands sleep back to the system
		// setting. Resuming from pause sets never-sleep again.
		Host.Focus(true);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Host.Focus(false);
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		Host.Pause(false);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

		UnityEngine.SceneManagement.SceneManager.LoadScene("Garage");
		Host.Frame();
		// The manager survives the load of another scene.
		Assert.NotNull(Find<ScreenSleepManager>());
		// Quitting gives sleep back to the system setting.
		Application.Quit();
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
	}
}
