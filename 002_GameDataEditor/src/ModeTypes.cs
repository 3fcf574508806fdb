/// <summary>
/// Names four modes: Mission is 0, Crane, Truck and Free 1 to 3.
/// </summary>
public enum ModeTypes
{
    Mission = 0,
    Crane,
    Truck,
    Free
}
