/*
 * Free-ride mode button backed by ModeInfo's free unlock flag. Playing saves Free as the current
 * mode, which also posts "SetModeUI", then closes the mode panel and loads the "ingame" scene.
 */
using UnityEngine;
using milaTor.Widget;

public class ModeSelect_FreeRide : ModeSelectBaseButton
{
    ModeTypes modeType = ModeTypes.Free;

    public override bool isUnlock
    {
        get
        {
            return ModeInfo.GetSington().FreeIsUnlock;
        }

        set
        {
            ModeInfo.GetSington().FreeIsUnlock = value;
        }
    }

    public override bool IsCurrentMode
    {
        get
        {
            // Current when the stored mode type is Free.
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
