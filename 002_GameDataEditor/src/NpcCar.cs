/*
 * Moves an NPC car along Curvy control points by setting its transform directly. In the run state,
 * Update steers toward target, snaps to the ground, drives forward, advances target on arrival,
 * brakes for obstacles and spins the wheels. A collision with another rigidbody pauses it for
 * hitSleepTime seconds. Leaving the CarMainTrigger volume destroys the car.
 */
using UnityEngine;

public class NpcCar : MonoBehaviour
{
    public enum NpcCarState
    {
        run,
        hit,
        pause
    }

    public FluffyUnderware.Curvy.CurvySplineSegment target;
    public float rayDistance = 0.5f;
    public float speed = 5f;
    public float hitSleepTime = 5f;
    public Vector3 wheelDirection = Vector3.right;
    /// <summary>
    /// A radius of zero or below turns wheel spinning off.
    /// </summary>
    public float wheelRadiu = -1;
    float wheelRotationSpeed = 100;
    public Transform ray;
    public LayerMask groundLayer;
    public Collider detectedBarrier;
    public LayerMask barrierLayer;//障碍物层
    public float thresholdDistance = 6f;
    public float rotationLerpSpeed = 5f;
    public NpcCarState state = NpcCarState.run;
    public float nowSpeed;
    public Transform[] wheels;

    void Start () {
        nowSpeed = speed;

    }
	
	// Update is called once per frame
	void Update ()
    {
        if(state == NpcCarState.run)
        {
            Run();
        }
    }


    RaycastHit hit;
    /// <summary>
    /// 检测是否碰到障碍物 显示的射线需要MAX开启Helper
    /// </summary>
    /// <returns></returns>
    bool DetectBarrier()
    {
        
        // Only barrierLayer colliders within rayDistance ahead of the ray transform count, and the
        // collider that was hit is kept in detectedBarrier.
        if (Physics.Raycast(ray.position, ray.forward, out hit, rayDistance, (int)barrierLayer))
        {
            detectedBarrier = hit.collider;
            return true;
        }
        detectedBarrier = null;
        return false;
    }

    void Pause()
    {

    }

    Vector3 point1;
    Vector3 point2;

    void Run()
    {

        // The rigidbody is put to sleep each frame while the transform is moved by hand.
        GetComponent<Rigidbody>().Sleep();
        // Heading eases toward the target by a fraction of 2 × deltaTime per frame instead of
        // snapping.
        transform.forward = Vector3.Lerp(transform.forward, (target.transform.position - transform.position).normalized, 2 * Time.deltaTime);

        RaycastHit rayHit;
        if (Physics.Raycast(transform.position + transform.up * 10, -transform.up, out rayHit, 20, (int)groundLayer))
        {
            var oldEulerAngleY = transform.eulerAngles.y;
            var oldAngle = transform.rotation;

            // Aligning up to the normal resets yaw, so the old yaw is reapplied. The result is
            // only a goal rotation, eased in from the saved rotation.
            transform.up = rayHit.normal;
            transform.position = rayHit.point;
            transform.Rotate(0, oldEulerAngleY, 0);

            var newAngle = transform.rotation;
            transform.rotation = oldAngle;
            transform.rotation = Quaternion.Lerp(transform.rotation, newAngle,rotationLerpSpeed * Time.deltaTime);

        }
        transform.Translate(0, 0, nowSpeed * Time.deltaTime);

        // At a spline's last control point, the next target comes from the junction info;
        // otherwise the spline's next control point is used.
        if (DetectReachTarget())
        {
            if (target.IsLastControlPoint)
            {
                target = target.GetComponent<TrafficCrossPointInfo>().GetNextTarget();
            }
            else
            {
                target = target.NextControlPoint;
            }
        }

        if (DetectBarrier()) {
            
            // Braking for a barrier at 30 per second is ten times faster than regaining speed at 3
            // per second.
            nowSpeed = Mathf.MoveTowards(nowSpeed, 0, 30 * Time.deltaTime);
        }
        else
        {
            nowSpeed = Mathf.MoveTowards(nowSpeed, (speed ), 3 * Time.deltaTime);
        }

        if (wheelRadiu > 0) {
            // nowSpeed 5 with radius 0.5 gives 10 degrees per second about wheelDirection.
            wheelRotationSpeed =  nowSpeed / wheelRadiu;
            for (int i = 0; i < wheels.Length; i++) {
                wheels[i].transform.Rotate(wheelDirection * Time.deltaTime * wheelRotationSpeed);
            }
        }



    }

    bool DetectReachTarget()
    {
        point1 = transform.position;
        point2 = target.transform.position;
        // Arrival is tested in the horizontal plane only, within thresholdDistance.
        point1.y = 0;
        point2.y = 0;
        if (Vector3.Distance(point1, point2) < thresholdDistance)
        {
            return true;
        }
        return false;
    }

    void Hit()
    {
             
    }

    void OnCollisionEnter(Collision collision)
    {
        // While in hit, Update skips Run, and ChangeToRun restores run after hitSleepTime. Speed
        // then rebuilds from 0.
        if(state == NpcCarState.run && collision.rigidbody != null)
        {
            nowSpeed = 0;
            state = NpcCarState.hit;
            Invoke("ChangeToRun", hitSleepTime);
        }
    }

    void OnDrawGizmos()
    {
        if (ray != null)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(ray.position, ray.position + ray.forward * rayDistance);
        }
    }

    void ChangeToRun() {
        state = NpcCarState.run;
    }

    void OnTriggerExit(Collider other)
    {
        if(other.gameObject.name == "CarMainTrigger")
        {
            Destroy(this.gameObject);
        }
    }
}
