/*
 * Turns a car controller's state into vehicle signals. Each Update reads velocity and inputs to
 * set the braking, reverse and turn flags, then pushes every flag to the VehicleSignalFlag
 * components by signal type and sends speed and rpm to the dashboards. Head beams, wipers and the
 * dashboard light change only through their setters, which store the state here and apply it to
 * this manager's components and those of each non-null additional manager. Init runs once, finds
 * the flags if none are assigned and switches everything off.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleSignalManager : MonoBehaviour
{
    private bool isInited;
    public List<VehicleSignalFlag> signalFlags = new List<VehicleSignalFlag>();
    public List<VehicleSignalHeadBeamFlag> headBeamFlags = new List<VehicleSignalHeadBeamFlag>();
    public List<VehicleSignalWiperFlag> windowWiperFlags = new List<VehicleSignalWiperFlag>();
    /// <summary>
    /// Source of input, speed and rpm; while null the input properties return 0.
    /// </summary>
    public RCCCarControllerV2 userCar;
    [SerializeField]
    private Rigidbody _Rigid;
    /// <summary>
    /// 0 is off, 1 low beam and 2 high beam, matching the checks in the signal and head-beam flags.
    /// </summary>
    public int headBeamStateId;
    public bool inWiper;
    public bool inBraking;
    public bool inWarningIndicator;
    public bool inTurnLeftIndicator;
    public bool inTurnRightIndicator;
    /// <summary>
    /// While true, the turn indicators are recomputed from steering every frame, overwriting values
    /// set by ToggleTurnAndWarningIndicator.
    /// </summary>
    public bool autoTurnIndicator = true;
    public AudioSource flashAudio;
    public bool InReverse;
    public AudioSource reverseAudio;

    public Vector3 localVelocity = Vector3.zero;

    public List<VehicleDashboardInfo> uIDashboards = new List<VehicleDashboardInfo>();
    public float speedValue;
    public float rpmValue;
    public float waterFillValue;
    public int gearIndex;
    public bool alwaysKeepDashboardLightOn = true;
    public List<DashBoardMaterial> dashBoardMaterials = new List<DashBoardMaterial>();
    public bool inDarshBoardLightOn;
    /// <summary>
    /// This manager pushes its own signal, beam, wiper and dashboard state to the components of
    /// these managers.
    /// </summary>
    [SerializeField]
    private List<VehicleSignalManager> additionSignalManager = new List<VehicleSignalManager>();

    public Rigidbody Rigid
    {
        get
        {
            // Looked up from userCar on first use and cached; Update does nothing while this is
            // null.
            if (_Rigid == null && userCar != null)
            {
                _Rigid = userCar.GetComponent<Rigidbody>();
            }
            return _Rigid;
        }
    }

    public float steerInput
    {
        get
        {
            if (userCar != null)
            {
                return userCar.steerInput;
            }
            return 0;
        }
    }
    public float gasInput
    {
        get
        {
            if (userCar != null)
            {
                return userCar.motorInput;
            }
            return 0;
        }
    }
    public bool inHandbrakeInput
    {
        get
        {
            // Always false, so braking comes only from gas pushed against the direction of motion.
            return false;
        }
    }

    public float currentHourSpeed
    {
        get
        {
            if (userCar != null)
            {
                return userCar.speed;
            }
            return 0;
        }
    }

    public float rpm
    {
        get
        {
            if (userCar != null)
            {
                return userCar.EngineRPM;
            }
            return 0;
        }
    }

    void Reset()
    {
        // Unity calls Reset when the component is added or reset in the editor, filling userCar
        // and the Rigidbody from this object.
        GetComponent();
    }

    [ContextMenu("GetComponent")]
    void GetComponent()
    {
        userCar = GetComponent<RCCCarControllerV2>();
        if (_Rigid == null && userCar != null)
        {
            _Rigid = userCar.GetComponent<Rigidbody>();
        }
    }

    void Start()
    {
        Init();
    }

    public void Init()
    {
        if (isInited)
        {
            return;
        }
        isInited = true;

        if (userCar == null)
        {
            userCar = GetComponent<RCCCarControllerV2>();
        }

        // Children are searched only when no flags were assigned in the inspector.
        if (signalFlags.Count == 0)
        {
            GetSignalFlags();
        }
        SoundSetting.AdditionSoundAudio(flashAudio, true);
        SoundSetting.AdditionSoundAudio(reverseAudio, true);
        CheckItems();
        // Ending switched off also sets the beams to 0 and refreshes the dashboard light.
        ToggleAllOff();
    }

    [ContextMenu("GetSignalFlags")]
    public void GetSignalFlags()
    {
        signalFlags.Clear();
        signalFlags.AddRange(gameObject.GetComponentsInChildren<VehicleSignalFlag>());
        for (int i = 0; i < signalFlags.Count; i++)
        {
            // A disabled flag is switched off once and dropped so Update never drives it; i--
            // keeps the index on the element that moved into the freed slot.
            if (!signalFlags[i].enabled)
            {
                signalFlags[i].ToggleSignal(false);
                signalFlags.RemoveAt(i);
                i--;
            }
        }

        headBeamFlags.Clear();
        headBeamFlags.AddRange(gameObject.GetComponentsInChildren<VehicleSignalHeadBeamFlag>());
        for (int i = 0; i < headBeamFlags.Count; i++)
        {
            // Flags owned by a head-beam group are removed here, so they are switched only through
            // SetHeadBeamState and not also by the per-type pass in FreshVehilceSignalState.
            VehicleSignalHeadBeamFlag.RemoveRanger(ref signalFlags, headBeamFlags[i].headBeamStates);
        }

        windowWiperFlags.Clear();
        windowWiperFlags.AddRange(gameObject.GetComponentsInChildren<VehicleSignalWiperFlag>());

        CheckItems();
    }

    [ContextMenu("ToggleAllOff")]
    public void ToggleAllOff()
    {
        SetHeadBeamState(0);
        ToggleWiper(false);
        inBraking = false;
        inWarningIndicator = false;
        inTurnLeftIndicator = false;
        inTurnRightIndicator = false;
        InReverse = false;
        FreshVehilceSignalState();
    }

    [ContextMenu("CheckItems")]
    public void CheckItems()
    {
        for (int i = 0; i < signalFlags.Count; i++)
        {
            if (signalFlags[i] == null)
            {
                continue;
            }
            signalFlags[i].CheckItems();
        }
    }

    void Update()
    {
        if (Rigid == null)
        {
            return;
        }
        FreshVehicleInputState();
        FreshVehilceSignalState();
        FreshAllValues();
    }

    public void FreshVehicleInputState()
    {
        // Velocity in the car's local space, so z is the speed along its forward axis: positive
        // forward, negative backward.
        localVelocity = transform.InverseTransformDirection(Rigid.velocity);

        // Braking means gas against the motion, with a 0.1 dead zone on each value: gas 0.5 with z
        // -2 brakes, gas 0.5 with z 2 does not.
        inBraking = (inHandbrakeInput || ((gasInput > 0.1f && localVelocity.z < -0.1f) || (gasInput < -0.1f && localVelocity.z > 0.1f)));
        // Reverse latches. It turns on only when moving backward with negative gas and off only
        // when moving forward with positive gas, so coasting or stopping keeps the last state.
        if (!InReverse && localVelocity.z < -0.1f && gasInput < -0.1f)
        {
            InReverse = true;
        }
        else if (InReverse && localVelocity.z > 0.1f && gasInput > 0.1f)
        {
            InReverse = false;
        }
        if (autoTurnIndicator)
        {
            // An indicator lights while steering passes 0.1 and gas passes 0.1 in either
            // direction; steer -0.5 with gas -0.3 lights the left one.
            inTurnLeftIndicator = (steerInput < -0.1f && Mathf.Abs(gasInput) > 0.1f);
            inTurnRightIndicator = (steerInput > 0.1f && Mathf.Abs(gasInput) > 0.1f);
        }
    }

    [ContextMenu("FreshVehilceSignalState")]
    public void FreshVehilceSignalState()
    {
        if (reverseAudio != null)
        {
            // The reverse sound is started or stopped only on a change, so it is not restarted
            // every frame.
            if (InReverse && !reverseAudio.isPlaying)
            {
                reverseAudio.Play();
            }
            else if (!InReverse && reverseAudio.isPlaying)
            {
                reverseAudio.Stop();
            }
        }

        FreshVehilceSignalState(this, signalFlags);

        for (int i = 0; i < additionSignalManager.Count; i++)
        {
            if (additionSignalManager[i] == null)
            {
                continue;
            }
            FreshVehilceSignalState(this, additionSignalManager[i].signalFlags);
        }
    }

    public void ToggleTurnAndWarningIndicator(VehicleSignalFlag.SignalType indicator)
    {
        bool isLeft = (indicator == VehicleSignalFlag.SignalType.TurnLeftIndicator);
        bool isRight = (indicator == VehicleSignalFlag.SignalType.TurnRightIndicator);
        bool isWarning = (indicator == VehicleSignalFlag.SignalType.WarningIndicator);

        // Choosing an indicator that is already on turns it off. Choosing another turns that one
        // on and clears the rest, because each unchosen target is false. With left on, choosing
        // left gives all three false; choosing warning gives only warning.
        isLeft = CheckToggleIndicator(inTurnLeftIndicator, isLeft);
        isRight = CheckToggleIndicator(inTurnRightIndicator, isRight);
        isWarning = CheckToggleIndicator(inWarningIndicator, isWarning);

        // Clearing all three and refreshing first turns every flashing flag off. Combined types
        // such as TurnLeftAndWarningIndicator then restart their blink when switched again,
        // instead of keeping the old phase.
        inTurnLeftIndicator = false;
        inTurnRightIndicator = false;
        inWarningIndicator = false;
        FreshVehilceSignalState();

        inTurnLeftIndicator = isLeft;
        inTurnRightIndicator = isRight;
        inWarningIndicator = isWarning;
        if (flashAudio != null)
        {
            // The flash sound is stopped first and replayed only if an indicator is still on, so
            // it restarts with each change.
            flashAudio.Stop();
            if (inTurnLeftIndicator || inTurnRightIndicator || inWarningIndicator)
            {
                flashAudio.Play();
            }
        }
        FreshVehilceSignalState();
    }

    static bool CheckToggleIndicator(bool oldIndicator, bool targetIndicator)
    {
        if (oldIndicator && targetIndicator)
        {
            oldIndicator = false;
        }
        else
        {
            oldIndicator = targetIndicator;
        }
        return oldIndicator;
    }

    static void FreshVehilceSignalState(VehicleSignalManager manager, List<VehicleSignalFlag> signalFlags)
    {
        if (manager == null || signalFlags == null)
        {
            return;
        }
        for (int i = 0; i < signalFlags.Count; i++)
        {
            if (signalFlags[i] == null)
            {
                continue;
            }
            // Each flag follows the manager flag for its type; the combined types light for either
            // the turn or the warning, and HeadLight is on for beam states 1 and 2.
            if (signalFlags[i].signalType == VehicleSignalFlag.SignalType.BrakeLight)
            {
                signalFlags[i].ToggleSignal(manager.inBraking);
            }
            else if (signalFlags[i].signalType == VehicleSignalFlag.SignalType.WarningIndicator)
            {
                signalFlags[i].ToggleSignal(manager.inWarningIndicator);
            }
            else if (signalFlags[i].signalType == VehicleSignalFlag.SignalType.TurnLeftIndicator)
            {
                signalFlags[i].ToggleSignal(manager.inTurnLeftIndicator);
            }
            else if (signalFlags[i].signalType == VehicleSignalFlag.SignalType.TurnRightIndicator)
            {
                signalFlags[i].ToggleSignal(manager.inTurnRightIndicator);
            }
            else if (signalFlags[i].signalType == VehicleSignalFlag.SignalType.TurnLeftAndWarningIndicator)
            {
                signalFlags[i].ToggleSignal(manager.inTurnLeftIndicator || manager.inWarningIndicator);
            }
            else if (signalFlags[i].signalType == VehicleSignalFlag.SignalType.TurnRightAndWarningIndicator)
            {
                signalFlags[i].ToggleSignal(manager.inTurnRightIndicator || manager.inWarningIndicator);
            }
            else if (signalFlags[i].signalType == VehicleSignalFlag.SignalType.ReverseLight)
            {
                signalFlags[i].ToggleSignal(manager.InReverse);
            }
            else if (signalFlags[i].signalType == VehicleSignalFlag.SignalType.Wiper)
            {
                signalFlags[i].ToggleSignal(manager.inWiper);
            }
            else if (signalFlags[i].signalType == VehicleSignalFlag.SignalType.HeadLightOff)
            {
                signalFlags[i].ToggleSignal(manager.headBeamStateId == 0);
            }
            else if (signalFlags[i].signalType == VehicleSignalFlag.SignalType.HeadLightLowBeam)
            {
                signalFlags[i].ToggleSignal(manager.headBeamStateId == 1);
            }
            else if (signalFlags[i].signalType == VehicleSignalFlag.SignalType.HeadLightHighBeam)
            {
                signalFlags[i].ToggleSignal(manager.headBeamStateId == 2);
            }
            else if (signalFlags[i].signalType == VehicleSignalFlag.SignalType.HeadLight)
            {
                signalFlags[i].ToggleSignal(manager.headBeamStateId != 0);
            }
        }
    }

    [ContextMenu("NextHeadBeamState")]
    public void NextHeadBeamState()
    {
        SetHeadBeamState(GetNextHeadBeamState(headBeamStateId));
    }

    public static int GetNextHeadBeamState(int nowStateId)
    {
        // Cycles 0, 1, 2, 0; any id above 2 also wraps to 0, and a negative id just steps up by
        // one.
        if (nowStateId >= 2)
        {
            return 0;
        }
        return nowStateId + 1;
    }

    public void SetHeadBeamState(int stateId)
    {
        headBeamStateId = stateId;
        SetHeadBeamState(this, headBeamFlags);

        for (int i = 0; i < additionSignalManager.Count; i++)
        {
            if (additionSignalManager[i] == null)
            {
                continue;
            }
            SetHeadBeamState(this, additionSignalManager[i].headBeamFlags);
        }

        // The dashboard light is on for any beam but 0, or always when alwaysKeepDashboardLightOn
        // is set.
        SetDashBoardLightState((stateId != 0 || alwaysKeepDashboardLightOn));
    }

    static void SetHeadBeamState(VehicleSignalManager manager, List<VehicleSignalHeadBeamFlag> headBeamFlags)
    {
        if (manager == null || headBeamFlags == null)
        {
            return;
        }
        for (int i = 0; i < headBeamFlags.Count; i++)
        {
            if (headBeamFlags[i] == null)
            {
                continue;
            }
            headBeamFlags[i].SetHeadBeamState(manager.headBeamStateId);
        }
    }

    public void SetDashBoardLightState(bool flag)
    {
        inDarshBoardLightOn = flag;
        SetDashBoardLightState(this, inDarshBoardLightOn);
        for (int i = 0; i < additionSignalManager.Count; i++)
        {
            // Unlike the other loops, this one passes each additional manager itself, so its own
            // dashBoardMaterials are switched; the static helper skips null entries.
            SetDashBoardLightState(additionSignalManager[i], inDarshBoardLightOn);
        }
    }

    static void SetDashBoardLightState(VehicleSignalManager manager, bool flag)
    {
        if (manager == null)
        {
            return;
        }
        DashBoardMaterial.ToggleState(manager.dashBoardMaterials, flag);
    }

    public void ToggleWiper()
    {
        ToggleWiper(!inWiper);
    }

    public void ToggleWiper(bool flag)
    {
        // Stored before the loops because the static helper reads the value from the manager, not
        // from an argument.
        inWiper = flag;
        ToggleWiper(this, windowWiperFlags);
        for (int i = 0; i < additionSignalManager.Count; i++)
        {
            if (additionSignalManager[i] == null)
            {
                continue;
            }
            ToggleWiper(this, additionSignalManager[i].windowWiperFlags);
        }
    }

    static void ToggleWiper(VehicleSignalManager manager, List<VehicleSignalWiperFlag> wiperFlags)
    {
        if (manager == null || wiperFlags == null)
        {
            return;
        }
        for (int i = 0; i < wiperFlags.Count; i++)
        {
            if (wiperFlags[i] == null)
            {
                continue;
            }
            wiperFlags[i].ToggleWiper(manager.inWiper);
        }
    }

    [ContextMenu("FreshAllValues")]
    public void FreshAllValues()
    {
        // Only speed and rpm come from the car; the water value and gear are fixed at 0 and 1.
        speedValue = currentHourSpeed;
        rpmValue = rpm;
        waterFillValue = 0;
        gearIndex = 1;
        //通知数据更改
        FreshSpeed();
        FreshRpm();
        FreshWaterValue();
        FreshGear();
    }

    [ContextMenu("FreshSpeed")]
    public void FreshSpeed()
    {
        VehicleDashboardInfo.FreshSpeed(uIDashboards, speedValue);
    }

    [ContextMenu("FreshRpm")]
    public void FreshRpm()
    {
        VehicleDashboardInfo.FreshRpm(uIDashboards, rpmValue);
    }

    [ContextMenu("FreshWaterValue")]
    public void FreshWaterValue()
    {
        VehicleDashboardInfo.FreshWaterValue(uIDashboards, waterFillValue);
    }

    [ContextMenu("FreshGear")]
    public void FreshGear()
    {
        VehicleDashboardInfo.FreshGear(uIDashboards, gearIndex);
    }

    public void AddAdditionSignalManager(VehicleSignalManager manager)
    {
        if (manager != null && !additionSignalManager.Contains(manager))
        {
            // A new manager is initialised and brought straight to this manager's beam and wiper
            // state; brakes and indicators reach its flags on the next Update.
            additionSignalManager.Add(manager);
            manager.Init();
            manager.SetHeadBeamState(headBeamStateId);
            manager.ToggleWiper(inWiper);
        }
    }

    public void RemoveAdditionSignalManager(VehicleSignalManager manager)
    {
        if (additionSignalManager.Contains(manager))
        {
            additionSignalManager.Remove(manager);
            if (manager != null)
            {
                // A removed manager is switched off through its own ToggleAllOff, which uses its
                // own state and its own additional managers.
                manager.ToggleAllOff();
            }
        }
    }
}
