using System;
using System.Linq;
using CnControls;
using DarkTonic.MasterAudio;
using GameDataEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityHost;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using CPI = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager;
using Object = UnityEngine.Object;
using Sig = VehicleSignalFlag.SignalType;

/// Every test also checks, on disposal, that no script threw.
public class VehicleTests : IDisposable
{
	public VehicleTests()
	{
		Make.Fresh();
		MasterAudio.PlayedSounds.Clear();
		IronSource.Agent.fillAds = false;
	}

	public void Dispose() => Assert.Empty(Host.exceptions);

	static float Axis(string name) => CPI.GetAxis(name);
	static float Cn(string name) => CnInputManager.GetAxis(name);
	static PointerEventData At(float x, float y) => new PointerEventData(EventSystem.current) { position = new Vector2(x, y) };
	static void Press<T>(Component c, ExecuteEvents.EventFunction<T> e) where T : IEventSystemHandler => ExecuteEvents.Execute(c.gameObject, At(0, 0), e);
	static void Post(string name) => NotificationCenter.DefaultCenter.PostNotification(null, name);
	static void Key(KeyCode k) { Host.PressKey(k); Host.Frame(); Host.ReleaseKey(k); }

	/// A component whose inspector fields are set before Awake, as a scene holds them.
	static T Built<T>(string name, Action<T> setup, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.SetActive(false);
		var c = go.AddComponent<T>();
		setup(c);
		go.SetActive(true);
		return c;
	}

	/// Built, with a child of its own for each empty GameObject, GameObject[] or UI field, as the inspector holds them.
	static T Filled<T>(string name, Action<T> setup = null) where T : Component => Built<T>(name, c =>
	{
		foreach (var f in typeof(T).GetFields())
		{
			var t = f.FieldType;
			if (t == typeof(GameObject) && f.GetValue(c) == null) f.SetValue(c, Make.Add<Transform>(f.Name, c.transform).gameObject);
			else if (t == typeof(GameObject[])) f.SetValue(c, new[] { Make.Add<Transform>(f.Name, c.transform).gameObject });
			else if (t.Namespace == "UnityEngine.UI" && f.GetValue(c) == null) f.SetValue(c, Make.Add<RectTransform>(f.Name, c.transform).gameObject.AddComponent(t));
		}
		setup?.Invoke(c);
	});

	static WheelControl Wheel(Transform car, float steer, float torque) =>
		new WheelControl { Collider = Make.Add<WheelCollider>("wheel", car), SteerAngle = steer, HasSteering = steer != 0, Torque = torque, HasTorque = torque != 0, HasEBrake = torque != 0 };

	static VehicleController Car(Action<VehicleController> setup = null) => Built<VehicleController>("car", v =>
	{
		v.isCanUse = true;
		v.EBrakePower = 500;
		v.Wheels.Add(Wheel(v.transform, 30, 0));
		v.Wheels.Add(Wheel(v.transform, 0, 200));
		v.NumWheels = 2;
		setup?.Invoke(v);
	});

	[Fact]
	public void TiltPedalsAndBrakeDriveTheWheels()
	{
		var pedal = Built<ThrottleCtrl1>("pedal", p => { p.gears = Make.Add<Toggle>("gears"); p.gears.isOn = true; p.Name = "Vertical"; });
		Make.Add<AccelerometerAxis>("tilt");
		var brake = Built<AxisTouchButton>("brake", b => b.axisName = "Jump");
		var car = Car();
		WheelCollider front = car.Wheels[0].Collider, rear = car.Wheels[1].Collider;

		Input.acceleration = new Vector3(0.25f, 0, 0);
		pedal.OnThrottleDown();
		Host.Frame(2);
		Assert.Equal(0.5f, Axis("Horizontal"));
		Assert.Equal((200f, 15f, 0f), (rear.motorTorque, front.steerAngle, rear.brakeTorque));

		// Gear toggle off: the pedal reverses. The held brake pedal brakes and stiffens the wheel.
		pedal.gears.isOn = false;
		pedal.OnThrottleDown();
		brake.OnPointerDown(null);
		Host.Frame();
		Assert.Equal((-200f, 500f, car.EBrakeStiffness), (rear.motorTorque, rear.brakeTorque, rear.forwardFriction.stiffness));
		brake.OnPointerUp(null);
		pedal.OnThrottleUp();
		Host.Frame();
		Assert.Equal((0f, 0f, 1f), (rear.motorTorque, rear.brakeTorque, rear.forwardFriction.stiffness));
	}

