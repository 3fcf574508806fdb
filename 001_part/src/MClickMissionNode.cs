/*
 * A mission node whose object s is shown while it is active; pressing A completes it, hides s and
 * starts the following nodes.
 */
using UnityEngine;

public class MClickMissionNode : MissionNode {

	public GameObject s;
	public override void MissionInit ()
	{
		s.SetActive (false);
	}

	public override void MissionStart ()
	{
		base.MissionStart ();
		s.SetActive (true);
	}
	void Update()
	{
		if (isActive && Input.GetKeyDown (KeyCode.A)) {
			MissionComplete();
		}
	}

	public override void MissionComplete ()
	{
		base.MissionComplete ();
		s.SetActive (false);
		StartNextNodes ();
	}

}
