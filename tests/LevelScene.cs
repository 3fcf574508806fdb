using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;

/// The level scene as its scene file and prefabs hold it, built in code for the level, truck and crane tests.
public static class LevelScene
{
	/// A fresh player with what the level scene finds: its scenes, the "changer" and rate-me resources, ads and SDK.
	public static void Fresh()
	{
		Make.Fresh();
		Host.SetScenes("Level", "Loading", "Garage", "Cover", "SceneSelect", "scene1");
		Host.RegisterResource("changer", new GameObject("changer").AddComponent<ChangeScene>().gameObject);
		PlayerPrefs.SetInt("ShowGarageTip1", 1);
		TimeManager.scale = 1;
		MasterAudio.PlayedSounds.Clear();
		Ads();
		var rate = new GameObject("RatemeLevelHandler");
		Host.RegisterResource("RatemeLevelHandler", rate);
		rate.AddComponent<RatemeLevelHandler>();
	}

	/// The ads manager with its events prefab and the SDK manager with its app infos; no rewarded video ready.
	public static void Ads()
	{
		IronSource.Agent.rewardedVideoAvailable = false;
		var ads = Hidden("ads");
		ads.AddComponent<IronSourceAdsManagers>().ironSourceEventsPrefab = Make.Add<IronSourceEvents>();
		ads.SetActive(true);
		Make.Add<SDKManager>().appInfos = Make.Add<AppInfos>();
	}

	public static GameObject Hidden(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	/// Every UI reference the level scene's inspector fills: texts, panels, images; with rewardRows the reward rows too.
	public static void Fill(object o, Transform parent, bool rewardRows = true)
	{
		foreach (var f in o.GetType().GetFields().Where(f => f.GetValue(o) == null || f.GetValue(o) is GameObject[] { Length: 0 } || rewardRows && f.FieldType == typeof(RewardInfo)))
		{
			var t = f.FieldType;
			object v = t == typeof(GameObject) ? Hidden(f.Name)
				: t == typeof(RewardInfo) ? new RewardInfo { rewardTotal = Make.Add<Text>(f.Name, parent) }
				: t == typeof(Transform) ? new GameObject(f.Name).transform
				: t == typeof(GameObject[]) ? new[] { new GameObject(f.Name) }
				: typeof(Graphic).IsAssignableFrom(t) || typeof(Selectable).IsAssignableFrom(t) || t == typeof(RectTransform) ? Make.Add<RectTransform>(f.Name, parent).gameObject.AddComponent(t)
				: null;
			if (v != null) f.SetValue(o, v);
		}
	}

	/// The level scene: game rule and UI controller, the arrow, the camera and a camera list for cameraVehicle.
	public static (CarParkGameRule rule, CarParkUICtrl ui) Scene(ModeTypes mode, int level = 1, VehicleType cameraVehicle = null, bool rewardRows = true)
	{
		ModeInfo.GetSington().nowModeType = mode;
		Main.Sington().nowlevel = level;
		var root = Hidden("GameRule");
		var rule = root.AddComponent<CarParkGameRule>();
		var ui = root.AddComponent<CarParkUICtrl>();
		Fill(ui, root.transform, rewardRows);
		ui.gameRule = rule;
		rule.uiCtrl = ui;
		rule.startBlackImage = Make.Add<Image>("black", root.transform);
		rule.missionArrow = new GameObject("arrow");
		rule.missionArrow.transform.SetParent(Make.Add<MissionArrow>("MissionArrow").transform);
		var cam = Hidden("camera");
		new GameObject("AnchorPoint").transform.SetParent(cam.transform);
		rule.followCamera = cam.AddComponent<SmoothFollow>();
		cam.SetActive(true);
		rule.cameraList = Make.Add<VehicleTypeCameraList>("cameras");
		rule.cameraList.dataList.Add(new VehicleTypeCameraData { cameraName = { "Camera1" }, vehicleTypeId = cameraVehicle });
		Fill(rule, root.transform, rewardRows);
		root.SetActive(true);
		return (rule, ui);
	}

	/// The player's vehicle as its prefab holds it: body, controller, type (its own id unless id), "ParkCube", with connect a "Connect" point.
	public static VehicleType Car(Vector3 at, string name = "car", VehicleType id = null, bool connect = false)
	{
		var go = Hidden(name);
		go.tag = "Player";
		go.transform.position = at;
		go.AddComponent<Rigidbody>();
		var type = go.AddComponent<VehicleType>();
		type.targetVehicle = go.AddComponent<RCCCarControllerV2>();
		type.targetVehicle.canControl = true;
		type.vehicleTypeId = id ?? type;
		go.AddComponent<PartyBus>();
		if (connect) new GameObject("Connect").transform.SetParent(go.transform, false);
		Make.Add<BoxCollider>("ParkCube", go.transform);
		go.SetActive(true);
		return type;
	}
}
