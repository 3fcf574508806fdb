/*
 * Mission step that shows or hides the "Door" UI tween, with an opening sound only when opening.
 * It then completes and starts the next nodes right away.
 */
using DarkTonic.MasterAudio;
using milaTor.Widget;

public class DoorNode : MissionNode
{
	public bool isOpen = true;

	public override void MissionInit()
	{
		base.MissionInit();
	}

	public override void MissionStart()
	{
		base.MissionStart();
		if (isOpen)
		{
			UITween.ShowTween("Door");
			MasterAudio.PlaySound("Door_Open");
		}
		else
		{
			UITween.HideTween("Door");
		}
		MissionComplete();
	}

	public override void MissionComplete()
	{
		base.MissionComplete();
		StartNextNodes();
	}
}
