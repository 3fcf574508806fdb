using System;
using System.Collections.Generic;
using UnityEngine;

namespace JointItems
{
    /// <summary>
    /// Moves each listed joint to its target value, one after another at the joint's own speed,
    /// and calls back when the last one is there.
    /// </summary>
    public class JointItemSequenceAction : MonoBehaviour
    {
        [Serializable]
        public class JointItemAction
        {
            public JointItem item;
            public float targetValue;
        }
        public List<JointItemAction> actionList = new List<JointItemAction>();
        public bool inSequenceActionState;
        public int currentActionIndex = -1;
        private Action finishCallback;

        public void BeginSequenceAction(Action callback)
        {
            finishCallback = callback;
            currentActionIndex = -1;
            inSequenceActionState = true;
            NextAction();
        }

        void Update()
        {
            if (inSequenceActionState && !actionList[currentActionIndex].item.InActionState())
            {
                NextAction();
            }
        }

        void NextAction()
        {
            while (++currentActionIndex < actionList.Count)
            {
                JointItemAction action = actionList[currentActionIndex];
                if (action.item != null)
                {
                    action.item.SetTargetValue(action.targetValue, false);
                    // A joint already at its target goes straight on to the next one.
                    if (action.item.InActionState())
                    {
                        return;
                    }
                }
            }
            inSequenceActionState = false;
            Action callback = finishCallback;
            finishCallback = null;
            if (callback != null)
            {
                callback();
            }
        }
    }
}
