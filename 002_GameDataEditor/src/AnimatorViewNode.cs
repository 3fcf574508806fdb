/*
 * Mission step that switches the follow camera to a named view, points it at a target, and
 * completes itself half a second after starting. In crane mode, init also gives the configured
 * spline path to the pipe mission manager and positions it. When fadeToChange is set, the change
 * of target waits for the 0.5 s camera fade.
 */
using DG.Tweening;
using UnityEngine;

public class AnimatorViewNode : MissionNode
{
	public AnimatorViewTargetPath viewTargetPath;

	public string cameraViewName;

	public int viewTargetId;

	public bool fadeToChange = false;

	public bool withoutTween = false;

	public bool useSelfAsTarget = false;

	public SmoothFollow followCamera;

	public override void MissionInit()
	{
		base.MissionInit();
		followCamera = CarParkGameRule.Instance.followCamera;
		if (ModeInfo.GetSington().IsInCraneMode && viewTargetPath != null)
		{
			CarParkGameRule.Instance.pipeMissionManager.fluidViewTargetPath = viewTargetPath;
			CarParkGameRule.Instance.pipeMissionManager.SetViewPathPosition();
		}
	}

	public override void MissionStart()
	{
		base.MissionStart();
		CarParkGameRule.Instance.ChangeVehicle(null, fadeToChange, 0f);
		ChangeView();
		Invoke("MissionComplete", 0.5f);
	}

	public override void MissionComplete()
	{
		base.MissionComplete();
		StartNextNodes();
	}

	public void ChangeView()
	{
		if (fadeToChange)
		{
			followCamera.ChangeCameraByNameWithFade(cameraViewName, 0.5f);
			// Waits the same 0.5 s as the fade before retargeting. The third argument is DOTween's
			// ignoreTimeScale flag, so fadeToChange is passed through as that flag.
			DOVirtual.DelayedCall(0.5f, ChangeViewTarget, fadeToChange);
		}
		else
		{
			followCamera.ChangeCameraByName(cameraViewName);
			ChangeViewTarget();
		}
	}

	public void ChangeViewTarget()
	{
		Transform transform = base.transform;
		if (!useSelfAsTarget)
		{
			// The node's own transform is the default target. Otherwise the target is looked up as
			// the registered AnimatorViewTarget with viewTargetId.
			transform = AnimatorViewTarget.GetViewTarget(viewTargetId).viewTarget;
		}
		followCamera.ChangeTargetNow(transform);
		// Steps the camera three times right away instead of leaving the move to later frames'
		// updates.
		if (withoutTween)
		{
			followCamera.UpdateCamera();
			followCamera.UpdateCamera();
			followCamera.UpdateCamera();
		}
	}
}
