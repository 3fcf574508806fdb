/*
 * Puts this object, and optionally its children, on a named layer, either in Awake or in Start
 * depending on initInAwake.
 */
using UnityEngine;
using ExtensityMethodLibrary;
public class SetGameObjectLayer : MonoBehaviour {

	public string targetlayerName = "Ground";
	public bool includeChildren = true;
	public bool initInAwake = true;
	public void Reset()
	{
		targetlayerName = LayerMask.LayerToName (gameObject.layer);
	}
	public void Awake()
	{
		if (initInAwake) {
			SetToTargetLayer();
		}
	}
	public void Start()
	{
		if (!initInAwake) {
			SetToTargetLayer();
		}
	}
	[ContextMenu("SetToTargetLayer")]
	public void SetToTargetLayer()
	{
		// NameToLayer returns -1 for a name not defined in the project.
		gameObject.SetGameObjectLayer (LayerMask.NameToLayer (targetlayerName), includeChildren);
	}
}
