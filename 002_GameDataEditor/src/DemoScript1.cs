/*
 * Finds components by type name on this object and its children, using the string-based extension
 * lookups from ExtensityMethodLibrary. It runs at Start and from the context menu.
 */
using System.Collections.Generic;
using UnityEngine;
using ExtensityMethodLibrary;

public class DemoScript1 : MonoBehaviour
{
	public bool includeInactive = false;

	public string targetTypeName;
	public List<Component> list = new List<Component>();
	public Component current;

	void Start()
	{
		GetComponentList();
	}
	[ContextMenu("GetComponentList")]
	public void GetComponentList()
	{
		// Stores the first match and the full list separately.
		current = this.gameObject.GetComponentInChildren(targetTypeName, includeInactive);
		list = this.gameObject.GetComponentsInChildren(targetTypeName, includeInactive);
	}
	// Update is called once per frame
	void Update()
	{

	}
}
