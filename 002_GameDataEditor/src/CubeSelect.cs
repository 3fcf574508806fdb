/*
 * Highlights the tapped object named "Cube" in red, first restoring the previous selection's
 * color; the current selection is kept in one field from tap to tap.
 */
using UnityEngine;

public class CubeSelect : MonoBehaviour {

	private GameObject cube;
	
	void OnEnable(){
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}
	
	void OnDestroy(){
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

	// Use this for initialization
	void Start () {
		cube = null;
	}

	private void On_SimpleTap(Gesture gesture){
		
		if (gesture.pickedObject != null){
			if (gesture.pickedObject.name == "Cube"){
				// Must run before cube is reassigned, or the old cube would stay red.
				ResteColor();
				cube = gesture.pickedObject;
				cube.GetComponent<Renderer>().material.color = Color.red;
			}
		}
	}

	private void ResteColor()
	{
		if (cube != null){
			cube.GetComponent<Renderer>().material.color = new Color(((float)60/255),((float)143/255),((float)201/255),1);
		}
	}
}
