/*
 * Opens the game's rate page through SDKManager on pointer release, and the static method lets
 * other code do the same.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class RatemeButton : MonoBehaviour ,IPointerUpHandler{
	public void OnPointerUp (PointerEventData eventData)
	{
		ShowGameRatePage();
	}
	public static void  ShowGameRatePage()
	{
		SDKManager.Instance().ShowGameRatePage();
	}
}
