/*
 * Rounds local position, rotation angles and scale to the nearest multiple of a per-axis step,
 * with snapFloat doing the rounding for each component.
 */
using UnityEngine;
using System;

public class SnapTransformValue : MonoBehaviour {

	public Vector3 localPositionSnapUnit = Vector3.one * 0.01f;
	public Vector3 localRotationSnapUnit = Vector3.one * 0.01f;
	public Vector3 localScaleSnapUnit = Vector3.one * 0.01f;

	[ContextMenu("SnapValue")]
	public void SnapValue()
	{
		SnapLocalPosition ();
		SnapLocalRotaiton ();
		SnapLocalScale ();
	}
	[ContextMenu("SnapLocalPosition")]
	public void SnapLocalPosition()
	{	
		transform.localPosition = snapVector3(transform.localPosition,localPositionSnapUnit);
	}
	[ContextMenu("SnapLocalRotaiton")]
	public void SnapLocalRotaiton()
	{
		// Snaps the Euler angles as read back, which lie in 0 to 360, so with a step of 0.01 an
		// angle of 359.996 becomes 360.
		transform.localRotation = Quaternion.Euler(snapVector3(transform.localRotation.eulerAngles,localRotationSnapUnit));
	}
	[ContextMenu("SnapLocalScale")]
	public void SnapLocalScale()
	{
		transform.localScale = snapVector3(transform.localScale,localScaleSnapUnit);
	}
	public static Vector3 snapVector3(Vector3 targetValue,Vector3 snapVector3Unit)
	{
		targetValue.x = snapFloat(targetValue.x,snapVector3Unit.x);
		targetValue.y = snapFloat(targetValue.y,snapVector3Unit.y);
		targetValue.z = snapFloat(targetValue.z,snapVector3Unit.z);
		return targetValue;
	}
	public static float snapFloat(float targetValue,float snapFloatUnit)
	{
		// A step of zero or less returns the value unchanged. Otherwise the magnitude is cut down
		// to a whole number of steps, then moved up one step if the remainder is at least half a
		// step, so halves round away from zero. With step 0.1, 0.26 gives 0.2 then 0.3, and -0.237
		// gives -0.2. A zero value has sign 0 and stays 0.
		if (snapFloatUnit > 0) {
			int symbol = Math.Sign (targetValue);
			targetValue =  Mathf.Abs(targetValue);
			float oldValue = targetValue;
			targetValue =  (int)(targetValue / snapFloatUnit) * snapFloatUnit;
			if (oldValue - targetValue >= snapFloatUnit * 0.5f) {
				targetValue += snapFloatUnit;
			} 
			if (oldValue - targetValue < -snapFloatUnit * 0.5f) {
				targetValue -= snapFloatUnit;
			}
			targetValue *= symbol; 
		}
		return targetValue;
	}
}
