/*
 * The base mission step. It tracks whether it is active, shows its state in the object name,
 * registers itself as the handle's current target when started, and can start the successors
 * linked to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionNode : MonoBehaviour {
	public bool isActive=false;
	public string nodeName="";
	public enum MissionNodeType{Sequence,Parallel}
	public MissionNodeType type=MissionNodeType.Sequence;

	public virtual void MissionInit()
	{
		name=nodeName;
	}

	public List<MissionNode> nextNodes=new List<MissionNode>();


	public virtual void MissionStart()
	{		
		isActive=true;
		name=nodeName+"--Running...";
		if(missionHandle==null)
			missionHandle=transform.parent.GetComponent<MissionHandle>();
		missionHandle.nowTarget=this;
	}
	public virtual void MissionComplete()
	{
		name=nodeName+"-Finish";
		isActive=false;
	}
	public virtual void MissionFail()
	{
	}

	public void StartNextNodes()
	{
		for(int i=0;i<nextNodes.Count;i++)
		{
			nextNodes[i].MissionStart();
		}
	}
	public MissionHandle missionHandle;
	public int ruinCarCount =0;
	public int cargoCount=0;
}
