using UnityEngine;

/// <summary>
/// What MissionHandle.SaveNodes keeps of one mission node, and LoadNode rebuilds it from.
/// </summary>
[System.Serializable]
public class MissionNodeData {
	public string name;
	public Vector3 position;
	public Vector3 angle;
	public Vector3 scale;
	public MissionNode.MissionNodeType type;
	public int ruinCarCount;
	public int cargoCount;
}
