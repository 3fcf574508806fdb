// The engine stand-in's own bookkeeping (not a Unity API): live objects, the MonoBehaviour
// lifecycle, messages by name, pending destruction, and one frame of the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Engine
	{
		internal sealed class Invocation
		{
			public readonly string method; public float at; public readonly float repeat;
			public Invocation(string method, float at, float repeat) { this.method = method; this.at = at; this.repeat = repeat; }
		}

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<(Object obj, float at)> s_PendingDestroy = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static bool s_InFrame;

		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static IEnumerable<GameObject> LiveObjects() { return s_Objects.Where(g => !g.m_Destroyed && !g.m_IsAsset).ToArray(); }

		/// Ends every object; a restart keeps the build's assets (prefabs registered as Resources).
		internal static void Reset(bool keepAssets = false)
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (keepAssets && go.transform.root.gameObject.m_IsAsset) continue;
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
				s_Objects.Remove(go);
			}
			s_PendingDestroy.Clear();
		}

		internal static IEnumerable<Transform> Subtree(Transform root)
		{
			yield return root;
			foreach (Transform child in root.m_Children.ToArray())
				foreach (Transform t in Subtree(child)) yield return t;
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.m_Components.ToArray())
					if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
			}
		}

		internal static void Attach(GameObject go, Component c) { c.m_GameObject = go; go.m_Components.Add(c); }

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent asked for a type that is not a concrete Component: " + type);
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && go.GetComponent(req) == null && !req.IsAbstract) AddComponent(go, req);
			var c = (Component)Activator.CreateInstance(type, true);
			Serializer.InitDefaults(c);
			if (c is Transform t)
			{
				if (!(c is RectTransform) || go.transform is RectTransform) return go.transform;
				RectTransform.Adopt(go.transform, (RectTransform)t);
				go.ReplaceTransform(t);
				return t;
			}
			Attach(go, c);
			if (go.activeInHierarchy) Awaken(c);
			return c;
		}

		/// Awake then OnEnable, as Unity does when a component becomes active for the first time.
		static void Awaken(Component c)
		{
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				if (c is MonoBehaviour) Message(c, "Awake");
			}
			if (c is Behaviour b && b.m_Enabled && !b.m_EnableCalled && !c.m_Destroyed && c.gameObject.activeInHierarchy)
			{
				b.m_EnableCalled = true;
				if (c is MonoBehaviour) Message(c, "OnEnable");
			}
		}

		static void Disable(Behaviour b)
		{
			if (!b.m_EnableCalled) return;
			b.m_EnableCalled = false;
			if (b is MonoBehaviour) Message(b, "OnDisable");
		}

		internal static void UpdateEnabled(Behaviour b)
		{
			if (b.m_Destroyed || b.gameObject == null || !b.gameObject.activeInHierarchy || !b.m_Awoken) return;
			if (b.m_Enabled) Awaken(b); else Disable(b);
		}

		internal static List<(GameObject go, bool active)> ActiveStates(GameObject root)
		{
			return Subtree(root.transform).Select(t => (t.gameObject, t.gameObject.activeInHierarchy)).ToList();
		}

		internal static void ApplyActivation(List<(GameObject go, bool active)> before)
		{
			foreach (var (go, was) in before)
			{
				bool now = go.activeInHierarchy;
				if (was == now || go.m_Destroyed) continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c.m_Destroyed || go.activeInHierarchy != now) continue;
					if (now) Awaken(c);
					else if (c is Behaviour b)
					{
						Disable(b);
						if (b is MonoBehaviour mb) foreach (var co in mb.m_Coroutines.ToArray()) co.Stop();
					}
				}
			}
		}

		/// Runs Awake and OnEnable over a hierarchy that was built without them (a copy or a scene).
		internal static void Activate(GameObject root)
		{
			foreach (Transform t in Subtree(root.transform).ToArray())
				if (t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.m_Components.ToArray()) if (!c.m_Destroyed) Awaken(c);
		}

		internal static GameObject CopyHierarchy(GameObject src, Dictionary<object, object> map)
		{
			var tr = (Transform)Activator.CreateInstance(src.transform.GetType(), true);
			var go = new GameObject(src.name, tr);
			go.m_IsAsset = true;
			go.tag = src.tag; go.layer = src.layer; go.m_ActiveSelf = src.m_ActiveSelf; go.isStatic = src.isStatic;
			map[src] = go; map[src.transform] = tr;
			src.transform.CopyTo(tr);
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
				Attach(go, copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_Children)
			{
				GameObject cc = CopyHierarchy(child.gameObject, map);
				cc.m_IsAsset = false;
				cc.transform.SetParentRaw(tr);
			}
			go.m_IsAsset = false;
			return go;
		}

		internal static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			if (s_PrimitiveBuilder != null) s_PrimitiveBuilder(go, type);
			return go;
		}
		internal static Action<GameObject, PrimitiveType> s_PrimitiveBuilder;

		internal static void ScheduleDestroy(Object obj, float t)
		{
			// Destroy is deferred to the end of the frame for GameObjects, Components and any call
			// made during a frame. Other objects are destroyed at once when called outside a frame
			// with no delay. Unity always waits until after the current Update loop.
			if (t <= 0f && !s_InFrame && !(obj is GameObject) && !(obj is Component)) { DestroyNow(obj); return; }
			s_PendingDestroy.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.transform.SetParentRaw(null);
				go.m_Destroyed = true;
				go.transform.m_Destroyed = true;
				s_Objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
				if (c is Behaviour b && b.m_EnableCalled) Disable(b);
				if (c is MonoBehaviour mb) { foreach (var co in mb.m_Coroutines.ToArray()) co.Stop(); mb.m_Invokes.Clear(); }
				if (c.m_Awoken && c is MonoBehaviour) Message(c, "OnDestroy");
				c.m_Destroyed = true;
				c.gameObject?.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		// ---- messages by name ----

		static MethodInfo[] Methods(Type type, string name)
		{
			lock (s_Methods)
			{
				if (s_Methods.TryGetValue((type, name), out var found)) return found;
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters && m.GetParameters().Length <= 1 && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition() && SameParams(x, m))) list.Add(m);
				return s_Methods[(type, name)] = list.ToArray();
			}
		}
		static bool SameParams(MethodInfo a, MethodInfo b) { return a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType)); }

		internal static bool HasMessage(Component c, string name) { return Methods(c.GetType(), name).Length > 0; }

		/// Calls the method of that name with the value (or none); returns what it returned.
		internal static object Call(object target, string name, object value, out bool found)
		{
			found = false;
			foreach (MethodInfo m in Methods(target.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args;
				if (ps.Length == 0) args = null;
				else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) args = new[] { value };
				else if (value != null && ps[0].ParameterType.IsPrimitive && value is IConvertible) args = new[] { Convert.ChangeType(value, ps[0].ParameterType) };
				else continue;
				found = true;
				try { return m.Invoke(target, args); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target as Object); return null; }
			}
			return null;
		}

		/// A lifecycle or engine message: an IEnumerator result runs as a coroutine, as Unity does.
		internal static void Message(Component c, string name, object value = null)
		{
			object r = Call(c, name, value, out bool found);
			if (found && r is IEnumerator e && c is MonoBehaviour mb && !c.m_Destroyed) mb.StartCoroutine(e);
		}

		internal static bool SendMessage(GameObject go, string name, object value, SendMessageOptions options, bool _)
		{
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
				object r = Call(c, name, value, out bool found);
				if (found) { any = true; if (r is IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e); }
			}
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return any;
		}

		/// Sends a message to every active MonoBehaviour (OnApplicationPause, OnApplicationQuit...).
		internal static void BroadcastAll(string name, object value = null)
		{
			foreach (MonoBehaviour mb in Behaviours()) if (HasMessage(mb, name)) Message(mb, name, value);
		}

		static MonoBehaviour[] Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is MonoBehaviour mb && mb.m_Enabled && !mb.m_Destroyed && mb.m_Awoken) list.Add(mb);
			return list.ToArray();
		}

		static void RunPhase(string name)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled && HasMessage(mb, name)) Call(mb, name, null, out _);
		}

		static void RunStarts()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				var pending = Behaviours().Where(b => !b.m_Started).ToArray();
				if (pending.Length == 0) return;
				foreach (MonoBehaviour mb in pending)
					if (!mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled) { mb.m_Started = true; Message(mb, "Start"); }
			}
		}

		static void RunCoroutines(Coroutine.Wait phase)
		{
			foreach (GameObject go in s_Objects.ToArray())
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_Destroyed)
						foreach (Coroutine co in mb.m_Coroutines.ToArray())
							if (co.Ready(phase)) co.Step();
		}

		static void RunInvokes()
		{
			foreach (GameObject go in s_Objects.ToArray())
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_Destroyed)
						foreach (Invocation inv in mb.m_Invokes.ToArray())
						{
							if (Time.time < inv.at || mb.m_Destroyed) continue;
							if (inv.repeat > 0f) inv.at += inv.repeat; else mb.m_Invokes.Remove(inv);
							Call(mb, inv.method, null, out bool found);
							if (!found) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.method + " couldn't be called.");
						}
		}

		static float s_FixedAccumulator;

		/// One frame of Unity's player loop, dt seconds of real time long.
		internal static void Frame(float dt)
		{
			s_InFrame = true;
			try
			{
				Time.Advance(dt);
				s_FixedAccumulator += Time.deltaTime;
				float frameDelta = Time.deltaTime;
				while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
				{
					s_FixedAccumulator -= Time.fixedDeltaTime;
					Time.fixedTime += Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					RunPhase("FixedUpdate");
					RunCoroutines(Coroutine.Wait.FixedUpdate);
					Time.deltaTime = frameDelta;
				}
				RunStarts();
				RunPhase("Update");
				RunInvokes();
				RunCoroutines(Coroutine.Wait.Frame);
				SceneManager.UpdateAsync();
				RunPhase("LateUpdate");
				// OnGUI runs once per frame here, while Unity calls it once for each GUI event,
				// several times in a frame.
				RunPhase("OnGUI");
				RunCoroutines(Coroutine.Wait.EndOfFrame);
				Input.EndFrame();
			}
			finally { s_InFrame = false; }
			EndOfFrame();
		}

		/// Destruction and scene changes that wait for the end of the frame.
		internal static void EndOfFrame()
		{
			foreach (var p in s_PendingDestroy.ToArray())
				if (p.at <= Time.time) { s_PendingDestroy.Remove(p); DestroyNow(p.obj); }
			SceneManager.ApplyPending();
		}

		/// Destroys every root object of the given scenes that is not kept across loads.
		internal static void UnloadScene(int scene)
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && !go.m_IsAsset && go.transform.parent == null && !go.m_DontDestroyOnLoad && go.m_Scene == scene) DestroyNow(go);
		}
	}
}
