/*
 * Truck mode button backed by ModeInfo's truck unlock flag. Playing saves Truck as the current
 * mode, posts "SetModeUI", closes the mode panel and loads the "ingame" scene.
 */
using UnityEngine;
using milaTor.Widget;

public class ModeSelect_Truck : ModeSelectBaseButton
{

    ModeTypes modeType = ModeTypes.Truck;

    /// <summary>
    /// Writes from UnlockSuccess are persisted in PlayerPrefs through ModeInfo.
    /// </summary>
    public override bool isUnlock
    {
        get
        {
            return ModeInfo.GetSington().TruckIsUnlock;
        }

        set
        {
            ModeInfo.GetSington().TruckIsUnlock = value;
        }
    }
    public override bool IsCurrentMode
    {
        get
        {
            return ModeInfo.GetSington().nowModeType == modeType;
        }
    }

    public override void PlayMode()
    {
        SaveChangeMode();
        WidgetManager.Instance.Pop(WidgetName.ModesSelectPanel, true);
        LoadGameScene("ingame");
        base.PlayMode();
    }

    public override void SaveChangeMode()
    {
        ModeInfo.GetSington().nowModeType = modeType;
        base.SaveChangeMode();
    }

}
