/*
 * Drives a vehicle's brake, turn and reverse effects, and the cockpit gauges, from cross-platform
 * input each frame. The brake sound plays once per stop. Turn lights follow Horizontal while
 * Vertical is nonzero. Jump lights the brake lights, including on a connected cargo body, and
 * zeroes velocity. A reverse beep repeats while backing up. In first-person view the steering
 * wheel and speed and RPM bars follow the car; ChangeToFirstView captures the wheel's rest angle.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class CarLightsCtrl : MonoBehaviour
{
    /// <summary>
    /// Set once forward speed exceeds 2 and cleared when the brake sound plays, so the sound plays
    /// only once per stop.
    /// </summary>
    private bool canBreak;
    public RCCCarControllerV2 targetVehicle;
    public AudioClip breakSoundClip;
    AudioSource breakAudio;
    public GameObject[] breakLight;
    public GameObject[] rightLight;
    public GameObject[] leftLight;
    /// <summary>
    /// Guards InvokeRepeating, so only one reverse-beep loop runs at a time.
    /// </summary>
    bool isBackPlaying = false;

    public float maxTableSpees = 10;
    Rigidbody rigidbody;
    /// <summary>
    /// Speed that fills the speed bar completely.
    /// </summary>
    public float rigidBosyMaxSpeed = 50;

    public GameObject insideGameObject;
    public GameObject outsideGameObject;
    public GameObject steer;

    /// <summary>
    /// Wheel angle at full Horizontal input.
    /// </summary>
    public float maxAngle;
    /// <summary>
    /// Degrees per second the wheel may turn toward its target.
    /// </summary>
    public float steerChangeSpeed;
    public float speedAngle;

    public float startAngle;
    /// <summary>
    /// How far the speed bar may move per second.
    /// </summary>
    public float speedArrowSpeed;
    public ProcessBar speedArrowBar;
    public ProcessBar rpmArrowBar;

    float speed;
    float steerInput;

    /// <summary>
    /// Rest angles of the wheel, captured in ChangeToFirstView; only z is changed afterwards.
    /// </summary>
    Vector3 nowsteerAngle;
    float targetAngle;
    float targetSpeedAngle;

    public bool useFirstView;

    PartyBus partyBus;

    void Start()
    {
        if (targetVehicle == null)
            targetVehicle = gameObject.GetComponent<RCCCarControllerV2>();

        rigidbody = gameObject.GetComponent<Rigidbody>();
        breakAudio = targetVehicle.CreateAudioSource("BeakAudio", 13f, 1f, breakSoundClip, false, false, false);

    }

    void Update()
    {
        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Jump") > 0.5f || UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Jump"))
        {
            // Local forward speed under 1 means the car has nearly stopped.
            if (!breakAudio.isPlaying && Mathf.Abs(transform.InverseTransformDirection(rigidbody.velocity).z) < 1.0f && canBreak)
            {
                canBreak = false;
                breakAudio.Play();
            }
        }
        if (Mathf.Abs(transform.InverseTransformDirection(rigidbody.velocity).z) > 2.0f)
        {
            canBreak = true;
        }
        if (targetVehicle.canControl && UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal") > 0 && UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical") != 0)
        {
            SetLightsOn(rightLight);
        }
        else
        {
            SetLightsOn(rightLight, false);
        }
        if (targetVehicle.canControl && UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal") < 0 && UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical") != 0)
        {
            SetLightsOn(leftLight);
        }
        else
        {
            SetLightsOn(leftLight, false);
        }
        if (targetVehicle.canControl && UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Jump") > 0)
        {
            SetLightsOn(breakLight);

            ToggleConnectLight(true);
            // Zeroing velocity every frame the brake is held stops the car at once.
            rigidbody.velocity = Vector3.zero;
        }
        else
        {
            SetLightsOn(breakLight, false);
            ToggleConnectLight(false);
        }
        // Reversing means Vertical is below zero and local forward velocity is below -2.
        if (targetVehicle.canControl && (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical") < 0 && transform.InverseTransformVector(targetVehicle.Rigid.velocity).z < -2.0f))
        {
            if (!isBackPlaying)
            {
                isBackPlaying = true;
                // First beep after 0.1 s, then one every second until the condition ends.
                InvokeRepeating("PlayBackSound", 0.1f, 1f);
            }
        }
        else if (isBackPlaying)
        {
            isBackPlaying = false;
            CancelInvoke("PlayBackSound");
        }

        if (useFirstView)
        {
            steerInput = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
            targetAngle = steerInput * maxAngle;
            // Turns toward the target angle at a limited rate. For example, with maxAngle 90 and
            // steerChangeSpeed 180, full right input reaches 90 in 0.5 s.
            currentValue = Mathf.MoveTowards(currentValue, targetAngle, Time.deltaTime * steerChangeSpeed);
            steer.transform.localEulerAngles = new Vector3(nowsteerAngle.x, nowsteerAngle.y, (currentValue));
            // Speed normalized to rigidBosyMaxSpeed: at 25 with a maximum of 50, the bar moves
            // toward 0.5 by at most speedArrowSpeed per second.
            barValue = Mathf.MoveTowards(speedArrowBar.GetFillValue(), rigidbody.velocity.magnitude / rigidBosyMaxSpeed, Time.deltaTime * speedArrowSpeed);
            speedArrowBar.Fill(barValue);
            // RPM is shown as a fraction of maximum RPM, without smoothing.
            rpmArrowBar.Fill(targetVehicle.EngineRPM / targetVehicle.maxEngineRPM);
        }

    }

    public void ToggleConnectLight(bool flag)
    {
        if (partyBus == null)
        {
            // Looked up once and cached.
            partyBus =  gameObject.GetComponent<PartyBus>();
        }
        if (partyBus.nowConnetBody == null)
        {
            return;
        }
        // The connected body must carry CargoZoneInVehicleRandom for its brake light to follow.
        partyBus.nowConnetBody.GetComponent<CargoZoneInVehicleRandom>().ToggleBreakLight(flag);
    }
    

    void PlayBackSound()
    {
        MasterAudio.PlaySound3DAtVector3("CarBackSound", transform.position);
    }

    public void SetLightsOn(GameObject[] array, bool isOn = true)
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i].SetActive(isOn);
        }
    }

    public void ChangeToFirstView()
    {
        insideGameObject.SetActive(true);
        outsideGameObject.SetActive(false);
        nowsteerAngle = steer.transform.localEulerAngles;
    }

    public void ChangeOtherView()
    {
        insideGameObject.SetActive(false);
        outsideGameObject.SetActive(true);
    }

    /// <summary>
    /// Wheel angle and speed bar value kept between frames for the MoveTowards smoothing.
    /// </summary>
    float currentValue, barValue;
}
