/// <summary>
/// Flags: Front and Back are separate bits; Both is 3, combining them.
/// </summary>
[System.Flags]
public enum NormalDirection
{
	Front = 1,
	Back = 2,
	Both = Front | Back
}
