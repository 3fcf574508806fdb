/// <summary>
/// Pivot choices. LocalPivot is value zero and so the default value.
/// </summary>
public enum HollowPivot
{
	LocalPivot,
	MeshCenter,
	WorldPivot
}
