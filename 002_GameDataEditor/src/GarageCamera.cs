/*
 * Holds the garage state that the camera should move to, a tween duration, and an
 * Inspector-editable list of per-state camera setups. TweenTo only records the requested state.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;//新的dotween
using milaTor.Widget;
public class GarageCamera : MonoBehaviour {
	public GarageState targetState;
	public CameraTouchCtrl cameraControl;
	public void TweenTo(GarageState garageState)
	{
		targetState=garageState;
	}
	/// <summary>
	/// 定义相机摄像机的tween动画时间
	/// </summary>
	public  float cameraTweenDuration = 0.5f;
	/// <summary>
	/// Each entry pairs a GarageState with transforms for the camera parent, camera and floor, plus
	/// flags for touch and auto rotation.
	/// </summary>
	public List<CameraState> cameraStateList=new List<CameraState>();
	[System.Serializable]
	public class CameraState
	{
		public GarageState state;
		public Transform cameraParentInfo;
		public Transform cameraInfo;
		public Transform floorInfo;
		public bool allowCameraTouchRotation=true;
		public bool allowCameraAutoRotation=true;
		public bool allowFloorAutoRotation=true;
	}
}
