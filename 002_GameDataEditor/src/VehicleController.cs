/*
 * Drives a wheeled Rigidbody from named input axes through a list of WheelControl entries. Awake
 * caches the Rigidbody and its drag, then runs Initialize. Initialize trims Wheels to NumWheels,
 * validates the axis names and wheels, records each wheel's forward friction and sets
 * IsInitialized; while that flag is false, Update and FixedUpdate do nothing. Update sets torque,
 * brake and steering per wheel, rotates the body in the air, then poses the wheel meshes.
 * FixedUpdate caps horizontal speed and raises drag when there is no throttle or brake input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
public class VehicleController : MonoBehaviour
{
    [SerializeField]
    public string ThrottleAxisName = "Vertical";
    [SerializeField]
    public string SteeringAxisName = "Horizontal";
    [SerializeField]
    public string EBrakeButtonName = "Jump";

    /// <summary>
    /// Initialize keeps only this many entries and reads Wheels[0] through Wheels[NumWheels - 1]. A
    /// Wheels list shorter than this count throws there.
    /// </summary>
    [SerializeField]
    public int NumWheels;
    [SerializeField]
    public List<WheelControl> Wheels = new List<WheelControl>();
    [SerializeField]
    public float EBrakePower;
    [SerializeField]
    public Vector3 CenterOfMass;
	[SerializeField]
	public float EBrakeStiffness = 2;
    [SerializeField]
    public bool HasInAirControl;
    [SerializeField]
    public float InAirYawSpeed;
    [SerializeField]
    public float InAirPitchSpeed;
    [SerializeField]
    public float InAirRollSpeed;
    [SerializeField]
    public bool LimitHorizontalVelocity;
    [SerializeField]
    public float MaxHorizontalVelocity;
    public Rigidbody rigibody;
    /// <summary>
    /// Drag read in Awake, restored whenever throttle or brake input is present.
    /// </summary>
    private float normalDrag;
	[SerializeField]
	public float NotCtrlGrag = 2;
    private Vector3 currentVelocity;
    public bool IsInitialized { get; private set; }
    public bool isCanUse;

    void Awake()
    {
     
        rigibody = GetComponent<Rigidbody>();
        // Read before any FixedUpdate replaces the drag, so it holds the Rigidbody's configured
        // value.
        normalDrag = rigibody.drag;
        Initialize();

        if (!IsInitialized)
        {
            Debug.LogError(string.Format("VehicleController: There were problems initializing {0}. This class will not run.", gameObject.name));
        }
        // Applied even when initialization failed.
        GetComponent<Rigidbody>().centerOfMass = CenterOfMass;
    }

    void Update()
    {
        if (!IsInitialized)
        {
            return;
        }
		// The static index is shared by every loop and every instance. Each loop resets it first,
		// and no loop runs inside another.
		index = 0;
		while (index < Wheels.Count)
		{
            if (isCanUse)
            {
                WheelUpdate(Wheels[index]);
            }
            else
            {
                // When control is disabled, motor torque and steering are zeroed but brakeTorque
                // keeps its last value.
                Wheels[index].Collider.motorTorque = 0;
                if (Wheels[index].HasSteering)
                {
                    Wheels[index].Collider.steerAngle = 0;
                }
            }
			index++;
		} 
        // The in-air rotation applies only when no wheel touches the ground.
        if (HasInAirControl && !OnGround())
        {
            
            float yawSpeed = InAirYawSpeed;
            float pitchSpeed = InAirPitchSpeed;
            float rollSpeed = InAirRollSpeed;

            // Rotating about down by the negative amount equals rotating about up by the positive
            // amount. For example, an axis of 1 with InAirYawSpeed 90 turns 90 degrees per second.
            // The same steering axis also drives roll below.
            transform.Rotate(Vector3.down, -Input.GetAxis(SteeringAxisName) * yawSpeed * Time.deltaTime, Space.Self);
            transform.Rotate(Vector3.right, -Input.GetAxis(ThrottleAxisName) * pitchSpeed * Time.deltaTime, Space.Self);
            transform.Rotate(Vector3.forward, -Input.GetAxis(SteeringAxisName) * rollSpeed * Time.deltaTime, Space.Self);
        }

		// Runs after the wheel inputs are set, so the meshes show this frame's steerAngle.
		index = 0;
		while (index < Wheels.Count)
		{
			AlignWheel(Wheels[index]);
			index++;
		}
    }

    void FixedUpdate()
    {
        if (!IsInitialized)
        {
            return;
        }

        if (LimitHorizontalVelocity)
        {
            // Only the horizontal part is capped. For example, a velocity of (6, 3, 8) has
            // horizontal speed 10; with a limit of 5 it becomes (3, 3, 4), keeping the vertical 3.
            currentVelocity = GetComponent<Rigidbody>().velocity;
            currentVelocity.y = 0;
            if (currentVelocity.magnitude > MaxHorizontalVelocity)
            {
                currentVelocity.Normalize();
                currentVelocity *= MaxHorizontalVelocity;
                currentVelocity.y = GetComponent<Rigidbody>().velocity.y;
                GetComponent<Rigidbody>().velocity = currentVelocity;
            }
        }
		// Both inputs are read as axes and must be exactly zero for the coasting drag to apply.
		if (CrossPlatformInputManager.GetAxis(ThrottleAxisName) == 0 && CrossPlatformInputManager.GetAxis(EBrakeButtonName) == 0) 
		{
			rigibody.drag = NotCtrlGrag;
		} 
		else 
		{
			rigibody.drag = normalDrag;
		}
    }

    /// <summary>
    /// Static scratch values shared by all instances and overwritten on every call.
    /// </summary>
    static Vector3 colliderCenterPoint;
    private static RaycastHit raycastHit;
    static float maxWheelDistance;
    static float wheelDistance;
    private static int index;

	void AlignWheel(WheelControl wheel)
	{
		if (wheel.Transform == null)
		{
			return;
		}
        wheelDistance = maxWheelDistance = wheel.Collider.suspensionDistance + wheel.Collider.radius;
        colliderCenterPoint = wheel.Collider.transform.TransformPoint(wheel.Collider.center);
        if (Physics.Raycast(colliderCenterPoint, -wheel.Collider.transform.up, out raycastHit, maxWheelDistance))
        {
            wheelDistance = raycastHit.distance;
        }

        Vector3 velocity = rigibody.velocity;
        // Forward motion within 50 degrees of the facing spins the mesh forward, and anything else
        // spins it backward. For example, 10 m/s over a 0.02 s frame adds 20 degrees.
        if (Vector3.Angle(transform.forward, velocity) < 50f)
        {
            velocity.y = 0;
            wheel.Rotation += rigibody.velocity.magnitude * Time.deltaTime * 100f;
        }
        else
        {
            velocity.y = 0;
            wheel.Rotation -= rigibody.velocity.magnitude * Time.deltaTime * 100f;
        }

        Vector3 position;
        Quaternion quat;
        // Only the position from the collider's pose is used. The mesh rotation comes from the
        // accumulated Rotation and the current steerAngle.
        wheel.Collider.GetWorldPose(out position, out quat);

        wheel.Transform.position = position;
        wheel.Transform.localEulerAngles = new Vector3(wheel.Rotation, wheel.Collider.steerAngle, 0);
    }

    private void Initialize()
    {
        // Starts true; each error below clears it, while warnings leave it set.
        IsInitialized = true;

        if (NumWheels < Wheels.Count)
        {
            // For example, NumWheels 4 with 6 entries removes the last 2.
            Wheels.RemoveRange(NumWheels, Wheels.Count - NumWheels);
            Wheels.TrimExcess();
        }

        bool hasThrottleAxis = !String.IsNullOrEmpty(ThrottleAxisName);
        bool hasSteeringAxis = !String.IsNullOrEmpty(SteeringAxisName);
        bool hasEBrakeButton = !String.IsNullOrEmpty(EBrakeButtonName);

        bool wheelHasTorque = false;
        bool wheelHasSteering = false;
        
        bool hasInAirSpeed = (InAirYawSpeed != 0 || InAirPitchSpeed != 0 || InAirRollSpeed != 0);

        if (hasThrottleAxis)
        {
            try
            {
                // The legacy Input.GetAxis throws for an axis that is not defined in the input
                // settings. The catch turns that into an error and marks the controller unusable.
                Input.GetAxis(ThrottleAxisName);
            }
            catch
            {
                Debug.LogError(String.Format("VehicleController: {0}'s throttle axis ({1}) is not a valid axis name.", gameObject.name, ThrottleAxisName));
                IsInitialized = false;
            }
        }

        if (hasSteeringAxis)
        {
            try
            {
                Input.GetAxis(SteeringAxisName);
            }

            catch
            {
                Debug.LogError(String.Format("VehicleController: {0}'s steering axis ({1}) is not a valid axis name.", gameObject.name, SteeringAxisName));
                IsInitialized = false;
            }
        }

        if (hasEBrakeButton)
        {
            try
            {
                // The brake is read as an axis elsewhere, so it is validated as one here.
                Input.GetAxis(EBrakeButtonName);
            }

            catch
            {
                Debug.LogError(String.Format("VehicleController: {0}'s e-brake button ({1}) is not a valid button name.", gameObject.name, EBrakeButtonName));
                IsInitialized = false;
            }
        }
		index = 0;
		while (index < NumWheels)
		{
			WheelControl wheel = Wheels[index];
            if (wheel.Collider != null)
            {
                // Stores the original stiffness and friction curve on the wheel entry, so
                // WheelUpdate can restore them after the e-brake is released.
                wheel.nomralStiffness = wheel.Collider.forwardFriction.stiffness;
                wheel.fwheelFrinctionCure = wheel.Collider.forwardFriction;
            }
			if (wheel.HasTorque)
			{
				if (wheel.Torque != 0)
				{
					wheelHasTorque = true;
				}
				else
				{
					// Wheel numbers in messages are 1-based.
					Debug.LogWarning(String.Format("VehicleController: {0}'s wheel #{1} is set to have torque but no torque value.", gameObject.name, index + 1));
				}
			}

			if (wheel.HasSteering)
			{
				if (wheel.SteerAngle != 0)
				{
					wheelHasSteering = true;
				}
				else
				{
					Debug.LogWarning(String.Format("VehicleController: {0}'s wheel #{1} is set to have steering but no steer angle.", gameObject.name, index + 1));
				}
			}

			if (wheel.Transform == null)
			{
				Debug.LogWarning(String.Format("VehicleController: {0}'s wheel #{1} does not have an object.", gameObject.name, index + 1));
			}

			if (wheel.Collider == null)
			{
				// A missing collider is the only per-wheel problem that stops the controller. The
				// other per-wheel checks only warn.
				Debug.LogError(String.Format("VehicleController: {0}'s wheel #{1} does not have a wheel collider.", gameObject.name, index + 1));
				IsInitialized = false;
			}
			index++;
		}

        if (hasThrottleAxis && !wheelHasTorque)
        {
            Debug.LogWarning(String.Format("VehicleController: {0} has a throttle axis but no wheels with torque.", gameObject.name));
        }
        // On bools, & gives the same result as &&, just without short-circuiting.
        if (!hasThrottleAxis & wheelHasTorque)
        {
            Debug.LogWarning(String.Format("VehicleController: {0} has wheels with torque but no throttle axis.", gameObject.name));
        }

        if (hasSteeringAxis && !wheelHasSteering)
        {
            Debug.LogWarning(String.Format("VehicleController: {0} has a steering axis but no wheels with steering angles.", gameObject.name));
        }
        if (!hasSteeringAxis & wheelHasSteering)
        {
            Debug.LogWarning(String.Format("VehicleController: {0} has wheels with steering angles but no steering axis.", gameObject.name));
        }

        if (hasEBrakeButton && EBrakePower == 0)
        {
            Debug.LogWarning(String.Format("VehicleController: {0} has an e-brake button but no e-brake power.", gameObject.name));
        }
        if (!hasEBrakeButton && EBrakePower != 0)
        {
            Debug.LogWarning(String.Format("VehicleController: {0} has e-brake power but no e-brake button.", gameObject.name));
        }

        if (HasInAirControl && !hasInAirSpeed)
        {
            Debug.LogWarning(String.Format("VehicleController: {0} has in-air control but has no in-air speeds.", gameObject.name));
        }
        if (!HasInAirControl && hasInAirSpeed)
        {
            Debug.LogWarning(String.Format("VehicleController: {0} has in-air speeds but does not have in-air control.", gameObject.name));
        }

        if (LimitHorizontalVelocity && MaxHorizontalVelocity == 0)
        {
            Debug.LogWarning(String.Format("VehicleController: {0} has a maximum horizontal velocity of 0.", gameObject.name));
        }
    }

    /// <summary>
    /// Returns true as soon as any wheel is grounded. An empty list returns false.
    /// </summary>
    bool OnGround()
    {
		index = 0;
		while (index < Wheels.Count)
		{
			if (Wheels[index].Collider.isGrounded)
			{
				return true;
			}
            index++;
		}

        return false;
    }
	
    /// <summary>
    /// Sets one wheel's motor, brake and steering from the current input.
    /// </summary>
    private void WheelUpdate(WheelControl wheel)
    {
        // Applied to every wheel whatever its HasTorque flag. For example, Torque 300 with a
        // throttle of -0.5 gives -150.
        wheel.Collider.motorTorque = wheel.Torque * CrossPlatformInputManager.GetAxis(ThrottleAxisName);
        if (wheel.HasEBrake)
        {
            wheel.Collider.brakeTorque = EBrakePower * CrossPlatformInputManager.GetAxis(EBrakeButtonName);
            // At zero brake input the recorded stiffness is restored, and otherwise
            // EBrakeStiffness is used. The curve is assigned back because forwardFriction returns
            // a copy of the struct.
            if (CrossPlatformInputManager.GetAxis(EBrakeButtonName) == 0)
            {
                wheel.fwheelFrinctionCure.stiffness = wheel.nomralStiffness;
                wheel.Collider.forwardFriction = wheel.fwheelFrinctionCure;
            }
            else 
            {
                wheel.fwheelFrinctionCure.stiffness = EBrakeStiffness;
                wheel.Collider.forwardFriction = wheel.fwheelFrinctionCure; 
            }
        }
        if (wheel.HasSteering)
        {
            // For example, SteerAngle 30 with a steering axis of 0.5 gives 15 degrees.
            wheel.Collider.steerAngle = wheel.SteerAngle * CrossPlatformInputManager.GetAxis(SteeringAxisName);
        }
    }
}