	[Fact]
	public void OnScreenControlsSetTheirAxes()
	{
		var wheel = Built<SteeringWheel>("wheel", w => w.axisName = "Steer");
		Button add = Make.Add<Button>("add"), sub = Make.Add<Button>("sub");
		Built<MobileButtonDirHandle>("buttons", h => { h.axisName = "Side"; h.addButton = add; h.subButton = sub; });
		var dir = Filled<DirCtrl>("dir", d => d.button = Built<AxisTouchButton>("gas", b => b.axisName = "Vertical"));
		Host.Frame();

		// A quarter turn of the wheel to the left steers half left; let go, it springs back at 720 deg/s.
		wheel.OnPointerDown(At(100, 0));
		wheel.OnDrag(At(0, 100));
		Host.Frame();
		Assert.Equal(-0.5f, Cn("Steer"), 3);
		wheel.OnPointerUp(null);
		Host.Run(0.1f);
		Assert.InRange(wheel.zAngle, 1f, 30f);
		Host.Run(0.05f);
		Assert.Equal(0f, Cn("Steer"));

		// Buttons ease to their side at 3 a second; with both held the last pressed wins; let go, back to 0.
		Press(add, ExecuteEvents.pointerDownHandler);
		Host.Run(0.5f);
		Assert.Equal(1f, Cn("Side"));
		Press(sub, ExecuteEvents.pointerDownHandler);
		Host.Run(0.5f);
		Assert.Equal(-0.5f, Cn("Side"), 1);
		Press(sub, ExecuteEvents.pointerUpHandler);
		Press(add, ExecuteEvents.pointerUpHandler);
		Host.Run(1f);
		Assert.Equal(0f, Cn("Side"));

		// The direction toggle turns the held gas pedal into reverse and shows the other arrow.
		dir.OnDown();
		Assert.Equal((true, true, false), (dir.dButton.enabled, dir.dButton.gameObject.activeSelf, dir.rButton.gameObject.activeSelf));
		dir.button.OnPointerDown(null);
		Assert.Equal(-1f, Axis("Vertical"));
		dir.button.OnPointerUp(null);
		Assert.Equal(0f, Axis("Vertical"));
	}

	[Fact]
	public void VehicleControllerSetupRulesAndLimits()
	{
		// Wheels past NumWheels go; horizontal speed is capped; coasting uses NotCtrlGrag.
		var car = Car(v => { v.NumWheels = 1; v.LimitHorizontalVelocity = true; v.MaxHorizontalVelocity = 5; v.GetComponent<Rigidbody>().drag = 0.1f; });
		Assert.Single(car.Wheels);
		car.rigibody.velocity = new Vector3(6, -3, 8);
		Host.Run(0.05f);
		Assert.Equal(new Vector3(3, -3, 4), car.rigibody.velocity);
		Assert.Equal(2f, car.rigibody.drag);
		CPI.SetAxisPositive("Vertical");
		CPI.SetAxisPositive("Horizontal");
		Host.Run(0.05f);
		Assert.Equal(0.1f, car.rigibody.drag);

		// Out of the car the wheels take no input.
		car.Wheels[0].Collider.steerAngle = 0;
		car.isCanUse = false;
		Host.Frame();
		Assert.Equal(0f, car.Wheels[0].Collider.steerAngle);

		// A wheel without a collider is a fatal setup fault: logged, and the car never runs.
		var broken = Car(v => v.Wheels[1].Collider = null);
		Assert.False(broken.IsInitialized);
		Assert.Contains(Host.log, l => l.Contains("does not have a wheel collider"));
		Host.Frame();
		Assert.Equal(0f, broken.Wheels[0].Collider.steerAngle);
	}

	[Fact]
	public void LeavingTheCarDropsThrottleAndSteering()
	{
		var car = Car();
		WheelCollider front = car.Wheels[0].Collider, rear = car.Wheels[1].Collider;
		CPI.SetAxisPositive("Vertical");
		CPI.SetAxisPositive("Horizontal");
		Host.Frame();
		Assert.Equal((200f, 30f), (rear.motorTorque, front.steerAngle));
		car.isCanUse = false;
		Host.Frame();
		Assert.Equal((0f, 0f), (rear.motorTorque, front.steerAngle));
	}

	[Fact]
	public void HelicopterPowersUpLiftsAndLands()
	{
		Make.Add<BoxCollider>("ground").size = new Vector3(100, 1, 100);
		var heli = Built<Helicopter>("heli", h =>
		{
			h.gameObject.AddComponent<Rigidbody>();
			h.transform.position = new Vector3(0, 1, 0);
			h.body = Make.Add<Transform>("body", h.transform);
			h.isCanUse = true;
			h.powerSpeed = 2;
		});
		var rotor = Make.Add<Airscrew>("rotor", heli.transform);
		Host.Frame();

		CPI.SetAxisNegative("LeftVertical");
		Host.Run(0.7f);
		Assert.Equal((Helicopter.HelicoperState.Fly, false), (heli.state, heli.rigibody.useGravity));
		Assert.Equal(10f, heli.rigibody.velocity.y, 3);
		Assert.NotEqual(0f, rotor.transform.localEulerAngles.z);
		Assert.True(heli.body.localPosition.y > 0);

		// Pushing down near the ground lands it.
		CPI.SetAxisPositive("LeftVertical");
		Host.Run(0.05f);
		Assert.Equal((Helicopter.HelicoperState.Land, true), (heli.state, heli.rigibody.useGravity));
	}

