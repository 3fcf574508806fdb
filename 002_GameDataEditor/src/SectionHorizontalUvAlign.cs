/// <summary>
/// Two horizontal UV alignments for a section: Start 0, Middle 1.
/// </summary>
public enum SectionHorizontalUvAlign
{
	Start,
	Middle
}
