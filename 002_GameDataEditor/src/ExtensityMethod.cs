using System.Collections.Generic;
using UnityEngine;

namespace ExtensityMethodLibrary
{
	/// <summary>
	/// Small helpers on lists, transforms and game objects.
	/// </summary>
	public static class ExtensityMethod
	{
		/// <summary>
		/// Removes null entries, destroyed objects included.
		/// </summary>
		public static void ClearNullItem<T>(ref List<T> list)
		{
			list.RemoveAll(item => item == null || item is Object && (item as Object) == null);
		}

		public static void SortByName<T>(ref List<T> list, bool descending) where T : Object
		{
			list.Sort((a, b) => descending ? string.CompareOrdinal(b.name, a.name) : string.CompareOrdinal(a.name, b.name));
		}

		/// <summary>
		/// True when child is below parent in the hierarchy (at any depth, not parent itself).
		/// </summary>
		public static bool HasChildNode(this Transform parent, Transform child)
		{
			for (Transform node = child.parent; node != null; node = node.parent)
			{
				if (node == parent)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The names from the root down to this node, joined by "/"; without the root's name
		/// unless includeRoot.
		/// </summary>
		public static string GetPath(this Transform node, bool includeRoot)
		{
			string path = node.name;
			for (Transform parent = node.parent; parent != null; parent = parent.parent)
			{
				if (parent.parent != null || includeRoot)
				{
					path = parent.name + "/" + path;
				}
			}
			return path;
		}

		public static void SetGameObjectLayer(this GameObject target, int layer, bool includeChildren)
		{
			target.layer = layer;
			if (includeChildren)
			{
				foreach (Transform child in target.transform)
				{
					child.gameObject.SetGameObjectLayer(layer, true);
				}
			}
		}

		/// <summary>
		/// Destroys at once (the callers clear null entries right after), in edit mode too.
		/// </summary>
		public static void DestroyObject(this GameObject target)
		{
			Object.DestroyImmediate(target);
		}

		/// <summary>
		/// The first component in this object or its children whose class has that name.
		/// </summary>
		public static Component GetComponentInChildren(this GameObject target, string typeName, bool includeInactive)
		{
			List<Component> list = target.GetComponentsInChildren(typeName, includeInactive);
			return list.Count > 0 ? list[0] : null;
		}

		public static List<Component> GetComponentsInChildren(this GameObject target, string typeName, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			foreach (Component component in target.GetComponentsInChildren<Component>(includeInactive))
			{
				if (component.GetType().Name == typeName || component.GetType().FullName == typeName)
				{
					list.Add(component);
				}
			}
			return list;
		}
	}
}
