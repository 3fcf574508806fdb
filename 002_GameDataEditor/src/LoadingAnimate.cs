using UnityEngine;

/// <summary>
/// Holds references only; no animation is driven from this class.
/// </summary>
public class LoadingAnimate : MonoBehaviour {
	public Loading loading;
	public RectTransform car;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
