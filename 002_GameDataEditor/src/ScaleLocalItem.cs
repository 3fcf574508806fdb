/*
 * Scales itemRoot so that its value equals the local distance to a "<name>Target" transform
 * divided by unitLength, and refreshes connected items.
 */
using UnityEngine;
using JointItems;

public class ScaleLocalItem : JointItem {
    public float unitLength = 1;
    public Transform targetConnect;
    public Vector3 targetPointLocalPosition;
    public override void Reset() {
        base.Reset();
        AutoFindTarget();
    }

    [ContextMenu("AutoFindTarget")]
    void AutoFindTarget() {
        // Looks for a child named after this object plus "Target" first, then a sibling with that
        // name.
        targetConnect = transform.Find(gameObject.name + "Target");
        if (targetConnect == null) {
            if (transform.parent != null)
                targetConnect = transform.parent.Find(gameObject.name + "Target");
        }
    }
    [ContextMenu("FreshItem")]
    public override void FreshItem() {
        // A zero value is raised to 1 first, so the distance is not measured in a zero-scaled
        // local space.
        if (GetCurrentValue() == 0)
            SetCurrentValue(1);
        float nowDistance = GetDistance();
        SetCurrentValue(nowDistance / unitLength);
    }
    float GetDistance() {
        targetPointLocalPosition = itemRoot.InverseTransformPoint(targetConnect.position);
        LocalScalePositionToNormalScale(ref targetPointLocalPosition);
        return targetPointLocalPosition.magnitude;
    }
    public override void Init() {
        // Unlike MoveLocalItem, Init does not call the base Init.
        actionCurrentValue = itemRoot.localScale;
    }
    public override void SetCurrentValue(float value) {
        base.SetCurrentValue(value);
        itemRoot.localScale = actionCurrentValue;
        FreshConnectedItem();
    }
    [ContextMenu("CaculateUnitLength")]
    public void CaculateUnitLength() {
        actionCurrentValue = itemRoot.localScale;
        // Skips a zero value to avoid dividing by it. For example, a distance of 4 at value 2
        // gives a unitLength of 2.
        if (Mathf.Abs(GetCurrentValue()) > float.Epsilon) {
            unitLength = GetDistance() / GetCurrentValue();
        }
    }
}
