/*
 * Fluid simulation step. On start it registers with the game rule and asks the UI to show the
 * start-fluid button, and it starts the flow at once when that toggle returns false.
 * StartSimulateFluid swaps the sounds and starts the flow. Without requireFinishFluid, a delayTime
 * timer completes the node; otherwise an "EndSimulateFluid" notification or SkipSimulateFluid
 * does.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;

public class PipeSimulateFluidNode : MissionNode
{
	public PipeMissionManager pipeMission;

	public List<WaterPipeSegment> waterPipes = new List<WaterPipeSegment>();

	public string fluidingSoundEffect;

	public string fluidFinishSoundEffect;

	public bool requireFinishFluid = false;

	public float delayTime = 5f;

	public override void MissionInit()
	{
		base.MissionInit();
	}

	public override void MissionStart()
	{
		base.MissionStart();
		ShowFluidButton();
	}

	public void ShowFluidButton()
	{
		CarParkGameRule.Instance.pipeSimulateNode = this;
		pipeMission = CarParkGameRule.Instance.pipeMissionManager;
		if (!CarParkGameRule.Instance.uiCtrl.ToggleStartFluidButton(true))
		{
			StartSimulateFluid();
		}
	}

	public void StartSimulateFluid()
	{
		MasterAudio.StopAllPlaylists();
		SoundSetting.PlaySound(fluidingSoundEffect);
		SoundSetting.StopSound(fluidFinishSoundEffect);
		pipeMission.StartFluid();
		if (!requireFinishFluid)
		{
			// The timer uses this node as its id, so the DOKill in SkipSimulateFluid cancels it.
			DOVirtual.DelayedCall(delayTime, MissionComplete).SetId(this);
		}
	}

	public void SkipSimulateFluid()
	{
		this.DOKill();
		EndSimulateFluid();
	}

	public void EndSimulateFluid()
	{
		SoundSetting.StopSound(fluidingSoundEffect);
		SoundSetting.PlaySound(fluidFinishSoundEffect);
		// The isActive check keeps a late end call from completing a node that is not active.
		if (isActive)
		{
			MissionComplete();
		}
	}

	public override void MissionComplete()
	{
		if (!base.enabled)
		{
			return;
		}
		base.MissionComplete();
		// The next nodes start 2 s after completion.
		DOVirtual.DelayedCall(2f, StartNextNodes);
	}

	private void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "EndSimulateFluid");
	}
}
