using System;
using System.Linq;
using DarkTonic.MasterAudio;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;
using static LevelScene;

public class TruckMissionTests
{
	CarParkGameRule rule;
	CarParkUICtrl ui;
	VehicleType truckId;

	public TruckMissionTests()
	{
		// xUnit makes a new instance for each test, so this reset and the registrations below run
		// before every test.
		LevelScene.Fresh();
		truckId = Hidden("TruckId").AddComponent<VehicleType>();
		truckId.Reset();   // the id asset, as the editor's Reset left it: its own id
		var park = new GameObject("ParkInfo");
		// The resource key matches the one that Area loads at its parkinfo step.
		park.AddComponent<ParkInfo>().bar = Make.Add<Image>("bar", park.transform);
		Host.RegisterResource("ParkInfo", park);
	}

	/// <summary>
	/// Unpacks the scene's rule and UI controller into the fields. The camera vehicle is the truck
	/// id, and reward rows are left out.
	/// </summary>
	void Scene(ModeTypes mode) => (rule, ui) = LevelScene.Scene(mode, cameraVehicle: truckId, rewardRows: false);

	/// The player's vehicle as its prefab holds it, with a "Connect" point; a truck unless id says otherwise.
	VehicleType Car(string name, Vector3 at, VehicleType id = null) => LevelScene.Car(at, name, id ?? truckId, connect: true);

	/// <summary>
	/// Builds a park area at a world point, with a centre trigger and four side triggers as
	/// children.
	/// </summary>
	static ParkArea Area(string name, Transform parent, Vector3 at)
	{
		var go = Hidden(name, parent);
		go.transform.position = at;
		var area = go.AddComponent<ParkArea>();
		area.center = Make.Add<ParkTriger>("center", go.transform);
		area.Sides = Enumerable.Range(0, 4).Select(i => Make.Add<ParkTriger>("side" + i, go.transform)).ToArray();
		area.parkinfo = Resources.Load<GameObject>("ParkInfo");
		// Activation comes after every field is set, so Unity's Awake and OnEnable find them
		// filled in.
		go.SetActive(true);
		return area;
	}

	/// <summary>
	/// Simulates a vehicle entering the area's centre trigger, using the first BoxCollider under
	/// it. It then runs 2.5 seconds so the parking can complete.
	/// </summary>
	static void Park(ParkArea area, Component car)
	{
		Host.Send(area.center.gameObject, "OnTriggerEnter", car.GetComponentInChildren<BoxCollider>());
		Host.Run(2.5f);
	}

	/// <summary>
	/// Registers a widget prefab under "UI/" plus its id. It adds a database entry whose path
	/// equals that resource key.
	/// </summary>
	static T Widget<T>(WidgetDatabase db, WidgetName id) where T : Widget
	{
		var prefab = new GameObject(id.ToString(), typeof(RectTransform));
		var w = prefab.AddComponent<T>();
		Host.RegisterResource("UI/" + id, prefab);
		db.Add(new WidgetData { Id = id, perfabPath = "UI/" + id });
		return w;
	}

	/// The truck mode's widgets and dialogs, as the level scene and its prefabs hold them.
	static void TruckUi()
	{
		var db = ScriptableObject.CreateInstance<WidgetDatabase>();
		var tip = Widget<ItemsTipW>(db, WidgetName.ChangePositionAnimation);
		tip.anims = new GetRewardAnim[0];
		tip.particl = new GameObject[0];
		var mission = Widget<MissionW>(db, WidgetName.MissionPanel);
		Fill(mission, mission.transform, rewardRows: false);
		Make.Add<WidgetManager>("Widgets").database = db;
		var guide = Hidden("Guide");
		guide.AddComponent<Guider>();
		Host.RegisterResource("Guide_ChangePosition", guide);
		guide.SetActive(true);
		// A FinalPosition of type FWindow is added to the scene.
		Make.Add<FinalPosition>("FWindow").positionType = FinalPosition.PositionType.FWindow;
		var dialog = new GameObject("Dialog", typeof(RectTransform)).AddComponent<InfoWindowsCtrl>();
		dialog.info = Make.Add<Text>("info", dialog.transform);
		dialog.ok = new GameObject("ok"); dialog.yes = new GameObject("yes"); dialog.no = new GameObject("no");
		var pay = Make.Add<UnlockTypePanel>("unlock", dialog.transform);
		// The cash unlock costs 300 coins, which the last teleport of the delivery test deducts.
		pay.unLockItem.coin = 300;
		pay.unLockItem.goodCount = -1;
		dialog.unlockTypePanels.Add(pay);
		Host.RegisterResource("Dialog", dialog.gameObject);
	}

