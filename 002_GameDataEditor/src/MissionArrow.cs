/*
 * Arrow that sits at target's position and turns, level with the ground, toward the mission
 * handle's current goal. It hides by scaling to zero when the goal is too close, too far (unless
 * alwayShowInFarState is set), or inactive, or when show is off. Its tilt, angleOffset, is worked
 * out again each frame for the next frame from the angle between target's facing and the arrow's.
 */
using UnityEngine;

public class MissionArrow : MonoBehaviour
{
	public Transform target;

	public float value1 = 15f;

	public float value2 = 20f;

	public float minDistance = 10f;

	public float maxDistance = 130f;

	public bool show = true;

	public bool alwayShowInFarState = true;

	public Vector3 angleOffset;

	private Vector3 point;

	private Vector3 point2;

	private MissionHandle mission;

	public void SetMissionHandle(MissionHandle handle)
	{
		Debug.LogError("SetMissionHandle " + ((null == handle) ? " null " : handle.name) + " -> " + Time.realtimeSinceStartup);
		if ((bool)handle)
		{
			mission = handle;
		}
	}

	private void Start()
	{
	}

	private void LateUpdate()
	{
		// Searches the scene for a MissionHandle when none has been set.
		if (!mission)
		{
			Debug.LogError("Null MissionHandle , Find of type " + Time.realtimeSinceStartup);
			mission = Object.FindObjectOfType<MissionHandle>();
		}
		if ((bool)mission.nowTarget)
		{
			if (!target || !mission)
			{
				Debug.Log("notargetorlevelsingle");
				Object.Destroy(base.gameObject);
				return;
			}
			base.transform.position = target.position;
			base.transform.LookAt(mission.nowTarget.transform.position);
			base.transform.eulerAngles = new Vector3(0f, base.transform.eulerAngles.y, 0f);
			// Applies the tilt computed at the end of the previous LateUpdate.
			base.transform.Rotate(angleOffset);
			point = mission.nowTarget.transform.position;
			// Moves the goal to the arrow's height so that distances count only the horizontal
			// part.
			point.y = base.transform.position.y;
			if (Vector3.Distance(point, base.transform.position) < minDistance || (Vector3.Distance(point, base.transform.position) > maxDistance && !alwayShowInFarState) || !mission.nowTarget.gameObject.activeSelf)
			{
				base.transform.localScale = Vector3.zero;
			}
			else
			{
				base.transform.localScale = Vector3.one;
			}
			if (!show)
			{
				base.transform.localScale = Vector3.zero;
			}
			point = target.forward;
			point.y = 0f;
			point = point.normalized;
			point2 = base.transform.forward;
			point2.y = 0f;
			point2 = point2.normalized;
			// num is 1 when the arrow points along target's facing or against it, and 0 at right
			// angles. At 0° the tilt becomes x=15 and z=0 with the defaults; at 90° it becomes x=0
			// and z=20.
			float num = Mathf.Abs(Vector3.Angle(point, point2) - 90f) / 90f;
			angleOffset.x = num * value1;
			angleOffset.z = (1f - num) * value2;
		}
	}
}
