/// <summary>
/// An enum with three car kinds, valued 0, 1 and 2 in declared order.
/// </summary>
public enum CarType
{
	Truck,
	Crane,
	TowerCrane
}
