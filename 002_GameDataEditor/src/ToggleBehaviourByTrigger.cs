/*
 * Flips the assigned Behaviour's enabled flag whenever any trigger collider enters.
 */
using UnityEngine;

public class ToggleBehaviourByTrigger : MonoBehaviour
{
	public Behaviour UIElement;
		
	// Toggle script component
	void OnTriggerEnter()
	{
		if (UIElement)
		{
			UIElement.enabled=!UIElement.enabled;
		}
	}
}
