/// <summary>
/// Three choices, Self, Local and World, numbered 0 to 2.
/// </summary>
public enum TransformAdjustSpace
{
	Self,
	Local,
	World
}
