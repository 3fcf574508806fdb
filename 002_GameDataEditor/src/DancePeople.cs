/*
 * Animates a bystander that dances from a random point in its clip until WalkToTarget sends it
 * along a list of points. Update turns it toward the current point at up to 300 degrees per second
 * and moves it forward 1 unit per second. It advances to the next point within 0.3 units on the
 * ground plane. The last leg plays an uphill walk with 0.5 units per second of rise, and reaching
 * the last point deactivates the object.
 */
using UnityEngine;

public class DancePeople : MonoBehaviour
{
    public string[] danceArray;

    public Transform[] walkPoints;
    public int nowPoint;
    public bool walkToTarget;

    void Start()
    {
        PlayDance();
    }

    void PlayDance()
    {
        // A random start of 0 to 0.9 of the clip puts dancers that share a controller out of step.
        GetComponent<Animator>().Play("dance", -1, Random.Range(0f, 0.9f));
    }

    public void WalkToTarget(Transform[] points)
    {
        walkPoints = points;

        walkToTarget = true;
        GetComponent<Animator>().CrossFade("IdleWalk", 0.1f);

        // On the positive local x side of the final point, it walks only the last two points;
        // otherwise it is placed at the first point's x and z and dropped onto whatever a downward
        // ray hits. At least two points are needed.
        if (walkPoints[walkPoints.Length - 1].InverseTransformPoint(transform.position).x > 0)
        {
            nowPoint = walkPoints.Length - 2;
        }
        else
        {
            transform.position = new Vector3(walkPoints[0].position.x, transform.position.y, walkPoints[0].position.z);

            RaycastHit hit;
            if (Physics.Raycast(transform.position, -transform.up, out hit))
            {
                transform.position = hit.point;
            }
        }
    }

    void SetSpeed()
    {
        GetComponent<Animator>().speed = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        if (walkToTarget)
        {
            // Facing the target only reads its yaw; the old rotation is restored and turned toward
            // a yaw-only rotation, so pitch is dropped and the turn is rate-limited.
            var endRotation = transform.rotation;

            transform.forward = walkPoints[nowPoint].position - transform.position;

            var tempEuler = new Vector3(0, transform.eulerAngles.y, 0);
            transform.rotation = endRotation;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(tempEuler)
                , 300 * Time.deltaTime);

            transform.Translate(0, 0, 1 * Time.deltaTime);

            if (nowPoint == (walkPoints.Length - 1))
            {
                transform.Translate(0, 0.5f * Time.deltaTime, 0);
            }

            if (Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(walkPoints[nowPoint].position.x, walkPoints[nowPoint].position.z)) < 0.3f)
            {
                nowPoint++;
                if (nowPoint == (walkPoints.Length - 1))
                {
                    GetComponent<Animator>().CrossFade("UphillWalk", 0.5f);
                }
                if (nowPoint == walkPoints.Length)
                {
                    walkToTarget = false;

                    gameObject.SetActive(false);
                }
            }
        }
    }
}
