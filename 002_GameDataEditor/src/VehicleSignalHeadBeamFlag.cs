/*
 * Switches a group of head-beam signal flags together for one state id. A flag whose type matches
 * the id shows its flagItems and hides its hideItems, and every other flag does the opposite. All
 * objects are collected into two lists first, then hidden before shown, so an object listed under
 * both a hidden and a shown flag ends up active.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleSignalHeadBeamFlag : MonoBehaviour {
	public List<VehicleSignalFlag> headBeamStates = new List<VehicleSignalFlag>();
	private List<GameObject> showItems = new List<GameObject>();
	private List<GameObject> hideItems =new List<GameObject>();

	public void SetHeadBeamState(int stateId)
	{
		showItems.Clear();
		hideItems.Clear();

		for (int i = 0; i < headBeamStates.Count; i++)
		{
			bool flag=CheckHeadBeamState(stateId,headBeamStates[i].signalType);
			AddList(ref showItems,ref hideItems,headBeamStates[i].flagItems,flag);
			AddList(ref showItems, ref hideItems,headBeamStates[i].hideItems, !flag);
		}

		VehicleSignalFlag.ToggleObject(hideItems,false);
		VehicleSignalFlag.ToggleObject(showItems,true);
	}

	public bool CheckHeadBeamState(int id, VehicleSignalFlag.SignalType beamType)
	{
		// Id 0 matches HeadLightOff, 1 matches HeadLightLowBeam and 2 matches HeadLightHighBeam;
		// any other pair, including HeadLight, counts as off.
		if (id == 0 && beamType == VehicleSignalFlag.SignalType.HeadLightOff 
			|| (id == 1 && beamType == VehicleSignalFlag.SignalType.HeadLightLowBeam)
			|| (id == 2 && beamType == VehicleSignalFlag.SignalType.HeadLightHighBeam))
		{
			return true;
		}
		return false;
	}

	public void ToggleHeadBeamState(BeamState state)
	{
		SetHeadBeamState((int)state);
	}

	public static void AddList<T>(ref List<T> showList,ref List<T> hideList,List<T> items,bool flag)
	{
		if (flag)
		{
			showList.AddRange(items);
		}
		else
		{
			hideList.AddRange(items);
		}
	}

	public static void RemoveRanger(ref List<VehicleSignalFlag> list, List<VehicleSignalFlag> items)
	{
		for (int i = 0; i < items.Count; i++)
		{
			if (list.Contains(items[i]))
			{
				list.Remove(items[i]);
			}
		}
	}
}
