/// <summary>
/// Two horizontal UV modes for a section: FixLength 0, Custom 1.
/// </summary>
public enum SectionHorizontalUvMode
{
	FixLength,
	Custom
}