	[Fact]
	public void PlayerWalksAndTurnsBackwards()
	{
		Make.Add<BoxCollider>("ground").size = new Vector3(100, 1, 100);
		var player = Built<Player>("player", p =>
		{
			p.gameObject.AddComponent<CharacterController>();
			p.animator = p.gameObject.AddComponent<Animator>();
			p.body = Make.Add<Transform>("body", p.transform);
			p.transform.position = new Vector3(0, 1.5f, 0);
		});

		CPI.SetAxisPositive("Vertical");
		Host.Run(1f);
		Assert.Equal(Player.PlayerState.walk, player.state);
		Assert.Equal(6f, player.transform.position.z, 0);
		Assert.Equal(1.5f, player.transform.position.y, 2);

		// Backing up turns the body round and mirrors the steering.
		CPI.SetAxisNegative("Vertical");
		CPI.SetAxisPositive("Horizontal");
		Host.Run(1f);
		Assert.InRange(player.body.localEulerAngles.y, 175f, 185f);
		Assert.Equal(260f, player.transform.eulerAngles.y, 0);
	}

	[Fact]
	public void RideTrigersBoardAndLeaveAfterTheFade()
	{
		var car = Car(v => v.isCanUse = false);
		var door = Make.Add<GoUpTriger>("door");
		door.car = car.gameObject;
		Host.Frame();

		Key(KeyCode.V);
		Assert.Empty(MasterAudio.PlayedSounds);
		Host.Send(door.gameObject, "OnTriggerEnter", Make.Add<BoxCollider>("person"));
		Key(KeyCode.V);
		Assert.False(car.isCanUse);
		Assert.Contains("Ride", MasterAudio.PlayedSounds);
		Host.Run(1.1f);
		Assert.True(car.isCanUse);
		Host.Run(1f);
		Key(KeyCode.C);
		Host.Run(1.1f);
		Assert.False(car.isCanUse);
	}

	[Fact]
	public void PartyBusAppliesSavedPaintWheelsAndHandling()
	{
		var data = Main.Sington().GetGameDate();
		data.TryGetCustom("Loader1", out GDECarData car);
		data.TryGetCustom("loader1_Paint2", out GDEItemData red);
		data.TryGetCustom("loader1_Paint1", out GDEItemData white);
		car.nowLevel = 3;
		car.nowpaint = red;

		var bus = Built<PartyBus>("car_bus", b =>
		{
			b.gameObject.AddComponent<RCCCarControllerV2>();
			b.CarName = "Loader1";
			b.body = new Material(Shader.Find("Standard"));
			b.wheel = new Material(Shader.Find("Standard"));
		});
		var rcc = bus.GetComponent<RCCCarControllerV2>();
		Assert.Equal(new Color(0.9f, 0.1f, 0.1f, 1), bus.body.color);
		Assert.Equal((36f, 52f), (rcc.steerAngle, rcc.maxspeed));

		// A garage preview shows a paint and leaves handling; the full refresh applies the new level.
		car.temppaint = white;
		car.nowLevel = 5;
		Post("FreashPartyBusSurface_Temp_Color");
		Assert.Equal((Color.white, 36f), (bus.body.color, rcc.steerAngle));
		Post("FreashPartyBusSurface");
		Assert.Equal(40f, rcc.steerAngle);
	}

	static RCCCarControllerV2 Rcc() => Built<RCCCarControllerV2>("car", c => c.gameObject.AddComponent<Rigidbody>());
	static bool Lit(VehicleSignalFlag f) => f.gameObject.activeSelf;

	static VehicleSignalFlag Flag(Transform car, Sig type, bool flashing = false)
	{
		var f = Make.Add<VehicleSignalFlag>(type.ToString(), car);
		f.signalType = type;
		f.flashingFlag = flashing;
		return f;
	}

