/*
 * Loads the scene whose name is passed in, replacing the current scene.
 */
using UnityEngine;

public class LoadExamples : MonoBehaviour {

	public void LoadExample(string level){
		Application.LoadLevel(level);
	}
}
