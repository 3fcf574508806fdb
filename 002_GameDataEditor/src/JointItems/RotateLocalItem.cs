/*
 * A JointItem that applies its current value as the local Euler rotation of itemRoot and then
 * refreshes connected items. When unlimit is set and Length is 360, values wrap around the limit
 * range instead of stopping at its ends, so the joint can spin continuously.
 */
using UnityEngine;

namespace JointItems
{
    public class RotateLocalItem : JointItem
    {
        public bool unlimit;
        public override bool CheckEndActionFlag(ref float value, float LowLimit, float highLimit)
        {
            if (CheckRotationLoop())
            {
                // Wraps into the limit range, e.g. actionLimit.x -180, Length 360 and value 200
                // give Repeat(380, 360) = 20, then -160; returning false means the action never
                // ends.
                value = Mathf.Repeat(value - actionLimit.x, Length) + actionLimit.x;
                return false;
            }
            else
                return base.CheckEndActionFlag(ref value, LowLimit, highLimit);
        }

        public override void SetCurrentValue(float value)
        {
            if (CheckRotationLoop())
            {
                value = Mathf.Repeat(value - actionLimit.x, Length) + actionLimit.x;
            }
            base.SetCurrentValue(value);
            itemRoot.localRotation = Quaternion.Euler(actionCurrentValue);
            FreshConnectedItem();
        }

        public override void SetTargetValue(float value, bool immediatelyFlag)
        {
            if (!immediatelyFlag)
            {
                // Moving gradually toward a specific target turns wrapping off, so that movement
                // is bounded by the limits again.
                unlimit = false;
            }
            base.SetTargetValue(value, immediatelyFlag);
        }

        public override void SetActionDirection(int targetDirection, float newTargetValue)
        {
            // A full-circle joint given a new target through a direction call switches to
            // wrapping.
            if (Length == 360 && newTargetValue != targetValue)
            {
                unlimit = true;
            }
            base.SetActionDirection(targetDirection, newTargetValue);
        }

        public bool CheckRotationLoop()
        {
            return unlimit && Length == 360;
        }

        public void ToggleUnlimit(bool unlimitFlag)
        {
            unlimit = unlimitFlag;
        }
    }
}
