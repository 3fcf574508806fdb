/*
 * Drives a set of JointItem components toward one shared percent value. GetJointItems, which Reset
 * also runs, fills itemList from this object and its children. Start initialises each item and
 * sets it to targetPercentValue immediately. After that, Update forwards any change of
 * targetPercentValue to every non-null item, so slider callbacks or inspector edits only need to
 * write that field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace JointItems
{
    public class JointItemTargetPercentControl : MonoBehaviour
    {
        public List<JointItem> itemList = new List<JointItem>();

        public float targetPercentValue;
        public float currentPercentValue;
        public bool immediatelyFlag;
        public bool reverseSliderValue;
        public bool ignoreTargetValue;

        private void Reset()
        {
            GetJointItems();
        }

        [ContextMenu("GetJointItems")]
        public void GetJointItems()
        {
            itemList.Clear();
            itemList.AddRange(gameObject.GetComponentsInChildren<JointItem>());
        }

        private void Start()
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i] != null)
                {
                    itemList[i].Init();
                    itemList[i].SetPercentValue(targetPercentValue, true);
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Exact float comparison: once SetTargetPercentValue stores the percent in
            // currentPercentValue, later frames do nothing until targetPercentValue changes again.
            if (targetPercentValue != currentPercentValue)
            {
                SetTargetPercentValue(targetPercentValue, immediatelyFlag);
            }
        }

        [ContextMenu("SetTargetPercentValue")]
        public void SetTargetPercentValue()
        {
            // Resends the last applied value (currentPercentValue), not targetPercentValue, so
            // items are pushed to where they were already told to go.
            SetTargetPercentValue(currentPercentValue, immediatelyFlag);
        }
        public void SetTargetPercentValue(float percent, bool immediately = false)
        {
            currentPercentValue = percent;
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i] != null)
                {
                    itemList[i].SetPercentValue(percent, immediately);
                }
            }
        }

        public void SetSpeedByTime(float time)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i] != null)
                {
                    itemList[i].RecaculateActionSpeed(time);
                }
            }
        }

        public void OnSliderValueControl(Slider slider)
        {
            targetPercentValue = slider.value;
            if (reverseSliderValue)
            {
                // Mirrors the slider against its maximum, e.g. maxValue 1 and value 0.25 give a
                // target of 0.75.
                targetPercentValue = slider.maxValue - slider.value;
            }
        }

        public void SetActionDirection(int direction)
        {
            // Direction 1 or -1 gives a target of plus or minus float.MaxValue, one no item
            // reaches, so each keeps moving that way; larger magnitudes overflow to infinity.
            float targetValue = direction * float.MaxValue;

            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i] != null)
                {
                    // Direction 0 gets 0 from the product above, so each item is given its own
                    // current targetValue instead.
                    if (direction == 0)
                    {
                        itemList[i].SetActionDirection(direction, itemList[i].targetValue);
                    }
                    else
                    {
                        itemList[i].SetActionDirection(direction, targetValue);
                    }
                }
            }
        }
    }
}
