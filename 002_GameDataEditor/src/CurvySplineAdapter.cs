using FluffyUnderware.Curvy;
using UnityEngine;

public class CurvySplineAdapter : MonoBehaviour
{
    /// <summary>
    /// 获取目标作标点最近的线段
    /// </summary>
    /// <param name="road">spline</param>
    /// <param name="worldPosition">目标点</param>
    /// <param name="worldnearstPosition">返回投影的世界坐标</param>
    /// <param name="tf">返回投影的tRatio(从第一个ctrl开始到最后一个ctrl的位置比率)</param>
    /// <returns></returns>
    public static CurvySplineSegment GetNearestPoint(CurvySpline road, Vector3 worldPosition, out Vector3 worldnearstPosition, out float tf)
    {
        tf = GetNearestPointTF(road, worldPosition, out worldnearstPosition);
        return TfToSegment(road, tf);
    }

    /// <summary>
    /// 获取目标作标点最近的线段
    /// </summary>
    /// <param name="road">spline</param>
    /// <param name="worldPosition">目标点</param>
    /// <param name="worldnearstPosition">返回投影的世界坐标</param>
    /// <returns>返回投影的tRatio(从第一个ctrl开始到最后一个ctrl的位置比率)</returns>
    public static float GetNearestPointTF(CurvySpline road, Vector3 worldPosition, out Vector3 worldnearstPosition)
    {
        // When isOldVersion is false, the query point is moved into the spline's local space, and
        // the nearest point is moved back to world space afterwards.
        if (!isOldVersion) worldPosition = LocalPosition(road, worldPosition);
        float tf = GetNearestLocalPointTF(road, worldPosition, out worldnearstPosition);
        if (!isOldVersion) worldnearstPosition = WorldPosition(road, worldnearstPosition);
        return tf;
    }

    /// <summary>
    /// 获取最近点的Local Position
    /// </summary>
    /// <param name="road"></param>
    /// <param name="p"></param>
    /// <param name="nearest"></param>
    /// <param name="startSegmentIndex"></param>
    /// <param name="stopSegmentIndex"></param>
    /// <returns></returns>
    public static float GetNearestLocalPointTF(CurvySpline road, Vector3 p, out Vector3 nearest, int startSegmentIndex = 0, int stopSegmentIndex = -1)
    {
        nearest = Vector3.zero;
        // An empty spline returns -1 with nearest set to zero, so callers must treat -1 as no
        // result.
        if (road.Count == 0) return -1;
        float currMag = float.MaxValue;
        float segmentF;
        float localF = 0;
        CurvySplineSegment localSegment = null;

        // stopSegmentIndex is inclusive and -1 means the last segment. It becomes an exclusive
        // bound, clamped so at least one segment is scanned. For example, with Count 5, start 2
        // and stop -1, segments 2 to 4 are scanned. With start 4 and stop 1, only segment 4 is
        // scanned.
        if (stopSegmentIndex == -1) stopSegmentIndex = road.Count - 1;
        startSegmentIndex = Mathf.Clamp(startSegmentIndex, 0, road.Count - 1);
        stopSegmentIndex = Mathf.Clamp(stopSegmentIndex + 1, startSegmentIndex + 1, road.Count);

        for (int i = startSegmentIndex; i < stopSegmentIndex; i++)
        {
            segmentF = road[i].GetNearestPointF(p);
            Vector3 currPoint = road[i].Interpolate(segmentF);
            float currSqrMag = (currPoint - p).sqrMagnitude;
            // On a tie, such as a point shared by two segments, the later segment wins.
            if (currSqrMag <= currMag)
            {
                localSegment = road[i];
                localF = segmentF;
                nearest = currPoint;
                currMag = currSqrMag;
            }
        }
        // The clamps guarantee the loop runs at least once, so localSegment is set here.
        return SegmentToTF(localSegment, localF);
    }

    /// <summary>
    /// 通过比率获取世界坐标
    /// </summary>
    /// <param name="road"></param>
    /// <param name="tf"></param>
    /// <returns></returns>
    public static Vector3 WorldPosition(CurvySpline road, float tf)
    {
        if (isOldVersion)
        {
            float localTf;
            CurvySplineSegment targetSegment = TfToSegment(road, tf, out localTf);
            if (targetSegment)
            {
                return targetSegment.Interpolate(localTf, road.Interpolation);
            }
            return Vector3.zero;
        }
        else
        {
            // If the local lookup fails it returns zero, which maps to the spline's origin in
            // world space, not to the world zero vector.
            return WorldPosition(road, LocalPosition(road, tf));
        }
    }

