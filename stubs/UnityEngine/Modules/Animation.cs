// Stand-in for Unity's Animator and AnimationClip (nothing is animated; parameters, the played state and IK goals are kept).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
    public enum AvatarIKHint { LeftKnee, RightKnee, LeftElbow, RightElbow }

    public sealed class AnimationClip : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state != null && (name == state || name == "Base Layer." + state); }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<string, object> ik = new Dictionary<string, object>();
        string state;
        public float speed { get; set; } = 1f;

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }

        /// <summary>
        /// Both calls switch the reported state at once and ignore the layer and timing; in Unity,
        /// Play takes effect on the next update and CrossFade blends over the duration.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { state = stateName; }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { state = stateName; }
        /// <summary>
        /// Every layerIndex gives the same state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ik[goal + ".position"] = goalPosition; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ik[goal + ".positionWeight"] = value; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { ik[goal + ".rotation"] = goalRotation; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { ik[goal + ".rotationWeight"] = value; }
        public void SetIKHintPosition(AvatarIKHint hint, Vector3 hintPosition) { ik[hint + ".position"] = hintPosition; }
        public void SetIKHintPositionWeight(AvatarIKHint hint, float value) { ik[hint + ".positionWeight"] = value; }
    }
}
