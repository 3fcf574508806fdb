/*
 * Releasing a pointer over this object opens Twitter through the SDKManager singleton.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TwitterButton : MonoBehaviour, IPointerUpHandler
{
	public void OnPointerUp(PointerEventData eventData)
	{
		OpenTwitter();
	}

	public static void OpenTwitter()
	{
		SDKManager.Instance().OpenTwitter();
	}
}
