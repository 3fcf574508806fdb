/// <summary>
/// Names three Unity update callbacks; LateUpdate is 0, the default.
/// </summary>
public enum SmoothFollowUpdateType
{
	LateUpdate,
	Update,
	FixedUpdate
}
