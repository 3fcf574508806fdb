/*
 * Sets a static flag once it finds an object named "CityForRobin" in the scene.
 */
using UnityEngine;

public class CityScene : MonoBehaviour
{
	
	public bool dontDestoy=false;
	public static bool hasLoadCity = false;
	void Start()
	{
		if (dontDestoy) {
			DontDestroyOnLoad(gameObject);
		}
		CheckCityScene ();
	}
	public static void CheckCityScene()
	{
		if (!hasLoadCity && GameObject.Find("CityForRobin") != null ) {
			hasLoadCity=true;
		}
	}
}
