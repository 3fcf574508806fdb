/*
 * A JointItem whose value is the distance from itemRoot to the targetConnect transform, measured
 * in itemRoot's local space. Init sets actionLimit from initLength plus the Length of each
 * connected item, and every value set then passes the resulting percent on to each connected item
 * immediately.
 */
using UnityEngine;

namespace JointItems
{
    public class LineItem : JointItem
    {
        public Transform targetConnect;
        public Vector3 targetPointLocalPosition;
        public float initLength;
        [ContextMenu("FreshItem")]
        public override void FreshItem()
        {
            if (targetConnect != null)
            {
                SetCurrentValue(GetDistance());
            }
        }

        [ContextMenu("Init")]
        public override void Init()
        {
            CaculateLineItemLimit();
        }

        [ContextMenu("CaculateLineItemLimit")]
        public void CaculateLineItemLimit()
        {
            // Range runs from initLength to initLength plus the Length of every connected item,
            // e.g. initLength 2 and two connected items of Length 1.5 give 2 to 5.
            actionLimit.x = initLength;
            actionLimit.y = initLength;
            for (int i = 0; i < connectedItems.Count; i++)
            {
                actionLimit.y += connectedItems[i].Length;
            }
        }

        public override void SetCurrentValue(float value)
        {
            base.SetCurrentValue(value);
            // Read after the base call, so the percent reflects the value as the base stored it.
            float currentPercent = GetPercentValue();
            for (int i = 0; i < connectedItems.Count; i++)
            {
                connectedItems[i].SetPercentValue(currentPercent, true);
            }
        }

        float GetDistance()
        {
            float Distance = 0;
            // Target position relative to itemRoot, then adjusted by
            // LocalScalePositionToNormalScale before its length is taken.
            targetPointLocalPosition = itemRoot.InverseTransformPoint(targetConnect.position);
            LocalScalePositionToNormalScale(ref targetPointLocalPosition);
            Distance = targetPointLocalPosition.magnitude;
            Debug.Log(gameObject + " Distance " + Distance);
            return Distance;
        }
    }
}
