using UnityEngine;
using GameDataEditor;

public class UnlockAllItems_Levels : UnlockAllItems_Base<GDELevelDataData>
{
    public LevelSelect levelSelect;

    /// <summary>
    /// Adds nothing over the base behaviour.
    /// </summary>
    public override void UnlockAllSuccess()
    {
        base.UnlockAllSuccess();
    }
}
