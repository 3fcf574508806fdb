using UnityEngine;
using GameDataEditor;

/// <summary>
/// One button of the scene select page. LoadData reads its SceneData record; data is the scene's
/// unlock item, whose info describes the scene. A click on an unlocked scene makes it the player's
/// scene (nowScene, and SceneChanger.index for its place in the list); every click posts
/// FreashInfo with this button as sender, and so does the chosen scene's button on
/// FreashSceneChoose.
/// </summary>
public class SceneButton : MonoBehaviour
{
	public string key;
	public GDESceneDataData sceneData;
	public GDEUnLockItemData data;
	public GameObject lockItem;

	public void LoadData(string key)
	{
		this.key = key;
		sceneData = GDEDataExtensions.TryGetCustom<GDESceneDataData>(key);
		data = sceneData.unLockItem;
		if (lockItem != null)
		{
			lockItem.SetActive(!sceneData.isunlock);
		}
		NotificationCenter.DefaultCenter.AddObserver(this, "FreashSceneChoose");
	}

	public void OnClick()
	{
		if (sceneData.isunlock)
		{
			Main.Sington().GetUserData().nowScene = key;
			SceneChanger.index = Main.Sington().GetKeysBySchema("SceneData").IndexOf(key);
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "FreashInfo");
	}

	void FreashSceneChoose()
	{
		if (Main.Sington().GetUserData().nowScene == key)
		{
			SceneChanger.index = Main.Sington().GetKeysBySchema("SceneData").IndexOf(key);
			NotificationCenter.DefaultCenter.PostNotification(this, "FreashInfo");
		}
	}
}
