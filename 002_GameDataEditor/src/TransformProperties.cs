/// <summary>
/// Three members, Position, Rotaition and Scale, numbered 0 to 2.
/// </summary>
public enum TransformProperties
{
	Position,
	Rotaition,
	Scale
}
