using UnityEngine;
using SWS;
using DG.Tweening;

/// <summary>
/// This script is responsible for the movement of the vehicle.
/// </summary>
public class PathInputDemo : MonoBehaviour {

	public float speedMultiplier = 10.0f;
	public float progress;  //our explicit DOTween progress
    private splineMove move;
    private Animator animator;

	void Start()
	{
        //get the animator
        animator = this.GetComponent<Animator>();
        //get the steering component and set up its movement
        move = this.GetComponent<splineMove>();
        move.StartMove(); //custom start, we want to resume the movement instead of play it
        move.Pause(0);
		//set our progress per default
		progress = 0;
    }

    void Update()
	{
        float mul = speedMultiplier / 100;
        // Progress is measured in tween seconds and kept within 0 to this duration.
        float duration = move.tween.Duration();

		if (Input.GetKey("right"))
		{
            // Rate is deltaTime * speedMultiplier / 10. With the default of 10, that is one tween
            // second per real second.
            progress += Time.deltaTime * 10 * mul;
            progress = Mathf.Clamp(progress, 0, duration);
            // Setting fullPosition scrubs the paused tween directly, without resuming playback.
            move.tween.fullPosition = progress;
        }
		
	    if (Input.GetKey("left")) 
		{
            progress -= Time.deltaTime * 10 * mul;
            progress = Mathf.Clamp(progress, 0, duration);
            move.tween.fullPosition = progress;
        }

        //animator control
        if (Input.GetKey("right") || Input.GetKey("left"))
        {
            // At either end the path cannot advance, so Speed stays 0 and the animation stops.
            if (progress != 0 && progress != duration)  //otherwise we can't go any further, so Speed = 0
            {
                animator.SetFloat("Speed", move.speed);
                return;
            }
        }
        animator.SetFloat("Speed", 0);
    }

    //rotate the vehicle depending on the speed direction
    void LateUpdate () {
        // Placed in LateUpdate so the 180 degree turn to face left comes after this frame's
        // Update.
        if (Input.GetKey("left"))
        {
            Vector3 temp = transform.localEulerAngles;
            temp.y += 180;
            transform.localEulerAngles = temp;
        }
    }
}
