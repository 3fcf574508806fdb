/*
 * Builds a flat cross-section mesh by sampling points along a Curvy spline. Each sample becomes a
 * vertex with a horizontal U coordinate. An optional scaled "hollow" copy can be added, with caps
 * between the two runs. UpdateMesh drives the work: CreateSectionMesh turns the sample parameters
 * held in meshSegmentPointTfs into vertices, and the result is shown either directly or, in
 * preview, extruded along local +Z by CreatePreviewMesh. uvList is state that persists between
 * calls and is reused only in Custom UV mode.
 */
using DarkTonic.MasterAudio;
using FluffyUnderware.Curvy;
using System.Collections.Generic;
using UnityEngine;

public class CurvySplineSectionAssetMaker : CurvySplineMeshMaker {
    /// <summary>
    /// Preview is on for any non-zero preViewDistance, negative values included.
    /// </summary>
    public bool preView { get { return Mathf.Abs(preViewDistance) > 0; } }

    /// <summary>
    /// These three properties write straight through to components of textureUnitSize and
    /// textureUVOffset.
    /// </summary>
    public float uvUnitLength { get => textureUnitSize.x; set => textureUnitSize.x = value; }
    public float uvTileValue { get => textureUnitSize.y; set => textureUnitSize.y = value; }
    public float uvOffset { get => textureUVOffset.x; set => textureUVOffset.x = value; }

    public UVRepeatDirection uvRepeatDirection;
    public Vector3 hollowShapePercent = Vector3.zero;
    public bool hollowShapeCapFlag = false;
    public HollowPivot hollowPivot = HollowPivot.LocalPivot;
    public bool mirrorX = false;
    public bool mirrorY = false;
    public bool mirrorZ = false;
    /// <summary>
    /// Holds one horizontal U value per sample. CreateSectionMesh keeps it only in Custom mode, and
    /// only when it has at least as many entries as there are samples.
    /// </summary>
    public List<float> uvList = new List<float>();
    public SectionHorizontalUvAlign uvAlign = SectionHorizontalUvAlign.Middle;
    public SectionHorizontalUvMode uvMode;
    public float preViewDistance = 1;
    public Mesh sectionMesh;

    [ContextMenu("UpdateMesh")]
    public override void UpdateMesh() {
        // Without a target filter and a spline, nothing runs, including base.UpdateMesh.
        if ((targetMeshFilter == null) || (targetCurvySpline == null))
            return;
        float start = Time.realtimeSinceStartup;
        sectionMesh = CreateSectionMesh(useWorldPosition, targetCurvySpline, mirrorX, mirrorY, mirrorZ, ref uvList, uvAlign, uvMode, uvUnitLength, uvTileValue, uvOffset,
            hollowShapePercent, hollowShapeCapFlag, hollowPivot, normalDirection, ref meshSegmentPointTfs, Extrusion, ExtrusionParameter, FromTF, ToTF);
        if (preView)
            SetMesh(CreatePreviewMesh(transform, sectionMesh, preViewDistance, hollowShapePercent, hollowShapeCapFlag, uvRepeatDirection));
        else
            SetMesh(sectionMesh);
        // The elapsed time is in real seconds, measured around section creation and the SetMesh
        // call.
        meshInfo = "section vertexCount:" + sectionMesh.vertexCount + " ->  use Time" + (Time.realtimeSinceStartup - start);
        // The base update runs last, after the new mesh has been assigned.
        base.UpdateMesh();
    }

