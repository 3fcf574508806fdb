/*
 * Mission step that hides its view object on init. On start it asks the game rule to switch to the
 * configured vehicle type, then completes at once and starts the next nodes.
 */
using UnityEngine;

public class ChangeVehicleNode : MissionNode
{
	public GameObject view;

	public VehicleType targetVehicleType;

	public bool isCraneControl = false;

	public float cameraDelay = 0f;

	public override void MissionInit()
	{
		if (view != null)
		{
			view.SetActive(false);
		}
		base.MissionInit();
	}

	public override void MissionStart()
	{
		base.MissionStart();
		ChangeVehicle();
		MissionComplete();
	}

	public void ChangeVehicle()
	{
		CarParkGameRule.Instance.ChangeVehicle(targetVehicleType, isCraneControl, cameraDelay);
	}

	public override void MissionComplete()
	{
		base.MissionComplete();
		StartNextNodes();
	}
}
