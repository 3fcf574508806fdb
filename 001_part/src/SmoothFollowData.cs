/*
 * Serializable settings for one named camera follow setup, covering distance, damping, offsets,
 * jump tilt, wall detection and optional shake, rotation and movement effects.
 */
using UnityEngine;
[System.Serializable]
public class SmoothFollowData{
	public string name="Camera";
	public CameraMotionType motionType;
	public float distance = 10.0f;
	public float distanceDamping = 5.0f;
	public Vector3 rotationVec3Damping = Vector3.one;
	public float singleRotationDamping = 1;
	public bool usePositionDamping = false;
	public Vector3 positionDamping = Vector3.zero;

	public float jumpRotateValue = 1;
	public float jumpMaxAngle = 20;
	public float jumpMinAngle = -20;
	
	public float distanceScale = 1.0f;
	public Vector3 angleOffset = Vector3.zero;
	public Vector3 positionOffset = Vector3.zero;
	public bool isDetectWall = false;
	public LayerMask cullLayer;

	public bool useJumpRoateEffect = false;
	public bool useShake = false;
	public bool useLineRotate = false;
	public Vector3 rotateSpeed;
	public bool useLineMove = false;
	public Vector3 lineMoveSpeed;
	public SmoothFollowData Copy()
	{
		// Every field is listed by hand, so a new field must be added here or copies keep its
		// default; the Vector3 and LayerMask fields are structs, so the copy shares no state with
		// the source.
		return new SmoothFollowData(){name=name,motionType=motionType,distance=distance,distanceDamping=distanceDamping,rotationVec3Damping=rotationVec3Damping,singleRotationDamping=singleRotationDamping
			,usePositionDamping=usePositionDamping,positionDamping=positionDamping,distanceScale=distanceScale,angleOffset=angleOffset,positionOffset=positionOffset,
			isDetectWall=isDetectWall,cullLayer=cullLayer,useJumpRoateEffect = useJumpRoateEffect,jumpRotateValue = jumpRotateValue,jumpMaxAngle = jumpMaxAngle,jumpMinAngle = jumpMinAngle,
			useShake=useShake,useLineRotate = useLineRotate,rotateSpeed = rotateSpeed,useLineMove = useLineMove,lineMoveSpeed = lineMoveSpeed};
	}
	
}