    /// <summary>
    /// Duplicates every section vertex, moves the copy along local +Z by distance, and stitches
    /// consecutive vertex pairs into quads to form a visible strip.
    /// </summary>
    static Mesh CreatePreviewMesh(Transform target, Mesh sectionMesh, float distance, Vector3 hollowShapePercent, bool hollowShapeCapFlag, UVRepeatDirection uvRepeatDirection) {
        // Returns null here, and UpdateMesh passes that null on to SetMesh.
        if (sectionMesh == null || sectionMesh.vertices.Length == 0) {
            Debug.LogError("Section Mesh is null");
            return null;
        }
        Mesh result = new Mesh();
        List<Vector3> vertices = new List<Vector3>();
        vertices.AddRange(sectionMesh.vertices);
        vertices.AddRange(sectionMesh.vertices);
        Vector2[] uv = new Vector2[sectionMesh.uv.Length * 2];

        List<Vector4> tangents = new List<Vector4>();
        tangents.AddRange(sectionMesh.tangents);
        tangents.AddRange(sectionMesh.tangents);
        Vector4 zeroTangent = new Vector4(1, 0, 0, 1);

        List<Vector3> normals = new List<Vector3>();
        normals.AddRange(sectionMesh.normals);
        normals.AddRange(sectionMesh.normals);

        // Only the second half, the copy, is shifted. The original vertices stay at z offset zero.
        for (int i = sectionMesh.vertices.Length; i < vertices.Count; i++) {
            Vector3 verticesPosition = vertices[i] + Vector3.forward * distance;
            vertices[i] = verticesPosition;
        }

        // For n section vertices there are n-1 quads of six indices. With n=4 that gives 18
        // indices, and quad k uses k, k+n, k+n+1 and k, k+n+1, k+1.
        int[] triangles = new int[(sectionMesh.vertices.Length - 1) * 6];
        for (int i = 0; i < triangles.Length; i += 6) {
            int index = i / 6;
            triangles[i + 0] = index;
            triangles[i + 1] = index + sectionMesh.vertices.Length;
            triangles[i + 2] = index + sectionMesh.vertices.Length + 1;
            triangles[i + 3] = index;
            triangles[i + 4] = index + sectionMesh.vertices.Length + 1;
            triangles[i + 5] = index + 1;
        }
        // A hollow section has 2n+1 vertices: the outer run, the reversed inner run and a closing
        // duplicate. So halfLength recovers n. For example, 11 vertices give halfLength 5 and 24
        // cap indices.
        if ((hollowShapePercent.magnitude > 0) & hollowShapeCapFlag) {
            int halfLength = (sectionMesh.vertices.Length - 1) / 2;
            int[] capTriangles = new int[(halfLength - 1) * 6];
            for (int i = 0; i < capTriangles.Length; i += 6) {
                int index = i / 6;
                capTriangles[i + 0] = index;
                capTriangles[i + 1] = index + 1;
                capTriangles[i + 2] = halfLength * 2 - index - 1;

                capTriangles[i + 3] = halfLength * 2 - index - 1;
                capTriangles[i + 4] = index + 1;
                capTriangles[i + 5] = halfLength * 2 - index - 2;
            }
            List<int> allTriangles = new List<int>();
            allTriangles.AddRange(triangles);
            allTriangles.AddRange(capTriangles);
            int length = sectionMesh.vertices.Length;
            // The far cap is offset into the moved copy and added in reverse order, which flips
            // its winding so it faces the opposite way.
            for (int i = capTriangles.Length - 1; i >= 0; i--) {
                allTriangles.Add(capTriangles[i] + length);
            }
            triangles = allTriangles.ToArray();
        }
        Vector2[] uv1 = new Vector2[sectionMesh.uv.Length];
        for (int i = 0; i < sectionMesh.uv.Length; i++) {
            uv1[i] = sectionMesh.uv[i];
        }
        CheckUvRepeation(ref uv1, uvRepeatDirection, UVRepeatDirection.Vertical);
        for (int i = 0; i < sectionMesh.uv.Length; i++) {
            uv[i] = uv1[i];
        }
        // The extruded copy keeps each U but uses V=1, so the texture spans 0 to 1 across the
        // strip.
        for (int i = uv1.Length; i < uv.Length; i++) {
            uv[i] = new Vector2(uv1[i - uv1.Length].x, 1);
        }
        CheckUvRepeation(ref uv1, uvRepeatDirection, UVRepeatDirection.Vertical);
        result.vertices = vertices.ToArray();
        result.uv = uv;
        result.tangents = tangents.ToArray();
        result.triangles = triangles;
        result.normals = normals.ToArray();
        return result;
    }
    /// <summary>
    /// Samples the spline at the parameters in meshSegmentPointTfs and returns a mesh of vertices
    /// only. Triangles exist only when a hollow shape with caps is requested.
    /// </summary>
    public Mesh CreateSectionMesh(bool useWorldPosition, CurvySpline sectionSpline, bool mirrorX, bool mirrorY, bool mirrorZ, ref List<float> uvList, SectionHorizontalUvAlign uvAlign, SectionHorizontalUvMode uvMode,
        float uvUnitLength, float uvTileValue, float uvOffset, Vector3 hollowShapePercent, bool hollowShapeCapFlag, HollowPivot hollowPivot, NormalDirection normalDirection, ref List<float> meshSegmentPointTfs, MeshSegmentExtrusion Extrusion, float ExtrusionParameter, float FromTF = 0, float ToTF = 1) {
        Mesh targetMesh = new Mesh();
        // When the base check returns true, an empty Mesh is returned and uvList is left
        // untouched.
        if (GetSegmentPointTfWithCheckError(sectionSpline, ref meshSegmentPointTfs, Extrusion, ExtrusionParameter, FromTF, ToTF))
            return targetMesh;

        int length = meshSegmentPointTfs.Count;

        // With mirrorX set, U values are taken in reverse sample order, so the texture follows the
        // mirrored direction.
        if (uvList.Count < length || uvMode != SectionHorizontalUvMode.Custom) {
            uvList.Clear();
            for (int i = 0; i < length; i++) {
                int index = mirrorX ? length - 1 - i : i;
                // A tf is scaled by the spline length to get a distance. For example, tf 0.25 on a
                // 20-unit spline gives 5.
                uvList.Add(CaculateUVValue(sectionSpline.Length * meshSegmentPointTfs[index], sectionSpline.Length, uvAlign, uvMode, uvUnitLength, uvTileValue, uvOffset));
            }
        }
        Vector3[] vertices = new Vector3[length];
        Vector2[] uv = new Vector2[vertices.Length];
        Vector4[] zeroTangents = new Vector4[vertices.Length];
        Vector4 tangent = new Vector4(1, 0, 0, 1);
        Vector3[] normals = new Vector3[vertices.Length];
        Vector3 normal = new Vector3(0, 1, 0);

        for (int i = 0; i < length; i++) {
            // Back reverses the order of the vertex positions, but uv[i] still reads uvList[i], so
            // the U values keep their original order.
            int index = normalDirection == NormalDirection.Back ? length - 1 - i : i;
            Vector3 worldPoints = Interpolate(sectionSpline, meshSegmentPointTfs[index], useWorldPosition);
            worldPoints = InverseValue(worldPoints, mirrorX, mirrorY, mirrorZ);
            vertices[i] = worldPoints;

            uv[i].x = uvList[i];
            uv[i].y = 0;
            zeroTangents[i] = tangent;
            normals[i] = normal;
        }
        CheckUvRepeation(ref uv, uvRepeatDirection, UVRepeatDirection.Vertical);
        // The list stays empty unless the hollow cap branch fills it.
        List<int> triangles = new List<int>();
        targetMesh.vertices = vertices;
        targetMesh.uv = uv;
        targetMesh.tangents = zeroTangents;
        targetMesh.triangles = triangles.ToArray();
        targetMesh.normals = normals;

        // Each vertex is scaled toward a pivot per axis. With pivot (0,0,0), vertex (2,0,4) and
        // percent (0.5,1,0.5), the result is (1,0,2). LocalPivot leaves the pivot at the local
        // origin.
        if (hollowShapePercent.magnitude > 0) {
            Vector3 PivotPoint = Vector3.zero;
            if (hollowPivot == HollowPivot.MeshCenter) {
                for (int i = 0; i < vertices.Length; i++) {
                    PivotPoint += vertices[i];
                }
                PivotPoint /= vertices.Length;
            }
            else if (hollowPivot == HollowPivot.WorldPivot) {
                // The world origin is expressed in this transform's local space.
                PivotPoint = transform.InverseTransformPoint(Vector3.zero);
            }

            List<Vector3> hollowVertices = new List<Vector3>();
            hollowVertices.AddRange(vertices);
            Vector3 hollowPoint = Vector3.zero;
            // The inner run is appended in reverse so the outer and inner runs form one continuous
            // loop.
            for (int i = vertices.Length - 1; i >= 0; i--) {
                hollowPoint.x = (vertices[i].x - PivotPoint.x) * hollowShapePercent.x + PivotPoint.x;
                hollowPoint.y = (vertices[i].y - PivotPoint.y) * hollowShapePercent.y + PivotPoint.y;
                hollowPoint.z = (vertices[i].z - PivotPoint.z) * hollowShapePercent.z + PivotPoint.z;
                hollowVertices.Add(hollowPoint);
            }

            List<Vector2> uv1 = GetDoubleWithAddReverse(uv);
            List<Vector4> zeroTangents1 = GetDoubleWithAddReverse(zeroTangents);
            List<Vector3> normals1 = GetDoubleWithAddReverse(normals);
            // Closing the loop repeats vertex 0 and its attributes, which gives 2n+1 entries.
            hollowVertices.Add(hollowVertices[0]);
            uv1.Add(uv1[0]);
            zeroTangents1.Add(zeroTangents1[0]);
            normals1.Add(normals1[0]);
            if (hollowShapeCapFlag) {
                // Quad k joins outer k and k+1 to inner 2n-1-k and 2n-2-k, which mirror them
                // because the inner run is reversed. With n=3, quad 0 is 0,1,5 and 5,1,4.
                int[] tempTriangles = new int[(vertices.Length - 1) * 6];
                for (int i = 0; i < tempTriangles.Length; i += 6) {
                    int index = i / 6;
                    tempTriangles[i + 0] = index;
                    tempTriangles[i + 1] = index + 1;
                    tempTriangles[i + 2] = vertices.Length * 2 - index - 1;

                    tempTriangles[i + 3] = vertices.Length * 2 - index - 1;
                    tempTriangles[i + 4] = index + 1;
                    tempTriangles[i + 5] = vertices.Length * 2 - index - 2;
                }
                triangles.AddRange(tempTriangles);
            }

            targetMesh.vertices = hollowVertices.ToArray();
            targetMesh.uv = uv1.ToArray();
            targetMesh.tangents = zeroTangents1.ToArray();
            targetMesh.triangles = triangles.ToArray();
            targetMesh.normals = normals1.ToArray();
        }
        return targetMesh;
    }
    /// <summary>
    /// Returns the array followed by its reverse: [a,b,c] becomes [a,b,c,c,b,a]. This matches the
    /// reversed inner vertex run.
    /// </summary>
    public static List<T> GetDoubleWithAddReverse<T>(T[] array) {
        List<T> list = new List<T>();
        list.AddRange(array);
        for (int i = array.Length - 1; i >= 0; i--) {
            list.Add(array[i]);
        }
        return list;
    }

