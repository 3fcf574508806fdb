/// <summary>
/// Three vertical UV modes for a section, numbered 0 to 2.
/// </summary>
public enum SectionVerticalUvMode
{
	ControlPointPosition,
	VerticsPositionBeforeControlPointPosition,
	VerticsAndControlPointPosition
}
