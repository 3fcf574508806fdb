/// <summary>
/// Notification names posted and observed through NotificationName.X.ToString().
/// </summary>
public enum NotificationName
{
	SetAllUnchoosed,
	FreshRedPointSymbol,
	FreshDailySpinButton
}
