// Stand-in for Curvy's CurvySplineSegment: a control point (a child transform of its CurvySpline) and the segment that starts
// at it. Segment results are in the spline's local space; localF runs 0..1 over the segment.
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public class CurvySplineSegment : MonoBehaviour
    {
        internal CurvySpline mSpline;
        internal int mIndex;
        internal float mDistance, mLength, mTF;
        internal float[] mCum;

        public CurvySpline Spline
        {
            get
            {
                if (mSpline == null || transform.parent != mSpline.transform) mSpline = transform.parent != null ? transform.parent.GetComponent<CurvySpline>() : null;
                if (mSpline != null) mSpline.Check();
                return mSpline;
            }
        }
        public int ControlPointIndex { get { return Spline != null ? mIndex : -1; } }
        public float TF { get { return Spline != null ? mTF : 0; } }
        public float Distance { get { return Spline != null ? mDistance : 0; } }
        public float Length { get { return Spline != null ? mLength : 0; } }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        bool IsSegment { get { return Spline != null && mIndex < mSpline.Segments.Count; } }

        public CurvySplineSegment NextControlPoint
        {
            get
            {
                var s = Spline;
                if (s == null) return null;
                var cps = s.ControlPoints;
                return mIndex + 1 < cps.Count ? cps[mIndex + 1] : s.Closed && cps.Count > 1 ? cps[0] : null;
            }
        }
        internal CurvySplineSegment PreviousControlPoint
        {
            get
            {
                var s = Spline;
                if (s == null) return null;
                var cps = s.ControlPoints;
                return mIndex > 0 ? cps[mIndex - 1] : s.Closed && cps.Count > 1 ? cps[cps.Count - 1] : null;
            }
        }
        public bool IsLastControlPoint { get { return Spline != null && mIndex == mSpline.ControlPoints.Count - 1; } }

        public Vector3 Interpolate(float localF) { return Spline != null ? Interpolate(localF, mSpline.Interpolation) : transform.localPosition; }
        public Vector3 Interpolate(float localF, CurvyInterpolation interpolation)
        {
            return IsSegment ? mSpline.SegmentPosition(mIndex, Mathf.Clamp01(localF), interpolation) : transform.localPosition;
        }
        public Vector3 GetTangent(float localF) { return IsSegment ? mSpline.SegmentTangent(mIndex, Mathf.Clamp01(localF)) : transform.localRotation * Vector3.forward; }
        public Vector3 GetOrientationUpFast(float localF) { return IsSegment ? mSpline.SegmentUp(mIndex, Mathf.Clamp01(localF)) : transform.localRotation * Vector3.up; }
        public Quaternion GetOrientationFast(float localF, bool inverse = false)
        {
            Vector3 tan = GetTangent(localF);
            return Quaternion.LookRotation(inverse ? -tan : tan, GetOrientationUpFast(localF));
        }

        // localF of the point of this segment nearest to localPosition (spline space): polyline projection, then refined.
        public float GetNearestPointF(Vector3 localPosition)
        {
            if (!IsSegment) return 0;
            int n = CurvySpline.Samples;
            float best = 0, bestD = float.MaxValue;
            Vector3 a = Interpolate(0);
            for (int k = 1; k <= n; k++)
            {
                Vector3 b = Interpolate((float)k / n), ab = b - a;
                float s = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(localPosition - a, ab) / ab.sqrMagnitude) : 0;
                float d = (a + ab * s - localPosition).sqrMagnitude;
                if (d < bestD) { bestD = d; best = (k - 1 + s) / n; }
                a = b;
            }
            float h = 1f / n;
            for (int k = 0; k < 16; k++)
            {
                h *= 0.5f;
                float f0 = (Interpolate(best) - localPosition).sqrMagnitude;
                float lo = Mathf.Clamp01(best - h), hi = Mathf.Clamp01(best + h);
                float dl = (Interpolate(lo) - localPosition).sqrMagnitude, dh = (Interpolate(hi) - localPosition).sqrMagnitude;
                if (dl < f0 && dl <= dh) best = lo; else if (dh < f0) best = hi;
            }
            return best;
        }

        internal float LocalFToDistance(float localF)
        {
            if (!IsSegment) return 0;
            float f = Mathf.Clamp01(localF) * CurvySpline.Samples;
            int k = Mathf.Min((int)f, CurvySpline.Samples - 1);
            return Mathf.Lerp(mCum[k], mCum[k + 1], f - k);
        }
        internal float DistanceToLocalF(float localDistance)
        {
            if (!IsSegment || mLength <= 0) return 0;
            localDistance = Mathf.Clamp(localDistance, 0, mLength);
            int k = 0;
            while (k < CurvySpline.Samples - 1 && mCum[k + 1] < localDistance) k++;
            float span = mCum[k + 1] - mCum[k];
            return (k + (span > 0 ? (localDistance - mCum[k]) / span : 0)) / CurvySpline.Samples;
        }
    }
}