	[Fact]
	public void SignalsLightBrakeAndReverseFromInputAndFeedDashboards()
	{
		var car = Rcc();
		var brake = Flag(car.transform, Sig.BrakeLight);
		var reverse = Flag(car.transform, Sig.ReverseLight);
		var left = Flag(car.transform, Sig.TurnLeftIndicator);
		var dash = Filled<VehicleDashboardInfo>("dash");
		var signals = car.gameObject.AddComponent<VehicleSignalManager>();
		signals.uIDashboards.Add(dash);
		var beep = signals.reverseAudio = Make.Add<AudioSource>("beep");
		beep.loop = true;
		beep.clip = AudioClip.Create("beep", 44100, 1, 44100, false);
		Host.Frame();

		// Gas backwards while rolling back is reversing; gas forwards while still rolling back is braking.
		car.Rigid.velocity = -car.transform.forward * 3;
		car.motorInput = -0.5f;
		car.speed = 72.6f;
		car.EngineRPM = 3000.7f;
		Host.Frame();
		Assert.Equal((true, true, false), (Lit(reverse), beep.isPlaying, Lit(brake)));
		Assert.Equal(new[] { "72KM/H", "3000", "D" }, new[] { dash.speedText.text, dash.rmpText.text, dash.dirText.text });
		car.motorInput = 0.5f;
		car.steerInput = -0.5f;
		Host.Frame();
		Assert.True(Lit(brake) && Lit(reverse) && Lit(left));

		// Reverse holds while coasting and clears only when driving forward.
		car.motorInput = 0;
		car.Rigid.velocity = Vector3.zero;
		Host.Frame();
		Assert.Equal((true, false, false), (Lit(reverse), Lit(brake), Lit(left)));
		car.motorInput = 0.5f;
		car.Rigid.velocity = car.transform.forward * 3;
		Host.Frame();
		Assert.False(Lit(reverse) || beep.isPlaying);
	}

	[Fact]
	public void IndicatorsFlashHeadBeamStepsWipersSweep()
	{
		var car = Rcc();
		var left = Flag(car.transform, Sig.TurnLeftIndicator, true);
		var leftOrWarning = Flag(car.transform, Sig.TurnLeftAndWarningIndicator);
		var rightOrWarning = Flag(car.transform, Sig.TurnRightAndWarningIndicator);
		var lamp = Make.Add<VehicleSignalHeadBeamFlag>("lamp", car.transform);
		var beams = new[] { Sig.HeadLightOff, Sig.HeadLightLowBeam, Sig.HeadLightHighBeam }
			.Select(t => { var f = Flag(lamp.transform, t); f.flagItems.Add(new GameObject(t + " glow")); return f; }).ToArray();
		lamp.headBeamStates.AddRange(beams);
		var anyBeam = Flag(car.transform, Sig.HeadLight);
		var wiper = Built<VehicleSignalWiperFlag>("wiper", w => { w.itemRoot = w.transform; w.showValue = new Vector3(0, 0, 90); }, car.transform);
		var dash = Make.Add<DashBoardMaterial>("dash");
		dash.dashboardMaterial = new Material(Shader.Find("Standard"));
		dash.lightOnValues.color = Color.green;
		dash.lightOffValues.color = Color.black;
		var signals = car.gameObject.AddComponent<VehicleSignalManager>();
		signals.dashBoardMaterials.Add(dash);
		signals.alwaysKeepDashboardLightOn = false;
		signals.autoTurnIndicator = false;
		Host.Frame();

		signals.ToggleTurnAndWarningIndicator(Sig.TurnLeftIndicator);
		Assert.Equal((true, true, false), (Lit(left), Lit(leftOrWarning), Lit(rightOrWarning)));
		Host.Run(0.55f);
		Assert.False(Lit(left));
		Host.Run(0.5f);
		Assert.True(Lit(left));

		// Another indicator replaces the active one; pressing the active one turns it off.
		signals.ToggleTurnAndWarningIndicator(Sig.WarningIndicator);
		Assert.Equal((false, true, true), (Lit(left), Lit(leftOrWarning), Lit(rightOrWarning)));
		Host.Run(1.2f);
		Assert.False(Lit(left));
		signals.ToggleTurnAndWarningIndicator(Sig.WarningIndicator);
		Assert.False(Lit(leftOrWarning) || Lit(rightOrWarning));

		// Off, low, high, off: only the state's lamp shows; the dashboard lights with the headlights.
		string Shown() => string.Concat(beams.Select(b => b.flagItems[0].activeSelf ? "1" : "0")) + (Lit(anyBeam) ? "+" : "-");
		Assert.Equal(("100-", Color.black), (Shown(), dash.dashboardMaterial.color));
		signals.NextHeadBeamState();
		Host.Frame();
		Assert.Equal(("010+", Color.green), (Shown(), dash.dashboardMaterial.color));
		signals.NextHeadBeamState();
		Host.Frame();
		Assert.Equal("001+", Shown());
		signals.NextHeadBeamState();
		Host.Frame();
		Assert.Equal("100-", Shown());

		// The wiper sweeps out and back each second; switched off it finishes the sweep and rests.
		float Angle() => wiper.transform.localEulerAngles.z;
		signals.ToggleWiper();
		Host.Run(1.5f);
		Assert.InRange(Angle(), 80f, 90f);
		signals.ToggleWiper();
		Host.Run(0.2f);
		Assert.InRange(Angle(), 30f, 89f);
		Host.Run(1.4f);
		Assert.Equal(0f, Angle());
	}

	static CarLightsCtrl Lights() => Filled<CarLightsCtrl>("car", l =>
	{
		l.gameObject.AddComponent<Rigidbody>();
		l.gameObject.AddComponent<RCCCarControllerV2>();
		l.gameObject.AddComponent<PartyBus>().isUseFreshSurface = false;
		l.breakSoundClip = AudioClip.Create("brake", 44100, 1, 44100, false);
	});

