/// <summary>
/// An enum with two camera motion modes, valued 0 and 1 in declared order.
/// </summary>
public enum CameraMotionType
{
	AxleLerpMode,
	AxleSingleLerpMode
}
