/*
 * Builds crane and pipe-puzzle scenes from code and drives them through Host's simulated frames,
 * input axes and trigger messages, then checks joints, cargo, slots and water with xUnit
 * assertions. xUnit makes a new instance per test, so the constructor's resets of played sounds,
 * time scale, mode and level run before each test. Built and Prefab keep new objects inactive
 * while their fields are filled, so components wake with their references already set. Scene wires
 * the game rule and its UI, and OpenCrane assembles the crane under that rule and waits for its
 * open sequence. The pipe tests register prefabs and a saved level as resources, and the crane
 * level then holds that level as rule.pipeMissionManager; most tests end by requiring
 * Host.exceptions to be empty.
 */
using System;
using System.Linq;
using System.Reflection;
using DarkTonic.MasterAudio;
using FluffyUnderware.Curvy;
using JointItems;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;
using WaterType = WaterPipeDirectionType;

public class CraneAndPipeTests
{
	/// <summary>
	/// Set by Scene. OpenCrane gives the rule its vehicle type, and the pipe tests read its pipe
	/// mission manager and UI controller.
	/// </summary>
	CarParkGameRule rule;

	/// <summary>
	/// Level 2 is the number PipeLevel designs its pipe level under. The crane mode is set before
	/// any scene object wakes.
	/// </summary>
	public CraneAndPipeTests()
	{
		Make.Fresh();
		MasterAudio.PlayedSounds.Clear();
		TimeManager.scale = 1;
		ModeInfo.GetSington().nowModeType = ModeTypes.Crane;
		Main.Sington().nowlevel = 2;
	}

