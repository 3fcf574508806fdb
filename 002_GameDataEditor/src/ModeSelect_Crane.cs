/*
 * Crane mode button backed by ModeInfo's crane unlock flag and current mode. Playing saves the
 * mode, then loads the "ingame" scene on first entry or swaps to the pipe level widget afterwards.
 */
using UnityEngine;
using milaTor.Widget;

public class ModeSelect_Crane : ModeSelectBaseButton
{
    ModeTypes modeType = ModeTypes.Crane;

    public override bool isUnlock
    {
        get
        {
            return ModeInfo.GetSington().CranesIsUnlock;
        }

        set
        {
            ModeInfo.GetSington().CranesIsUnlock = value;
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
        // Per-mode key "HasEnter " plus modeName. 0 or missing means never entered, and it is set
        // to 1 before loading.
        if (PlayerPrefs.GetInt("HasEnter " + modeName,0)==0)
        {
            PlayerPrefs.SetInt("HasEnter " + modeName, 1);
            LoadGameScene("ingame");
        }
        else
        {
            WidgetManager.Instance.Pop(WidgetName.ModesSelectPanel, true);
            WidgetManager.Instance.Push(WidgetName.PipeLevel, true, false, false, false, true);
        }
        base.PlayMode();
    }
    public override void SaveChangeMode()
    {
        ModeInfo.GetSington().nowModeType = modeType;
        base.SaveChangeMode();
    }

}
