/// <summary>
/// States of the garage. Overview is value zero and so the default.
/// </summary>
public enum GarageState
{
	Overview,
	Detail,
	CustomMenu,
	PaintCustom,
	WheelCustom,
	UpgradeCustom,
	BoardCustom
}
