/// <summary>
/// Game modes. Normal is the only member, value zero, so it is the default.
/// </summary>
public enum GameMode
{
	Normal
}
