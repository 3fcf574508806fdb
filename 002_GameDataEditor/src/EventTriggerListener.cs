using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Forwards the pointer presses and releases of a UI object to delegates. Get adds the listener to
/// the object, or returns the one it has.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onDown;
	public VoidDelegate onUp;

	public static EventTriggerListener Get(GameObject go)
	{
		EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
		if (listener == null)
		{
			listener = go.AddComponent<EventTriggerListener>();
		}
		return listener;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (onDown != null)
		{
			onDown(gameObject);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (onUp != null)
		{
			onUp(gameObject);
		}
	}
}