	/// A component whose inspector fields are set before Awake, as a scene or prefab holds them.
	static T Built<T>(string name, Transform parent, Action<T> setup = null) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		// The object is inactive while the component is added, so Awake and OnEnable wait until
		// SetActive(true) below and see what setup filled in.
		go.SetActive(false);
		var c = go.AddComponent<T>();
		setup?.Invoke(c);
		// Under a parent that is itself inactive, as in OpenCrane and the percent-control setup,
		// the component wakes only when that parent is activated.
		go.SetActive(true);
		return c;
	}

	static Transform Node(string name, Transform parent, Vector3 position = default, Vector3 euler = default)
	{
		var t = new GameObject(name).transform;
		t.SetParent(parent, false);
		t.localPosition = position;
		t.localEulerAngles = euler;
		return t;
	}

	/// <summary>
	/// Each joint acts on its own transform, along or about axis, within lo to hi. In the crane
	/// tests the rates follow CraneControl's speed vectors rather than this default: the body turns
	/// 90 a second while its actionSpeed is 10.
	/// </summary>
	static T Joint<T>(string name, Transform parent, JointItem.ActionAxis axis, float lo, float hi, float speed = 10) where T : JointItem
		=> Built<T>(name, parent, j => { j.itemRoot = j.transform; j.actionAxis = axis; j.actionLimit = new Vector2(lo, hi); j.actionSpeed = speed; });

	/// <summary>
	/// The moves become JointItemActions in the order given, each taking its joint to its target
	/// value.
	/// </summary>
	static JointItemSequenceAction Sequence(string name, Transform parent, params (JointItem item, float target)[] moves)
		=> Built<JointItemSequenceAction>(name, parent, s => s.actionList.AddRange(moves.Select(m => new JointItemSequenceAction.JointItemAction { item = m.item, targetValue = m.target })));

	/// The level scene's game rule and its UI controller, as the crane level holds them.
	void Scene(bool editorLevel = true)
	{
		LevelScene.Ads();
		var root = new GameObject("GameRule");
		// The rule and UI controller stay asleep until root is activated at the end, after the
		// reflection fill and every reference below is set.
		root.SetActive(false);
		rule = root.AddComponent<CarParkGameRule>();
		var ui = root.AddComponent<CarParkUICtrl>();
		// Each public UI field that is still null, or holds an empty GameObject array, gets a new
		// object of its type. That is a GameObject, a one-element array, a Transform, or, for
		// Graphic and Selectable types, a component on a RectTransform child of root. Fields of
		// other types stay null, and fields the controller has already set are left alone.
		foreach (var f in ui.GetType().GetFields().Where(f => f.GetValue(ui) is null or GameObject[] { Length: 0 }))
		{
			var t = f.FieldType;
			object v = t == typeof(GameObject) ? new GameObject(f.Name)
				: t == typeof(GameObject[]) ? new[] { new GameObject(f.Name) }
				: t == typeof(Transform) ? new GameObject(f.Name).transform
				: typeof(Graphic).IsAssignableFrom(t) || typeof(Selectable).IsAssignableFrom(t) ? Make.Add<RectTransform>(f.Name, root.transform).gameObject.AddComponent(t)
				: null;
			if (v != null) f.SetValue(ui, v);
		}
		// The rule and controller point at each other. EditorLevel is false only in the pipe
		// level, because OpenCrane passes !pipeLevel.
		ui.gameRule = rule;
		rule.uiCtrl = ui;
		rule.EditorLevel = editorLevel;
		rule.startBlackImage = Make.Add<Image>("black", root.transform);
		var cam = new GameObject("camera");
		// The camera stays inactive until its AnchorPoint child exists, so SmoothFollow wakes with
		// that child in place.
		cam.SetActive(false);
		Node("AnchorPoint", cam.transform);
		rule.followCamera = cam.AddComponent<SmoothFollow>();
		cam.SetActive(true);
		rule.cameraList = Make.Add<VehicleTypeCameraList>("cameras");
		root.SetActive(true);
	}

	// ---------- Crane ----------

	class Crane
	{
		/// <summary>
		/// Handles to the joints and parts OpenCrane builds, so tests can drive and read them
		/// directly.
		/// </summary>
		public CraneControl control;
		public RotateLocalItem body, arm;
		public LineItem stretch;
		public MoveLocalItem section, cord;
		public Transform tip;
		public DiscControl disc;
		public CraneLimitTriggerCombos limits;
	}

	static CraneLimitTriggerCombos Combos(Transform parent)
	{
		var combos = Built<CraneLimitTriggerCombos>("limits", parent);
		foreach (var side in new[] { "Forward", "Backward", "Left", "Right", "Up", "Down" }) Built<CraneLimitTrigger>(side, combos.transform);
		// The six side triggers are added first and the search runs after them, so it finds all
		// six under the combos object.
		combos.SearchChildLimitTrigger();
		return combos;
	}

	/// A cargo: its six limit triggers and the park area (child "park") the disc docks on.
	static Cargocontrol Cargo(GameObject go, Vector3 size)
	{
		// Components here go on an object that is already active, unlike Built. The exception is
		// Pipe's straight piece, whose prefab object is still inactive at this point.
		var cargo = go.AddComponent<Cargocontrol>();
		cargo.cargoSize = size;
		cargo.cargoRigidbody = go.AddComponent<Rigidbody>();
		cargo.triggerCombos = Combos(go.transform);
		// The park area has a center trigger and four side triggers; PickUp sends its trigger
		// message to the center.
		var park = Make.Add<ParkArea>("park", go.transform);
		park.center = Make.Add<ParkTriger>("center", park.transform);
		park.Sides = Enumerable.Range(0, 4).Select(i => Make.Add<ParkTriger>("side", park.transform)).ToArray();
		park.parkinfo = Make.Add<ParkInfo>("info").gameObject;
		park.ParkCompleteSendMessge = "";
		// Links the park area to this cargo.
		park.gameObject.AddComponent<ConnectCargoToDisc>().targetCargo = cargo;
		return cargo;
	}

	/// Docks the disc on the cargo's park area and waits until the disc holds it.
	static void PickUp(Crane c, Component cargo)
	{
		// The other collider is a BoxCollider named ParkCube, added under the disc. After 2.1
		// simulated seconds the tests expect the disc to hold the cargo.
		Host.Send(cargo.GetComponentInChildren<ParkArea>().center.gameObject, "OnTriggerEnter", Make.Add<BoxCollider>("ParkCube", c.disc.transform));
		Host.Run(2.1f);
	}

	/// A crane truck's crane at (0, 3, 0), the current vehicle: the body turns about y, the arm
	/// (pointing along -z) rises with its angle, a telescopic section stretches it, and a cord hangs
	/// the disc under the arm tip. It is opened and under control when returned.
	Crane OpenCrane(bool pipeLevel = false)
	{
		// EditorLevel is true for the plain crane tests and false in the pipe level.
		Scene(!pipeLevel);
		var c = new Crane();
		var go = new GameObject("crane");
		// The whole crane stays inactive until it is activated below, so no part wakes before
		// every control and disc reference is set.
		go.SetActive(false);
		var root = Node("root", go.transform);
		c.body = Joint<RotateLocalItem>("body", root, JointItem.ActionAxis.Y, 0, 360);
		// The arm is a child of the body, so turning the body carries the arm, its boom and tip
		// along with it.
		c.arm = Joint<RotateLocalItem>("arm", c.body.transform, JointItem.ActionAxis.X, -10, 70);
		// The boom node is turned 180 about y, so the section's local +z travel runs along the
		// arm's -z. The section moves from 0 to 5.
		c.section = Joint<MoveLocalItem>("section", Node("boom", c.arm.transform, default, new Vector3(0, 180, 0)), JointItem.ActionAxis.Z, 0, 5);
		// The tip sits 10 past the section, so the arm's reach is 10 plus the section's offset.
		c.tip = Node("tip", c.section.transform, new Vector3(0, 0, 10));
		// The stretch value minus initLength 10 becomes the section's offset. The opened value 12
		// puts the section at local z 2, as the first test asserts.
		c.stretch = Built<LineItem>("stretch", c.arm.transform, l => { l.initLength = 10; l.actionCurrentValue.y = 10; l.connectedItems.Add(c.section); });
		// The hook hangs off the body, not the arm, and is turned like the boom.
		var hook = Node("hook", c.body.transform, default, new Vector3(0, 180, 0));
		// The down node is turned 180 about z, which flips its local y, so a larger cord value
		// moves the cord lower. CraneCordVertical -1 lengthens the cord: from 2 to 6 in the first
		// test.
		c.cord = Joint<MoveLocalItem>("cord", Node("down", hook, default, new Vector3(0, 0, 180)), JointItem.ActionAxis.Y, 0, 100);
		go.AddComponent<Rigidbody>();
		// The disc's roots are set in setup so they exist when DiscControl wakes. Held cargo is
		// parented to cargoConnectRoot inside cargoRotationAdjustRoot, as the cargo test asserts.
		c.disc = Built<DiscControl>("disc", go.transform, d =>
		{
			d.cargoRotationAdjustRoot = Node("adjust", d.transform);
			d.cargoConnectRoot = Node("connect", d.cargoRotationAdjustRoot);
			d.cargoAreaTrigger = Node("area", d.transform);
			d.parkCenterTrigger = Make.Add<ParkAreaCenterTrigger>("centerTrigger", d.transform);
			d.discShadowRoot = Node("shadows", d.transform);
			d.discShadow = Make.Add<Projector>("shadow", d.discShadowRoot);
			d.discShadowCargo = Make.Add<Projector>("cargoShadow", d.discShadowRoot);
		});
		// One combos object is the disc's only set of limit triggers, and it is kept as c.limits
		// for the limit test.
		c.disc.triggerCombos = new[] { c.limits = Combos(c.disc.transform) };
		var k = c.control = go.AddComponent<CraneControl>();
		k.moveSound = go.AddComponent<AudioSource>();
		// A one-second mono clip (44100 samples at 44100 Hz), looped, gives the move sound
		// something to play, so isPlaying can be checked.
		k.moveSound.clip = AudioClip.Create("move", 44100, 1, 44100, false);
		k.moveSound.loop = true;
		(k.craneRootItem, k.body, k.hander, k.stretchHander, k.discCrodItem, k.discArmConnectTarget, k.discArmConnectRoot, k.disc) = (root, c.body, c.arm, c.stretch, c.cord, c.tip, hook, c.disc);
		// The tuple above wires the control: root, body, the arm as hander, the stretch, the cord,
		// the tip as the arm end the disc connects to, the hook as connect root, and the disc.
		// Here the disc points back at the control.
		c.disc.crane = k;
		// Read from the first test: x is the body's turn rate (90 a second, so 90 in 1 s) and y is
		// the arm's rate (20 a second, so -10 in 0.5 s).
		k.craneRotationItemSpeed = new Vector2(90, 20);
		// Likewise, x drives the stretch (+1 in 0.5 s, 2 a second) and y drives the cord (2 to 6
		// in 1 s, 4 a second).
		k.handerStretchItemSpeed = new Vector2(2, 4);
		// Opening raises the arm to 30, stretches to 12 and lets the cord out to 2. Closing undoes
		// these in reverse order, back to 0, 10 and 0.
		k.openCraneSequenceAction = Sequence("open", go.transform, (c.arm, 30), (c.stretch, 12), (c.cord, 2));
		k.closeCraneSequenceAction = Sequence("close", go.transform, (c.cord, 0), (c.stretch, 10), (c.arm, 0));
		// The crane is placed before activation, so its parts wake at (0, 3, 0).
		go.transform.position = new Vector3(0, 3, 0);
		go.SetActive(true);
		// The rule's current vehicle is a truck whose crane is this control.
		rule.currentVehicleType = Make.Add<VehicleType>("truck");
		rule.currentVehicleType.targetCrane = k;
		bool opened = false;
		// One frame passes before ChangeControl(true). That call starts the open sequence at once,
		// as asserted next, and calls back when the sequence ends; RunUntil reports whether this
		// happened within its limit of 10.
		Host.Frame();
		k.ChangeControl(true, () => opened = true);
		Assert.True(k.openCraneSequenceAction.inSequenceActionState);
		Assert.True(Host.RunUntil(() => opened, 10));
		return c;
	}

	/// Holds an input axis for half a second and tells how far the joint moved.
	static float Drive(JointItem joint, string axis, float value)
	{
		// The two frames after release also count, so any movement after the axis returns to 0 is
		// part of the result.
		float before = joint.GetCurrentValue();
		Host.SetAxis(axis, value);
		Host.Run(0.5f);
		Host.SetAxis(axis, 0);
		Host.Frame(2);
		return joint.GetCurrentValue() - before;
	}

	[Fact]
	public void CraneOpensTurnsStretchesLowersAndCloses()
	{
		var c = OpenCrane();
		Transform root = c.control.craneRootItem;
		Assert.True(c.control.canControl && c.control.inOpenState);
		// Once the crane is open, its root has no parent. Closing puts the root back under the
		// control's transform, as asserted at the end.
		Assert.Null(root.parent);
		Assert.Equal((30f, 12f, 2f), (c.arm.GetCurrentValue(), c.stretch.GetCurrentValue(), c.cord.GetCurrentValue()));
		Assert.Equal(new Vector3(0, 0, 2), c.section.transform.localPosition);

		// Both axes are held for 1 s in all. The body turns at 90 a second, from 0 to 90, and the
		// cord, at 4 a second, goes from 2 to 6.
		Host.SetAxis("CraneHorizontal", 1);
		Host.SetAxis("CraneCordVertical", -1);
		Host.Run(0.5f);
		Assert.True(c.control.moveSound.isPlaying);
		Host.Run(0.5f);
		Assert.Equal(90f, c.body.GetCurrentValue(), 1);
		Assert.Equal(6f, c.cord.GetCurrentValue(), 1);
		Host.SetAxis("CraneHorizontal", 0);
		Host.SetAxis("CraneCordVertical", 0);
		// Each Drive lasts 0.5 s: the stretch gains +1 at 2 a second, and the arm loses 10 at 20 a
		// second (30 down to 20). The body keeps its 90.
		Assert.Equal(1f, Drive(c.stretch, "CraneStretchVertical", 1), 1);
		Assert.Equal(-10f, Drive(c.arm, "CraneArmVertical", -1), 1);
		Assert.Equal(90f, c.body.GetCurrentValue(), 1);
		// With no axis held, the move sound has stopped.
		Assert.False(c.control.moveSound.isPlaying);
		Host.Run(2);
		// After 2 s the disc has caught up to within 0.05 of the cord's end.
		Assert.True(Vector3.Distance(c.disc.transform.position, c.cord.transform.position) < 0.05f);

		bool closed = false;
		c.control.ChangeControl(false, () => closed = true);
		Assert.True(Host.RunUntil(() => closed, 10));
		Assert.False(c.control.canControl || c.control.inOpenState);
		Assert.Equal(c.control.transform, root.parent);
		Assert.Equal((0f, 10f, 0f), (c.arm.GetCurrentValue(), c.stretch.GetCurrentValue(), c.cord.GetCurrentValue()));
		Assert.Empty(Host.exceptions);
	}

	static void Touch(CraneLimitTrigger side, Collider other, bool enter = true) => Host.Send(side.gameObject, enter ? "OnTriggerEnter" : "OnTriggerExit", other);

	[Fact]
	public void LimitTriggersBlockOnlyTheMoveTowardTheirSide()
	{
		var c = OpenCrane();
		var wall = Make.Add<BoxCollider>("wall");
		Vector3 hanging = c.cord.transform.position;
		// The arm starts at 30 after opening, and each Drive changes it by at most 10.
		Assert.True(Drive(c.arm, "CraneArmVertical", -1) < 0);
		// Lowering the arm carries the disc out along its forward side, raising brings it back.
		Assert.True(Vector3.Dot(c.cord.transform.position - hanging, c.disc.transform.forward) > 0.5f);

		// The wall's position plays no part, since Touch only sends the trigger message. A touched
		// side blocks only moves toward it: backward stops raising the arm but not lowering it,
		// and forward stops lowering and stretching but not raising.
		Touch(c.limits.backward, wall);
		Assert.Equal(0, Drive(c.arm, "CraneArmVertical", 1));
		Assert.True(Drive(c.arm, "CraneArmVertical", -1) < 0);
		Touch(c.limits.backward, wall, false);
		Touch(c.limits.forward, wall);
		Assert.Equal(0, Drive(c.arm, "CraneArmVertical", -1));
		Assert.Equal(0, Drive(c.stretch, "CraneStretchVertical", 1));
		Assert.True(Drive(c.arm, "CraneArmVertical", 1) > 0);
		Touch(c.limits.forward, wall, false);

		// Left blocks only a turn at -1. Down blocks lengthening the cord (-1), while +1 still
		// draws the cord in and gives a negative change.
		Touch(c.limits.left, wall);
		Assert.Equal(0, Drive(c.body, "CraneHorizontal", -1));
		Assert.True(Drive(c.body, "CraneHorizontal", 1) > 0);
		Touch(c.limits.down, wall);
		Assert.Equal(0, Drive(c.cord, "CraneCordVertical", -1));
		Assert.True(Drive(c.cord, "CraneCordVertical", 1) < 0);

		// The crane's own parts and pipe triggers are no obstacle; a water surface is.
		var own = Make.Add<BoxCollider>("own", c.control.transform);
		// own differs from the other two by sitting under the crane and not being a trigger. pipe
		// and water are both triggers at the scene root and differ only by name, yet only water
		// blocks the right side.
		var pipe = Make.Add<BoxCollider>("WaterPipe");
		var water = Make.Add<BoxCollider>("WaterSurface");
		pipe.isTrigger = water.isTrigger = true;
		Touch(c.limits.right, own);
		Touch(c.limits.right, pipe);
		Assert.True(Drive(c.body, "CraneHorizontal", 1) > 0);
		Touch(c.limits.right, water);
		Assert.Equal(0, Drive(c.body, "CraneHorizontal", 1));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void JointsStopAtTheirLimitsButAFullCircleWraps()
	{
		var c = OpenCrane();
		// The body starts at 0 with limits 0 to 360. Half a second at -90 a second gives -45,
		// which wraps to 315 instead of stopping at 0, and the transform's yaw agrees.
		Drive(c.body, "CraneHorizontal", -1);
		Assert.Equal(315f, c.body.GetCurrentValue(), 1);
		Assert.Equal(315f, c.body.transform.localEulerAngles.y, 1);
		// Held up for 3 s at 20 a second from 30, the arm would pass 90. Instead it stops at its
		// 70 limit and leaves its action state.
		Host.SetAxis("CraneArmVertical", 1);
		Host.Run(3);
		Assert.Equal(70f, c.arm.GetCurrentValue());
		Assert.False(c.arm.InActionState());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CordNeverHangsTheDiscBelowTheGround()
	{
		var c = OpenCrane();
		// At 4 a second for 4 s the cord would go from 2 to 18. It stops at the tip's height minus
		// discMinGroudOffset.
		Host.SetAxis("CraneCordVertical", -1);
		Host.Run(4);
		Host.SetAxis("CraneCordVertical", 0);
		Assert.Equal(c.tip.position.y - c.control.discMinGroudOffset, c.cord.GetCurrentValue(), 2);
		// Lowering the arm with the cord run out draws the cord in, a frame behind the tip.
		Host.SetAxis("CraneArmVertical", -1);
		// On each frame the cord stays shorter than the tip's height plus 0.1, the margin allowed
		// for lagging a frame behind.
		for (int i = 0; i < 60; i++)
		{
			Host.Frame();
			Assert.True(c.cord.GetCurrentValue() < c.tip.position.y + 0.1f);
		}
		// After 60 frames the tip is below 7.5, so the check above ran while the arm was coming
		// down.
		Assert.True(c.tip.position.y < 7.5f);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DiscPicksUpCargoTurnsItToTheSlotAndReleasesIt()
	{
		var c = OpenCrane();
		var box = new GameObject("box");
		// The box starts 2 below the cord's end, with size (2, 1, 4).
		box.transform.position = c.cord.transform.position + Vector3.down * 2;
		var cargo = Cargo(box, new Vector3(2, 1, 4));
		float area = c.disc.cargoAreaTrigger.localPosition.y;
		PickUp(c, cargo);
		Assert.Same(cargo, c.disc.currentCargo);
		Assert.Same(c.disc.cargoConnectRoot, cargo.transform.parent);
		Assert.True(cargo.cargoRigidbody.isKinematic);
		// Holding the cargo lowers the area trigger by 1, which matches the cargo's y size.
		Assert.Equal(area - 1, c.disc.cargoAreaTrigger.localPosition.y, 3);
		Assert.Contains("BodyConnect", MasterAudio.PlayedSounds);
		Assert.True(c.disc.discShadowCargo.gameObject.activeSelf && !c.disc.discShadow.gameObject.activeSelf);
		// The cargo shadow replaces the plain one, with orthographic size 2 for this cargo.
		Assert.Equal(2f, c.disc.discShadowCargo.orthographicSize);

		// A slot trigger turned 90 about y enters the disc's park center trigger. Within 6 s the
		// held cargo is turned to the slot's yaw.
		var slot = Make.Add<BoxCollider>("slot center");
		slot.isTrigger = true;
		slot.gameObject.AddComponent<ParkTriger>();
		slot.transform.rotation = Quaternion.Euler(0, 90, 0);
		Host.Send(c.disc.parkCenterTrigger.gameObject, "OnTriggerEnter", slot);
		Host.Run(6);
		Assert.Equal(90f, cargo.transform.eulerAngles.y, 0);

		// Release undoes every holding change (parent, kinematic, area trigger, shadows) but keeps
		// the yaw the cargo took from the slot.
		c.disc.ForceReleaseTarget();
		Assert.Null(c.disc.currentCargo);
		Assert.Null(cargo.transform.parent);
		Assert.False(cargo.cargoRigidbody.isKinematic);
		Assert.Equal(area, c.disc.cargoAreaTrigger.localPosition.y, 3);
		Assert.Equal(90f, cargo.transform.eulerAngles.y, 0);
		Assert.True(c.disc.discShadow.gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CraneAnimatorNodePlaysItsSequencesThenStartsTheNextStep()
	{
		// The node and the animator item share itemId 3.
		var handle = Make.Add<MissionHandle>("mission");
		var arm = Joint<RotateLocalItem>("arm", null, JointItem.ActionAxis.X, 0, 90, 45);
		Built<CraneAnimatorItem>("animator", null, a =>
		{
			a.itemId = 3;
			a.actionList.Add(Sequence("raise", a.transform, (arm, 90)));
			a.actionList.Add(Sequence("lower", a.transform, (arm, 45)));
		});
		// With requireFinishAction set, the node is still active partway through the sequences and
		// inactive once both have played.
		var node = Built<CraneAnimatorNode>("crane", handle.transform, n => { n.nodeName = "crane"; n.itemId = 3; n.requireFinishAction = true; });
		var next = Built<NoUseNode>("next", handle.transform, n => n.nodeName = "next");
		handle.InitNodes();
		// The arm, at 45 a second, takes 2 s to rise from 0 to 90. In the remaining 0.5 s it
		// lowers toward 45 and reaches 67.5.
		Host.Run(2.5f);
		Assert.Equal(67.5f, arm.GetCurrentValue(), 0);
		Assert.True(node.isActive);
		// The extra 0.6 s covers the last 22.5 degrees (0.5 s), ending at 45. The next node then
		// starts and is renamed next-Finish.
		Host.Run(0.6f);
		Assert.Equal(Quaternion.Euler(45, 0, 0), arm.transform.localRotation);
		Assert.False(node.isActive);
		Assert.Equal("next-Finish", next.name);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PercentControlDrivesItsJointsTogether()
	{
		var control = Built<JointItemTargetPercentControl>("lift", null, p =>
		{
			// The joints are made inside setup, while lift is inactive, so they are its children
			// before it wakes. GetJointItems then lists them as leg, then flap.
			Joint<MoveLocalItem>("leg", p.transform, JointItem.ActionAxis.Y, 0, 2);
			Joint<RotateLocalItem>("flap", p.transform, JointItem.ActionAxis.X, 0, 90);
		});
		control.GetJointItems();
		var (leg, flap) = (control.itemList[0], control.itemList[1]);
		Host.Frame();
		// SetSpeedByTime(2) makes each joint cross its whole range in 2 s. After 1 s the leg is at
		// 1 of 2 and the flap at 45 of 90.
		control.SetSpeedByTime(2);
		control.targetPercentValue = 100;
		Host.Run(1);
		Assert.Equal(1f, leg.transform.localPosition.y, 2);
		Assert.Equal(45f, flap.GetCurrentValue(), 1);
		Host.Run(1.1f);
		Assert.Equal((100f, 100f), (leg.GetPercentValue(), flap.GetPercentValue()));
		// Held in one direction they run together; let go, they stay where they are.
		control.SetActionDirection(-1);
		// Half a second at -1 is a quarter of the 2 s range, so both joints fall from 100 to 75
		// percent. They stay there once the direction is set to 0.
		Host.Run(0.5f);
		control.SetActionDirection(0);
		Host.Run(0.5f);
		Assert.Equal(75f, leg.GetPercentValue(), 0);
		Assert.Equal(75f, flap.GetPercentValue(), 0);
		Assert.Empty(Host.exceptions);
	}

	// ---------- Pipe puzzle ----------

	/// A prefab: built apart from the scene, then registered as an asset under path.
	static T Prefab<T>(string path, Action<T> setup) where T : Component
	{
		// The object is named after the last path segment (Pipes/Straight gives Straight). It is
		// kept inactive through setup and registration, then activated.
		var go = new GameObject(path.Split('/').Last());
		go.SetActive(false);
		var c = go.AddComponent<T>();
		setup(c);
		Host.RegisterResource(path, go);
		go.SetActive(true);
		return c;
	}

	/// A pipe piece 6 long on z: one water path whose first connect point is the +z end (where a
	/// start piece lets the water in), the fluid mesh on its spline, a solid body; the straight
	/// piece is a cargo.
	static WaterPipeSegment Pipe(WaterType type) => Prefab<WaterPipeSegment>("Pipes/" + type, pipe =>
	{
		// The direction type is a private field, set by reflection before the pipe wakes.
		typeof(WaterPipeSegment).GetField("_pipeDirectionType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pipe, type);
		pipe.gameObject.AddComponent<BoxCollider>();
		var water = Make.Add<WaterPipeSegmentDirection>("water", pipe.transform);
		water.waterPipe = pipe;
		// The connect points sit at z 3 and -3. The +z point is turned 180 about y, so each
		// point's forward faces into the pipe.
		foreach (int z in new[] { 3, -3 }) water.connectPoints.Add(Node("point", water.transform, new Vector3(0, 0, z), new Vector3(0, z > 0 ? 180 : 0, 0)));
		water.fluidSimulate = Make.Add<CurvySplineRoadMaker>("fluid", water.transform);
		water.fluidSimulate.gameObject.AddComponent<MeshRenderer>();
		water.fluidSimulate.targetCurvySpline = Make.Add<CurvySpline>("spline", water.transform);
		// The fluid spline runs from +z to -z, the same way as from the first connect point to the
		// second.
		water.fluidSimulate.targetCurvySpline.Add(new Vector3(0, 0, 3), new Vector3(0, 0, -3));
		if (type == WaterType.End) water.endFluidMeshage = "EndSimulateFluid";
		pipe.pipeDirections.Add(water);
		// Only the straight piece becomes a cargo, with limit triggers and a park area, so it is
		// the only piece that can be picked up.
		if (type == WaterType.Straight) Cargo(pipe.gameObject, new Vector3(2, 2, 6));
	});

	/// <summary>
	/// Filled by PipePrefabs and copied by DesignLevel for each slot and for the platform.
	/// </summary>
	WaterPipeSetter setterPrefab;
	WaterPipePlatform platformPrefab;

	/// The pipe pieces, the slot (setter) and the supply platform prefabs the level editor places.
	void PipePrefabs()
	{
		var pipes = new[] { Pipe(WaterType.Start), Pipe(WaterType.Straight), Pipe(WaterType.End) };
		setterPrefab = Prefab<WaterPipeSetter>("Pipes/Setter", s =>
		{
			// A slot can take any of the three pieces, while the platform below supplies only
			// straight ones.
			s.waterPipeSegmentPrefabs.AddRange(pipes);
			s.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			(s.outFrameItem, s.yellowStateItem, s.redStateItem, s.greenStateItem) = (Node("frame", s.transform).gameObject, Node("yellow", s.transform).gameObject, Node("red", s.transform).gameObject, Node("green", s.transform).gameObject);
		});
		platformPrefab = Prefab<WaterPipePlatform>("Pipes/Platform", p =>
		{
			p.waterPipeSegmentPrefabs.Add(pipes[1]);
			p.countTexts.Add(Make.Add<Text>("count", p.transform));
			p.tip = Node("tip", p.transform).gameObject;
			p.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		});
	}

	/// The level editor's work on pipe level n: slots laid along z at x = -10.4 (where the crane's
	/// disc hangs once turned a quarter), a platform with one straight pipe where it hangs at rest;
	/// then saved, and the saved level becomes the level prefab.
	PipeMissionManager DesignLevel(int n, params (WaterType type, bool mission, float z)[] slots)
	{
		PipePrefabs();
		var level = new GameObject("PipeMission" + n);
		// The level stays inactive until it is saved and registered, so the manager and loader
		// wake only afterward.
		level.SetActive(false);
		var manager = level.AddComponent<PipeMissionManager>();
		manager.prefabLoader = level.AddComponent<EasyPrefabNode>();
		manager.prefabLoader.root = level.transform;
		// Uses the same Pipes/ prefix the piece, setter and platform prefabs are registered under.
		manager.prefabLoader.resourcesPath = "Pipes/";
		foreach (var (type, mission, z) in slots)
		{
			var s = UnityEngine.Object.Instantiate(setterPrefab, level.transform);
			(s.pipeDirectionType, s.isMissionSegment) = (type, mission);
			// x -10.4 matches the opened arm's reach: 12 × cos 30° ≈ 10.39, once the body has
			// turned a quarter from -z to -x.
			s.transform.localPosition = new Vector3(-10.4f, 0, z);
		}
		var platform = UnityEngine.Object.Instantiate(platformPrefab, level.transform);
		(platform.pipeDirectionType, platform.count) = (WaterType.Straight, 1);
		// The platform at z -10.4 lies under the disc at rest, since the arm points along -z.
		platform.transform.localPosition = new Vector3(0, 0, -10.4f);
		// After Save the level has no children, and its loader lists three Setters and then a
		// Platform, as PipeLevel asserts.
		manager.Save();
		// Registered under PipeMission/PipeMission plus n. The load-error test reads PipeMission3
		// back from that path.
		Host.RegisterResource("PipeMission/PipeMission" + n, level);
		level.SetActive(true);
		return manager;
	}

	/// Pipe level 2 (start, one slot, end) saved; the crane level (the pipe puzzle, the water run,
	/// then a next step) loaded by the rule; the crane opened in it.
	(Crane c, PipeMissionManager level, WaterPipeSetter slot, WaterPipePlatform platform) PipeLevel()
	{
		// Pieces 6 long at z 6, 0 and -6 meet end to end: start, the one mission slot, then end.
		var saved = DesignLevel(2, (WaterType.Start, false, 6), (WaterType.Straight, true, 0), (WaterType.End, false, -6));
		Assert.Equal(0, saved.transform.childCount);
		Assert.Equal(new[] { "Setter", "Setter", "Setter", "Platform" }, saved.prefabLoader.nodeDataList.Select(d => d.prefabName));
		// The mission prefab holds its steps in order: the pipe puzzle, a water run that must
		// finish, then next.
		var mission = Prefab<MissionHandle>("Level/PipeMissionLevel", h => h.gameObject.AddComponent<RoadMapCreator>().autoCreat = false).transform;
		Make.Add<PipeMissionNode>("pipes", mission).nodeName = "pipes";
		var fluid = Make.Add<PipeSimulateFluidNode>("fluid", mission);
		(fluid.nodeName, fluid.requireFinishFluid) = ("fluid", true);
		Make.Add<NoUseNode>("next", mission).nodeName = "next";
		// The pipe level is read from the rule after the crane opens. Setter 1 is the mission
		// slot, and the platform is the only one.
		var c = OpenCrane(true);
		var level = rule.pipeMissionManager;
		return (c, level, level.waterPipeSetters[1], level.waterPipePlatforms[0]);
	}

	/// <summary>
	/// For each slot, in level order, whether the first water path of the piece it holds has fluid.
	/// </summary>
	static bool[] Water(PipeMissionManager level) => level.waterPipeSetters.Select(x => x.waterPipeInstance.pipeDirections[0].hasFluid).ToArray();

	[Fact]
	public void PipeLevelLoadsTakesAPipeIntoItsSlotAndRunsTheWater()
	{
		var (c, level, slot, platform) = PipeLevel();
		// There is one mission slot and none is finished yet. Start and end are the first and last
		// setters.
		Assert.Equal((1, 0), (level.totalMissionCount, level.currentFinishMissionCount));
		Assert.Same(level.waterPipeSetters[0], level.startSegment);
		Assert.Same(level.waterPipeSetters[2], level.endSegment);
		Assert.Equal((WaterType.Straight, 1, "1"), (platform.pipeDirectionType, platform.count, platform.countTexts[0].text));
		Assert.True(slot.isMissionSegment && slot.yellowStateItem.activeSelf && slot.GetComponent<Collider>().enabled);
		// The slot's own piece has its collider off until the slot is filled; it is on again
		// later. The start piece's collider is off as well.
		Assert.False(slot.waterPipeInstance.GetComponent<Collider>().enabled);
		Assert.False(level.startSegment.GetComponent<Collider>().enabled);

		WaterPipeSegment pipe = platform.waterPipeInstance;
		PickUp(c, pipe);
		Assert.Same(pipe, level.currentCargoPipe);
		// The release button appears only once the pipe leaves the platform trigger. At that point
		// the platform's count drops to 0 and a new piece appears under it.
		Assert.False(rule.uiCtrl.forceReleaseButton.gameObject.activeSelf);
		Host.Send(platform.gameObject, "OnTriggerExit", pipe.GetComponent<Collider>());
		Host.Frame();
		Assert.Equal((0, "0"), (platform.count, platform.countTexts[0].text));
		Assert.NotSame(pipe, platform.waterPipeInstance);
		Assert.Same(platform.transform, platform.waterPipeInstance.transform.parent);
		Assert.True(rule.uiCtrl.forceReleaseButton.gameObject.activeSelf);

		// A quarter turn brings the pipe over its slot.
		Host.SetAxis("CraneHorizontal", 1);
		// One second at 90 a second is the quarter turn, and 2 s more let the disc settle over the
		// slot.
		Host.Run(1);
		Host.SetAxis("CraneHorizontal", 0);
		Host.Run(2);
		Host.Send(slot.gameObject, "OnTriggerEnter", pipe.GetComponent<Collider>());
		Host.Frame();
		Assert.True(slot.greenStateItem.activeSelf);
		// After release the carried pipe is destroyed, and Unity's == null is true for a destroyed
		// object. The slot counts as finished, and its own piece takes collisions.
		NotificationCenter.DefaultCenter.PostNotification(rule, "ForceReleaseWaterPipe");
		Host.Run(2.1f);
		Assert.True(pipe == null && slot.isFinish && level.CheckFinish());
		Assert.True(slot.waterPipeInstance.GetComponent<Collider>().enabled);
		Assert.False(slot.yellowStateItem.activeSelf);
		Assert.True(rule.uiCtrl.startFluidButton.gameObject.activeSelf);

		// Water reaches start and slot by 0.6 s and the end by 1.6 s. 2.1 s later the fluid step
		// is done and next has run.
		NotificationCenter.DefaultCenter.PostNotification(rule, "StartSimulateFluid");
		Host.Run(0.6f);
		Assert.Equal(new[] { true, true, false }, Water(level));
		Host.Run(1);
		Assert.Equal(new[] { true, true, true }, Water(level));
		Host.Run(2.1f);
		Assert.Equal("next-Finish", UnityEngine.Object.FindObjectOfType<NoUseNode>().name);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PipeReleasedAwayFromItsSlotGoesBackToItsPlatformAndHintsASlot()
	{
		var (c, level, slot, platform) = PipeLevel();
		// Left idle, the level points at a slot to fill and the platform that supplies it.
		Host.Run(level.maxEmptyCargoDuration);
		// After maxEmptyCargoDuration with nothing carried, the level shows the slot's frame and
		// the platform's tip. Picking a pipe up hides both.
		Assert.True(slot.outFrameItem.activeSelf && platform.tip.activeSelf);
		WaterPipeSegment pipe = platform.waterPipeInstance;
		PickUp(c, pipe);
		Assert.False(slot.outFrameItem.activeSelf || platform.tip.activeSelf);
		// The pipe leaves the platform (count 0) and is released away from the slot. At 1.5 s
		// nothing is restored yet; by 2.1 s the pipe is gone, the count is 1 again and the hints
		// are back.
		Host.Send(platform.gameObject, "OnTriggerExit", pipe.GetComponent<Collider>());
		NotificationCenter.DefaultCenter.PostNotification(rule, "ForceReleaseWaterPipe");
		Host.Run(1.5f);
		Assert.Equal(0, platform.count);
		Host.Run(0.6f);
		Assert.True(pipe == null);
		Assert.False(slot.isFinish);
		Assert.Equal((1, "1"), (platform.count, platform.countTexts[0].text));
		Assert.True(slot.outFrameItem.activeSelf && platform.tip.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LoadReportsTooFewPipesForTheSlotsAndSlotsSharingACell()
	{
		// Two straight mission slots face a platform count of 1. They also sit at z 0 and 1,
		// closer than a 6-long piece. This gives one count error and exactly one position error.
		DesignLevel(3, (WaterType.Start, false, 6), (WaterType.Straight, true, 0), (WaterType.Straight, true, 1), (WaterType.End, false, -6));
		Scene();
		// The level is instantiated directly from its resource path, and Load is called by hand
		// rather than through the crane.
		var level = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("PipeMission/PipeMission3")).GetComponent<PipeMissionManager>();
		level.Load();
		Assert.Equal(2, level.totalMissionCount);
		Assert.Contains(Host.log, l => l.Contains("Error Mission Count Of Straight target Count :2 exit count 1"));
		Assert.Single(Host.log, l => l.Contains("in Error Position"));
	}

	[Fact]
	public void ExDataRestoresWhatItSavedAndSkipsBadEntries()
	{
		var platforms = new[] { Make.Add<WaterPipePlatform>("a"), Make.Add<WaterPipePlatform>("b") };
		var group = Make.Add<WaterPipePlatformGroup>("group");
		group.platforms.AddRange(platforms);
		(platforms[0].count, platforms[1].count) = (3, 4);
		// GetExData stores both counts as one entry, an Int32 list holding 3 and 4. SetExData puts
		// them back after they have been zeroed.
		group.GetExData();
		Assert.Equal("(countList,List.System.Int32, 3,4)", group.dataList.Single().ToString());
		platforms[0].count = platforms[1].count = 0;
		group.SetExData(group.dataList);
		Assert.Equal((3, 4), (platforms[0].count, platforms[1].count));

		var setter = Make.Add<WaterPipeSetter>("setter");
		// A value that does not parse (maybe) is logged and leaves isMissionSegment false. An
		// unknown field name is logged too, and the valid third entry is still applied.
		setter.SetExData(new[]
		{
			new EasyPrefabsStringData { Name = "isMissionSegment", type = "System.Boolean", value = "maybe" },
			new EasyPrefabsStringData { Name = "targetType", type = "WaterPipeDirectionType", value = "End" },
			new EasyPrefabsStringData { Name = "pipeDirectionType", type = "WaterPipeDirectionType", value = "End" },
		}.ToList());
		Assert.Equal(WaterType.End, setter.pipeDirectionType);
		Assert.False(setter.isMissionSegment);
		Assert.Contains(Host.log, l => l.Contains("Field Name isMissionSegment Set Value Error"));
		Assert.Contains(Host.log, l => l.Contains("didn't have a field :(targetType)"));
	}
}
