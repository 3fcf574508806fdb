/*
 * Serializable per-wheel data holder grouping a WheelCollider, a stiffness value and friction
 * curve, the wheel's Transform, rotation, steer angle and torque, plus flags for steering, torque
 * and e-brake.
 */
using System;
using UnityEngine;
[Serializable]
public class WheelControl
{
	[SerializeField]
	public WheelCollider Collider;
	
	[SerializeField]
	public float nomralStiffness;
	[SerializeField]
	public WheelFrictionCurve fwheelFrinctionCure;
	
	[SerializeField]
	public Transform Transform;
	[SerializeField]
	public float Rotation;
	[SerializeField]
	public float SteerAngle;

	[SerializeField]
	public float Torque;

	[SerializeField]
	public bool HasSteering;
    [SerializeField]
    public bool HasTorque;
    [SerializeField]
    public bool HasEBrake;
}
