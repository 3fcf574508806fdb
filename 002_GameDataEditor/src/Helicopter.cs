/*
 * Flies a Rigidbody from cross-platform input axes using two states, Land and Fly, with all work
 * gated by isCanUse in FixedUpdate. While landed, holding LeftVertical below zero charges
 * powerValue toward 1. When it reaches 1 the state becomes Fly, gravity is switched off and the
 * visual body starts a looping vertical bob. In Fly, the axes apply lift, strafe and forward
 * accelerations, yaw torque, a visual tilt, an angle-based torque and a speed cap. LandDetect runs
 * at the end of every enabled step and returns the craft to Land when ground is near and
 * LeftVertical is positive.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class Helicopter : MonoBehaviour 
{
    public float powerSpeed = 0.1f;
    public float changeToFlyStateTime = 1f;
    public float force = 1000;
    public float upAcceleration = 200;
    public float sideAcceleration = 200;
    public float forwardAcceleration = 200;
    public float maxSpeed = 10;
    public float stableValue = 0.0001f;
    public float landDetectDistance = 1;

    public bool isCanUse;
    /// <summary>
    /// Charge level from 0 to 1; reaching exactly 1 triggers takeoff.
    /// </summary>
    public float powerValue;
    public Rigidbody rigibody;
    public Transform body;
    public Vector3 bodyAngle = Vector3.zero;
    public HelicoperState state;

    public enum HelicoperState 
    {
        Land,
        Fly
    }

    void Start () 
    {
       rigibody = GetComponent<Rigidbody>();
	}

    void LateUpdate() 
    {
    }

    void Update ()
    {    }

    void LandDetect() 
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, landDetectDistance))
        {
            Debug.DrawLine(transform.position, transform.position + Vector3.down * landDetectDistance, Color.red);
            if (CrossPlatformInputManager.GetAxis("LeftVertical") > 0)
            {
                // Stops the looping bob tween started at takeoff before the craft settles.
                body.DOKill();
                state = HelicoperState.Land;
                rigibody.useGravity = true;
            }
           
        }
        else
        {

            Debug.DrawLine(transform.position, transform.position + Vector3.down * landDetectDistance, Color.green);
        }
    }

    void FixedUpdate () 
    {
        if (isCanUse == false)
        {
            return;
        }
        if (state == HelicoperState.Land) 
        {
            if (CrossPlatformInputManager.GetAxis("LeftVertical") < 0)
            {
                // With powerSpeed 0.1, a full charge from 0 takes 10 seconds of held input.
                // Releasing the input drains the charge at the same rate.
                powerValue = Mathf.MoveTowards(powerValue, 1, powerSpeed * Time.deltaTime);
                // Exact equality works because MoveTowards returns the target itself once it is
                // within one step.
                if (powerValue == 1) 
                {
                    state = HelicoperState.Fly;
                    rigibody.useGravity = false;
                    body.DOLocalMoveY(0.5f, 1).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
                }
                
            }
            else 
            {
                powerValue = Mathf.MoveTowards(powerValue, 0, powerSpeed * Time.deltaTime);
            }
        }

        if (state == HelicoperState.Fly)
        {
           
            // The force is along negative up, so a negative LeftVertical lifts. For example, an
            // axis of -1 with upAcceleration 200 gives +200 along up.
            rigibody.AddForce(-transform.up * (upAcceleration * CrossPlatformInputManager.GetAxis("LeftVertical")), ForceMode.Acceleration);
           
           
           
            // The tilt eases toward at most 30 degrees opposite the horizontal input. Roll follows
            // at twice the rate of pitch.
            bodyAngle.z = Mathf.Lerp(bodyAngle.z, -30f * CrossPlatformInputManager.GetAxis("Horizontal"), 2 * Time.deltaTime);
            bodyAngle.x = Mathf.Lerp(bodyAngle.x, 30f * CrossPlatformInputManager.GetAxis("Vertical"), 1 * Time.deltaTime);
            body.localEulerAngles = bodyAngle;
            rigibody.AddForce(transform.right * CrossPlatformInputManager.GetAxis("Horizontal") * sideAcceleration, ForceMode.Acceleration);
            rigibody.AddForce(transform.forward * CrossPlatformInputManager.GetAxis("Vertical") * forwardAcceleration, ForceMode.Acceleration);
            rigibody.AddTorque(new Vector3(0, (CrossPlatformInputManager.GetAxis("LeftHorizontal") * 1), 0), ForceMode.Acceleration);
            // Subtracting 180 moves each Euler angle from the 0 to 360 range into -180 to 180. For
            // example, a z angle of 200 becomes 20, which adds a torque of 20 × stableValue about
            // forward. A shifted angle of exactly 0 adds no torque.
            Vector3 euler = transform.eulerAngles - Vector3.one * 180;
            if (euler.z > 0)
            {
                rigibody.AddTorque(transform.forward * euler.z * stableValue, ForceMode.VelocityChange);
            }

            if (euler.z < 0)
            {
                rigibody.AddTorque(transform.forward * euler.z * stableValue, ForceMode.VelocityChange);
            }

            if (euler.x > 0)
            {
                rigibody.AddTorque(transform.right * euler.x * stableValue, ForceMode.VelocityChange);
            }

            if (euler.x < 0)
            {
                rigibody.AddTorque(transform.right * euler.x * stableValue, ForceMode.VelocityChange);
            }

            // The velocity keeps its direction and only its length is capped. For example, a speed
            // of 15 with maxSpeed 10 becomes 10.
            if (rigibody.velocity.magnitude > maxSpeed)
            {
                rigibody.velocity = rigibody.velocity.normalized * maxSpeed;
            }
            
        }
        LandDetect();
	}


}
