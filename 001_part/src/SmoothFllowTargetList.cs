/*
 * Maps names to transforms. GetTarget returns the first entry whose name matches, so duplicate
 * names resolve to the earliest entry, or null if none match.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class SmoothFllowTarget{
	public string name ;
	public Transform target;
}
public class SmoothFllowTargetList : MonoBehaviour {



	public List<SmoothFllowTarget> list=new List<SmoothFllowTarget>();
	public Transform GetTarget(string cameraName)
	{
		for (int i = 0; i < list.Count; i++) {
			if(list[i].name==cameraName)
				return list[i].target;
		}
		return null;
	}
}
