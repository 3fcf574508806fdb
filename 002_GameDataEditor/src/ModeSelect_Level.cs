/*
 * Level mode button that is always unlocked. Playing saves its mode type as current and swaps the
 * mode panel for the level select panel.
 */
using UnityEngine;
using milaTor.Widget;

public class ModeSelect_Level :ModeSelectBaseButton
{
    /// <summary>
    /// Never assigned, so it holds the enum's zero value, the same value ModeInfo.IsInMissionMode
    /// checks.
    /// </summary>
    ModeTypes modeType;

    public override bool isUnlock
    {
        get
        {
            return true;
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
        WidgetManager.Instance.Push(WidgetName.LevelSelectPanel, true, false, false, false, true);
        base.PlayMode();
    }
    public override void SaveChangeMode()
    {
        ModeInfo.GetSington().nowModeType = modeType;
        base.SaveChangeMode();
    }
}