	[Fact]
	public void CarLightsFollowInputAndDashboardsShowSpeedRpmAndGear()
	{
		var lights = Lights();
		var car = lights.GetComponent<RCCCarControllerV2>();
		lights.useFirstView = true;
		lights.maxAngle = 90;
		lights.steerChangeSpeed = 900;
		lights.speedArrowSpeed = 100;
		lights.speedArrowBar = Make.Add<ProcessBar>("speedBar");
		lights.rpmArrowBar = Make.Add<ProcessBar>("rpmBar");
		lights.ChangeToFirstView();
		car.Rigid.velocity = new Vector3(0, 0, 25);
		car.EngineRPM = 3500;
		CPI.SetAxisPositive("Vertical");
		CPI.SetAxisPositive("Horizontal");
		Host.Run(0.2f);
		Assert.Equal((true, false, false, false), (lights.rightLight[0].activeSelf, lights.leftLight[0].activeSelf, lights.breakLight[0].activeSelf, lights.outsideGameObject.activeSelf));
		Assert.Equal(90f, lights.steer.transform.localEulerAngles.z, 1);
		Assert.Equal(0.5f, lights.speedArrowBar.GetFillValue(), 2);
		Assert.Equal(0.5f, lights.rpmArrowBar.GetFillValue(), 2);

		// The brake pedal lights the brake lights and stops the car dead.
		CPI.SetAxisPositive("Jump");
		Host.Frame();
		Assert.Equal((true, Vector3.zero), (lights.breakLight[0].activeSelf, car.Rigid.velocity));

		// Reversing faster than 2 beeps each second; the RCC dashboard shows rpm, km/h and gear (R reverse).
		CPI.SetAxisZero("Jump");
		CPI.SetAxisNegative("Vertical");
		car.Rigid.velocity = new Vector3(0, 0, -3);
		Host.Run(1.2f);
		Assert.Equal(2, MasterAudio.PlayedSounds.Count(n => n == "CarBackSound"));
		var rccDash = Filled<RCCUIDashboardDisplay>("rccDash");
		var inputs = rccDash.GetComponent<RCCDashboardInputs>();
		inputs.RPM = 2500.4f;
		inputs.KMH = 12.6f;
		inputs.Gear = -1;
		Host.Frame(2);
		Assert.Equal(new[] { "2500", "13", "R" }, new[] { rccDash.RPMLabel.text, rccDash.KMHLabel.text, rccDash.GearLabel.text });
		inputs.Gear = 2;
		Host.Frame();
		Assert.Equal("3", rccDash.GearLabel.text);
	}

	[Fact]
	public void BrakeSoundRearmsOnForwardSpeedWhateverTheHeading()
	{
		// Moving off at 2.5 along the car's own heading re-arms the sound for the next stop.
		var lights = Lights();
		lights.transform.eulerAngles = new Vector3(0, 45, 0);
		lights.GetComponent<Rigidbody>().velocity = lights.transform.forward * 2.5f;
		Host.Frame(2);
		CPI.SetAxisPositive("Jump");
		Host.Frame(2);
		Assert.True(lights.GetComponentInChildren<AudioSource>().isPlaying);
	}

	/// The follow camera rig: pivot, child "AnchorPoint" and the camera under it.
	static SmoothFollow Rig(Transform target, params SmoothFollowData[] views)
	{
		var rig = Built<SmoothFollow>("rig", r =>
		{
			Make.Add<Camera>("camera", Make.Add<Transform>("AnchorPoint", r.transform));
			r.cameraList.AddRange(views);
		});
		rig.target = target;
		return rig;
	}

	static Vector3 Anchor(SmoothFollow rig) => rig.transform.Find("AnchorPoint").localPosition;

