/*
 * Mission step that starts the crane sequence of the item with itemId and can play a sound with
 * it. Without requireFinishAction, the node completes on its own after 0.5 s. With it, the node
 * completes only when the item's action list finishes and calls FinishCraneAnimator.
 */
using UnityEngine;

public class CraneAnimatorNode : MissionNode
{
	public int itemId;

	public bool requireFinishAction = false;

	public string soundEffectName;

	private AudioSource soundEffect;

	public bool stopSoundAfterFinish = false;

	public CraneAnimatorItem targetItem;

	public override void MissionInit()
	{
		base.MissionInit();
	}

	public override void MissionStart()
	{
		base.MissionStart();
		StartAction(FinishCraneAnimator);
		if (!requireFinishAction)
		{
			Invoke("MissionComplete", 0.5f);
		}
	}

	public void StartAction(System.Action callback)
	{
		targetItem = CraneAnimatorItem.GetTarget(itemId);
		targetItem.StartAction(callback);
		if (!string.IsNullOrEmpty(soundEffectName))
		{
			soundEffect = SoundSetting.PlaySoundWithReturn(soundEffectName);
		}
	}

	public void SetInitPosition(Transform initPathPosition)
	{
		base.transform.position = initPathPosition.position;
		base.transform.rotation = initPathPosition.rotation;
	}

	public void FinishCraneAnimator()
	{
		// The callback is always given to the item. Without requireFinishAction, the finish is
		// ignored because the timed Invoke has already completed the node.
		if (requireFinishAction)
		{
			MissionComplete();
		}
	}

	public override void MissionComplete()
	{
		// Stops the sound only when stopSoundAfterFinish is set and the sound is still playing.
		if (stopSoundAfterFinish && soundEffect != null && soundEffect.isPlaying)
		{
			soundEffect.Stop();
		}
		base.MissionComplete();
		StartNextNodes();
	}
}