    /// <summary>
    /// FixLength uses uvUnitLength/uvTileValue as the unit; other modes divide by totalLength,
    /// giving a fraction. Example: unit 2, tile 1, total 5, distance 5 gives 2.5. The end part is
    /// (2-5)/2 = -1.5, so Middle gives 1.75 and End gives 1.0. Offset is then added and the sum
    /// multiplied by the tile value.
    /// </summary>
    public static float CaculateUVValue(float distance, float totalLength, SectionHorizontalUvAlign uvAlign, SectionHorizontalUvMode uvMode, float uvUnitLength, float uvTileValue, float uvOffset) {
        float value = 0;
        if (uvMode == SectionHorizontalUvMode.FixLength)
            uvUnitLength = uvUnitLength / uvTileValue;
        else
            uvUnitLength = totalLength;

        value = distance / uvUnitLength;
        if (uvMode == SectionHorizontalUvMode.FixLength && uvAlign != SectionHorizontalUvAlign.Start) {
            float endPartIndex = (uvUnitLength - totalLength) / uvUnitLength;
            if (uvAlign == SectionHorizontalUvAlign.Middle)
                value += endPartIndex / 2f;
            else
                value += endPartIndex;
        }
        value += uvOffset;
        value *= uvTileValue;

        return value;
    }
    /// <summary>
    /// Negates each selected axis, mirroring the point through the local origin.
    /// </summary>
    static Vector3 InverseValue(Vector3 vectorValue, bool mirrorX, bool mirrorY, bool mirrorZ) {
        if (mirrorX)
            vectorValue.x = -vectorValue.x;
        if (mirrorY)
            vectorValue.y = -vectorValue.y;
        if (mirrorZ)
            vectorValue.z = -vectorValue.z;
        return vectorValue;
    }
}
