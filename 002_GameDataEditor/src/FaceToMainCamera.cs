using UnityEngine;

public class FaceToMainCamera : MonoBehaviour
{
	public bool requireMainCamera = true;
	public int direction = 1;
	public Transform target;
	public Transform current;

	public Vector3 targetForward;

	// Start is called before the first frame update
	void Start()
	{
		if (requireMainCamera) {
			target = Camera.main.transform;
		}
		current = transform;
	}

	// Update is called once per frame
	void Update()
	{
		if (target != null) {
			targetForward = current.position - target.position;
			targetForward.y = 0;
			// Removing y keeps the object upright; a direction of -1 turns it to face the camera
			// instead of away.
			targetForward *= direction;
			current.forward = targetForward.normalized;
		}
	}
}
