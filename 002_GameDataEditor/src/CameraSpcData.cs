/*
 * Holds a string array set in the Inspector; Awake does nothing.
 */
using UnityEngine;

public class CameraSpcData : MonoBehaviour {
	public string[] list;
	void Awake ()
	{
	}
}
