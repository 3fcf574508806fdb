using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class DirCtrl : MonoBehaviour
{
    public AxisTouchButton button;

    public Image dButton;
    public Image rButton;

    public bool useGameObjectActive = true;
    void Start()
    {


    }

    public void OnUp()
    {
        ToggleDirCtrl(true);
    }

    public void OnDown()
    {
        ToggleDirCtrl(false);
    }

    /// <summary>
    /// Up sets the axis to 1 and shows rButton; down sets it to -1 and shows dButton.
    /// </summary>
    public void ToggleDirCtrl(bool upFlag)
    {
        button.axisValue = upFlag ? 1 : -1;

        dButton.enabled = !upFlag;
        rButton.enabled = upFlag;

        // When the flag is off, only the Image components are toggled and the objects stay active.
        if(useGameObjectActive)
        {
            dButton.gameObject.SetActive(!upFlag);
            rButton.gameObject.SetActive(upFlag);
        }
    }
}
