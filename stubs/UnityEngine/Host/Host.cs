// The host's part, not a Unity API: what the Unity player does around the game's scripts. The start
// program and the tests use it to set the build's scene list, build a scene's objects, register
// Resources assets, run frames of the player loop, feed input and deliver trigger and collision
// messages that the (absent) physics engine would send.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityHost
{
	public static class Host
	{
		/// Seconds of real time one frame takes.
		public static float frameTime = 1f / 60f;
		/// Whether Debug output is echoed to the console.
		public static bool echo = true;
		public static readonly List<string> log = new List<string>();
		public static readonly List<Exception> exceptions = new List<Exception>();
		public static readonly List<string> openedURLs = new List<string>();
		public static bool quit;
		/// Raised by Reset and Restart, for the stand-ins of outside packages whose static state lives as long as the player (virtual input axes).
		public static event Action onReset;

		/// Ends every object, scene, asset, clock, input and preference: a fresh player.
		public static void Reset(string prefsFile = null)
		{
			Engine.Reset();
			SceneManager.Reset();
			Resources.Reset();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Open(prefsFile);
			log.Clear(); exceptions.Clear(); openedURLs.Clear(); quit = false;
			onReset?.Invoke();
		}

		/// A restart of the game: objects, scenes and clocks go; saved preferences and the build's assets stay.
		public static void Restart()
		{
			Engine.Reset(true);
			var scenes = new List<string>(SceneManager.s_BuildList);
			var builders = new Dictionary<string, Action>(SceneManager.s_Builders);
			SceneManager.Reset();
			SceneManager.s_BuildList.AddRange(scenes);
			foreach (var b in builders) SceneManager.s_Builders[b.Key] = b.Value;
			Time.Reset();
			Input.Reset();
			quit = false;
			onReset?.Invoke();
		}

		public static void SetScenes(params string[] buildList) { SceneManager.s_BuildList.Clear(); SceneManager.s_BuildList.AddRange(buildList); }
		/// What the scene's file holds: called to build its objects when the scene loads.
		public static void OnSceneLoad(string scene, Action build) { SceneManager.s_Builders[scene] = build; }
		/// Loads a scene of the build list now, as the player does with the first one at start.
		public static void LoadScene(string scene) { SceneManager.Activate(SceneManager.s_BuildList.IndexOf(scene), LoadSceneMode.Single); }

		/// Registers an asset under a Resources path. A GameObject becomes a prefab: it leaves the scene.
		public static void RegisterResource(string path, UnityEngine.Object asset)
		{
			if (asset is GameObject go) go.m_IsAsset = true;
			Resources.s_Registered[path.Trim('/')] = asset;
		}

		public static void Frame(int count = 1) { for (int i = 0; i < count; i++) Engine.Frame(frameTime); }
		public static void Run(float seconds) { int n = Mathf.Max(1, Mathf.CeilToInt(seconds / frameTime - 1e-4f)); Frame(n); }
		/// Runs frames until the condition holds or the time is up; returns whether it held.
		public static bool RunUntil(Func<bool> condition, float maxSeconds = 10f)
		{
			for (float t = 0; t < maxSeconds; t += frameTime) { if (condition()) return true; Frame(); }
			return condition();
		}
		/// Ends the frame's pending destruction and scene changes without running a frame.
		public static void EndOfFrame() { Engine.EndOfFrame(); }

		public static void PressKey(KeyCode key) { Input.Press(key); }
		public static void ReleaseKey(KeyCode key) { Input.Release(key); }
		public static void SetAxis(string name, float value) { Input.SetAxis(name, value); }
		public static void SetTouches(params Touch[] touches) { Input.s_Touches.Clear(); Input.s_Touches.AddRange(touches); }

		public static void Pause(bool paused) { Engine.BroadcastAll("OnApplicationPause", paused); }
		public static void Focus(bool focused) { Application.isFocused = focused; Engine.BroadcastAll("OnApplicationFocus", focused); }

		/// Sends a message to every MonoBehaviour on the object, as the engine does for
		/// OnTriggerEnter, OnCollisionEnter and the like.
		public static void Send(GameObject target, string message, object value = null) { Engine.SendMessage(target, message, value, SendMessageOptions.DontRequireReceiver, false); }
	}
}
