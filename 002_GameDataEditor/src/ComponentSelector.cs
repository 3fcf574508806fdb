using System.Collections.Generic;
using UnityEngine;
using ExtensityMethodLibrary;

/// <summary>
/// Collects the components of class targetTypeName in this object and its children; the
/// SelectorCondition components beside it then cull the results.
/// </summary>
public class ComponentSelector : MonoBehaviour
{
	public string targetTypeName;
	public bool includeInactive;
	public List<Component> results = new List<Component>();

	[ContextMenu("Select")]
	public void Select()
	{
		results = gameObject.GetComponentsInChildren(targetTypeName, includeInactive);
		foreach (SelectorCondition condition in GetComponents<SelectorCondition>())
		{
			condition.CullResult();
		}
	}
}
