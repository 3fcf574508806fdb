/*
 * Blends an animator IK goal onto a point given by offset in target's local space, and matches the
 * goal to target's rotation.
 */
using DG.Tweening;
using UnityEngine;

public class SetIKPosition : MonoBehaviour
{

    public Transform target;
    public Animator animator;
    public AvatarIKGoal type;
    public Vector3 offset;
    float weight;
    Vector3 pos;
    void Start()
    {
    }

    void OnEnable()
    {
        weight = 0;
    }

    void OnAnimatorIK()
    {
        if (target == null)
            return;

        pos = target.TransformPoint(offset);
        // OnEnable resets weight to 0, so it ramps to 1 at 2 per second and the goal blends in
        // over half a second.
        weight = Mathf.MoveTowards(weight , 1, 2*Time.deltaTime);
        animator.SetIKPositionWeight(type, weight);
        animator.SetIKPosition(type, pos);

        animator.SetIKRotationWeight(type, weight);
        animator.SetIKRotation(type, target.rotation);
    }

    void OnDrawGizmos()
    {
    }
}
