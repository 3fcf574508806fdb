/*
 * Builds a scene-selection list by reading the keys of the "SceneData" schema from Main, asking
 * sceneCreator for one button per key and loading each key into that button's SceneButton. It then
 * listens for "FreashInfo" notifications, whose sender becomes nowButton and supplies the info
 * text, and posts "FreashSceneChoose".
 */
using UnityEngine.UI;
using UnityEngine;

public class SceneSelect : MonoBehaviour
{
    public LevelListMaker sceneCreator;

    public SceneButton nowButton;

    public Text info;
    // Start is called before the first frame update
    void Start()
    {
        var keyList= Main.Sington().GetKeysBySchema("SceneData");

        var buttons = sceneCreator.MakeList(keyList.Count);

        for (int i = 0; i < buttons.Count; i++)
        {
            // The loop runs over buttons but indexes keyList too, so MakeList must return no more
            // buttons than keys.
            buttons[i].GetComponent<SceneButton>().LoadData(keyList[i]);
        }

        NotificationCenter.DefaultCenter.AddObserver(this, "FreashInfo");
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashSceneChoose");
       
    }

    void FreashInfo(NotificationCenter.Notification note)
    {
        nowButton = note.sender.gameObject.GetComponent<SceneButton>();
        info.text = note.sender.gameObject.GetComponent<SceneButton>().data.info;
    }

    public void Sake()
    {
        nowButton.GetComponent<UnlockAnimate>().shake();
    }

    public void OnBack()
    {
        ChangeScene.StartChange("Cover", 2f);
    }

    public void OnNext()
    {
        Loading.LoadScene("Garage", "Loading");
    }
}
