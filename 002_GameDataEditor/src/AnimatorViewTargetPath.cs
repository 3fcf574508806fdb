/*
 * Moves a view target along a Curvy spline by tweening a normalized spline position (TF) from
 * FromTF to ToTF with DOTween. Each tween update calls FreshPosition, which copies the spline's
 * position, its facing, or both onto viewTarget, depending on the apply flags. The tween uses this
 * object as its id, so a new StartMove kills any tween still running.
 */
using DG.Tweening;
using UnityEngine;

public class AnimatorViewTargetPath : EasyPrefabExData
{
	public FluffyUnderware.Curvy.CurvySpline spline;

	public Transform viewTarget;

	[Range(0f, 1f)]
	public float ToTF = 1f;

	[Range(0f, 1f)]
	public float FromTF = 0f;

	[Range(0f, 1f)]
	public float nowTf;

	public float duration = 1f;

	public Ease ease = Ease.Linear;

	public bool ignoreTimeScale = true;

	public int loopCount = 1;

	public LoopType loopType = LoopType.Restart;

	public bool applyPosition = false;

	public bool applyRotation = false;

	public Space rotationAdjustSpace = Space.World;

	public Vector3 rotationAdjustOffset = Vector3.zero;

	public override void GetExData()
	{
		base.GetExData();
		// Only duration is registered as extra data.
		RegisterValue(duration, "duration");
	}

	private void Start()
	{
	}

	public void SetPosition(int pointIndex, Vector3 position)
	{
		// A negative index selects the last control point. For example, -1 on a spline with 5
		// points gives index 4.
		if (pointIndex < 0)
		{
			pointIndex = spline.ControlPointCount - 1;
		}
		spline.ControlPoints[pointIndex].transform.position = position;
	}

	public void StartMove(float targetStartTf, float targetEndTf)
	{
		FromTF = targetStartTf;
		ToTF = targetEndTf;
		StartMove();
	}

	public void StartMove()
	{
		// Kills earlier tweens with this id, so a restart never leaves two tweens writing nowTf.
		this.DOKill();
		nowTf = FromTF;
		// Places the target at the start position at once, before the first tween update.
		FreshPosition();
		DOTween.To(() => nowTf, delegate(float x)
		{
			nowTf = x;
		}, ToTF, duration).OnUpdate(FreshPosition).SetEase(ease)
			.SetLoops(loopCount, loopType)
			.SetUpdate(ignoreTimeScale)
			.SetId(this);
	}

	public void FreshPosition()
	{
		if (applyPosition)
		{
			viewTarget.position = CurvySplineAdapter.WorldPosition(spline, nowTf);
		}
		if (applyRotation)
		{
			// Faces along the spline direction at nowTf, then applies the fixed offset rotation in
			// the chosen space.
			viewTarget.rotation = Quaternion.LookRotation(CurvySplineAdapter.TfToForward(spline, nowTf));
			viewTarget.Rotate(rotationAdjustOffset, rotationAdjustSpace);
		}
	}
}
