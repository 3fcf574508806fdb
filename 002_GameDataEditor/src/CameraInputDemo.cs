using UnityEngine;
using SWS;
using DG.Tweening;

/// <summary>
/// This script controls the camera movement (informations see script).
/// </summary>
public class CameraInputDemo : MonoBehaviour {

    //picked variables
    public string infoText = "Welcome to this customized input example";
    private splineMove myMove;

	void Start()
	{
        //get and init movement
        myMove = gameObject.GetComponent<splineMove>();
        // StartMove builds the tween, and Pause(0) holds it at the start, so the camera moves only
        // after Resume.
        myMove.StartMove(); //custom start, we want to resume the movement instead of play it
        myMove.Pause(0);
	}

    void Update()
    {
        //check whether the tween is killed or still playing
        if (myMove.tween == null || myMove.tween.IsPlaying()) return;

        if (Input.GetKeyDown(KeyCode.UpArrow))  //resume the movement as our tween is paused
            myMove.Resume();
    }

    //we can change the move state now depending on our condition
    void OnGUI()
    {
        //only visualize the GUI box if the tween isn't playing
        if (myMove.tween != null && myMove.tween.IsPlaying() ) return;
        //visualizing
        GUI.Box(new Rect(Screen.width - 150, Screen.height / 2, 150, 100), ""); //looks a bit silly but its a good visual help 
        GUI.Label(new Rect(Screen.width - 130, (Screen.height / 2)+10, 110, 90), infoText);
    }

    //we can change the GUI box text depending on the callback value (per waypoint index)
    public void ShowInformation(string text)
    {
        infoText = text;
    }
}
