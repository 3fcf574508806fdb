/*
 * Ramps a 0 to 1 input up while the UI element is held and down once released, at sensitivity
 * units per second.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RCCUIController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public float input = 0f;
	public float sensitivity = 3f;
	bool pressing = false;

	public void OnPointerDown(PointerEventData eventData)
	{
		pressing = true;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		pressing = false;
	}

	void Update()
	{
		if (pressing) input += Time.deltaTime * sensitivity;
		else input -= Time.deltaTime * sensitivity;

		// Clamping holds input in 0 to 1; at sensitivity 3 a full ramp takes about a third of a
		// second.
		if (input < 0f) input = 0f;
		if (input > 1f) input = 1f;
	}

}
