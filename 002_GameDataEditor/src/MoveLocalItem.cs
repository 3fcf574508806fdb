/*
 * Drives itemRoot's local position. Init seeds actionCurrentValue from the position, and
 * SetCurrentValue writes it back after the base call and refreshes connected items.
 */
using UnityEngine;
using JointItems;

public class MoveLocalItem : JointItem {
    public override void Init() {
        base.Init();
        actionCurrentValue = itemRoot.localPosition;
    }
    public override void SetCurrentValue(float value) {
        base.SetCurrentValue(value);
        itemRoot.localPosition = actionCurrentValue;
        FreshConnectedItem();
    }
}