	[Fact]
	public void SmoothFollowFollowsNamedViewsChangesViewAndTargetAndShakes()
	{
		var car = new GameObject("car").transform;
		car.position = new Vector3(5, 0, 0);
		var seat = Make.Add<Transform>("seat", car);
		seat.localPosition = new Vector3(0, 1, 0);
		car.gameObject.AddComponent<SmoothFllowTargetList>().list.Add(new SmoothFllowTarget { name = "Inside", target = seat });
		var rig = Rig(car, new SmoothFollowData { name = "Far", distance = 10, positionOffset = new Vector3(0, 2, 0), angleOffset = new Vector3(20, 0, 0), useShake = true },
			new SmoothFollowData { name = "Near", distance = 4 }, new SmoothFollowData { name = "Inside", distance = 0 });
		Host.Frame();

		rig.ChangeCameraByName("Far", false);
		Assert.Equal((car.position, new Vector3(0, 2, -10)), (rig.transform.position, Anchor(rig)));
		Assert.Equal(20f, rig.transform.eulerAngles.x, 3);

		// The rig stays on the car and turns after it with damping.
		car.eulerAngles = new Vector3(0, 90, 0);
		car.position = new Vector3(5, 0, 8);
		Host.Frame();
		Assert.InRange(rig.transform.eulerAngles.y, 0.5f, 10f);
		Assert.Equal(car.position, rig.transform.position);
		Host.Run(6f);
		Assert.Equal(90f, rig.transform.eulerAngles.y, 0);

		// With fade, the view changes once the screen is black.
		rig.ChangeCameraByNameWithFade("Near", 0.5f);
		Host.Run(0.3f);
		Assert.Equal("Far", rig.nowFollowData.name);
		Host.Run(0.3f);
		Assert.Equal(("Near", new Vector3(0, 0, -4)), (rig.nowFollowData.name, Anchor(rig)));

		// A view with its own point in the target's list follows that point.
		rig.ChangeCameraByName("Inside", false);
		Assert.Equal(seat.position, rig.transform.position);

		// A new target now, or queued until the next view change.
		rig.ChangeTargetNow(seat);
		rig.ChangeTargetAtNext(Make.Add<Transform>("other"));
		Host.Frame();
		Assert.Equal(seat.position, rig.transform.position);

		// Shake moves the camera and puts it back on the anchor; a view without shake ignores it.
		var cam = rig.GetComponentInChildren<Camera>().transform;
		rig.ShakeCamera(0.3f);
		Host.Frame();
		Assert.Equal(Vector3.zero, cam.localPosition);
		rig.ChangeCameraByName("Far", false);
		Assert.Equal("other", rig.target.name);
		Assert.Equal(rig.target.position, rig.transform.position);
		rig.ShakeCamera(0.3f);
		Host.Frame(3);
		Assert.NotEqual(Vector3.zero, cam.localPosition);
		Host.Run(0.4f);
		Assert.Equal(Vector3.zero, cam.localPosition);
	}

	[Fact]
	public void SmoothFollowFindsItsTargetAgainAfterACutWithoutOne()
	{
		var car = new GameObject("car").transform;
		var rig = Rig(car, new SmoothFollowData { name = "Far", distance = 10 });
		rig.ChangeCameraByName("Far", false);
		rig.ChangeTargetNow(null);
		rig.ChangeCameraByName("Far", false);
		rig.ChangeTargetNow(car);
		car.position = new Vector3(5, 0, 0);
		Host.Frame();
		Assert.Equal(car.position, rig.transform.position);
	}

	[Fact]
	public void CarBackViewWhileReversingAndBack()
	{
		var car = new GameObject("car").transform;
		var rig = Rig(car, new SmoothFollowData { name = "Camera1" }, new SmoothFollowData { name = "Camera2" }, new SmoothFollowData { name = "CarBack" });
		rig.gameObject.AddComponent<SmoothFollowCarBack>().useCameraList = new[] { "Camera1" };
		rig.ChangeCameraByName("Camera1", false);
		Host.Run(0.2f);
		string Drive(float speed, float seconds)
		{
			for (float t = 0; t < seconds; t += Host.frameTime) { car.position += car.forward * speed * Host.frameTime; Host.Frame(); }
			return rig.nowFollowData.name;
		}

		// Backing faster than 2 turns to the rear view, slow forward keeps it, faster forward returns.
		Assert.Equal(new[] { "CarBack", "CarBack", "Camera1" }, new[] { Drive(-5, 0.2f), Drive(1, 0.2f), Drive(5, 0.2f) });

		// Only views in useCameraList hand over to the rear view.
		rig.ChangeCameraByName("Camera2");
		Assert.Equal("Camera2", Drive(-5, 0.3f));
	}

	/// The ad and store services the level and garage scenes carry.
	static void Services()
	{
		var ads = new GameObject("ads");
		ads.SetActive(false);
		ads.AddComponent<IronSourceAdsManagers>().ironSourceEventsPrefab = Make.Add<IronSourceEvents>();
		ads.SetActive(true);
		Make.Add<SDKManager>();
	}

