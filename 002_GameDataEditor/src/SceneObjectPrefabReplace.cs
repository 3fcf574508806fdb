/*
 * Moves a replacement object into the place of a scene object, copying its parent, hierarchy slot,
 * local position and rotation, and optionally its name and scale.
 */
using UnityEngine;
using ExtensityMethodLibrary;
public class SceneObjectPrefabReplace : MonoBehaviour {

	public GameObject targetPrefab;
	public SceneObjectPrefabList prefabList;

	public bool usePrefabName = false;
	public bool ignoreLocalScale = false;

	private static void CopyTransformInfo(Transform source, Transform target, bool usePrefabName,bool ignoreLocalScale) {
		if (!usePrefabName) {
			target.name = source.name;
		}
		// Taken before reparenting, since assigning parent keeps the world pose and alters
		// localScale; ignoreLocalScale restores this value.
		Vector3 scale = target.localScale;


		target.parent = source.parent; 
		target.SetSiblingIndex (source.GetSiblingIndex());
		target.localPosition = source.localPosition;
		target.localRotation = source.localRotation;
		if (ignoreLocalScale) {
			target.localScale = scale;
		} else {
			target.localScale = source.localScale;
		}
	}
}
