/// <summary>
/// An enum with one member, Free_Plane, whose value is 0.
/// </summary>
public enum FreeModeClasee
{
	Free_Plane
}
