/// <summary>
/// Four members, None set to 0, then Straight, Start and End.
/// </summary>
public enum WaterPipeDirectionType
{
	None = 0,
	Straight,
	Start,
	End
}
