/*
 * Parking step. Init hides the park area, and start shows it and always adds navigation. While the
 * node is active, Update calls Auto, which snaps the current vehicle onto the area center on the
 * first hit. The node completes and hides the area once the area reports success.
 */
using DG.Tweening;
using UnityEngine;

public class ParkCarNode : MissionNode
{
	public ParkArea parckAre;

	private bool isStoping;

	public override void MissionInit()
	{
		base.MissionInit();
		parckAre.gameObject.SetActive(false);
	}

	public override void MissionStart()
	{
		base.MissionStart();
		CarParkGameRule.Instance.AddNavigation(base.gameObject.transform);
		parckAre.gameObject.SetActive(true);
	}

	public void Auto()
	{
		// isStoping is set only here and never cleared, so the snap happens once per node
		// instance.
		if (isStoping)
		{
			return;
		}
		if (parckAre.center.hitCount > 0)
		{
			isStoping = true;
			bool isConnected = false;
			bool isCancontrol = false;
			GameObject car = CarParkGameRule.Instance.currentVehicleType.gameObject;
			isCancontrol = car.GetComponent<RCCCarControllerV2>().canControl;
			// Control stays off for the 1 s snap and is given back when the rotation tween
			// finishes.
			car.GetComponent<RCCCarControllerV2>().canControl = false;
			if (car.GetComponent<PartyBus>() != null && car.GetComponent<PartyBus>().nowConnetBody != null)
			{
				isConnected = true;
				// The connected body rides along as a child of the car during the tween and is put
				// back under the car's parent afterwards.
				car.GetComponent<PartyBus>().nowConnetBody.transform.parent = car.transform;
			}
			// Keeps the car's own height; only x and z move to the center.
			car.transform.DOMove(new Vector3(parckAre.center.transform.position.x, car.transform.position.y, parckAre.center.transform.position.z), 1f);
			car.transform.DORotate(parckAre.center.transform.rotation.eulerAngles, 1f).OnComplete(delegate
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

	private void Update()
	{
		if (isActive)
		{
			Auto();
			// Auto runs first, so the snap can start in the same frame the area is hit.
			if (parckAre.succeed)
			{
				MissionComplete();
			}
		}
	}

	public override void MissionComplete()
	{
		parckAre.gameObject.SetActive(false);
		base.MissionComplete();
		StartNextNodes();
	}
}