	/// The "Level/TruckMissionManager" prefab: start node and truck switch, crane and view nodes,
	/// two pickups with their trailer prefabs and one drop-off point.
	TruckMissionManager TruckPrefab()
	{
		var go = Hidden("TruckMissionManager");
		var m = go.AddComponent<TruckMissionManager>();
		m.nearstTrailPoints = null;   // the prefab holds no point; the field's "new" is no object in Unity
		m.sourcePointStartPosition = new GameObject("start").transform;
		m.sourcePointStartPosition.SetParent(go.transform, false);
		m.missionHandle = Make.Add<MissionHandle>("handle", go.transform);
		m.missionHandle.nodesSave = new System.Collections.Generic.List<MissionNodeData>();
		var place = Make.Add<SetCarPositionNode>("place", m.missionHandle.transform);
		place.nowCarType = CarType.Truck;
		place.view = new GameObject("view");
		place.view.transform.SetParent(place.transform);
		// The change node's target is the same truck id that the player's truck prefab carries.
		Make.Add<ChangeVehicleNode>("change", m.missionHandle.transform).targetVehicleType = truckId;
		m.viewNode = Make.Add<AnimatorViewNode>("view", go.transform);
		m.viewNode.cameraViewName = "CraneView";
		m.viewNode.useSelfAsTarget = true;
		m.viewDelayTime = 0.5f;
		m.craneNode = Make.Add<CraneAnimatorNode>("crane", go.transform);
		// The crane node and the crane item below share itemId 1101.
		m.craneNode.itemId = 1101;
		m.craneDelayTime = 2;
		Make.Add<CraneAnimatorItem>("craneItem", go.transform).itemId = 1101;
		m.cargoSkinPrefab = Make.Add<CargoRandomSkin>("cargoSkin", go.transform);
		// The delivery test expects this mesh index on the cargo once the crane delay has passed.
		m.cargoSkinPrefab.meshIndex = 1;
		foreach (var z in new[] { 30, -80 })
		{
			var p = Make.Add<TruckMissionSourcePoint>("pickup" + z, go.transform);
			p.transform.position = new Vector3(0, 0, z);
			p.cargoSkin = Skin("cargo", p.transform);
			var trail = p.trailPrefab = Make.Add<GetBodyNode>("trail", p.transform);
			// Each pickup's park area sits at the pickup's own position.
			trail.parkAre = Area("pickupArea", trail.transform, p.transform.position);
			var body = new GameObject("body");
			body.transform.SetParent(trail.transform);
			body.AddComponent<Rigidbody>().isKinematic = true;
			body.AddComponent<CharacterJoint>();
			body.AddComponent<CargoZoneInVehicleRandom>();
			var trailer = body.AddComponent<Trailer>();
			trailer.center = new GameObject("centre").transform;
			trailer.center.SetParent(body.transform);
			Skin("load", body.transform).enabled = false;
			// The body the truck is joined to on parking is the Trailer body built above. The
			// delivery test asserts this with nowConnetBody.
			trail.parkAre.gameObject.AddComponent<ConnectBodyToTruck>().body = body;
			m.trailPoints.Add(p);
		}
		var drop = Make.Add<TruckMissionPoint>("drop", go.transform);
		drop.missionTime = 20;
		drop.sourcePointStartPosition = new GameObject("dropStart").transform;
		drop.sourcePointStartPosition.SetParent(drop.transform);
		// The drop-off start lies 20 units short of the drop area at (200, 0, 200). The free
		// teleport must land exactly here.
		drop.sourcePointStartPosition.position = new Vector3(200, 0, 180);
		var unlock = Make.Add<UnlockBodyNode>("dropArea", drop.transform);
		unlock.parckAre = Area("dropArea", unlock.transform, new Vector3(200, 0, 200));
		drop.unlockAreaPrefabs.Add(unlock);
		m.truckMissionPoints.Add(drop);
		Host.RegisterResource("Level/TruckMissionManager", go);
		go.SetActive(true);
		return m;
	}

