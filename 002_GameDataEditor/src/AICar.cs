/*
 * Drives a car along a Curvy spline in two modes: visible, where it steers toward a target point a
 * few units ahead, or ghost, where it is hidden and only a distance counter moves forward. Start
 * places the car on the spline at nowTF and picks the first target. Each frame AICtrl steers and
 * asks GetNextTarget for a new point once the car is within 3 units of the current one.
 * GetNextTarget moves nowDistance on by stepDistance, and at the end of the spline GetNextPath
 * follows the traffic point on its last control point. Vehicle collisions and qualifying triggers
 * hand the body to physics; ReBack resumes driving.
 */
using UnityEngine;
using FluffyUnderware.Curvy;

public class AICar : MonoBehaviour
{
    public CurvySpline path;

    /// <summary>
    /// Spline parameter (0 to 1) of the current target. GetNextTarget sets it to exactly 1 to mark
    /// that the end of the path was targeted.
    /// </summary>
    public float nowTF = 0;

    public Vector3 targetPosition;

    /// <summary>
    /// Cached path length; GhostMove compares nowDistance with it to detect the end of the path.
    /// </summary>
    public float totleDistance;
    /// <summary>
    /// Distance along the path: the current target while visible, the car itself while ghosted.
    /// </summary>
    public float nowDistance;

    public bool isGhost;

    public GameObject carModel;

    /// <summary>
    /// Real time of the last GhostMove, or of the switch into ghost mode, used to measure elapsed
    /// time.
    /// </summary>
    double lastTime;

    [SerializeField]
    private int triggerNumber = 0;
    public bool debug;

    public LayerMask groundLayer;

    public LayerMask Vehicle;

    public float speed = 3;
    public float steerSpeed = 100;

    /// <summary>
    /// Direction passed by ref to every Curvy move call, which may update it.
    /// </summary>
    public int dir = 1;

    public Transform[] wheels;

    public Rigidbody aiRigidbody;
    public Collider aiCollider;

    public bool isRun = true;

    Vector3 vec3 = Vector3.zero;

    /// <summary>
    /// Spacing between targets. With the default of 3, a new target is about 3 units ahead, which
    /// matches the 3-unit reach check in AICtrl.
    /// </summary>
    public float stepDistance = 3;

    void Start()
    {
        CheckComponent();
        totleDistance = path.Length;
        nowDistance = path.TFToDistance(nowTF);
        // Moving 0.01 from nowTF with Loop clamping gives the start position and also advances
        // nowTF slightly.
        transform.position = path.MoveByLengthFast(ref nowTF, ref dir, 0.01f, CurvyClamping.Loop);
        transform.rotation = path.GetOrientationFast(nowTF);
        // The target starts at the car itself, so GetNextTarget's first step lands stepDistance
        // ahead.
        targetPosition = transform.position;
        GetNextTarget();
    }

    private void CheckComponent()
    {
        if (aiRigidbody == null)
        {
            aiRigidbody = gameObject.GetComponent<Rigidbody>();
        }
        if (aiCollider == null)
        {
            aiCollider = gameObject.GetComponent<Collider>();
        }
    }

    void Update()
    {
        if (!path || !path.IsInitialized)
        {
            return;
        }
        if (isRun)
        {
            AICtrl();
        }
    }

    void AICtrl()
    {
        if (!isGhost)
        {
            {
                // Target in the car's local space: z is how far ahead it is and x how far to the
                // right.
                vec3 = transform.InverseTransformPoint(targetPosition);
                if (vec3.z >= 0)
                {
                    transform.Translate(0, 0, speed * Time.deltaTime);
                    // Atan(x/z) is the heading error in radians, scaled by steerSpeed as degrees
                    // per second. For example, x=1, z=1 gives 0.785 × 100 × 0.02 s ≈ 1.6° of turn
                    // in one 50 fps frame.
                    transform.Rotate(0, Mathf.Atan(vec3.x / vec3.z) * steerSpeed * Time.deltaTime, 0);
                }
                else
                {
                    // If the target is behind, the car keeps driving forward and turns right at
                    // full steerSpeed until the target is in front again.
                    transform.Translate(0, 0, speed * Time.deltaTime);
                    transform.Rotate(0, steerSpeed * Time.deltaTime, 0);
                }
            }
            for (int i = 0; i < wheels.Length; i++)
            {
                wheels[i].Rotate(speed * 100 * Time.deltaTime, 0, 0);
            }

            Vector3 now = transform.position;
            Vector3 target = targetPosition;
            // Heights are flattened so slopes do not stop a target from counting as reached.
            now.y = 0;
            target.y = 0;
            if (Vector3.Distance(now, target) <= 3f)
            {
                GetNextTarget();
            }
        }
        // AI移动代码
    }

    public void GhostMove()
    {
        // Uses real time, so Time.timeScale does not affect ghost movement.
        nowDistance += speed * (Time.realtimeSinceStartup - (float)lastTime);
        if (nowDistance > totleDistance)
        {
            // GetNextPath resets nowDistance to the start of the next spline, and any distance
            // past the end is dropped.
            GetNextPath();
        }
        lastTime = Time.realtimeSinceStartup;
    }

    public Vector3 NowPosition()
    {
        // Also overwrites nowTF as a side effect, including when called from OnDrawGizmos.
        nowTF = path.DistanceToTF(nowDistance);
        return path.MoveFast(ref nowTF, ref dir, 0f, CurvyClamping.Clamp);
    }