    /// <summary>
    /// 转成世界坐标
    /// </summary>
    /// <param name="road">目标spline</param>
    /// <param name="localPosition">target position</param>
    /// <returns></returns>
    public static Vector3 WorldPosition(CurvySpline road, Vector3 localPosition)
    {
        return road.transform.TransformPoint(localPosition);
    }

    /// <summary>
    /// 转成local坐标
    /// </summary>
    /// <param name="road"></param>
    /// <param name="worldPosition"></param>
    /// <returns></returns>
    public static Vector3 LocalPosition(CurvySpline road, Vector3 worldPosition)
    {
        return road.transform.InverseTransformPoint(worldPosition);
    }

    /// <summary>
    /// 转成LocalPosition
    /// </summary>
    /// <param name="road"></param>
    /// <param name="tf"></param>
    /// <returns></returns>
    public static Vector3 LocalPosition(CurvySpline road, float tf)
    {
        if (!isOldVersion)
        {
            float localTf;
            CurvySplineSegment targetSegment = TfToSegment(road, tf, out localTf);
            if (targetSegment)
            {
                return targetSegment.Interpolate(localTf, road.Interpolation);
            }
            return Vector3.zero;
        }
        else
        {
            // The two tf overloads defer to each other under opposite flags, so each one ends in
            // the other's interpolation branch without looping.
            return LocalPosition(road, WorldPosition(road, tf));
        }
    }

    /// <summary>
    /// 本地位置tf转换
    /// </summary>
    /// <param name="segment">线段</param>
    /// <param name="localF">线段位置比率</param>
    /// <returns></returns>
    public static float LocalFToTF(CurvySplineSegment segment, float localF = 0)
    {
        return SegmentToTF(segment, localF);
    }

    /// <summary>
    /// 线段tf转换
    /// </summary>
    /// <param name="segment"></param>
    /// <returns></returns>
    public static float SegmentToTF(CurvySplineSegment segment, float localF = 0)
    {
        // tf is the distance along the whole spline divided by its length. For example, a segment
        // starting at 30 with length 20, localF 0.5, on a spline of length 100 gives (30 + 10) /
        // 100 = 0.4. A zero-length spline gives a non-finite result.
        return (segment.Distance + segment.Length * localF) / segment.Spline.Length;
    }

    /// <summary>
    /// tf转成线段
    /// </summary>
    /// <param name="road"></param>
    /// <param name="tf"></param>
    /// <returns></returns>
    public static CurvySplineSegment TfToSegment(CurvySpline road, float tf)
    {
        float localTf;
        return TfToSegment(road, tf, out localTf);
    }

    /// <summary>
    /// tf转换成线段
    /// </summary>
    /// <param name="road"></param>
    /// <param name="tf"></param>
    /// <param name="localTf"></param>
    /// <returns></returns>
    public static CurvySplineSegment TfToSegment(CurvySpline road, float tf, out float localTf)
    {
        CurvySplineSegment resultSegment = null;
        try
        {
            float localDistance;
            // Clamping maps tf outside 0..1 to the ends. For example, with length 100 and tf 0.45
            // the distance is 45. In a segment starting at 30 with length 20, localDistance is 15
            // and localTf is 0.75.
            resultSegment = road.DistanceToSegment(road.Length * tf, out localDistance, CurvyClamping.Clamp);
            localTf = localDistance / resultSegment.Length;
        }
        catch (System.Exception ex)
        {
            Debug.LogError("TfToSegment Error:" + ex.Message + " --> " + road.gameObject.name + " -> tf:" + tf + " --> road Length " + road.Length);
            // On failure the error is logged, localTf is -1 and null is returned. Callers test the
            // segment before use.
            localTf = -1;
        }
        return resultSegment;
    }

    /// <summary>
    /// 距离转换为线段
    /// </summary>
    /// <param name="road"></param>
    /// <param name="distance"></param>
    /// <param name="localDistance"></param>
    /// <returns></returns>
    public static CurvySplineSegment DistanceToSegment(CurvySpline road, float distance, out float localDistance)
    {
        return road.DistanceToSegment(distance, out localDistance, CurvyClamping.Clamp);
    }

    /// <summary>
    /// 获取朝上法向量
    /// </summary>
    /// <param name="road"></param>
    /// <param name="tf"></param>
    /// <returns></returns>
    public static Vector3 TfToUpward(CurvySpline road, float tf)
    {
        // The segment gives directions in local space. TransformDirection applies only the
        // spline's rotation, so scale does not change the length.
        Vector3 targetDirection = GetOrientationUpFast(road, tf);
        if (!isOldVersion)
            return road.transform.TransformDirection(targetDirection);
        else
            return targetDirection;
    }