	/// <summary>
	/// A cargo skin with its own mesh filter and renderer, two empty meshes and no materials.
	/// </summary>
	static CargoRandomSkin Skin(string name, Transform parent)
	{
		var skin = Make.Add<CargoRandomSkin>(name, parent);
		skin.targetCargoMeshFilter = skin.gameObject.AddComponent<MeshFilter>();
		skin.targetCargoRenderer = skin.gameObject.AddComponent<MeshRenderer>();
		skin.cargoMeshes = new[] { new Mesh(), new Mesh() };
		skin.cargoMaterials = new Material[0];
		return skin;
	}

	/// <summary>
	/// The player's money, read from the Main singleton's user data.
	/// </summary>
	static int Money { get { return Main.Sington().GetUserData().money; } }

	[Fact]
	public void TruckDeliveryLoadsTheNearestTrailerDropsItOffAndPaysByTimeWithTeleports()
	{
		// Cleared so the count after one delivery is exactly 1.
		PlayerPrefs.DeleteKey("MissionFinishCount");
		PlayerPrefs.SetInt("ShowGuideDock", 2);   // the dock guide was seen in an earlier session
		TruckUi();
		// The truck prefab sits at the origin, the point that later teleports to the start must
		// reach.
		var truckPrefab = Car("car2", Vector3.zero);
		Host.RegisterResource("Bus/car2", truckPrefab.gameObject);
		TruckPrefab();
		Scene(ModeTypes.Truck);
		Host.Run(0.5f);
		var m = rule.truckMissionManager;
		var truck = rule.userCar.GetComponent<VehicleType>();
		Assert.Same(truck, rule.currentVehicleType);
		var near = m.trailPoints[0];
		// The nearer pickup (z = 30) becomes the nearest point and the handle's current target.
		// Both trailers start active.
		Assert.Same(near, m.nearstTrailPoints);
		Assert.True(near.trailInstance.gameObject.activeSelf && m.trailPoints[1].trailInstance.gameObject.activeSelf);
		Assert.Same(near.trailInstance, m.missionHandle.nowTarget);

		// Placing the truck at z = 28, next to the pickup, before it parks.
		truck.transform.position = new Vector3(0, 0, 28);
		var body = near.trailInstance.parkAre.GetComponent<ConnectBodyToTruck>().body;
		var cargo = near.cargoSkinInstance;
		Park(near.trailInstance.parkAre, truck);
		Assert.Same(body, truck.GetComponent<PartyBus>().nowConnetBody);
		Assert.Same(m.truckMissionPoints[0], m.currentTruckMission);
		Assert.True(m.currentTruckMission.unlockAreaInstance.gameObject.activeSelf);
		// While a trailer is loaded, the other pickup's trailer is hidden. After delivery both
		// show again.
		Assert.False(m.trailPoints[1].trailInstance.gameObject.activeSelf);
		// With viewDelayTime 0.5, the camera is expected on the view node within 1 second.
		Assert.True(Host.RunUntil(() => rule.followCamera.target == m.viewNode.transform, 1));
		// During the crane step the truck has no control and the cargo is hidden. After the
		// 2-second craneDelayTime it shows with mesh index 1.
		Assert.False(truck.canControl || cargo.gameObject.activeSelf);
		Host.Run(2);
		Assert.True(cargo.gameObject.activeSelf);
		Assert.Equal(1, cargo.meshIndex);
		Assert.True(truck.canControl);
		Assert.Same(truck, rule.currentVehicleType);

		// Past half the mission time, far from the drop-off start: the button shows with the free guide.
		truck.transform.position = new Vector3(0, 0, 100);
		Host.Run(12);
		Assert.True(ui.changeCarPositionButton.gameObject.activeSelf);
		Assert.True(ui.isFree);
		// Money is taken before the teleport. The free teleport offered with the guide must leave
		// it unchanged.
		int money = Money;
		Guider.instance.OnActionButtonClicked();
		Host.Run(7.5f);
		// The teleport puts the truck on the drop point's start, (200, 0, 180), not on the area
		// itself.
		Assert.Equal(new Vector3(200, 0, 180), truck.transform.position);
		Assert.Equal(money, Money);

		var mission = m.currentTruckMission;
		Park(mission.unlockAreaInstance.parckAre, truck);
		Assert.Null(m.currentTruckMission);
		Assert.Null(truck.GetComponent<PartyBus>().nowConnetBody);
		// The expected reward is recomputed from the rule's elapsed time. It must lie strictly
		// between the mission's minimum and maximum.
		int reward = mission.GetRewardValue(rule.time);
		Assert.InRange(reward, mission.minReward + 1, mission.maxReward - 1);
		Assert.Equal(money + reward, Money);
		Assert.Equal(reward, m.totalReward);
		Assert.Equal(1, PlayerPrefs.GetInt("MissionFinishCount"));
		Assert.Contains(mission, m.historyTruckMissionPoints);
		// Finishing clears the current mission and disconnects the body. It adds the reward to
		// both money and the manager total, and shows every trailer again.
		Assert.True(m.trailPoints.All(p => p.trailInstance.gameObject.activeSelf));

		// No delivery now: the next teleport goes to the start, by a watched ad or else by coins.
		IronSource.Agent.rewardedVideoAvailable = true;
		// With no mission running, the teleport target is the start at the origin. Payment is by
		// ad when a video is available.
		rule.ChangeCarPosiiton();
		Assert.Equal(InfoWindowsCtrl.changeCarPositionByWatchAd, UnityEngine.Object.FindObjectOfType<InfoWindowsCtrl>().info.text);
		UnityEngine.Object.FindObjectOfType<InfoWindowsCtrl>().unlockTypePanels[0].UnLockByWatchAd();
		Host.Run(7.5f);
		Assert.Equal(Vector3.zero, truck.transform.position);
		Assert.Equal(money + reward, Money);

		// With no video, the dialog offers cash. Paying deducts the 300 coins set on the unlock
		// panel: money + reward - 300.
		IronSource.Agent.rewardedVideoAvailable = false;
		truck.transform.position = new Vector3(0, 0, 100);
		rule.ChangeCarPosiiton();
		var dialog = UnityEngine.Object.FindObjectOfType<InfoWindowsCtrl>();
		Assert.Equal(InfoWindowsCtrl.changeCarPositionBySpendCash, dialog.info.text);
		dialog.unlockTypePanels[0].UnLockByCashBuy();
		Host.Run(7.5f);
		Assert.Equal(Vector3.zero, truck.transform.position);
		Assert.Equal(money + reward - 300, Money);
		Assert.Empty(Host.exceptions);
		Assert.DoesNotContain(Host.log, l => l.Contains("killed after an error"));
	}