	[Fact]
	public void VehicleCameraListCyclesTheCurrentVehiclesCameras()
	{
		// The level's game rule (not started) and the player's car, whose lights go first-view on "Camera4".
		Services();
		var lights = Lights();
		Built<CarParkGameRule>("rule", r => { r.enabled = false; r.startBlackImage = Make.Add<Image>("black"); r.userCar = lights.GetComponent<RCCCarControllerV2>(); });
		var car = Built<VehicleType>("carType", v => v.vehicleTypeId = v);
		var crane = Built<VehicleType>("craneType", v => { v.vehicleTypeId = v; v.targetCrane = v.gameObject.AddComponent<CraneControl>(); });
		var list = Make.Add<VehicleTypeCameraList>("cameras");
		GameObject carUi = new GameObject("carUi"), craneUi = new GameObject("craneUi");
		list.dataList.Add(new VehicleTypeCameraData { vehicleTypeId = car, cameraName = { "Camera1", "Camera4", "Camera3" }, ctrlChooseRoot = carUi });
		list.dataList.Add(new VehicleTypeCameraData { vehicleTypeId = crane, cameraName = { "Crane1", "Crane2" }, ctrlChooseRoot = craneUi });

		Assert.Equal("Camera1", list.GetCameraName(0, car, false));
		Assert.Equal((true, false), (carUi.activeSelf, craneUi.activeSelf));
		Assert.Equal("Camera4", list.GetCameraName(1));
		Assert.True(lights.insideGameObject.activeSelf);
		Assert.Equal(new[] { "Camera3", "Camera1", "Camera3" }, new[] { list.GetCameraName(1), list.GetCameraName(1), list.GetCameraName(-1) });
		Assert.False(lights.insideGameObject.activeSelf);
		Assert.Equal(2, list.GetCameraIndex());

		// The crane has its own cycle; the car keeps its place; the crane truck as a car has no entry.
		Assert.Equal(new[] { "Crane1", "Crane2" }, new[] { list.GetCameraName(0, crane, true), list.GetCameraName(1) });
		Assert.Equal(2, list.GetCameraName(car, false));
		Assert.Equal("", list.GetCameraName(0, crane, false));
	}

	[Fact]
	public void TouchCamerasOrbitByTouchAndSpinOnTheirOwn()
	{
		VirtualAxis touch = new VirtualAxis("TX"), pitch = new VirtualAxis("TY");
		CnInputManager.RegisterVirtualAxis(touch);
		CnInputManager.RegisterVirtualAxis(pitch);
		var cam = Make.Add<CameraTouchCtrl>("cam");
		cam.angle = new Vector3(30, 0, 0);
		var show = Make.Add<CarTouchRota>("turntable");

		// Untouched both spin 3 deg/s; a swipe turns them (opposite ways) and tilts the camera, within 89 deg.
		Host.Run(1f);
		Assert.Equal(-3f, cam.angle.y, 1);
		Assert.Equal(-3f, show.angle.y, 1);
		touch.Value = 100;
		pitch.Value = -200;
		Host.Run(1f);
		Assert.Equal(44f, cam.angle.y, 1);
		Assert.Equal(-56f, show.angle.y, 1);
		Assert.Equal(89f, cam.angle.x);

		// Without canRota the turntable ignores touch but still spins; ResetCamera brings both back.
		show.canRota = false;
		Host.Run(1f);
		Assert.Equal(-59f, show.angle.y, 1);
		Post("ResetCamera");
		Assert.Equal((new Vector3(30, 0, 0), Vector3.zero), (cam.angle, show.angle));
	}

	static GDEUserDataData User => Main.Sington().GetUserData();
	static OilAdder Oil => OilAdder.GetSington();
	static double Stamp(DateTime t) => t.DayOfYear * 86400 + t.TimeOfDay.TotalSeconds;
	static OilAddCanvas Popup() => Object.FindObjectOfType<OilAddCanvas>();

	/// The refuel popup prefab "OilAddCanvas" with the buttons, masks and texts its inspector holds.
	static void RegisterPopup() => Host.RegisterResource("OilAddCanvas", Filled<OilAddCanvas>("OilAddCanvas", c => c.WatchReward = Make.Add<RewardWatchAdButton>("watch", c.transform)).gameObject);

	/// The fuel HUD: percent, bar, countdown, low-fuel tip and warning sound, refuel buttons.
	static OiShowlPanel Hud() => Filled<OiShowlPanel>("hud", p => p.warmingAudioSource = Make.Add<AudioSource>("warning"));

	/// The driving scene "ingame" of a mission level, where fuel only drains.
	static void InGame()
	{
		Host.SetScenes("ingame");
		Host.LoadScene("ingame");
		ModeInfo.GetSington().nowModeType = ModeTypes.Mission;
	}

	[Fact]
	public void FuelDrainsUnderThrottleEmptyCutsItAndOpensPopup()
	{
		Services();
		RegisterPopup();
		InGame();
		User.gameOil = 1;
		var gas = Built<AxisTouchButton>("gas", b => b.axisName = "Vertical");
		var check = gas.gameObject.AddComponent<OilUseCheck>();
		check.isAxisTouchButton = true;
		Hud();
		Host.Frame();
		Host.Run(0.5f);
		Assert.Equal(1f, User.gameOil);

		// 100 s of throttle empty a full tank: 0.1 a tenth of a second.
		gas.OnPointerDown(null);
		Host.Run(0.5f);
		Assert.InRange(User.gameOil, 0.39f, 0.61f);
		Assert.Null(Popup());
		Host.Run(0.7f);
		Assert.Equal(("nooil", 0f), (gas.axisName, Axis("Vertical")));
		Assert.Equal((true, false), (Popup().garageButton.activeSelf, Popup().buyButtonMask.activeSelf));
		Host.Run(1f);
		Assert.Single(Object.FindObjectsOfType<OilAddCanvas>());
		// Filled while it is open, the popup masks its purchase buttons.
		Oil.WatchADsdPlayerLife(100);
		Assert.True(Popup().buyButtonMask.activeSelf && Popup().cashButtonMask.activeSelf);
	}

