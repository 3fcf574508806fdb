namespace UITween_old
{
	/// <summary>
	/// The older tween component, still on some scene objects. It works as milaTor.Widget.UITween
	/// and shares its id registry.
	/// </summary>
	public class UITween : milaTor.Widget.UITween
	{
	}
}
