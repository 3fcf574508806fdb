/*
 * Checkpoint step that shows its view on start and adds navigation in mission mode. It completes
 * when a collider named "ParkCube" enters its trigger while the node is active. Completion gives a
 * random money reward, hides the view and plays eatSound if one is set.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class GuidePointNode : MissionNode
{
	public GameObject view;

	public string eatSound = "CheckPoint";

	public override void MissionInit()
	{
		base.MissionInit();
		view.SetActive(false);
	}

	public override void MissionStart()
	{
		base.MissionStart();
		if (ModeInfo.GetSington().IsInMissionMode)
		{
			CarParkGameRule.Instance.AddNavigation(base.gameObject.transform);
		}
		view.SetActive(true);
	}

	public override void MissionComplete()
	{
		// Integer Random.Range excludes the maximum, so the reward is 50 to 99.
		CarParkGameRule.Instance.uiCtrl.ShowMoneyReward(Random.Range(50, 100));
		view.SetActive(false);
		if (!string.IsNullOrEmpty(eatSound))
		{
			MasterAudio.PlaySound(eatSound);
		}
		base.MissionComplete();
		StartNextNodes();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (isActive && other.gameObject.name == "ParkCube")
		{
			MissionComplete();
		}
	}
}
