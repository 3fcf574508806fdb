/*
 * Plays level scenes and checks wins, fails, rewards, parking, vehicle moves, free-ride check
 * points, bus passengers and ray casts. Each test clears the recorded analytics events and calls
 * LevelScene.Fresh. Scene stores the game rule and UI that LevelScene.Scene builds for a mode and
 * level, and the tests read these fields. Level prefabs are registered as Level/Level<n> so the
 * scene can load them. Host.Run, Host.Frame and Host.Send drive time and trigger messages
 * directly.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using UnityHost;
using Xunit;
using static LevelScene;

public class LevelFlowTests
{
	CarParkGameRule rule;
	CarParkUICtrl ui;

	public LevelFlowTests()
	{
		Firebase.Analytics.FirebaseAnalytics.events.Clear();
		LevelScene.Fresh();
	}

	/// <summary>
	/// Unpacks the rule and UI pair into the two fields.
	/// </summary>
	void Scene(ModeTypes mode, int level = 1) => (rule, ui) = LevelScene.Scene(mode, level);

	/// A level prefab "Level/Level" + n: a mission handle with its nodes, started by RoadMapCreator.
	static GameObject LevelPrefab(int n, params Type[] nodes)
	{
		var go = new GameObject("Level" + n);
		go.AddComponent<MissionHandle>();
		// autoCreat is set to false on the road map creator; each node type becomes a child object
		// named after its type, with that name as nodeName.
		go.AddComponent<RoadMapCreator>().autoCreat = false;
		foreach (var t in nodes)
		{
			var node = (MissionNode)new GameObject(t.Name).AddComponent(t);
			node.nodeName = t.Name;
			node.transform.SetParent(go.transform);
		}
		Host.RegisterResource("Level/Level" + n, go);
		return go;
	}

	int Money { get { return Main.Sington().GetUserData().money; } set { Main.Sington().GetUserData().money = value; } }

	/// <summary>
	/// The trigger scripts tested here tell the car apart by its Player tag.
	/// </summary>
	static BoxCollider Player(string name = "car")
	{
		var c = Make.Add<BoxCollider>(name);
		c.gameObject.tag = "Player";
		return c;
	}

	/// <summary>
	/// Runs the level for the given seconds, sends the end trigger a Player collider, then runs 5 s
	/// so the win panel and its reward animation finish; the elapsed seconds set the star count.
	/// </summary>
	void Win(int seconds)
	{
		Host.Run(seconds);
		Host.Send(UnityEngine.Object.FindObjectOfType<EndTriger>().gameObject, "OnTriggerEnter", Player());
		Host.Run(5);
	}

	/// <summary>
	/// True if any log line reports a tween killed after an error; the reward tests use it to show
	/// their animations ran without that error.
	/// </summary>
	static bool TweenFailed() { return Host.log.Any(l => l.Contains("killed after an error")); }

	[Fact]
	public void MissionLevelWinsOnMissionCompleteWithStarsUnlockAndReward()
	{
		Make.Add<EndTriger>("end", LevelPrefab(1, typeof(NoUseNode)).transform);
		Scene(ModeTypes.Mission);
		int money = Money;

		// Winning after 40 s earns 2 stars, against 3 at 0 s in the next test. The reward of 240
		// is 120 per star times 2, the next level unlocks, and time stops at scale 0.
		Win(40);

		Assert.Empty(Host.exceptions);
		Assert.True(rule.iswin);
		Assert.True(ui.win.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(2, Main.Sington().GetNowLevelData(1).nowStars);
		Assert.True(Main.Sington().GetNowLevelData(1).isCompleted);
		Assert.True(Main.Sington().GetNowLevelData(2).isunlock);
		Assert.Equal("240", ui.rewardGet.rewardTotal.text);
		Assert.Equal(money + 240, Money);
		Assert.StartsWith("00:4", ui.gameTimeText.text);
		Assert.Contains(Firebase.Analytics.FirebaseAnalytics.events, e => e.name == "Normal_Level_1");
		Assert.False(TweenFailed());
	}

	[Fact]
	public void WatchedAdPaysTheBoostedRewardWhereTheComparePanelOffersIt()
	{
		Make.Add<EndTriger>("end", LevelPrefab(1, typeof(NoUseNode)).transform);
		IronSource.Agent.rewardedVideoAvailable = true;
		Scene(ModeTypes.Mission);
		// With multipleNum 2 and rewarded video available, the compare panel shows and holds back
		// payment; GetReward(true) pays 120 × 3 × 2 = 720.
		ui.multipleNum = 2;
		int money = Money;

		Win(0);
		Assert.Equal(3, Main.Sington().GetNowLevelData(1).nowStars);
		Assert.True(ui.compareRootLevel.activeSelf);
		Assert.Equal(money, Money);

		ui.GetReward(true);
		Assert.Equal(money + 120 * 3 * 2, Money);
		Assert.Equal("720", ui.rewardGet.rewardTotal.text);
		Assert.False(ui.compareRootLevel.activeSelf);
		Assert.False(TweenFailed());
	}

	[Fact]
	public void CareerAdBoostPaysTheBaseOnceMoreOnTopOfWhatPlayPaid()
	{
		LevelPrefab(1, typeof(NoUseNode));
		Scene(ModeTypes.Mission);
		ui.multipleNum = 2;
		IronSource.Agent.rewardedVideoAvailable = true;
		int money = Money;
		// With these arguments the compare panel shows and nothing is paid yet;
		// GetCareerReward(true) then pays 1620 (1500 + 120) while the total text shows 3240, twice
		// that.
		ui.SetCareerRewardInfo(3, 1500, 2, 120);
		Assert.True(ui.compareRootCareer.activeSelf);
		Assert.Equal(money, Money);
		ui.GetCareerReward(true);
		Assert.Equal(money + 1620, Money);
		Assert.Equal("3240", ui.rewardGetCareer.rewardTotal.text);
		Assert.False(TweenFailed());
	}

	[Fact]
	public void WinOnTheLastLevelCompletesItWithoutALevelAfter()
	{
		// Winning the last level, 40, marks it completed and pays 3 stars times its money;
		// OnNextLevel then loads Cover, as there is no level after it.
		Make.Add<EndTriger>("end", LevelPrefab(40, typeof(NoUseNode)).transform);
		Scene(ModeTypes.Mission, 40);
		int money = Money;

		Win(0);

		Assert.True(Main.Sington().GetNowLevelData(40).isCompleted);
		Assert.Equal(money + 3 * Main.Sington().GetNowLevelData(40).money, Money);
		Assert.False(TweenFailed());
		rule.OnNextLevel();
		Assert.Equal("Cover", Loading.loadName);
	}

	[Fact]
	public void CrashOrLostGoodsEndTheLevelWithOneFailPanel()
	{
		LevelPrefab(1, typeof(NoUseNode));
		Scene(ModeTypes.Mission);
		rule.currentVehicleType = Car(Vector3.zero);
		var outside = Make.Add<OutSideTriger>();
		Host.Frame(2);

		// Only the Player-tagged collider counts. The tree changes nothing, the first car hit
		// fails the level and removes control, and the second hit adds no second fail, so TimeOut
		// plays once. The message shows after 3.1 s and the fail panel after about 7 s.
		Host.Send(outside.gameObject, "OnTriggerEnter", Make.Add<BoxCollider>("tree"));
		Assert.False(rule.isFail);
		Host.Send(outside.gameObject, "OnTriggerEnter", Player());
		Host.Send(outside.gameObject, "OnTriggerEnter", Player());
		Assert.True(rule.isFail);
		Assert.False(rule.currentVehicleType.canControl);
		Host.Run(3.1f);
		Assert.Equal("Your vehicle crashed!", ui.infoText.text);
		Assert.False(ui.fail.activeSelf);
		Host.Run(4);
		Assert.True(ui.fail.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, MasterAudio.PlayedSounds.Count(x => x == "TimeOut"));

		// isFail is cleared so a new loss can be reported. Of the two colliders sent in, one is
		// counted (1/2); when it leaves the count is 0/2, and after 1.1 s at scale 1 the all-lost
		// message shows.
		var goods = Make.Add<GoodTriger>();
		goods.goods = new[] { new GameObject("g1").transform, new GameObject("g2").transform };
		var good = Make.Add<BoxCollider>("good");
		rule.isFail = false;
		Host.Send(goods.gameObject, "OnTriggerEnter", good);
		Host.Send(goods.gameObject, "OnTriggerEnter", Make.Add<BoxCollider>("box"));
		Assert.Equal("1/2", ui.goodText.text);
		Host.Send(goods.gameObject, "OnTriggerExit", good);
		Assert.Equal("0/2", ui.goodText.text);
		TimeManager.scale = 1;
		Host.Run(1.1f);
		Assert.Equal("All the goods lost!", ui.infoText.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PauseResumeAndTheLevelButtonsLoadTheirScenes()
	{
		LevelPrefab(1, typeof(NoUseNode));
		Host.LoadScene("Level");
		Scene(ModeTypes.Mission);
		rule.currentVehicleType = Car(Vector3.zero);
		Host.Frame(2);

		// Pause sets timeScale to 0 and freezes rule.time; resuming lets it grow again.
		// OnNextLevelPlay moves to level 2 and loads Level, while OnNextLevel moves to level 3 but
		// loads Garage; both go through the Loading scene.
		rule.ShowPause();
		Assert.True(rule.isPause && ui.pause.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		float time = rule.time;
		Host.Run(1);
		Assert.Equal(time, rule.time);
		rule.HidePause();
		Host.Run(1);
		Assert.False(rule.isPause || ui.pause.activeSelf);
		Assert.True(rule.time > time);

		rule.OnNextLevelPlay();
		Assert.Equal(2, Main.Sington().nowlevel);
		Assert.Equal("Level", Loading.loadName);
		rule.OnNextLevel();
		Assert.Equal(3, Main.Sington().nowlevel);
		Assert.Equal("Garage", Loading.loadName);
		Host.Run(1);
		Assert.Equal("Loading", SceneManager.GetActiveScene().name);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ParkAreaSucceedsAfterItsTimeInsideTheCentreWithItsBar()
	{
		var area = ParkArea();
		var car = Car(Vector3.zero);
		// One second inside the centre gives about half progress, mirrored on the bar. By 2.1 s
		// the park succeeds, ParkInfo is gone, and ParkOK arrives with the car's ParkCube object.
		Host.Send(area.center.gameObject, "OnTriggerEnter", car.GetComponentInChildren<BoxCollider>());
		Host.Run(1);
		Assert.False(area.succeed);
		Assert.Equal(area.progress, area.bar.bar.fillAmount, 3);
		Assert.InRange(area.progress, 0.45f, 0.55f);
		Host.Run(1.1f);
		Assert.True(area.succeed);
		Assert.Null(UnityEngine.Object.FindObjectOfType<ParkInfo>());
		Assert.Contains(Host.log, l => l.Contains("ParkOK ParkCube"));
		Assert.Empty(Host.exceptions);
	}

	ParkArea ParkArea()
	{
		// Built inactive so the centre, sides and ParkInfo are set before it starts; ParkInfo is
		// registered as a resource, and ParkOkProbe logs the ParkOK message it receives.
		var go = Hidden("ParkArea");
		var area = go.AddComponent<ParkArea>();
		area.center = Make.Add<ParkTriger>("center", go.transform);
		area.Sides = Enumerable.Range(0, 4).Select(i => Make.Add<ParkTriger>("side" + i, go.transform)).ToArray();
		area.parkinfo = new GameObject("ParkInfo");
		area.parkinfo.AddComponent<ParkInfo>().bar = Make.Add<Image>("bar", area.parkinfo.transform);
		Host.RegisterResource("ParkInfo", area.parkinfo);
		go.AddComponent<ParkOkProbe>();
		go.SetActive(true);
		return area;
	}

	class ParkOkProbe : MonoBehaviour { void ParkOK(GameObject car) { Debug.Log("ParkOK " + car.name); } }

	[Fact]
	public void ParkAreaRestartsOnASideOrSpeedAndHoldsAtAWrongAngle()
	{
		// With needDir on, touching a side resets the park time to 0, and so does a speed of about
		// 5. At 60° the park never succeeds; once supportInverDir is on, 170° counts as 10° off
		// the reversed pose and succeeds after 2.1 s.
		var area = ParkArea();
		area.needDir = true;
		var car = Car(Vector3.zero);
		var cube = car.GetComponentInChildren<BoxCollider>();
		Host.Send(area.center.gameObject, "OnTriggerEnter", cube);
		Host.Run(1);
		Host.Send(area.Sides[2].gameObject, "OnTriggerEnter", cube);
		Host.Frame();
		Assert.Equal(0f, area.time);
		Host.Send(area.Sides[2].gameObject, "OnTriggerExit", cube);
		car.GetComponent<Rigidbody>().velocity = new Vector3(0, -5, 0.2f);
		Host.Run(1);
		Assert.Equal(0f, area.time);

		car.GetComponent<Rigidbody>().velocity = Vector3.zero;
		car.transform.eulerAngles = new Vector3(0, 60, 0);
		Host.Run(3);
		Assert.False(area.succeed);
		area.supportInverDir = true;
		car.transform.eulerAngles = new Vector3(0, 170, 0);
		Host.Run(2.1f);
		Assert.True(area.succeed);
		Assert.Equal(10f, area.angle, 2);
	}

	[Fact]
	public void ParkTriggersCountOnlyTheirOwnColliders()
	{
		// The ParkCube collider is counted and becomes the target, while the one named wheel is
		// ignored; leaving clears both.
		var side = Make.Add<ParkTriger>("side");
		var cube = Make.Add<BoxCollider>("ParkCube");
		Host.Send(side.gameObject, "OnTriggerEnter", cube);
		Host.Send(side.gameObject, "OnTriggerEnter", Make.Add<BoxCollider>("wheel"));
		Assert.Equal(1, side.hitCount);
		Assert.Same(cube.transform, side.target);
		Host.Send(side.gameObject, "OnTriggerExit", cube);
		Assert.Equal(0, side.hitCount);
		Assert.Null(side.target);

		// The hook only records a ParkTriger whose collider is a trigger, and clears it when that
		// collider leaves.
		var hook = Make.Add<ParkAreaCenterTrigger>("hook");
		var center = Make.Add<BoxCollider>("center");
		center.gameObject.AddComponent<ParkTriger>();
		Host.Send(hook.gameObject, "OnTriggerEnter", center);
		Assert.Null(hook.centerTrigger);
		center.isTrigger = true;
		Host.Send(hook.gameObject, "OnTriggerEnter", center);
		Assert.Same(center.GetComponent<ParkTriger>(), hook.centerTrigger);
		Host.Send(hook.gameObject, "OnTriggerExit", center);
		Assert.Null(hook.centerTrigger);
	}

	[Fact]
	public void AutomaticStopGlidesTheTruckAndItsTrailerIntoTheStopPose()
	{
		// With TimeManager.scale at 0, entering removes control, parents the trailer to the truck
		// and moves the truck to the stop's x and z and its 90° yaw, keeping its height of 2.
		// After about a second control returns and the trailer is unparented.
		var stop = Make.Add<AutomaticStop>();
		stop.StopPosition = new GameObject("stop").transform;
		stop.StopPosition.position = new Vector3(10, 0, 4);
		stop.StopPosition.eulerAngles = new Vector3(0, 90, 0);
		var truck = Car(new Vector3(0, 2, 0));
		var trailer = new GameObject("trailer");
		truck.GetComponent<PartyBus>().nowConnetBody = trailer;
		TimeManager.scale = 0;

		Host.Send(stop.gameObject, "OnTriggerEnter", truck.GetComponentInChildren<BoxCollider>());
		Assert.True(stop.inTweening);
		Assert.False(truck.targetVehicle.canControl);
		Assert.Same(truck.transform, trailer.transform.parent);
		Host.Run(1.1f);
		Assert.Equal(new Vector3(10, 2, 4), truck.transform.position);
		Assert.Equal(90f, truck.transform.eulerAngles.y, 2);
		Assert.True(truck.targetVehicle.canControl);
		Assert.False(stop.inTweening);
		Assert.Null(trailer.transform.parent);
	}

	static GameObject View(MissionNode node)
	{
		var view = new GameObject("view");
		view.transform.SetParent(node.transform);
		return view;
	}

	[Fact]
	public void LevelNodesPlaceTheCarPayTheGuidePointOpenTheDoorSwitchVehicleAndSucceed()
	{
		// One vehicle type object is shared by the car prefab, the change-vehicle node and the
		// first camera entry so that they match.
		var id = Hidden("TruckId").AddComponent<VehicleType>();
		var prefab = Car(Vector3.zero);
		prefab.vehicleTypeId = id;
		Host.RegisterResource("Bus/car1", prefab.gameObject);
		var level = LevelPrefab(1, typeof(SetCarPositionNode), typeof(GuidePointNode), typeof(DoorNode), typeof(ChangeVehicleNode), typeof(SuccessNode));
		var place = level.GetComponentInChildren<SetCarPositionNode>(true);
		place.transform.position = new Vector3(5, 0, 5);
		place.view = View(place);
		level.GetComponentInChildren<GuidePointNode>(true).view = View(place);
		level.GetComponentInChildren<ChangeVehicleNode>(true).targetVehicleType = id;
		Scene(ModeTypes.Mission);
		rule.cameraList.dataList[0].vehicleTypeId = id;
		Host.Frame(2);
		// No user car exists after two frames; by 0.2 s it stands at (5,0,5) with no control and
		// the guide point is showing.
		Assert.Null(rule.userCar);

		Host.Run(0.2f);
		Assert.Equal(new Vector3(5, 0, 5), rule.userCar.transform.position);
		Assert.False(rule.userCar.canControl);
		var guide = UnityEngine.Object.FindObjectOfType<GuidePointNode>();
		Assert.True(guide.isActive && guide.view.activeSelf);
		int money = Money;
		// Entering the guide point pays 50 to 99, hides its view, plays Door_Open and switches the
		// current vehicle and the camera target; the level wins after 4.5 s.
		Host.Send(guide.gameObject, "OnTriggerEnter", rule.userCar.GetComponentInChildren<BoxCollider>());

		Assert.InRange(Money - money, 50, 99);
		Assert.False(guide.view.activeSelf);
		Assert.Contains("Door_Open", MasterAudio.PlayedSounds);
		Assert.Same(rule.userCar.GetComponent<VehicleType>(), rule.currentVehicleType);
		Assert.Same(rule.userCar.transform, rule.followCamera.target);
		Host.Run(4.5f);
		Assert.True(rule.iswin);
		Assert.Empty(Host.exceptions);
		Assert.False(TweenFailed());
	}

	[Fact]
	public void BodyIsSnappedAndJoinedOnParkingAndLetGoAtTheDropArea()
	{
		LevelPrefab(1, typeof(NoUseNode));
		Scene(ModeTypes.Mission);
		var car = rule.currentVehicleType = Car(new Vector3(1, 0, 1));
		rule.userCar = car.targetVehicle;
		new GameObject("Connect").transform.SetParent(car.transform, false);
		// GetBodyNode is placed under a MissionHandle, with a NoUseNode as the next node; its
		// pickup area reports parking with the BodyParked message.
		var get = Make.Add<GetBodyNode>("get", Make.Add<MissionHandle>().transform);
		var pickup = get.parkAre = ParkArea();
		pickup.ParkCompleteSendMessge = "BodyParked";
		pickup.center.transform.position = new Vector3(0, 0, 3);
		var body = new GameObject("body");
		body.AddComponent<Rigidbody>().isKinematic = true;
		body.AddComponent<CharacterJoint>();
		body.AddComponent<CargoZoneInVehicleRandom>();
		pickup.gameObject.AddComponent<ConnectBodyToTruck>().body = body;
		var next = Make.Add<NoUseNode>("next", get.transform.parent);
		get.nextNodes.Add(next);
		get.MissionInit();
		get.MissionStart();
		// Parking first removes control; after 2.2 s the car sits at the pickup centre, control is
		// back, the body is joined to the car's rigidbody and no longer kinematic, the node and
		// area are done, and the next node is renamed to end in -Finish.
		Host.Send(pickup.center.gameObject, "OnTriggerEnter", car.GetComponentInChildren<BoxCollider>());
		Host.Frame();
		Assert.False(car.targetVehicle.canControl);
		Host.Run(2.2f);

		Assert.Equal(new Vector3(0, 0, 3), car.transform.position);
		Assert.True(car.targetVehicle.canControl);
		Assert.Same(body, car.GetComponent<PartyBus>().nowConnetBody);
		Assert.Same(car.GetComponent<Rigidbody>(), body.GetComponent<CharacterJoint>().connectedBody);
		Assert.False(body.GetComponent<Rigidbody>().isKinematic);
		Assert.False(get.isActive || pickup.gameObject.activeSelf);
		Assert.EndsWith("-Finish", next.name);

		// Parking in the drop area for 2.2 s lets the body go: the connection and joint are
		// cleared, the body is kinematic again, and the camera index returns to 0.
		var drop = Make.Add<UnlockBodyNode>("drop", get.transform.parent);
		drop.parckAre = ParkArea();
		drop.MissionInit();
		drop.MissionStart();
		Host.Send(drop.parckAre.center.gameObject, "OnTriggerEnter", car.GetComponentInChildren<BoxCollider>());
		Host.Run(2.2f);
		Assert.Null(car.GetComponent<PartyBus>().nowConnetBody);
		Assert.Null(body.GetComponent<CharacterJoint>().connectedBody);
		Assert.True(body.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(0, rule.nowCameraIndex);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DeliveryRewardFallsWithTimeBetweenItsMinimumAndMaximum()
	{
		// GetRewardValue pays 1000 up to 120 s, 700 at 150 s, and no less than 500 at 400 s.
		var point = Make.Add<TruckMissionPoint>();
		Assert.Equal(1000, point.GetRewardValue(30));
		Assert.Equal(1000, point.GetRewardValue(120));
		Assert.Equal(700, point.GetRewardValue(150));
		Assert.Equal(500, point.GetRewardValue(400));

		// Nearness goes by distance, not list order: 5 away beats 9 away even though the far point
		// comes first, and an empty list gives null.
		var near = Make.Add<TruckMissionSourcePoint>("near");
		var far = Make.Add<TruckMissionSourcePoint>("far");
		near.transform.position = new Vector3(0, 0, 5);
		far.transform.position = new Vector3(0, 0, -9);
		Assert.Same(near, TruckMissionManager.GetNearstPoint(new System.Collections.Generic.List<TruckMissionSourcePoint> { far, near }, Vector3.zero));
		Assert.Null(TruckMissionManager.GetNearstPoint(new System.Collections.Generic.List<TruckMissionSourcePoint>(), Vector3.zero));
	}

	[Fact]
	public void FreeRideCheckPointsPayOnceAndTheSpawnPointIsSaved()
	{
		// In Free mode the free UI shows and the normal UI hides; with the car at (9,0,0), the
		// current check point lands on p1 at (10,0,0).
		LevelPrefab(1, typeof(NoUseNode));
		Scene(ModeTypes.Free);
		var ui2 = Hidden("FreeModeUI").AddComponent<FreeModeUI>();
		ui2.freeModeUI = new[] { Hidden("free") };
		ui2.nomalModeUI = new[] { new GameObject("normal") };
		ui2.gameObject.SetActive(true);
		rule.userCar = Car(new Vector3(9, 0, 0)).targetVehicle;
		var go = Hidden("checkpoints");
		var points = go.AddComponent<FreeModeCheckPointManager>();
		points.freeModeCheckPointPrefab = new GameObject("CheckPoint");
		Host.RegisterResource("CheckPoint", points.freeModeCheckPointPrefab);
		for (int i = 0; i < 3; i++)
		{
			var p = new GameObject("p" + i).transform;
			p.position = new Vector3(10 * i, 0, 0);
			points.allPointList.Add(p);
			points.carSpawnPoints.Add(p);
		}
		go.SetActive(true);
		Host.Frame(2);
		Assert.True(ui2.freeModeUI[0].activeSelf);
		Assert.False(ui2.nomalModeUI[0].activeSelf);
		Assert.Equal(new Vector3(10, 0, 0), points.currentCheckPoint.transform.position);

		int money = Money;
		// Two TriggerCheckPoint posts a frame apart count once and pay 50 to 99, which matches
		// totalReward.
		NotificationCenter.DefaultCenter.PostNotification(null, "TriggerCheckPoint");
		Host.Frame();
		NotificationCenter.DefaultCenter.PostNotification(null, "TriggerCheckPoint");
		Assert.Equal(1, points.triggerInCount);
		Assert.InRange(Money - money, 50, 99);
		Assert.Equal(Money - money, points.totalReward);

		// Saving the spawn point stores index 1, and ModeInfo returns p1's position.
		FreeModeCheckPointManager.SaveCarSpwanPointIndex();
		Assert.Equal(1, PlayerPrefs.GetInt("CarSpawnPointIndex"));
		Assert.Equal(new Vector3(10, 0, 0), ModeInfo.GetSington().oldCarPosition());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void BusPassengersWalkAboardAfterParkingAndTheStopReports()
	{
		LevelPrefab(1, typeof(NoUseNode));
		Scene(ModeTypes.Mission);
		rule.currentVehicleType = Car(Vector3.zero);
		rule.missionCount = 1;
		var stop = new GameObject("stop");
		var bus = Hidden("mission");
		bus.transform.SetParent(stop.transform);
		var mission = bus.AddComponent<BusParkMission>();
		// Six people are made; after two frames the mission keeps 2 or 3 of them.
		mission.list = Enumerable.Range(0, 6).Select(i =>
		{
			var man = Hidden("man" + i);
			man.AddComponent<Animator>();
			man.transform.position = new Vector3(-i, 0, -5);
			return man.AddComponent<DancePeople>();
		}).ToList();
		mission.list.ForEach(m => m.gameObject.SetActive(true));
		bus.SetActive(true);
		var road = new GameObject("road").AddComponent<BusRoadInfo>();
		road.list = new[] { new GameObject("a").transform, new GameObject("door").transform };
		road.list[1].position = new Vector3(0, 0, 2);
		Host.Frame(2);
		Assert.InRange(mission.list.Count, 2, 3);

		// ParkOK with the road info starts them walking and hides the mission at scale zero; after
		// 12 s the stop is destroyed, finalPoint shows and missionCount goes from 1 to 0.
		Host.Send(bus, "ParkOK", road.gameObject);
		Assert.True(mission.list[0].walkToTarget);
		Assert.Equal(Vector3.zero, bus.transform.localScale);
		Host.Run(12);
		Assert.True(stop == null);
		Assert.True(rule.finalPoint.activeSelf);
		Assert.Equal(0, rule.missionCount);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PhysicsCastSkipsUnwantedCollidersWithinTheDistanceLeft()
	{
		// There is a trigger at x = 5 and a wall at x = 13. OnlyCollider skips the trigger and
		// reaches the wall within 20. Within 10 only the trigger is in reach, so OnlyTrigger hits
		// and every OnlyCollider overload misses.
		var trigger = Make.Add<BoxCollider>("trigger");
		trigger.isTrigger = true;
		trigger.transform.position = new Vector3(5, 0, 0);
		Make.Add<BoxCollider>("wall").transform.position = new Vector3(13, 0, 0);
		var only = PhysicsCast.ColliderType.OnlyCollider;

		Assert.True(PhysicsCast.Raycast(Vector3.zero, Vector3.right, out RaycastHit hit, 20, only));
		Assert.Equal("wall", hit.collider.name);
		Assert.True(PhysicsCast.Raycast(Vector3.zero, Vector3.right, 10, PhysicsCast.ColliderType.OnlyTrigger));
		Assert.False(PhysicsCast.Raycast(new Ray(Vector3.zero, Vector3.right), 10, only));
		Assert.False(PhysicsCast.Raycast(Vector3.zero, Vector3.right, 10, only));
		Assert.False(PhysicsCast.Raycast(Vector3.zero, Vector3.right, 10, ~0, only));
	}
}
