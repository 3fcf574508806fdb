// Stand-in for Unity's UnityEngine.SceneManagement and AsyncOperation. Scenes are names in the
// host's build list; loading one destroys the old scene's objects (but those kept by
// DontDestroyOnLoad) and runs the host's builder for the new one, as the scene's file would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal float m_Progress;
		internal bool m_Done;
		internal Action m_OnActivate;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Progress; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		/// <summary>
		/// A plain event: a handler added after Finish never runs, whereas Unity invokes a handler
		/// added after completion right away.
		/// </summary>
		public event Action<AsyncOperation> completed;
		internal void Finish() { m_Progress = 1f; m_Done = true; completed?.Invoke(this); }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		readonly int m_Handle;
		internal Scene(int handle) { m_Handle = handle; }
		/// <summary>
		/// The handle here is the build index itself; Unity's scene handles are numbers separate
		/// from build indices.
		/// </summary>
		public int handle { get { return m_Handle; } }
		public int buildIndex { get { return m_Handle >= 0 && m_Handle < SceneManager.s_BuildList.Count ? m_Handle : -1; } }
		public string name { get { return m_Handle == -1 ? "DontDestroyOnLoad" : buildIndex >= 0 ? SceneManager.s_BuildList[m_Handle] : ""; } }
		public string path { get { return "Assets/Scenes/" + name + ".unity"; } }
		public bool isLoaded { get { return SceneManager.s_Loaded.Contains(m_Handle); } }
		public bool IsValid() { return buildIndex >= 0 || m_Handle == -1; }
		public int rootCount { get { return GetRootGameObjects().Length; } }
		public GameObject[] GetRootGameObjects() { int h = m_Handle; return Engine.LiveObjects().Where(g => g.transform.parent == null && g.scene.handle == h).ToArray(); }
		public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
		public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
		public override bool Equals(object o) { return o is Scene s && s == this; }
		public override int GetHashCode() { return m_Handle; }
	}

	public static class SceneManager
	{
		internal static readonly List<string> s_BuildList = new List<string>();
		internal static readonly List<int> s_Loaded = new List<int>();
		internal static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		internal static int s_Active = -2;
		static readonly List<(int scene, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(int, LoadSceneMode, AsyncOperation)>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		public static int sceneCount { get { return s_Loaded.Count; } }
		public static int sceneCountInBuildSettings { get { return s_BuildList.Count; } }
		public static Scene GetActiveScene() { return new Scene(s_Active); }
		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded) return false;
			Scene old = GetActiveScene();
			s_Active = scene.handle;
			activeSceneChanged?.Invoke(old, scene);
			return true;
		}
		public static Scene GetSceneAt(int index) { return new Scene(s_Loaded[index]); }
		/// <summary>
		/// Unity searches only loaded scenes and gives an invalid Scene on no match; here any
		/// build-list name gives its scene, loaded or not, and an unknown name gives handle -1,
		/// which this stub reads as the valid DontDestroyOnLoad scene.
		/// </summary>
		public static Scene GetSceneByName(string name) { return new Scene(s_BuildList.IndexOf(name)); }
		/// <summary>
		/// Unity returns a valid Scene only when the scene at that index is loaded; here any index
		/// is wrapped as it is.
		/// </summary>
		public static Scene GetSceneByBuildIndex(int buildIndex) { return new Scene(buildIndex); }

		static int Index(string sceneName)
		{
			int i = s_BuildList.IndexOf(sceneName);
			if (i < 0) i = s_BuildList.FindIndex(n => n.EndsWith("/" + sceneName));
			return i;
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(Index(sceneName), mode, sceneName); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(sceneBuildIndex, mode, "#" + sceneBuildIndex); }
		static void LoadScene(int index, LoadSceneMode mode, string asked)
		{
			if (index < 0 || index >= s_BuildList.Count) { Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings."); return; }
			var op = new AsyncOperation { m_Progress = 0.9f };
			s_Pending.Add((index, mode, op));
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(Index(sceneName), mode, sceneName); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(sceneBuildIndex, mode, "#" + sceneBuildIndex); }
		static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode, string asked)
		{
			if (index < 0 || index >= s_BuildList.Count) { Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings."); return null; }
			var op = new AsyncOperation();
			s_Pending.Add((index, mode, op));
			return op;
		}
		public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(Index(sceneName)); }
		/// <summary>
		/// Unity returns null for a scene that isn't loaded; here the unload happens at once and a
		/// finished operation comes back either way.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
		{
			Unload(sceneBuildIndex);
			var op = new AsyncOperation(); op.Finish(); return op;
		}
		public static bool UnloadScene(string sceneName) { Unload(Index(sceneName)); return true; }

		static void Unload(int index)
		{
			if (!s_Loaded.Contains(index)) return;
			Engine.UnloadScene(index);
			s_Loaded.Remove(index);
			sceneUnloaded?.Invoke(new Scene(index));
		}

		/// Loading moves on each frame: progress rises by a tenth a frame and holds at 0.9 while the
		/// scene's activation is not allowed.
		internal static void UpdateAsync()
		{
			foreach (var p in s_Pending) if (p.op.m_Progress < 0.9f) p.op.m_Progress = Mathf.Min(0.9f, p.op.m_Progress + 0.1f);
		}

		internal static void ApplyPending()
		{
			while (s_Pending.Count > 0)
			{
				var p = s_Pending[0];
				if (p.op.m_Progress < 0.9f || !p.op.allowSceneActivation) return;
				s_Pending.RemoveAt(0);
				Activate(p.scene, p.mode);
				p.op.Finish();
			}
		}

		internal static void Activate(int index, LoadSceneMode mode)
		{
			Scene old = GetActiveScene();
			if (mode == LoadSceneMode.Single)
				foreach (int s in s_Loaded.ToArray()) Unload(s);
			Engine.UnloadScene(index);
			if (!s_Loaded.Contains(index)) s_Loaded.Add(index);
			s_Active = index;
			Time.s_LevelLoadTime = Time.time;
			if (s_Builders.TryGetValue(s_BuildList[index], out Action build)) build();
			if (mode == LoadSceneMode.Additive && old.isLoaded) s_Active = old.handle;
			else if (old.handle != index) activeSceneChanged?.Invoke(old, GetActiveScene());
			sceneLoaded?.Invoke(new Scene(index), mode);
			Engine.BroadcastAll("OnLevelWasLoaded", index);
		}

		internal static void Reset()
		{
			s_BuildList.Clear(); s_Loaded.Clear(); s_Builders.Clear(); s_Pending.Clear(); s_Active = -2;
			sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
		}
	}
}
