/// <summary>
/// Two members, Horizontal as 0 and Vertical as 1.
/// </summary>
public enum UVRepeatDirection
{
	Horizontal,
	Vertical
}
