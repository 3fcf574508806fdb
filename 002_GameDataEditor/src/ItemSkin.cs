/*
 * Replaces this placeholder object with a random prefab from a skin set loaded from Resources at
 * "Skin/" + type. The new object keeps the placeholder's position, rotation, parent and scale. In
 * the Garage scene this runs on Start with SceneChanger.index.
 */
using UnityEngine;

public class ItemSkin : MonoBehaviour
{
	public static ItemSkin loadSkinItem;

	public ItemSkinMember[] skinList;

	public string type = "Tree";

	private void Start()
	{
		if (Application.loadedLevelName == "Garage")
		{
			ChangeSkin(SceneChanger.index);
		}
	}

	public void ChangeSkin(int index)
	{
		loadSkinItem = ((GameObject)Resources.Load("Skin/" + type)).GetComponent<ItemSkin>();
		// Spawns only when a random draw is at most the member's density, so density 0.3 keeps
		// about 30%. The placeholder is destroyed either way.
		if (!(Random.Range(0f, 1f) > loadSkinItem.skinList[index].density))
		{
			GameObject gameObject = (GameObject)Object.Instantiate(loadSkinItem.skinList[index].GetNewItem(), base.transform.position, base.transform.rotation);
			gameObject.transform.parent = base.transform.parent;
			gameObject.transform.localScale = base.transform.localScale;
			Object.Destroy(base.gameObject);
		}
		else
		{
			Object.Destroy(base.gameObject);
		}
	}
}
