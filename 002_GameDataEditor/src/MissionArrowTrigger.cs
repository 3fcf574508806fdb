/*
 * Component with a public show flag and a trigger-enter handler that does nothing.
 */
using UnityEngine;

public class MissionArrowTrigger : MonoBehaviour
{
	public bool show;

	private void OnTriggerEnter(Collider other)
	{
	}
}
