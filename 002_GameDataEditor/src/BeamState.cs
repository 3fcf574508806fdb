/// <summary>
/// Head lamp states; the int value is the head beam state id (0 off, 1 low, 2 high).
/// </summary>
public enum BeamState
{
	Off = 0,
	LowBeam = 1,
	HighBeam = 2
}
