/*
 * Opens Facebook through SDKManager when a press on this UI object is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FaceBookButton : MonoBehaviour, IPointerUpHandler
{
    public void OnPointerUp(PointerEventData eventData)
    {
        OpenFacebook();
    }

    public static void OpenFacebook()
    {
        SDKManager.Instance().OpenFacebook();
    }
}
