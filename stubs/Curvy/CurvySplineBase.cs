// Stand-in for Curvy's CurvySplineBase: the spline surface that followers use; positions and directions are in the spline's local space.
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public abstract class CurvySplineBase : MonoBehaviour
    {
        public abstract bool IsInitialized { get; }
        public abstract float Length { get; }
        public abstract Vector3 Interpolate(float tf);
        public abstract Vector3 GetTangent(float tf);
        public Vector3 GetTangent(float tf, Vector3 position) { return GetTangent(tf); }
        public abstract Vector3 GetOrientationUpFast(float tf);
        public abstract float TFToDistance(float tf, CurvyClamping clamping = CurvyClamping.Clamp);
        public abstract float DistanceToTF(float distance, CurvyClamping clamping = CurvyClamping.Clamp);

        // tf (or distance) wrapped into range by the clamping; PingPong turns dir round at each end.
        internal static float ClampValue(float v, float max, ref int dir, CurvyClamping clamping)
        {
            if (max <= 0) return 0;
            switch (clamping)
            {
                case CurvyClamping.Loop: return Mathf.Repeat(v, max);
                case CurvyClamping.PingPong:
                    for (int i = 0; i < 64 && (v < 0 || v > max); i++)
                    {
                        v = v > max ? 2 * max - v : -v;
                        dir = -dir;
                    }
                    return Mathf.Clamp(v, 0, max);
                default: return Mathf.Clamp(v, 0, max);
            }
        }

        // Moves tf by fDistance (a tf amount) in direction dir.
        public Vector3 MoveFast(ref float tf, ref int dir, float fDistance, CurvyClamping clamping)
        {
            tf = ClampValue(tf + fDistance * dir, 1, ref dir, clamping);
            return Interpolate(tf);
        }

        // Moves tf by a distance in world units along the spline.
        public Vector3 MoveByLengthFast(ref float tf, ref int dir, float distance, CurvyClamping clamping)
        {
            float d = ClampValue(TFToDistance(tf) + distance * dir, Length, ref dir, clamping);
            tf = DistanceToTF(d);
            return Interpolate(tf);
        }
        public Vector3 MoveBy(ref float tf, ref int dir, float distance, CurvyClamping clamping) { return MoveByLengthFast(ref tf, ref dir, distance, clamping); }
    }
}