    public void SetGhost(bool isOpen)
    {
        if (!isOpen)
        {
            carModel.SetActive(true);
            aiCollider.enabled = true;
            // Leaving ghost mode rebuilds the visible state from nowDistance, so the car reappears
            // where the ghost had reached.
            nowTF = path.DistanceToTF(nowDistance);
            transform.position = path.MoveByLengthFast(ref nowTF, ref dir, 0.01f, CurvyClamping.Loop);
            transform.rotation = path.GetOrientationFast(nowTF);
            targetPosition = transform.position;
            // Only yaw is kept, so the car sits level whatever tilt the spline orientation has.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
            CheckComponent();
            aiRigidbody.isKinematic = false;
            aiRigidbody.velocity = Vector3.zero;
            GetNextTarget();
            isRun = true;
            // Triggers were missed while the collider was off, so the count starts from zero
            // again.
            triggerNumber = 0;
        }
        else
        {
            CheckComponent();
            aiRigidbody.isKinematic = true;
            carModel.SetActive(false);
            aiCollider.enabled = false;
            // Resetting lastTime means the first GhostMove does not count time spent as a visible
            // car.
            lastTime = Time.realtimeSinceStartup;
        }
        isGhost = isOpen;
    }

    void OnDrawGizmos()
    {
        if (debug)
        {
            if (!isGhost)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(NowPosition(), 5);
            }
            else
            {
                Gizmos.color = Color.blue;
                Gizmos.DrawSphere(NowPosition(), 5);
            }
        }
    }

    void GetNextPath()
    {
        // The next spline comes from the TrafficPointInfo on the current spline's last visible
        // control point.
        path = path.LastVisibleControlPoint.GetComponent<TrafficPointInfo>().GetNextPath();
        totleDistance = path.Length;
        nowTF = 0;
        nowDistance = path.TFToDistance(nowTF);
        // The new target is placed just past the start of the new spline, at nowTF after a 0.01
        // move.
        targetPosition = path.MoveBy(ref nowTF, ref dir, 0.01f, CurvyClamping.Loop);
    }

    void GetNextTarget()
    {
        // nowTF at 1 means the previous target was the end of the path, so reaching it switches to
        // the next path.
        if (nowTF >= 1)
        {
            GetNextPath();
        }
        else
        {
            nowDistance += stepDistance;
            nowTF = path.DistanceToTF(nowDistance);
            if (nowTF >= 1)
            {
                // The target is held at TF 0.99, just short of the end. For example, length 100
                // and nowDistance 98 + 3 = 101 gives TF ≥ 1, so the target is placed at 0.99 and
                // nowTF is then marked 1.
                nowTF = 0.99f;
                targetPosition = path.MoveByLengthFast(ref nowTF, ref dir, 0f, CurvyClamping.Clamp);
                nowTF = 1;
            }
            else
            {
                targetPosition = path.MoveByLengthFast(ref nowTF, ref dir, 0f, CurvyClamping.Clamp);
            }
        }
    }

    void FixedUpdate()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        // Checks the layer name on the root object of the other collider, so child colliders of a
        // vehicle also count.
        if (LayerMask.LayerToName(collision.gameObject.transform.root.gameObject.layer) == "Vehicle")
        {
            CheckComponent();
            aiRigidbody.isKinematic = false;
            // Physics takes over with a forward push at the driving speed, and driving retries
            // after 4 seconds.
            aiRigidbody.velocity = transform.forward * speed;
            isRun = false;
            Invoke("ReBack", 4f);
        }
    }

    void ReBack()
    {
        if (triggerNumber > 0)
        {
            // While still inside qualifying triggers, ReBack is checked again every 4 seconds.
            Invoke("ReBack", 4f);
        }
        else
        {
            // Casts 1 unit down along the car's own up axis from 0.1 above its pivot. If it
            // misses, isRun stays false until a later collision or trigger exit schedules ReBack
            // again.
            if (Physics.Raycast(transform.position + transform.transform.up * 0.1f, -transform.transform.up, 1, groundLayer))
            {
                isRun = true;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (TriggerCondition(other))
        {
            CheckComponent();
            aiRigidbody.isKinematic = false;
            // The car is handed to physics with a slow forward push of 2.
            aiRigidbody.velocity = transform.forward * 2f;
            isRun = false;
            triggerNumber++;
        }
    }

    private static bool TriggerCondition(Collider other)
    {
        // Non-trigger colliders always qualify. A trigger qualifies only if its name contains
        // "car" and it is on the Vehicle layer, or if it is on the Human or Animals layer.
        if (other.isTrigger)
        {
            if (!other.gameObject.name.Contains("car") || other.gameObject.layer != LayerMask.NameToLayer("Vehicle"))
            {
                if (other.gameObject.layer != LayerMask.NameToLayer("Human"))
                {
                    if (other.gameObject.layer != LayerMask.NameToLayer("Animals"))
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    void OnTriggerExit(Collider other)
    {
        if (TriggerCondition(other))
        {
            triggerNumber--;
            // The count is clamped at zero, and driving retries 4 seconds after the last
            // qualifying trigger is left.
            if (triggerNumber <= 0)
            {
                triggerNumber = 0;
                Invoke("ReBack", 4f);
            }
        }
    }
}
