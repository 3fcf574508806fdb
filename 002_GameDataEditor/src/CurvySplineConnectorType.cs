/// <summary>
/// An enum with three spline connector kinds, valued 0, 1 and 2 in declared order.
/// </summary>
public enum CurvySplineConnectorType
{
	LastConnectFirst,
	FirstConnectFirst,
	LastConnectLast
}
