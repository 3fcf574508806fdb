/*
 * Shows four GUI buttons. Each of the first three turns on one of three snow effect objects and
 * turns the other two off, and Close turns all three off, so these buttons never leave more than
 * one effect showing.
 */
using UnityEngine;

public class Snow : MonoBehaviour {

	public GameObject Blizzard;
	public GameObject FastSnow;
	public GameObject FluffySnow;
	// Use this for initialization
	void Start () {
		// Nothing is shown until a button is pressed.
		Blizzard.SetActiveRecursively (false);
		FastSnow.SetActiveRecursively (false);
		FluffySnow.SetActiveRecursively (false);
	}

	void OnGUI()
	{
		if (GUILayout.Button("Blizzard"))
		{
			Blizzard.SetActiveRecursively (true);
			FastSnow.SetActiveRecursively (false);
			FluffySnow.SetActiveRecursively (false);
		}

		if (GUILayout.Button("FastSnow"))
		{
			FastSnow.SetActiveRecursively (true);
			Blizzard.SetActiveRecursively (false);
			FluffySnow.SetActiveRecursively (false);
		}

		if (GUILayout.Button("FluffySnow"))
		{
			FluffySnow.SetActiveRecursively (true);
			Blizzard.SetActiveRecursively (false);
			FastSnow.SetActiveRecursively (false);
		}

		if (GUILayout.Button("Close"))
		{
			Blizzard.SetActiveRecursively (false);
			FastSnow.SetActiveRecursively (false);
			FluffySnow.SetActiveRecursively (false);
		}
	}
}