	/// <summary>
	/// Adds a mission node as a child of the level, with its nodeName set to its type name.
	/// </summary>
	static T Node<T>(GameObject level) where T : MissionNode
	{
		var node = Make.Add<T>(typeof(T).Name, level.transform);
		node.nodeName = typeof(T).Name;
		return node;
	}

	[Fact]
	public void LevelNodesConnectTheBodyParkTheCarSwitchTheViewAndLoadCargo()
	{
		// Builds the "Level/Level1" template. Its nodes, in order, are: change vehicle,
		// force-connect, get body, park, camera view, cargo area and an end node.
		var level = Hidden("Level1");
		level.AddComponent<MissionHandle>();
		// autoCreat is turned off on the road map creator.
		level.AddComponent<RoadMapCreator>().autoCreat = false;
		Node<ChangeVehicleNode>(level).targetVehicleType = truckId;
		var force = Node<ForceToConnectFouNode>(level);
		force.connectVehicleType = truckId;
		var get = Node<GetBodyNode>(level);
		get.parkAre = Area("bodyArea", get.transform, Vector3.zero);
		var body = new GameObject("body");
		body.transform.SetParent(get.parkAre.transform);
		body.AddComponent<Rigidbody>().isKinematic = true;
		body.AddComponent<CharacterJoint>();
		get.parkAre.gameObject.AddComponent<ConnectBodyToTruck>().body = body;
		var park = Node<ParkCarNode>(level);
		park.parckAre = Area("parkArea", park.transform, new Vector3(8, 0, 6));
		var view = Node<AnimatorViewNode>(level);
		view.fadeToChange = true;
		view.cameraViewName = "Camera1";
		view.viewTargetId = 1102;
		var cargoNode = Node<CargoAreaMissionNode>(level);
		cargoNode.inVehicleArea = true;
		cargoNode.parkAre = Area("cargoArea", cargoNode.transform, Vector3.zero);
		cargoNode.parkAre.gameObject.AddComponent<ConnectCargoToDisc>();
		var end = Node<NoUseNode>(level);
		// A second vehicle id, distinct from the truck's, so the cargo node targets the carrier
		// and not the player's car.
		var carrierId = Hidden("CarrierId").AddComponent<VehicleType>();
		carrierId.Reset();
		cargoNode.targetVehileType = carrierId;
		Host.RegisterResource("Level/Level1", level);
		level.SetActive(true);

		// The scene: the player's car, a loaded cargo truck, the crane's disc and the view target.
		var carrier = Car("carrier", new Vector3(30, 0, 0), carrierId);
		carrier.GetComponentInChildren<BoxCollider>().name = "body";
		var zone = Make.Add<CargoZoneInVehicle>("zone", carrier.transform);
		zone.containLocks = new ContainLock[0];
		zone.missionPositionRoot = new GameObject("slot").transform;
		zone.missionPositionRoot.SetParent(zone.transform);
		zone.missionPositionRoot.localPosition = new Vector3(0, 1, -2);
		var cargo = Make.Add<Cargocontrol>("cargo");
		cargo.cargoType = 3;
		// The cargo is 2 units tall. The cargo node is later expected 2 units above the slot, and
		// its park type is expected to equal cargoType 3.
		cargo.cargoSize = new Vector3(1, 2, 4);
		var combos = cargo.triggerCombos = cargo.gameObject.AddComponent<CraneLimitTriggerCombos>();
		combos.forward = Make.Add<CraneLimitTrigger>("f", cargo.transform); combos.backward = Make.Add<CraneLimitTrigger>("b", cargo.transform);
		combos.left = Make.Add<CraneLimitTrigger>("l", cargo.transform); combos.right = Make.Add<CraneLimitTrigger>("r", cargo.transform);
		combos.up = Make.Add<CraneLimitTrigger>("u", cargo.transform); combos.down = Make.Add<CraneLimitTrigger>("d", cargo.transform);
		zone.SetCargo(cargo);
		var crane = Make.Add<Rigidbody>("crane");
		var disc = Make.Add<DiscControl>("disc", crane.transform);
		disc.crane = Hidden("craneCtrl").AddComponent<CraneControl>();
		disc.triggerCombos = new CraneLimitTriggerCombos[0];
		disc.cargoConnectRoot = new GameObject("hook").transform;
		disc.cargoConnectRoot.SetParent(disc.transform);
		disc.cargoRotationAdjustRoot = disc.cargoAreaTrigger = disc.transform;
		// One trigger is shared by the disc and the cargo node. The test later asserts that it is
		// given the cargo area's centre trigger.
		disc.parkCenterTrigger = cargoNode.parkAreaCenterTrigger = Make.Add<ParkAreaCenterTrigger>("discCentre", disc.transform);
		// Park hits with the first BoxCollider under the disc, so this collider is the one that
		// enters the cargo area.
		Make.Add<BoxCollider>("ParkCube", disc.transform);
		var target = Make.Add<AnimatorViewTarget>("viewTarget");
		// Same id as the view node's viewTargetId, and the camera is expected to move to this
		// target.
		target.viewTargetId = 1102;
		target.viewTarget = target.transform;

		Scene(ModeTypes.Mission);
		var car = Car("car", Vector3.zero);
		rule.userCar = car.targetVehicle;
		Host.Frame(3);
		Assert.Same(car, rule.currentVehicleType);
		// Finds the live copy of a node. The template children stay under the level object, so the
		// single instance parented elsewhere is the one the scene runs.
		T Live<T>() where T : MissionNode { return UnityEngine.Object.FindObjectsOfType<T>(true).Single(n => n.transform.parent != level.transform); }
		force = Live<ForceToConnectFouNode>(); get = Live<GetBodyNode>(); park = Live<ParkCarNode>();
		view = Live<AnimatorViewNode>(); cargoNode = Live<CargoAreaMissionNode>(); end = Live<NoUseNode>();
		// The body is read again from the live copy, because the template's body is not the one
		// the scene joins.
		body = get.parkAre.GetComponent<ConnectBodyToTruck>().body;

		// Force-connect: the body is joined at once, the get-body step is skipped, parking starts once.
		Assert.Same(body, car.GetComponent<PartyBus>().nowConnetBody);
		Assert.Same(car.GetComponent<Rigidbody>(), body.GetComponent<CharacterJoint>().connectedBody);
		Assert.False(get.isActive || get.parkAre.gameObject.activeSelf);
		// Finished nodes have "-Finish" appended to their names.
		Assert.EndsWith("-Finish", force.name);
		Assert.True(park.isActive && park.parckAre.gameObject.activeSelf);
		// The BodyConnect sound has not played at this point, even though the body is already
		// joined. It is expected only after the disc takes the cargo.
		Assert.DoesNotContain("BodyConnect", MasterAudio.PlayedSounds);

		// Park the car: it is snapped onto the centre, then the view node takes the camera.
		Host.Send(park.parckAre.center.gameObject, "OnTriggerEnter", car.GetComponentInChildren<BoxCollider>());
		Host.Run(2.1f);
		// The car is snapped exactly onto the park area's point, (8, 0, 6).
		Assert.Equal(new Vector3(8, 0, 6), car.transform.position);
		Assert.False(park.isActive || park.parckAre.gameObject.activeSelf);
		Assert.True(view.isActive);
		Assert.False(car.canControl);
		Assert.True(Host.RunUntil(() => rule.followCamera.target == target.transform, 0.6f));

		// Then the cargo node sits on the truck's cargo, lifted by its height, until the disc parks on it.
		Assert.True(Host.RunUntil(() => cargoNode.isActive, 0.5f));
		Assert.Same(zone.missionPositionRoot, cargoNode.transform.parent);
		// The slot's world position plus 2 on y, the cargo's height from cargoSize (1, 2, 4).
		Assert.Equal(zone.missionPositionRoot.position + Vector3.up * 2, cargoNode.transform.position);
		Assert.Equal(3, cargoNode.parkAre.targetParkType);
		Assert.Same(cargoNode.parkAre.center, cargoNode.parkAreaCenterTrigger.centerTrigger);
		Park(cargoNode.parkAre, disc);
		// Parking the disc moves the cargo from the carrier's zone onto the disc's hook, leaving
		// the zone empty, then finishes the end node.
		Assert.Same(cargo, disc.currentCargo);
		Assert.Same(disc.cargoConnectRoot, cargo.transform.parent);
		Assert.True(zone.IsEmpty);
		Assert.Null(zone.currentCargo);
		Assert.False(cargoNode.parkAre.gameObject.activeSelf);
		Assert.Contains("BodyConnect", MasterAudio.PlayedSounds);
		Assert.EndsWith("-Finish", end.name);
		Assert.Empty(Host.exceptions);
		Assert.DoesNotContain(Host.log, l => l.Contains("killed after an error"));
	}
}
