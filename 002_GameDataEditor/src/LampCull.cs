using UnityEngine;
/// <summary>
/// Enables the projector only while the object is visible
/// </summary>
public class LampCull : MonoBehaviour {
    public Projector light;
    // Use this for initialization
    void Start () {
		// Starts disabled so the projector only turns on after the first visibility callback.
		light.enabled=false;
	}
	void OnBecameInvisible()
	{
		light.enabled=false;
	}
	void OnBecameVisible()
	{
		light.enabled=true;
	}
}
