/*
 * Moves a CharacterController from the cross-platform Vertical and Horizontal axes. Vertical input
 * drives the player along its facing direction, horizontal input turns the whole transform, and
 * the child body is eased to face forward or backward. Animator triggers fire only when the state
 * switches between walk and stand.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Player : MonoBehaviour
{

    void Start()
    {
        controller = GetComponent<CharacterController>();
    }
    public float speed = 6f;
    public float gravity = 20f;
    private Vector3 moveDirection = Vector3.zero;
    public Animator animator;
    CharacterController controller;
    public Transform body;
    public PlayerState state;
    public enum PlayerState
    {
        stand, walk
    }

    public float forwardVelocity;
    // Update is called once per frame
    void Update()
    {

        float axisV = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
        float axisH = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
        // Turning is inverted while moving backward, so pressing right while backing turns the
        // transform the other way.
        if (axisV < 0)
        {
            axisH = -axisH;
        }
        
        // Only the horizontal part is rebuilt each frame; the vertical speed carries over while
        // airborne so gravity adds up between frames.
        moveDirection = new Vector3(0, controller.isGrounded ? 0f : moveDirection.y, 0);
        moveDirection += transform.forward * axisV * speed;

        // Gravity is taken off even when grounded, so Move always pushes down a little; with
        // gravity 20 at 60 fps the push is about 0.33 units per second.
        moveDirection.y -= gravity * Time.deltaTime;

        if (axisV > 0)
            body.localRotation = Quaternion.Lerp(body.localRotation, Quaternion.Euler(0, 0, 0), 5f * Time.deltaTime);
        if (axisV < 0)
            body.localRotation = Quaternion.Lerp(body.localRotation, Quaternion.Euler(0, 180f, 0), 5f * Time.deltaTime);

        // At full axis input this turns the player 100 degrees per second.
        transform.Rotate(0, axisH * 100 * Time.deltaTime, 0);

        if (axisV != 0 || axisH != 0)
        {
            ChangeState(PlayerState.walk);
        }
        else
        {
            ChangeState(PlayerState.stand);
        }

        // moveDirection is a velocity, so it is scaled by deltaTime to get this frame's
        // displacement.
        controller.Move(moveDirection  * Time.deltaTime);     
    }
    void ChangeState(PlayerState newState)
    {
        // Returning early on an unchanged state stops the same trigger from being set again every
        // frame.
        if (state == newState)
        {
            return;
        }

        state = newState;
        if (state == PlayerState.walk)
        {
            animator.SetTrigger("Walk");
        }

        if (state == PlayerState.stand)
        {
            animator.SetTrigger("Stand");

        }

    }
}
