/*
 * Moves this object along a Curvy spline from InitialF toward the end and fires overEvents when it
 * gets there. StartMove, run by both Start and ReStart, waits for the spline to initialise, snaps
 * to InitialF and sets isMoving. doUpdate then advances TF in whichever of Update, LateUpdate or
 * FixedUpdate is selected by UpdateIn. Outside play mode it only holds the object at the start
 * point.
 */
using UnityEngine;
using System.Collections;
using FluffyUnderware.Curvy;
using DarkTonic.MasterAudio;
using UnityEngine.Events;

[ExecuteInEditMode]
[System.Obsolete("Use SplineController instead!")]
public class FlyFollowSpline : MonoBehaviour
{
	public CurvySplineBase Spline;
	public bool needTransformPointFlag = true;
	public CurvyClamping Clamping;
	[Range(0f, 1f)]
	public float InitialF;
	public float Speed;
	public bool Forward = true;
	public CurvyUpdateMethod UpdateIn;

	private float mTF;
	private bool isMoving;

	private Transform mTransform;
	private Vector3 targetPos;
	private Vector3 targetTan;
	private Vector3 targetUp;

	public UnityEvent overEvents = new UnityEvent();

	public float TF {
		get{
			return mTF;
		}
		set {
			mTF = value;
		}
	}

	/// <summary>
	/// Maps Forward to +1 or -1; setting any value of 0 or more, including 0, means forward.
	/// </summary>
	public int Dir
	{
		get
		{
			if (!Forward)
			{
				return -1;
			}
			return 1;
		}
		set
		{
			bool flag = value >= 0;
			if (flag != Forward)
			{
				Forward = flag;
			}
		}
	}

	public void Start ()
	{
		StartCoroutine (this.StartMove ());
	}

	[ContextMenu("Test")]
	public void ReStart()
	{
		StartCoroutine (this.StartMove ());
	}

	public void MoveOver()
	{
		if (overEvents != null) {
			overEvents.Invoke ();
		}

		isMoving = false;
	}

	private IEnumerator StartMove ()
	{
		mTF = InitialF;
		// Speed is forced positive because direction is carried by Dir, so a negative inspector
		// value just becomes its magnitude.
		this.Speed = Mathf.Abs (this.Speed);
		mTransform = transform;
		if (Spline) {
			while (!Spline.IsInitialized) {
				yield return null;
			}
			InitPosAndRot();
		}

		isMoving = true;
	}
	private void Update()
	{
		if (UpdateIn == CurvyUpdateMethod.Update) {
			doUpdate();
		}
	}
	private void LateUpdate()
	{
		if (UpdateIn == CurvyUpdateMethod.LateUpdate) {
			doUpdate();
		}
	}
	private void FixedUpdate()
	{
		if (UpdateIn == CurvyUpdateMethod.FixedUpdate) {
			doUpdate();
		}
	}

	private void doUpdate()
	{
		if (!isMoving) {
			return;
		}

		if (!Spline || !Spline.IsInitialized)
			return;
		if (Application.isPlaying) {
			int tmpDir = Dir;
			// MoveFast advances mTF by Speed*deltaTime in the current direction and may change
			// tmpDir depending on Clamping; that result is written back to Dir below.
			Spline.MoveFast (ref mTF, ref tmpDir, Speed * Time.deltaTime, Clamping);
			getInterpolatedSourcePosition (Spline, mTF, out targetPos, out targetTan, out targetUp);
			transform.position = targetPos;
			Dir = tmpDir;
			// Movement ends once TF reaches 0.99. MoveOver clears isMoving, so nothing moves again
			// until ReStart runs StartMove.
			if (mTF >= 0.99f) {
				MoveOver ();
				return; 
			}
		} else {
			InitPosAndRot ();
		}
	}
	private void getInterpolatedSourcePosition(CurvySplineBase spline, float tf, out Vector3 position, out Vector3 tangent, out Vector3 up)
	{
		position = spline.Interpolate(tf);
		tangent = spline.GetTangent(tf, position);
		up = spline.GetOrientationUpFast(tf);
		// Interpolate results are in the spline's local space; with this flag set they are
		// converted to world space before being used as transform.position.
		if (needTransformPointFlag) {
			position = spline.transform.TransformPoint (position);
			tangent = spline.transform.TransformDirection (tangent);
			up = spline.transform.TransformDirection (up);
		}
	}

	private void InitPosAndRot()
	{
		if (!Spline)
			return;
		if(Spline.Interpolate(InitialF)!=mTransform.position)
			getInterpolatedSourcePosition(Spline,InitialF,out targetPos,out targetTan,out targetUp);
		mTransform.position = targetPos;
	}
}
