/*
 * Help screen that plays its "Help" show tween on enable and switches to the Cover or Garage
 * scene.
 */
using UnityEngine;
using milaTor.Widget;
public class HelpCtrl : MonoBehaviour {
    void OnEnable() {
        UITween.ShowTween("Help", true);
    }
    public void OnBack()
    {
        ChangeScene.StartChange("Cover",2);
    }
    public void OnPlay()
    {
        ChangeScene.StartChange("Garage", 2);

    }
}
