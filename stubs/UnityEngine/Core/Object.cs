// Stand-in for Unity's UnityEngine.Object: destroyed objects equal null, Instantiate copies a
// hierarchy with its components as Unity's serializer would, Destroy takes effect at the frame's end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int s_NextId = 1;
		internal int m_InstanceID = s_NextId++;
		internal bool m_Destroyed;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return m_InstanceID; }
		public override int GetHashCode() { return m_InstanceID; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// A component made with `new` has no object behind it and equals null too, as in Unity.
		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed || o is Component c && c.m_GameObject == null; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored and assets are destroyed as well, while Unity refuses
		/// to destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			// A child object is left alone without a word here, while Unity logs a warning that
			// DontDestroyOnLoad works only on root objects.
			if (go != null && go.transform.parent == null) go.m_DontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return Engine.FindObjects(type, false).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjects(typeof(T), false).Cast<T>().ToArray(); }
		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object { return Engine.FindObjects(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjects(type, false).ToArray(); }

		public static Object Instantiate(Object original) { return Clone(original, null, false, null); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, Tuple.Create(position, rotation)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, Tuple.Create(position, rotation)); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		static Object Clone(Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> pose)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceGo = original is Component oc ? oc.gameObject : original as GameObject;
			if (sourceGo == null)
			{
				Object copy = original.CloneObject();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = Engine.CopyHierarchy(sourceGo, map);
			clone.name = sourceGo.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component src && !(src is Transform)) Serializer.CopyFields(src, (Component)pair.Value, map);
			Transform t = clone.transform;
			if (pose != null) { t.localPosition = pose.Item1; t.localRotation = pose.Item2; }
			if (parent != null)
			{
				if (pose != null || worldSpace) t.SetParent(parent, true); else t.SetParent(parent, false);
				if (pose != null) { t.position = pose.Item1; t.rotation = pose.Item2; }
			}
			Engine.Activate(clone);
			return original is Component ? (Object)map[original] : clone;
		}

		/// Memberwise copy for assets (materials, meshes, textures...); arrays and lists are copied.
		internal virtual Object CloneObject()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_InstanceID = s_NextId++;
			foreach (FieldInfo f in Serializer.AllFields(GetType(), typeof(Object)))
			{
				object v = f.GetValue(copy);
				if (v is Array a) f.SetValue(copy, a.Clone());
				else if (v is IList l && v.GetType().IsGenericType) f.SetValue(copy, Activator.CreateInstance(v.GetType(), l));
				else if (v is IDictionary d && v.GetType().IsGenericType) f.SetValue(copy, Activator.CreateInstance(v.GetType(), d));
			}
			return copy;
		}
	}

	/// Unity's serialization rules for Instantiate: public or [SerializeField] fields of the game's
	/// scripts are copied (lists, arrays and [Serializable] classes deeply, references into the copied
	/// hierarchy pointed at the copies); other fields keep the new instance's initial values.
	/// Engine components (stand-in types) copy every field.
	internal static class Serializer
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static IEnumerable<FieldInfo> AllFields(Type type, Type stop)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name.StartsWith("UnityEngine") || t.Assembly.GetName().Name == "DOTween"; }

		static FieldInfo[] Fields(Type type)
		{
			lock (s_Fields)
			{
				if (s_Fields.TryGetValue(type, out var fs)) return fs;
				var list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				{
					bool engine = IsEngineType(t);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsNotSerialized || f.IsInitOnly) continue;
						if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
					}
				}
				return s_Fields[type] = list.ToArray();
			}
		}

		internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				object v = CopyValue(f.GetValue(src), f.FieldType, map, IsEngineType(f.DeclaringType));
				if (v != Skip) f.SetValue(dst, v);
			}
		}

		/// Serialized fields of the game's scripts are never null in Unity: strings are empty,
		/// arrays and lists empty, [Serializable] classes built, as the serializer leaves them.
		internal static void InitDefaults(object target, int depth = 0)
		{
			// Nesting stops after eight levels (depth 0 to 7), while Unity's serializer goes ten
			// levels deep.
			if (depth > 7) return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (IsEngineType(f.DeclaringType)) continue;
				Type t = f.FieldType;
				object cur = f.GetValue(target);
				if (cur != null)
				{
					if (!(cur is Object) && !(cur is string) && !t.IsValueType && cur.GetType().IsDefined(typeof(SerializableAttribute), false)) InitDefaults(cur, depth + 1);
					continue;
				}
				object v = null;
				if (t == typeof(string)) v = "";
				else if (t.IsArray && t.GetArrayRank() == 1) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
				else if (!typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				{
					v = Activator.CreateInstance(t, true);
					InitDefaults(v, depth + 1);
				}
				if (v != null) f.SetValue(target, v);
			}
		}

		static readonly object Skip = new object();

		static object CopyValue(object v, Type declared, Dictionary<object, object> map, bool engine)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			Type t = v.GetType();
			// Delegates are carried over by reference here, though Unity does not serialize
			// delegate fields and leaves them at their initial value.
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
			// Events come out as a new empty instance, while Unity copies their serialized
			// persistent listeners.
			if (v is Events.UnityEventBase) return Activator.CreateInstance(t, true);
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), t.GetElementType(), map, engine); copy.SetValue(e == Skip ? a.GetValue(i) : e, i); }
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) { object c = CopyValue(e, t.GetGenericArguments()[0], map, engine); copy.Add(c == Skip ? e : c); }
				return copy;
			}
			if (t.IsValueType) return v;
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(v, copy, map);
				return copy;
			}
			return engine ? v : Skip;
		}
	}
}
