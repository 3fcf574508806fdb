/*
 * A JointItem that turns itemRoot to face the targetConnect transform and copies the resulting
 * rotation onto that target, on Init and on each FreshItem.
 */
using UnityEngine;

namespace JointItems
{
    public class TowardSupportItem : JointItem
    {
        public Transform targetConnect;
        public bool rotationAdjust;
        public Vector3 rotationAdjustValue;

        public override void Reset()
        {
            if (transform.parent != null)
            {
                // Finds a sibling named after this object with "Root" replaced by "Target", e.g.
                // "ArmRoot" finds "ArmTarget".
                targetConnect = transform.parent.Find(name.Replace("Root", "Target"));
            }
            base.Reset();
        }

        [ContextMenu("FreshItem")]
        public override void FreshItem()
        {
            TowardLookAtForward();
            base.FreshItem();
        }

        [ContextMenu("TowardLookAtForward")]
        public void TowardLookAtForward()
        {
            // Any rotationAdjustValue is applied in itemRoot's own axes after aiming, and the
            // target then takes the same world rotation.
            itemRoot.LookAt(targetConnect, itemRoot.up);
            if (rotationAdjust)
            {
                itemRoot.Rotate(rotationAdjustValue, Space.Self);
            }
            if (targetConnect != null)
            {
                targetConnect.rotation = itemRoot.rotation;
            }
        }

        public override void Init()
        {
            base.Init();
            FreshItem();
        }

    }
}