    /// <summary>
    /// 获取朝前法向量
    /// </summary>
    /// <param name="road"></param>
    /// <param name="tf"></param>
    /// <returns></returns>
    public static Vector3 TfToForward(CurvySpline road, float tf)
    {
        float localTF;
        CurvySplineSegment segment = TfToSegment(road, tf, out localTF);
        Vector3 targetDirection = segment ? segment.GetTangent(localTF) : Vector3.zero;
        if (!isOldVersion)
            return road.transform.TransformDirection(targetDirection);
        else
            return targetDirection;
    }

    /// <summary>
    /// 获取朝右法向量
    /// </summary>
    /// <param name="road"></param>
    /// <param name="tf"></param>
    /// <returns></returns>
    public static Vector3 TfToRightward(CurvySpline road, float tf)
    {
        // In Unity's left-handed axes, Cross(up, forward) points right. For example,
        // Cross((0,1,0), (0,0,1)) = (1,0,0). The result is not normalized, so it is shorter than 1
        // when up and forward are not perpendicular.
        return Vector3.Cross(TfToUpward(road, tf), TfToForward(road, tf));
    }

    /// <summary>
    /// 获取朝上法向量(平均)
    /// </summary>
    /// <param name="road"></param>
    /// <param name="tf"></param>
    /// <param name="caculateStepTf"></param>
    /// <returns></returns>
    public static Vector3 TfToUpwardAverage(CurvySpline road, float tf, float caculateStepTf)
    {
        return GetAverangeValue(TfToUpward, road, tf, caculateStepTf).normalized;
    }

    /// <summary>
    /// 获取朝前法向量(平均)
    /// </summary>
    /// <param name="road"></param>
    /// <param name="tf"></param>
    /// <param name="caculateStepTf"></param>
    /// <returns></returns>
    public static Vector3 TfToForwardAverage(CurvySpline road, float tf, float caculateStepTf)
    {
        return GetAverangeValue(TfToForward, road, tf, caculateStepTf).normalized;
    }

    /// <summary>
    /// 获取朝右法向量(平均)
    /// </summary>
    /// <param name="road"></param>
    /// <param name="tf"></param>
    /// <param name="caculateStepTf"></param>
    /// <returns></returns>
    public static Vector3 TfToRightwardAverage(CurvySpline road, float tf, float caculateStepTf)
    {
        return GetAverangeValue(TfToRightward, road, tf, caculateStepTf).normalized;
    }

    /// <summary>
    /// 获取tf点附近两端的平均值
    /// </summary>
    /// <param name="getValueMethod">线段中点方向获取方法</param>
    /// <param name="spline"></param>
    /// <param name="tf"></param>
    /// <param name="step"></param>
    /// <returns></returns>
    public static Vector3 GetAverangeValue(GetValue getValueMethod, CurvySpline spline, float tf, float step)
    {
        // Samples at tf − step and tf + step and averages them, without sampling tf itself. Near
        // an end the clamped sample repeats the end value. For example, tf 0.01 with step 0.05
        // samples 0 and 0.06. Opposite samples can cancel to zero.
        return (getValueMethod(spline, tf - step) + getValueMethod(spline, tf + step)) / 2;
    }

    /// <summary>
    /// 获取tf点的朝上的方向
    /// </summary>
    /// <param name="road"></param>
    /// <param name="tf"></param>
    /// <returns></returns>
    public static Vector3 GetOrientationUpFast(CurvySpline road, float tf)
    {
        float localTF;
        CurvySplineSegment segment = TfToSegment(road, tf, out localTF);
        return segment ? segment.GetOrientationUpFast(localTF) : Vector3.zero;
    }

    /// <summary>
    /// 获取tf点的朝向
    /// </summary>
    /// <param name="road"></param>
    /// <param name="tf"></param>
    /// <returns></returns>
    public static Quaternion GetOrientationFast(CurvySpline road, float tf)
    {
        return GetOrientationFast(road, tf, false);
    }

    /// <summary>
    /// 获取朝向
    /// </summary>
    /// <param name="road"></param>
    /// <param name="tf"></param>
    /// <param name="inverse"></param>
    /// <returns></returns>
    public static Quaternion GetOrientationFast(CurvySpline road, float tf, bool inverse)
    {
        float localTF;
        CurvySplineSegment segment = TfToSegment(road, tf, out localTF);
        return segment ? segment.GetOrientationFast(localTF, inverse) : Quaternion.identity;
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="spline"></param>
    public static void ForceRefresh(CurvySpline spline)
    {
        // Marks every segment dirty and rebuilds, so lengths, distances and control point lists
        // reflect edits made since the last refresh. Callers do this before reading positions or
        // counts.
        spline.SetDirtyAll(true, true);
        spline.Refresh();
    }

    public delegate Vector3 GetValue(CurvySpline spline, float tf);

    private static bool isOldVersion;
}
