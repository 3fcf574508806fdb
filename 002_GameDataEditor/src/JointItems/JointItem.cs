using System.Collections.Generic;
using UnityEngine;

namespace JointItems
{
    /// <summary>
    /// One joint value (an angle, an offset, a scale or a length) kept on one axis of
    /// actionCurrentValue. Each frame the value moves toward targetValue at actionSpeed units per
    /// second, within actionLimit, and SetCurrentValue applies it. Percent values run from 0 at
    /// actionLimit.x to 100 at actionLimit.y.
    /// </summary>
    public class JointItem : MonoBehaviour
    {
        public enum ActionAxis
        {
            X,
            Y,
            Z,
        }
        public Transform itemRoot;
        public ActionAxis actionAxis = ActionAxis.Y;
        public Vector2 actionLimit;
        public float actionSpeed = 1;
        public float targetValue;
        public Vector3 actionCurrentValue;
        public List<JointItem> connectedItems = new List<JointItem>();
        /// <summary>
        /// 0 while moving to a target, otherwise the sign of the drive that SetActionDirection set.
        /// </summary>
        public int actionDirection;
        private bool inAction;

        public float Length
        {
            get { return actionLimit.y - actionLimit.x; }
        }

        public virtual void Reset()
        {
            itemRoot = transform;
        }

        private void Start()
        {
            Init();
        }

        public virtual void Init()
        {
            if (itemRoot == null)
            {
                itemRoot = transform;
            }
        }

        void Update()
        {
            if (inAction)
            {
                float value = Mathf.MoveTowards(GetCurrentValue(), targetValue, actionSpeed * Time.deltaTime);
                // A limit ends the move, so a drive toward ±float.MaxValue stops at the end of the range.
                if (CheckEndActionFlag(ref value, actionLimit.x, actionLimit.y) || value == targetValue)
                {
                    inAction = false;
                }
                SetCurrentValue(value);
            }
        }

        public bool InActionState()
        {
            return inAction;
        }

        /// <summary>
        /// Clamps value into [LowLimit, highLimit] and tells whether it had to.
        /// </summary>
        public virtual bool CheckEndActionFlag(ref float value, float LowLimit, float highLimit)
        {
            if (value < LowLimit || value > highLimit)
            {
                value = Mathf.Clamp(value, LowLimit, highLimit);
                return true;
            }
            return false;
        }

        public float GetCurrentValue()
        {
            return actionCurrentValue[(int)actionAxis];
        }

        public virtual void SetCurrentValue(float value)
        {
            actionCurrentValue[(int)actionAxis] = value;
        }

        public virtual void SetTargetValue(float value, bool immediatelyFlag = false)
        {
            actionDirection = 0;
            if (immediatelyFlag)
            {
                CheckEndActionFlag(ref value, actionLimit.x, actionLimit.y);
                targetValue = value;
                inAction = false;
                SetCurrentValue(value);
            }
            else
            {
                targetValue = value;
                inAction = value != GetCurrentValue();
            }
        }

        /// <summary>
        /// A nonzero direction drives the value toward newTargetValue. Direction 0 stops a running
        /// drive where it is and leaves a move to a set target going.
        /// </summary>
        public virtual void SetActionDirection(int targetDirection, float newTargetValue)
        {
            if (targetDirection != 0)
            {
                targetValue = newTargetValue;
                // Pushing against the end of the range is no move.
                float value = GetCurrentValue() + targetDirection;
                inAction = !CheckEndActionFlag(ref value, actionLimit.x, actionLimit.y) || value != GetCurrentValue();
            }
            else if (actionDirection != 0)
            {
                targetValue = GetCurrentValue();
                inAction = false;
            }
            actionDirection = targetDirection;
        }

        public float GetPercentValue()
        {
            return Length == 0 ? 0 : (GetCurrentValue() - actionLimit.x) / Length * 100;
        }

        public void SetPercentValue(float percent, bool immediately = false)
        {
            SetTargetValue(Mathf.Lerp(actionLimit.x, actionLimit.y, percent / 100), immediately);
        }

        /// <summary>
        /// Sets the speed so that the whole range takes time seconds; items driven by one percent
        /// then arrive together.
        /// </summary>
        public void RecaculateActionSpeed(float time)
        {
            actionSpeed = time > 0 ? Mathf.Abs(Length) / time : float.MaxValue;
        }

        public virtual void FreshItem()
        {
            FreshConnectedItem();
        }

        protected void FreshConnectedItem()
        {
            for (int i = 0; i < connectedItems.Count; i++)
            {
                if (connectedItems[i] != null)
                {
                    connectedItems[i].FreshItem();
                }
            }
        }

        /// <summary>
        /// Turns a point from itemRoot's local space into world-sized units along itemRoot's axes.
        /// </summary>
        protected void LocalScalePositionToNormalScale(ref Vector3 localPosition)
        {
            localPosition = Vector3.Scale(localPosition, itemRoot.lossyScale);
        }
    }
}
