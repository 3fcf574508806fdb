/*
 * Manages the MissionNode children of this object. SaveNodes records their transforms and
 * settings, LoadNode rebuilds them from Resources prefabs, and InitNodes links each node to its
 * successors, initialises them all and starts the first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionHandle : MonoBehaviour {

	public List<MissionNodeData> nodesSave;
	public string loadPath="";
	public MissionNode[] nodes;

	public MissionNode nowTarget;


	/// <summary>
	/// Links follow child order, so the children must be loaded before this runs. There must be at
	/// least one child node, because the first one is started.
	/// </summary>
	public void InitNodes()
	{
		//init nodes
		nodes=transform.GetComponentsInChildren<MissionNode>();
		for(int i =0;i<nodes.Length;i++)
		{
			nodes[i].nextNodes.Clear();
			// A Sequence node links to the run of Parallel nodes that follows it, up to the next
			// Sequence node, or to that Sequence node if nothing comes between. For the order S P
			// P S, the first S links to both P nodes.
			if(nodes[i].type==MissionNode.MissionNodeType.Sequence && i+1<nodes.Length)
			{

				for(int j=i+1;j<nodes.Length;j++)
				{
					if(nodes[j].type==MissionNode.MissionNodeType.Sequence)
					{
						nodes[i].nextNodes.Add(nodes[j]);
						break;		
					}
					else if(nodes[j].type==MissionNode.MissionNodeType.Parallel)
					{
						nodes[i].nextNodes.Add(nodes[j]);
						if(j+1>=nodes.Length || nodes[j+1].type==MissionNode.MissionNodeType.Sequence)
							break;
					}
				}
			}
			// Each Parallel node links to the first later Sequence node, where the parallel group
			// joins back up.
			if(nodes[i].type==MissionNode.MissionNodeType.Parallel && i+1<nodes.Length)
			{
				for(int j=i+1;j<nodes.Length;j++)
				{
					if(nodes[j].type==MissionNode.MissionNodeType.Sequence)
					{
						nodes[i].nextNodes.Add(nodes[j]);
						break;		
					}
				}
			}
		}

		for(int i=0;i<nodes.Length;i++)
		{
			nodes[i].MissionInit();

		}
		nodes [0].MissionStart ();
	}



	[ContextMenu("LoadNode")]
	public void LoadNode()
	{
		if(nodesSave.Count==0)return;
		ClearNode ();

		for(int i=0;i<nodesSave.Count;i++)
		{
			// Prefabs are found by joining the loadPath prefix with the saved name; any that are
			// missing are logged and skipped.
			Object obj=Resources.Load(loadPath+nodesSave[i].name);
			if(obj==null)
			{
				Debug.LogError("Can not find Node Prefab:"+loadPath+nodesSave[i].name);
				continue;
			}
			GameObject nodeObject=InstantiateNode(obj);
			MissionNode mn=nodeObject.GetComponent<MissionNode>();
			nodeObject.transform.position=nodesSave[i].position;
			nodeObject.transform.eulerAngles=nodesSave[i].angle;
			nodeObject.transform.localScale=nodesSave[i].scale;
			mn.type=nodesSave[i].type;
			nodeObject.transform.parent=transform;
			mn.missionHandle=this;
			nodeObject.name=nodesSave[i].name;
			mn.ruinCarCount=nodesSave[i].ruinCarCount;
			mn.cargoCount=nodesSave[i].cargoCount;
		}
		nodes=transform.GetComponentsInChildren<MissionNode>();
	}
	public GameObject InstantiateNode(Object  prefab)
	{
		return Instantiate(prefab) as GameObject;
	}

	[ContextMenu("ClearNode")]
	public void ClearNode()
	{
		
		nodes=transform.GetComponentsInChildren<MissionNode>();
		for(int i =0;i<nodes.Length;i++)
		{
			if( Application.isPlaying)
			Destroy(nodes[i].gameObject);
			else DestroyImmediate(nodes[i].gameObject);

			
		}
		nodes=new MissionNode[0];
	}
	[ContextMenu("SaveNodes")]
	public void SaveNodes()
	{
		// The method returns when there are no children but a save list exists, so saving an empty
		// hierarchy cannot wipe the stored data.
		if(transform.childCount==0 && nodesSave.Count>0)
			return;
		nodes=transform.GetComponentsInChildren<MissionNode>();
		nodesSave.Clear ();
		for(int i=0;i<nodes.Length;i++)
		{
			MissionNodeData mdata=new MissionNodeData();
			mdata.name=nodes[i].nodeName;
			mdata.position=nodes[i].transform.position;
			mdata.angle=nodes[i].transform.eulerAngles;
			mdata.scale=nodes[i].transform.localScale;
			mdata.type = nodes[i].type;

			mdata.ruinCarCount=nodes[i].ruinCarCount;
			mdata.cargoCount=nodes[i].cargoCount;
			nodesSave.Add(mdata);

		}
	}
}
