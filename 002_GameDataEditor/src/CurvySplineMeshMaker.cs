/*
 * Turns a Curvy spline into a mesh on this object. It resolves the MeshFilter and the spline, then
 * GetSegmentPointTfWithCheckError fills meshSegmentPointTfs from FromTF, ToTF and the extrusion
 * mode. A subclass's UpdateMesh samples the spline at those TFs and hands the built mesh to
 * SetMesh. SetMesh records vertex and triangle counts and can feed a MeshCollider. Start builds a
 * mesh only when the filter has none, then disables the spline component. Static helpers swap UVs
 * and merge meshes.
 */
using FluffyUnderware.Curvy;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CurvySplineMeshMaker : MonoBehaviour
{
    /// <summary>
    /// Written by SetMesh as a count summary, e.g. "12 verts, 10 tris"; serialized so it shows in
    /// the inspector.
    /// </summary>
    [SerializeField]
    protected string meshInfo;

    public MeshFilter targetMeshFilter;

    public bool useWorldPosition;

    /// <summary>
    /// Read as bit flags by subclasses; setting both Front and Back emits both windings.
    /// </summary>
    public NormalDirection normalDirection = NormalDirection.Front;

    public CurvySpline targetCurvySpline;

    public PointDirectionType pointDirectionType;

    public Vector2 textureUnitSize = Vector2.one;

    public Vector2 textureUVOffset = Vector2.zero;

    public bool meshColliderFlag = true;

    [Header("编辑时实时更新")]
    public bool autoInEditRefresh;

    /// <summary>
    /// Clamped again to 0..1 in GetSegmentPointTf; when FromTF is not below ToTF, no TFs are
    /// produced and the build reports an error.
    /// </summary>
    [Range(0f, 1f)]
    public float FromTF = 0;

    [Range(0f, 1f)]
    public float ToTF = 1f;

    public MeshSegmentExtrusion Extrusion = MeshSegmentExtrusion.SegmentPoint;

    /// <summary>
    /// Meaning depends on Extrusion: a TF step for FixedF, a distance step for FixedDistance, and a
    /// tangent angle in degrees for Adaptive. It is ignored for SegmentPoint.
    /// </summary>
    public float ExtrusionParameter = 1f;

    /// <summary>
    /// Overwritten by GetSegmentPointTfWithCheckError on every build; the serialized contents are
    /// not used as input.
    /// </summary>
    public List<float> meshSegmentPointTfs = new List<float>();

    #region Point Direction
    /// <summary>
    /// Both direction properties dereference targetCurvySpline, so they need a spline assigned.
    /// </summary>
    public Vector3 worldUpDirection
    {
        get
        {
            return targetCurvySpline.transform.up;
        }
    }

    public Vector3 worldRightDirection
    {
        get
        {
            return targetCurvySpline.transform.right;
        }
    }
    #endregion

    public virtual void Reset()
    {
        GetRequireComponent();
    }

    [ContextMenu("GetRequireComponent")]
    public virtual void GetRequireComponent()
    {
        // The filter is replaced when it is unset or sits on another object, so the mesh always
        // lands on this object's filter.
        if (targetMeshFilter == null || targetMeshFilter.gameObject != gameObject)
        {
            targetMeshFilter = gameObject.GetComponent<MeshFilter>();
        }

        // A spline on another object is kept only while this object has none of its own. A local
        // spline always wins, and an unset field stays null when there is no local spline.
        if (targetCurvySpline == null ||
            (targetCurvySpline.gameObject != gameObject && gameObject.GetComponent<CurvySpline>()))
        {
            targetCurvySpline = gameObject.GetComponent<CurvySpline>();
        }
    }

    public virtual void Start()
    {
        // Builds only when the filter holds no mesh, so a mesh already saved with the object is
        // kept.
        if (targetMeshFilter != null && targetMeshFilter.sharedMesh == null)
        {
            UpdateMesh();
        }

        if (targetCurvySpline != null)
        {
            // The spline component is disabled whether or not a mesh was built here.
            targetCurvySpline.enabled = false;
        }
    }

    public virtual void Update()
    {
     
    }

    public void CheckInEditAndUpdate()
    {
        if (CheckInEdit())
        {
            UpdateMesh();
        }
    }

    private bool CheckInEdit()
    {
        return false;
    }


    public virtual void SetMesh(Mesh targetMesh)
    {
        if (targetMesh!=null)
        {
            // Triangles are index triples, so 24 indices report as 8 tris.
            meshInfo = string.Format("{0} verts, {1} tris", targetMesh.vertexCount, targetMesh.triangles.Length / 3);
        }
        else
        {
            meshInfo = string.Format("{0} verts, {1} tris", 0, 0);
        }
        // Needs targetMeshFilter to be set; the collider below then receives the same mesh through
        // sharedMesh.
        targetMeshFilter.mesh = targetMesh;
        if (meshColliderFlag)
        {
            // An existing MeshCollider is reused, and one is added only when missing.
            MeshCollider a = gameObject.GetComponent<MeshCollider>();
            if (a == null)
            {
                a = gameObject.AddComponent<MeshCollider>();
            }
            a.sharedMesh = targetMeshFilter.sharedMesh;
        }
    }

    public virtual void UpdateMesh()
    {
   
    }

    /// <summary>
    /// 把自己的变换信息与spline的变换信息统一
    /// 该函数不需要重复调用，函数仅使其初始化时与spline的变换信息统一即可
    /// </summary>
    public void SetTOSplineTransformInfo()
    {    
        // World position and rotation are copied first. Assigning parent keeps the world pose, and
        // since both objects then share a parent, copying localScale matches the spline's scale
        // too.
        if (targetCurvySpline != null && targetCurvySpline.gameObject != gameObject)
        {
            Vector3 localPos = targetCurvySpline.gameObject.transform.position;
            gameObject.transform.position = localPos;
            gameObject.transform.rotation = targetCurvySpline.gameObject.transform.rotation;
            gameObject.transform.parent = targetCurvySpline.gameObject.transform.parent;
            gameObject.transform.localScale = targetCurvySpline.gameObject.transform.localScale;
        }

    }


    public Vector3 GetPosition(CurvySpline spline, Transform targetTransform)
    {
        // The spline argument is ignored; only the transform's local position is returned.
        return targetTransform.localPosition;
    }

    public Vector3 GetWorldPosition(CurvySpline spline, Vector3 segmentPosition)
    {
        // The four converters below map between the spline's local space and world space using the
        // spline's own transform.
        return spline.transform.TransformPoint(segmentPosition);
    }

    public Vector3 GetWorldDirection(CurvySpline spline, Vector3 segmentDirection)
    {
        return spline.transform.TransformDirection(segmentDirection);
    }

    public Vector3 GetLocalPosition(CurvySpline spline, Vector3 segmentPosition)
    {
        return spline.transform.InverseTransformPoint(segmentPosition);
      
    }

    public Vector3 GetLocalDirection(CurvySpline spline, Vector3 segmentDirection)
    {
        return spline.transform.InverseTransformDirection(segmentDirection);
    }

    /// <summary>
    /// The parameter shadows the field of the same name, so callers must pass it explicitly; by
    /// default the result is in the spline's local space.
    /// </summary>
    public Vector3 Interpolate(CurvySpline spline, float tf,bool useWorldPosition = false)
    {
        if (useWorldPosition)
        {
            return CurvySplineAdapter.WorldPosition(spline, tf);
        }
        else
        {
            return  CurvySplineAdapter.LocalPosition(spline, tf);
        }
    }
    public static Vector3 GetTangent(CurvySpline spline,float tf)
    {
        return CurvySplineAdapter.TfToForward(spline, tf);
    }

    /// <summary>
    /// 检查spline，这条样条曲线不能为空，段点数不能少于2，且根据FromTF和ToTF检查可生成的mesh段数是否大于等于2，计算出这几个TF信息
    /// </summary>
    public bool GetSegmentPointTfWithCheckError(CurvySpline sectionSpline,ref List<float> meshSegmentPointTfs, MeshSegmentExtrusion Extrusion, float ExtrusionParameter,float FromTF, float ToTF)
    {
        bool hasError = false;
        // Refreshing first makes Length and Segments current before the TFs are computed.
        CurvySplineAdapter.ForceRefresh(sectionSpline);
        // Both checks always run, so even with too few control points the TF list is still
        // rebuilt. A true result means the build must not proceed.
        if (sectionSpline.ControlPointCount<2)
        {
            Debug.LogError("Point Count Limit Large Than 1");
            hasError = true;
        }
        meshSegmentPointTfs = GetSegmentPointTf(sectionSpline, Extrusion, ExtrusionParameter, FromTF, ToTF);

        if (meshSegmentPointTfs.Count == 0)
        {
            Debug.LogError("Error Tf Range Or ExtrusionParameter");
            hasError = true;
        }       
        return hasError;
    }


    /// <summary>
    /// A copy of CurvySpline.GetTFIterationTFs(int Extrusion,float ExtrusionValue)
    /// </summary>
    public List<float> GetSegmentPointTf(
        CurvySpline Spline,
        MeshSegmentExtrusion Extrusion,
        float ExtrusionParameter, 
        float FromTF = 0f,
        float ToTF = 1f)
    {
        FromTF = Mathf.Clamp01(FromTF);
        ToTF = Mathf.Clamp01(ToTF);
        List<float> tfs = new List<float>();
        if (FromTF < ToTF)
        {
            // Every mode except SegmentPoint needs a positive parameter, otherwise tf would never
            // advance; such a call returns an empty list.
            if (Extrusion == MeshSegmentExtrusion.SegmentPoint || ExtrusionParameter > 0)
            {
                float tf = FromTF;

                switch (Extrusion)
                {
                    case MeshSegmentExtrusion.FixedF:
                        {
                            // Example: FromTF 0, ToTF 1, step 0.3 gives 0, 0.3, 0.6 and 0.9, and
                            // the closing step adds 1.
                            while (tf < ToTF)
                            {
                                tfs.Add(tf);
                                tf += ExtrusionParameter;
                            }
                        }
                        break;
                    case MeshSegmentExtrusion.FixedDistance:
                        {
                            // Walks in arc length. For Length 10, FromTF 0.25 and step 2,
                            // distances 2.5, 4.5, 6.5 and 8.5 give TFs 0.25, 0.45, 0.65 and 0.85,
                            // and then 1 is appended.
                            float dist = FromTF * Spline.Length;
                            tf = dist / Spline.Length;
                            while (tf < ToTF)
                            {
                                tfs.Add(tf);
                                dist += ExtrusionParameter;
                                tf = dist / Spline.Length;
                            }
                        }
                        break;
                    case MeshSegmentExtrusion.Adaptive:
                        {
                            int dir = 1;
                            while (tf < ToTF)
                            {
                                tfs.Add(tf);
                                // Only the updated tf is used; the returned position is discarded.
                                // Clamp pins tf at 1, which ends the loop.
                                MoveByAngle(Spline, ref tf, ref dir, ExtrusionParameter, CurvyClamping.Clamp);
                            }
                        }
                        break;
                    case MeshSegmentExtrusion.SegmentPoint:
                        {
                            tfs.Add(tf);
                            // Adds each segment's Distance divided by Length when it lies strictly
                            // between the current tf and ToTF. With Length 10 and Distances 0, 4
                            // and 7, a range of 0.1 to 0.9 yields 0.1, 0.4 and 0.7, and then 0.9
                            // is appended.
                            for (int i = 0; i < Spline.Segments.Count; i++)
                            {
                                float t = Spline.Segments[i].Distance / Spline.Length;
                                if (t > tf)
                                {
                                    if (t < ToTF)
                                    {
                                        tf = t;
                                        tfs.Add(tf);
                                    }
                                    else
                                        break;
                                }
                            }
                        }
                        break;
                }
                // Closes the list at ToTF unless the last sample already approximately equals it,
                // which avoids a zero-length final step.
                if (tfs.Count > 0 && !Mathf.Approximately(tfs[tfs.Count - 1], ToTF))
                {
                    tfs.Add(ToTF);
                }            
            }
        }
        
        return tfs;
    }

    /// <summary>
    /// 如果不一致则对uv反转
    /// </summary>
    public static void CheckUvRepeation(ref Vector2[] uv,  UVRepeatDirection targetDirection, UVRepeatDirection oldUvRepeatDiretion = UVRepeatDirection.Horizontal)
    {
        // The swap runs only when the directions differ; the old direction defaults to Horizontal.
        if (targetDirection!=oldUvRepeatDiretion)
        {
            SwapUv(ref uv);
        }
    }

    /// <summary>
    /// 置反uv
    /// </summary>
    public static void SwapUv(ref Vector2[] uv)
    {
        float temp;
        Vector2 tempVector2 = Vector2.zero;
        // Swaps x and y of every UV in place, e.g. (0.2, 0.8) becomes (0.8, 0.2).
        for (int i = 0; i < uv.Length; i++)
        {
            tempVector2 = uv[i];
            temp = tempVector2.x;
            tempVector2.x = tempVector2.y;
            tempVector2.y = temp;
            uv[i] = tempVector2;
        }
    }

    /// <summary>
    /// Steps tf by stepSize in the given direction until the tangent has turned by angle degrees
    /// from its starting value. The new tf comes back by ref, and the position is the return value.
    /// </summary>
    private Vector3 MoveByAngle(CurvySpline spline, ref float tf, ref int direction, float angle, CurvyClamping clamping, float stepSize = 0.005f)
    {
        if (clamping == CurvyClamping.PingPong)
        {
            Debug.LogError("CurvySplineBase.MoveByAngle: PingPong clamping isn't supported!");
            return Vector3.zero;
        }

        // Floors the step so a zero or negative stepSize cannot stall the loop.
        stepSize = Mathf.Max(0.0001f, stepSize);

        Vector3 origTan = GetTangent(spline, tf);
        Vector3 tan = Vector3.zero;
        float prevAngle = 0;
        // Caps the search at 10000 steps; when the cap is reached, tf stays where it stopped and
        // the method returns zero.
        int deadLock = 10000;
        while (deadLock-- > 0)
        {
            tf += stepSize * direction;
            // With Clamp, running past either end pins tf to that end and returns the end
            // position.
            if (tf > 1)
            {
                if (clamping == CurvyClamping.Loop)
                    tf = tf - 1;
                else
                {
                    tf = 1;
                    return Interpolate(spline, 1f);
                }
            }
            else if (tf < 0)
            {
                if (clamping == CurvyClamping.Loop)
                    tf = tf + 1;
                else
                {
                    tf = 0;
                    return Interpolate(spline, 0f);
                }
            }

            tan = GetTangent(spline, tf);
            float a = Vector3.Angle(origTan, tan);
            if (a >= angle)
            {
                if (spline.Interpolation != CurvyInterpolation.Linear)
                {
                    // try to approximate a smoother value by lerping between 2 tfs
                    tf = Mathf.Lerp(tf - (stepSize * direction), tf, (angle - prevAngle) / (a - prevAngle));
                }
                return Interpolate(spline, tf);
            }
            prevAngle = a;
        }
        return Vector3.zero;
    }

    public static Mesh CombineMesh(Mesh a, Mesh b)
    {
        return CombineMesh(new List<Mesh>() {a, b});
    }
    /// <summary>
    /// 网格强制从内部转成会出现一个问题，就是会重新生成法线，道路转角处的左右隧道合并就是个例子
    /// </summary>
    public static Mesh CombineMesh(List<Mesh>meshList)
    {
        // Returns null for a null or empty list; null entries are skipped.
        if (meshList == null||meshList.Count == 0)
        {
            return null;
        }
        List<Vector3> vect3Tmp = new List<Vector3>();
        List<Vector2> vect2Tmp = new List<Vector2>();
        List<Vector4> vect4Tmp = new List<Vector4>();
        List<Vector3> normalTmp = new List<Vector3>();
        
        List<int> triangleIdTmp = new List<int>();
        Mesh tmpMesh = new Mesh();
        int totalPointNumBeforeMesh = 0;
        for (int i = 0; i < meshList.Count; i++)
        {
            if (meshList[i]!=null)
            {
                vect3Tmp.AddRange(meshList[i].vertices);
                vect2Tmp.AddRange(meshList[i].uv);
                vect4Tmp.AddRange(meshList[i].tangents);
                normalTmp.AddRange(meshList[i].normals);
                // This is the vertex count before the current mesh. If the first mesh has 4
                // vertices, the second mesh's indices are shifted by 4.
                totalPointNumBeforeMesh = vect3Tmp.Count - meshList[i].vertexCount;

                for (int j = 0; j < meshList[i].triangles.Length; j++)
                {
                    triangleIdTmp.Add(meshList[i].triangles[j] + totalPointNumBeforeMesh);
                }
            }
        }
        tmpMesh.vertices = vect3Tmp.ToArray();
        tmpMesh.uv = vect2Tmp.ToArray();
        tmpMesh.tangents = vect4Tmp.ToArray();
        tmpMesh.normals = normalTmp.ToArray();
        // Triangles are assigned last, so every index refers to a vertex that has already been
        // set.
        tmpMesh.triangles = triangleIdTmp.ToArray();
     
        return tmpMesh;
    }



}
