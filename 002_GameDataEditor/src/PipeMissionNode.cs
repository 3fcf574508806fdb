/*
 * On init, instantiates the pipe mission prefab for the user's current pipe level from Resources,
 * loads it, and registers it on the game rule. While the node is active, it completes once the
 * mission's CheckFinish returns true.
 */
using UnityEngine;

public class PipeMissionNode : MissionNode
{
	public PipeMissionManager pipeMission;

	public override void MissionInit()
	{
		base.MissionInit();
		pipeMission = ((GameObject)Object.Instantiate(Resources.Load("PipeMission/PipeMission" + Main.Sington().GetUserData().nowPipeLevel))).GetComponent<PipeMissionManager>();
		pipeMission.Load();
		CarParkGameRule.Instance.pipeMissionManager = pipeMission;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (isActive && pipeMission.CheckFinish())
		{
			MissionComplete();
		}
	}

	public override void MissionComplete()
	{
		base.MissionComplete();
		StartNextNodes();
	}
}
