// Stand-in for Unity's UnityEngine.Resources, TextAsset and ScriptableObject. Assets are what the
// host registered under a path, text files shipped in the build's Resources folder, or, for missing
// art (sprites, textures, audio clips, materials), a blank placeholder; a missing prefab is null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Serializer.InitDefaults(so);
			so.name = "";
			Engine.Call(so, "Awake", null, out _);
			Engine.Call(so, "OnEnable", null, out _);
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;
		public Object asset { get { return m_Asset; } }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		internal static Func<Type, string, Object> s_Placeholder;

		internal static void Reset() { s_Registered.Clear(); s_Loaded.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// Unity returns null when nothing is found at the path; here, for a missing asset,
		/// s_Placeholder may build one, cached under the type name and path so repeated loads give
		/// the same object.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found = Find(path, systemTypeInstance);
			if (found != null) return found;
			if (s_Placeholder == null) return null;
			string key = systemTypeInstance.Name + ":" + path;
			if (!s_Loaded.TryGetValue(key, out found) || found == null)
			{
				found = s_Placeholder(systemTypeInstance, path);
				if (found != null) { found.name = Path.GetFileName(path); s_Loaded[key] = found; }
			}
			return found;
		}

		static Object Find(string path, Type type)
		{
			path = path.Replace('\\', '/').Trim('/');
			if (s_Registered.TryGetValue(path, out Object asset) && asset != null)
			{
				if (type.IsInstanceOfType(asset)) return asset;
				if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			}
			if (!(type == typeof(Object) || type == typeof(TextAsset))) return null;
			if (s_Loaded.TryGetValue("text:" + path, out Object text)) return text;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
			if (file == null) return null;
			var ta = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			s_Loaded["text:" + path] = ta;
			return ta;
		}

		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type type)
		{
			path = path.Replace('\\', '/').Trim('/');
			return s_Registered.Where(p => (path == "" || p.Key == path || p.Key.StartsWith(path + "/")) && p.Value != null)
				.OrderBy(p => p.Key).Select(p => Find(p.Key, type)).Where(o => o != null).ToArray();
		}
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		/// <summary>
		/// The request is already done when returned; Unity finishes it on a later frame.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var r = new ResourceRequest { m_Asset = Load(path, type) };
			r.Finish();
			return r;
		}
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
		/// <summary>
		/// Empty here: the asset stays loaded, whereas Unity unloads it from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Object.FindObjectsOfType<T>(true); }
	}
}
