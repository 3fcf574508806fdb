/*
 * Mission step in which the player drives into a park area. Init hides the area and fills any
 * child random cargo zone. Start shows the area and adds navigation in mission mode. While the
 * node is active, Update snaps the vehicle onto the area center once something hits it, and
 * completes when the area reports success.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;

public class GetBodyNode : MissionNode
{
	public ParkArea parkAre;

	public bool skipParkCar = false;

	private bool isStoping;

	public override void MissionInit()
	{
		base.MissionInit();
		parkAre.gameObject.SetActive(false);
		CargoZoneInVehicleRandom componentInChildren = base.gameObject.GetComponentInChildren<CargoZoneInVehicleRandom>();
		if (componentInChildren != null)
		{
			// ruinCarCount and cargoCount are used as inherited here.
			componentInChildren.CreateRandomCargo(ruinCarCount, cargoCount);
		}
	}

	public override void MissionStart()
	{
		base.MissionStart();
		if (ModeInfo.GetSington().IsInMissionMode)
		{
			CarParkGameRule.Instance.AddNavigation(base.gameObject.transform);
		}
		parkAre.gameObject.SetActive(true);
	}

	private void Update()
	{
		if (isActive)
		{
			Auto();
			if (parkAre.succeed)
			{
				MissionComplete();
			}
		}
	}

	public void Auto()
	{
		// Set on the first hit and never cleared, so the snap runs only once per node.
		if (isStoping)
		{
			return;
		}
		if (parkAre.center.hitCount > 0)
		{
			isStoping = true;
			bool isConnected = false;
			bool isCancontrol = false;
			GameObject car = CarParkGameRule.Instance.currentVehicleType.gameObject;
			isCancontrol = car.GetComponent<RCCCarControllerV2>().canControl;
			// Turns off control for the 1 s snap, keeping the earlier value so the rotation's
			// completion can restore it.
			car.GetComponent<RCCCarControllerV2>().canControl = false;
			if (car.GetComponent<PartyBus>() != null && car.GetComponent<PartyBus>().nowConnetBody != null)
			{
				isConnected = true;
				// A connected body is parented to the car for the tween so it moves along, then is
				// moved back under the car's parent.
				car.GetComponent<PartyBus>().nowConnetBody.transform.parent = car.transform;
			}
			// Keeps the car's own height; only x and z move to the center.
			car.transform.DOMove(new Vector3(parkAre.center.transform.position.x, car.transform.position.y, parkAre.center.transform.position.z), 1f);
			car.transform.DORotate(parkAre.center.transform.rotation.eulerAngles, 1f).OnComplete(delegate
			{
				car.GetComponent<Rigidbody>().velocity = Vector3.zero;
				car.GetComponent<RCCCarControllerV2>().canControl = isCancontrol;
				if (isConnected)
				{
					car.GetComponent<PartyBus>().nowConnetBody.transform.parent = car.transform.parent;
				}
			});
		}
	}

	public override void MissionComplete()
	{
		CarParkGameRule instance = CarParkGameRule.Instance;
		// Overwrites the first camera name in the shared camera list. The change stays on the game
		// rule after this node is done.
		instance.cameraList.dataList[0].cameraName[0] = "Camera3";
		// skipParkCar skips only the view switch, the lights change and the sound; the area is
		// still hidden and the next nodes still start.
		if (!skipParkCar)
		{
			instance.followCamera.ChangeCameraByName(instance.cameraList.GetCameraNameWithIndex(0));
			if (CarParkGameRule.Instance.userCarLightsCtrl != null)
			{
				CarParkGameRule.Instance.userCarLightsCtrl.ChangeOtherView();
			}
			MasterAudio.PlaySound("BodyConnect");
		}
		parkAre.gameObject.SetActive(false);
		base.MissionComplete();
		StartNextNodes();
	}
}
