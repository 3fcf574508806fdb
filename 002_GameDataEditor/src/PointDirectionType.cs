/// <summary>
/// Two options for a point's direction, numbered 0 and 1.
/// </summary>
public enum PointDirectionType
{
	SegmentControlPoint,
	CaculateDirection
}