	[Fact]
	public void FuelRefillsAUnitPerIntervalInRealTimeToMaxAcrossNewYear()
	{
		// 60 s refill 100 units, a unit every 0.6 s: two seconds overdue give three units at once.
		PlayerPrefs.SetInt("fristStart_Oil", 1);
		PlayerPrefs.SetString("lastRemainTime_Oil", (Stamp(DateTime.Now) - 2).ToString());
		User.gameOil = 50;
		var oil = Oil;
		oil.decreaseOil = false;
		Host.Frame(2);
		Assert.Equal(53f, User.gameOil);
		Assert.InRange(oil.remainAddoilTime, 47 * 0.6f, 48 * 0.6f);

		Object.Destroy(oil.gameObject);
		Host.Frame();
		PlayerPrefs.SetString("lastRemainTime_Oil", (Stamp(DateTime.Now) - 2).ToString());
		User.gameOil = 99.5f;
		Oil.decreaseOil = false;
		Host.Frame(2);
		Assert.Equal((100f, 0f), (User.gameOil, Oil.remainAddoilTime));

		// A unit due in 5 s, saved on last year's day-of-year clock before it wrapped, is due in 5 s.
		Object.Destroy(Oil.gameObject);
		Host.Frame();
		var now = DateTime.Now;
		PlayerPrefs.SetString("lastRemainTime_Oil", ((now.AddSeconds(5) - new DateTime(now.Year - 1, 1, 1)).TotalSeconds + 86400).ToString());
		User.gameOil = 50;
		Oil.decreaseOil = false;
		Host.Frame();
		Assert.InRange(Oil.remainAddoilTime, 50 * 0.6f + 4, 50 * 0.6f + 5);
	}

	[Fact]
	public void FuelRefillsByCashAdAndPurchase()
	{
		Services();
		RegisterPopup();
		var hud = Hud();
		User.gameOil = 10;
		User.money = 1000;
		Oil.decreaseOil = false;
		OilAddCanvas Open() { var c = ((GameObject)Object.Instantiate(Resources.Load("OilAddCanvas"))).GetComponent<OilAddCanvas>(); Host.Frame(); return c; }

		// Too little money changes nothing; enough buys half a tank and closes the popup.
		var popup = Open();
		popup.OnCashBuy(2000);
		Assert.Equal(1000, User.money);
		popup.OnCashBuy(300);
		Host.Frame();
		Assert.Equal((700, 60f), (User.money, User.gameOil));
		Assert.Null(Popup());

		// A watched ad adds half a tank.
		popup = Open();
		IronSource.Agent.fillAds = true;
		Assert.True(Host.RunUntil(() => popup.WatchReward.adStateFlag, 2f));
		popup.WatchReward.OnClickWatchVideo();
		Assert.True(Host.RunUntil(() => Popup() == null, 2f));
		IronSource.Agent.fillAds = false;
		Assert.Equal(100f, User.gameOil);

		// Real money waits for the store; paid, the tank is full for good and the HUD hides its refuel buttons.
		User.gameOil = 5;
		popup = Open();
		popup.OnRealMoneyBuy();
		Host.Run(1f);
		Assert.Equal(5f, User.gameOil);
		SDKManager.Instance().OnBuy();
		Host.Frame();
		Assert.Equal((100f, false), (User.gameOil, hud.oilPanelButton[0].activeSelf));
		Assert.Null(Popup());
		Oil.decreaseOil = true;
		Host.Run(0.5f);
		Assert.Equal(100f, User.gameOil);
	}

	[Fact]
	public void FuelHudShowsPercentCountdownWarningAndPopupWhenEmpty()
	{
		Services();
		RegisterPopup();
		InGame();
		var hud = Hud();
		User.gameOil = 40;
		Oil.decreaseOil = false;
		Host.Frame(2);
		Assert.Equal(("40%", "00:36", false), (hud.pesentText.text, hud.remainText.text, hud.warmingTip.activeSelf));
		Assert.Equal(0.4f, hud.pesentImage.fillAmount, 3);

		// Draining to empty: the warning shows and the popup opens, once.
		User.gameOil = 0.3f;
		Oil.decreaseOil = true;
		Host.Run(1f);
		Assert.Equal(("0%", true, true), (hud.pesentText.text, hud.warmingTip.activeSelf, hud.warmingAudioSource.enabled));
		Assert.NotNull(Popup());
		Host.Run(1f);
		Assert.Single(Object.FindObjectsOfType<OilAddCanvas>());
	}
}
