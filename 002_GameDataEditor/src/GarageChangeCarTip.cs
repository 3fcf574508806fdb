/*
 * Click handler that looks up the scene's Garage component with FindObjectOfType.
 */
using UnityEngine;

public class GarageChangeCarTip : MonoBehaviour {

    public void OnClick()
    {
        var g = FindObjectOfType<Garage>();
    }

	
}
