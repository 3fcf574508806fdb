/// <summary>
/// Mission step that does no work of its own: it completes as soon as it starts and starts the next
/// nodes.
/// </summary>
public class NoUseNode : MissionNode
{
	public override void MissionInit()
	{
		base.MissionInit();
	}

	public override void MissionStart()
	{
		base.MissionStart();
		MissionComplete();
	}

	public override void MissionComplete()
	{
		base.MissionComplete();
		StartNextNodes();
	}
}
