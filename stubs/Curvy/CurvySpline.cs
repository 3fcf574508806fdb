// Stand-in for Curvy's CurvySpline: a linear or Catmull-Rom spline through the child control points (CurvySplineSegment) in
// child order. Results are in the spline's local space; tf runs 0..1 with an equal share per segment, distances come from
// a 20-sample polyline per segment. It rebuilds itself whenever a control point moved or the points changed.
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public class CurvySpline : CurvySplineBase
    {
        internal const int Samples = 20;
        public CurvyInterpolation Interpolation = CurvyInterpolation.CatmullRom;
        public bool Closed;
        readonly List<CurvySplineSegment> mCPs = new List<CurvySplineSegment>();
        readonly List<CurvySplineSegment> mSegments = new List<CurvySplineSegment>();
        Vector3[] mPos = new Vector3[0];
        Quaternion[] mRot = new Quaternion[0];
        float mLength;
        bool mDirty = true, mBuiltClosed;
        CurvyInterpolation mBuiltInterpolation;

        public List<CurvySplineSegment> ControlPoints { get { Check(); return mCPs; } }
        public int ControlPointCount { get { Check(); return mCPs.Count; } }
        public List<CurvySplineSegment> Segments { get { Check(); return mSegments; } }
        public int Count { get { Check(); return mSegments.Count; } }
        public CurvySplineSegment this[int index] { get { Check(); return mSegments[index]; } }
        public override float Length { get { Check(); return mLength; } }
        /// <summary>
        /// Always true in this stub, because Check rebuilds the spline on the spot; in Curvy,
        /// IsInitialized stays false until the spline has finished initializing.
        /// </summary>
        public override bool IsInitialized { get { Check(); return true; } }
        public CurvySplineSegment FirstVisibleControlPoint { get { Check(); return mCPs.Count > 0 ? mCPs[0] : null; } }
        public CurvySplineSegment LastVisibleControlPoint { get { Check(); return mCPs.Count == 0 ? null : Closed ? mCPs[0] : mCPs[mCPs.Count - 1]; } }

        /// <summary>
        /// Both arguments are ignored in this stub, so any call just marks the whole spline for a
        /// rebuild on its next access; in Curvy, the two flags choose whether the curve, the
        /// orientation or both are marked dirty.
        /// </summary>
        public void SetDirtyAll(bool dirtyCurve = true, bool dirtyOrientation = true) { mDirty = true; }
        public void Refresh() { mDirty = true; Check(); }

        internal void Check()
        {
            if (!mDirty && mBuiltClosed == Closed && mBuiltInterpolation == Interpolation)
            {
                int n = 0;
                bool same = true;
                for (int i = 0; i < transform.childCount && same; i++)
                {
                    var t = transform.GetChild(i);
                    var cp = t.GetComponent<CurvySplineSegment>();
                    if (cp == null) continue;
                    same = n < mCPs.Count && mCPs[n] == cp && t.localPosition == mPos[n] && t.localRotation == mRot[n];
                    n++;
                }
                if (same && n == mCPs.Count) return;
            }
            Rebuild();
        }

        void Rebuild()
        {
            mDirty = false;
            mBuiltClosed = Closed;
            mBuiltInterpolation = Interpolation;
            mCPs.Clear();
            mSegments.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                var cp = transform.GetChild(i).GetComponent<CurvySplineSegment>();
                if (cp != null) mCPs.Add(cp);
            }
            int n = mCPs.Count;
            mPos = new Vector3[n];
            mRot = new Quaternion[n];
            for (int i = 0; i < n; i++)
            {
                mPos[i] = mCPs[i].transform.localPosition;
                mRot[i] = mCPs[i].transform.localRotation;
            }
            int segCount = n < 2 ? 0 : Closed ? n : n - 1;
            mLength = 0;
            for (int i = 0; i < n; i++)
            {
                var cp = mCPs[i];
                cp.mSpline = this;
                cp.mIndex = i;
                cp.mDistance = mLength;
                cp.mTF = segCount == 0 ? 0 : Mathf.Min(1f, (float)i / segCount);
                cp.mLength = 0;
                if (i >= segCount) continue;
                mSegments.Add(cp);
                var cum = cp.mCum = new float[Samples + 1];
                Vector3 prev = SegmentPosition(i, 0, Interpolation);
                for (int k = 1; k <= Samples; k++)
                {
                    Vector3 p = SegmentPosition(i, (float)k / Samples, Interpolation);
                    cum[k] = cum[k - 1] + (p - prev).magnitude;
                    prev = p;
                }
                cp.mLength = cum[Samples];
                mLength += cp.mLength;
            }
        }

        internal Vector3 SegmentPosition(int i, float t, CurvyInterpolation ip)
        {
            Vector3 p0, p1, p2, p3;
            Points(i, out p0, out p1, out p2, out p3);
            if (ip == CurvyInterpolation.Linear) return Vector3.Lerp(p1, p2, t);
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 + (3 * p1 - p0 - 3 * p2 + p3) * t3);
        }

        internal Vector3 SegmentTangent(int i, float t)
        {
            Vector3 p0, p1, p2, p3;
            Points(i, out p0, out p1, out p2, out p3);
            Vector3 d = p2 - p1;
            if (Interpolation != CurvyInterpolation.Linear)
            {
                Vector3 c = 0.5f * ((p2 - p0) + 2 * (2 * p0 - 5 * p1 + 4 * p2 - p3) * t + 3 * (3 * p1 - p0 - 3 * p2 + p3) * t * t);
                if (c.sqrMagnitude > 1e-12f) d = c;
            }
            return d.normalized;
        }

        internal Vector3 SegmentUp(int i, float t)
        {
            Vector3 tan = SegmentTangent(i, t);
            Vector3 up = Vector3.Lerp(mRot[i] * Vector3.up, mRot[(i + 1) % mPos.Length] * Vector3.up, t);
            up -= Vector3.Dot(up, tan) * tan;
            if (up.sqrMagnitude < 1e-8f) up = Vector3.Cross(tan, Vector3.right);
            return up.normalized;
        }

        void Points(int i, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3)
        {
            int n = mPos.Length;
            p1 = mPos[i];
            p2 = mPos[(i + 1) % n];
            p0 = i > 0 ? mPos[i - 1] : Closed ? mPos[n - 1] : p1;
            p3 = i + 2 < n ? mPos[i + 2] : Closed ? mPos[(i + 2) % n] : p2;
        }

        internal CurvySplineSegment TFToSegment(float tf, out float localF, CurvyClamping clamping = CurvyClamping.Clamp)
        {
            Check();
            localF = 0;
            int count = mSegments.Count, dir = 1;
            if (count == 0) return mCPs.Count > 0 ? mCPs[0] : null;
            float f = ClampValue(tf, 1, ref dir, clamping) * count;
            int idx = Mathf.Min((int)f, count - 1);
            localF = f - idx;
            return mSegments[idx];
        }

        public override Vector3 Interpolate(float tf) { float f; var seg = TFToSegment(tf, out f); return seg == null ? Vector3.zero : seg.Interpolate(f); }
        public override Vector3 GetTangent(float tf) { float f; var seg = TFToSegment(tf, out f); return seg == null ? Vector3.forward : seg.GetTangent(f); }
        public override Vector3 GetOrientationUpFast(float tf) { float f; var seg = TFToSegment(tf, out f); return seg == null ? Vector3.up : seg.GetOrientationUpFast(f); }
        public Quaternion GetOrientationFast(float tf, bool inverse = false) { float f; var seg = TFToSegment(tf, out f); return seg == null ? Quaternion.identity : seg.GetOrientationFast(f, inverse); }
        public Vector3 GetExtrusionPoint(float tf, float radius, float angle)
        {
            Vector3 tan = GetTangent(tf);
            return Interpolate(tf) + Quaternion.AngleAxis(angle, tan) * GetOrientationUpFast(tf) * radius;
        }
        public Vector3 ToWorldPosition(Vector3 localPosition) { return transform.TransformPoint(localPosition); }

        public override float TFToDistance(float tf, CurvyClamping clamping = CurvyClamping.Clamp)
        {
            float f;
            var seg = TFToSegment(tf, out f, clamping);
            return seg == null ? 0 : seg.Distance + seg.LocalFToDistance(f);
        }
        public override float DistanceToTF(float distance, CurvyClamping clamping = CurvyClamping.Clamp)
        {
            float local;
            var seg = DistanceToSegment(distance, out local, clamping);
            if (seg == null || mSegments.Count == 0) return 0;
            return (seg.mIndex + seg.DistanceToLocalF(local)) / mSegments.Count;
        }
        public CurvySplineSegment DistanceToSegment(float distance, out float localDistance, CurvyClamping clamping = CurvyClamping.Clamp)
        {
            Check();
            localDistance = 0;
            if (mSegments.Count == 0) return mCPs.Count > 0 ? mCPs[0] : null;
            int dir = 1;
            distance = ClampValue(distance, mLength, ref dir, clamping);
            var seg = mSegments[mSegments.Count - 1];
            for (int i = 0; i < mSegments.Count; i++)
                if (distance <= mSegments[i].mDistance + mSegments[i].mLength) { seg = mSegments[i]; break; }
            localDistance = Mathf.Clamp(distance - seg.mDistance, 0, seg.mLength);
            return seg;
        }

        // Control points get new child objects; positions are in the spline's local space.
        public CurvySplineSegment[] Add(params Vector3[] localPositions)
        {
            var result = new CurvySplineSegment[localPositions.Length];
            for (int i = 0; i < localPositions.Length; i++)
                result[i] = NewControlPoint(transform.childCount, localPositions[i]);
            mDirty = true;
            return result;
        }
        public CurvySplineSegment InsertBefore(CurvySplineSegment controlPoint)
        {
            Check();
            if (controlPoint == null || mCPs.Count == 0) return NewControlPoint(0, mCPs.Count > 0 ? mPos[0] : Vector3.zero);
            var prev = controlPoint.PreviousControlPoint;
            Vector3 pos = prev != null && prev.mIndex < mSegments.Count ? prev.Interpolate(0.5f) : controlPoint.transform.localPosition;
            return NewControlPoint(controlPoint.transform.GetSiblingIndex(), pos);
        }
        public CurvySplineSegment InsertAfter(CurvySplineSegment controlPoint)
        {
            Check();
            if (controlPoint == null || mCPs.Count == 0) return NewControlPoint(transform.childCount, mCPs.Count > 0 ? mPos[mCPs.Count - 1] : Vector3.zero);
            Vector3 pos = controlPoint.mIndex < mSegments.Count ? controlPoint.Interpolate(0.5f) : controlPoint.transform.localPosition;
            return NewControlPoint(controlPoint.transform.GetSiblingIndex() + 1, pos);
        }
        public void Delete(CurvySplineSegment controlPoint)
        {
            if (controlPoint == null) return;
            DestroyImmediate(controlPoint.gameObject);
            mDirty = true;
        }
        // Reverses the direction: the control points swap their child order.
        public void Flip()
        {
            var cps = new List<CurvySplineSegment>(ControlPoints);
            int first = cps.Count > 0 ? cps[0].transform.GetSiblingIndex() : 0;
            for (int i = cps.Count - 1; i >= 0; i--) cps[i].transform.SetSiblingIndex(first + cps.Count - 1 - i);
            mDirty = true;
        }

        CurvySplineSegment NewControlPoint(int siblingIndex, Vector3 localPosition)
        {
            var go = new GameObject("CP" + transform.childCount.ToString("D4"));
            go.transform.SetParent(transform, false);
            go.transform.localPosition = localPosition;
            go.transform.SetSiblingIndex(siblingIndex);
            mDirty = true;
            return go.AddComponent<CurvySplineSegment>();
        }
    }
}
