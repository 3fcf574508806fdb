// Stand-in for Unity's UnityEngine.Application, SystemInfo and Screen. Opened URLs and Quit are recorded by the
// host; the old level-loading calls go to SceneManager.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>
		/// Listeners always get an empty stack trace in this stub; Unity passes the call stack of
		/// the logged message.
		/// </summary>
		internal static void RaiseLog(string text, LogType type) { logMessageReceived?.Invoke(text, "", type); }

		/// <summary>
		/// These two are fixed in this stub, whereas Unity reports the real state, with isPlaying
		/// false in the editor outside play mode and isEditor true in the editor.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static bool isFocused { get; internal set; } = true;
		/// <summary>
		/// Here the platform can be set and starts as Android; in Unity it is read-only and reports
		/// the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string version { get; set; } = "1.0";
		public static string identifier { get; set; } = "com.example.game";
		public static string bundleIdentifier { get { return identifier; } }
		public static string productName { get; set; } = "Game";
		public static string companyName { get; set; } = "Company";
		public static string unityVersion { get { return "2019.4.0f1"; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		/// <summary>
		/// The folder is made under s_Root, or else under a per-process folder in the temp
		/// directory, and created on each read; Unity gives a fixed per-application location.
		/// </summary>
		public static string persistentDataPath { get { return Dir("persistent"); } }
		public static string temporaryCachePath { get { return Dir("cache"); } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		internal static string s_Root;
		static string Dir(string name)
		{
			string d = Path.Combine(s_Root ?? Path.Combine(Path.GetTempPath(), "unity-host-" + Environment.ProcessId), name);
			Directory.CreateDirectory(d);
			return d;
		}

		/// <summary>
		/// The URL is only recorded and logged; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { UnityHost.Host.openedURLs.Add(url); Debug.Log("OpenURL " + url); }
		/// <summary>
		/// Unity ends the player here, whereas this stub only sets the host's quit flag, sends
		/// OnApplicationQuit and saves PlayerPrefs, ignoring any call after the first.
		/// </summary>
		public static void Quit()
		{
			if (UnityHost.Host.quit) return;
			UnityHost.Host.quit = true;
			Engine.BroadcastAll("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }
		public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
		public static int levelCount { get { return SceneManager.sceneCountInBuildSettings; } }
		public static bool isLoadingLevel { get; internal set; }
		public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
		public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return SceneManager.LoadSceneAsync(name); }
		public static AsyncOperation LoadLevelAsync(int index) { return SceneManager.LoadSceneAsync(index); }
		public static void LoadLevelAdditive(string name) { SceneManager.LoadScene(name, LoadSceneMode.Additive); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; set; } = Environment.MachineName;
	}

	public struct Resolution { public int width; public int height; public int refreshRate; }
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 320f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool fullScreen { get; set; } = true;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		/// <summary>
		/// The refresh rate is always 60 in this stub and the safe area below always covers the
		/// whole screen, whereas Unity reports the device's values.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}
}
