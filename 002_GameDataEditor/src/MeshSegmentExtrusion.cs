/// <summary>
/// Names four ways of extruding mesh segments, numbered 0 to 3.
/// </summary>
public enum MeshSegmentExtrusion
{
	FixedF,
	FixedDistance,
	Adaptive,
	SegmentPoint
}
