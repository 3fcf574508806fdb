/*
 * Builds a vertical strip mesh, like a fence, along a spline. UpdateMesh samples the spline at the
 * tf values the base class collects into meshSegmentPointTfs and makes a bottom and a top vertex
 * for each sample. It lays out UVs by accumulated horizontal distance and emits front and/or back
 * triangles chosen by the normalDirection flags, then hands the mesh to SetMesh and
 * base.UpdateMesh.
 */
using System.Collections.Generic;
using UnityEngine;
using FluffyUnderware.Curvy;

public class CurvySplineFenceMaker : CurvySplineMeshMaker
{
    public float fenceHeight = 1;
    public UVRepeatDirection uvRepeatDirection;

    [ContextMenu("UpdateMesh")]
    /// <summary>
    /// 更新mesh
    /// </summary>
    public override void UpdateMesh()
    {
        if (targetMeshFilter == null || targetCurvySpline == null) return;
        //初始化mesh
        Mesh result = new Mesh();

        //获取mesh需要的信息
        if (GetSegmentPointTfWithCheckError(targetCurvySpline, ref meshSegmentPointTfs, Extrusion, ExtrusionParameter, FromTF, ToTF))
        {
            // When the check call returns true, an empty Mesh is assigned instead and the build
            // stops here.
            SetMesh(result);
            base.UpdateMesh();
            return;
        }
        int count = meshSegmentPointTfs.Count;
        Vector3[] vertices = new Vector3[count * 2];//顶点
        Vector2[] uv = new Vector2[vertices.Length];//uv
        Vector4[] tangents = new Vector4[vertices.Length];//切线
        Vector4 tangentDirection = new Vector4(1, 0, 0, 1);
        Vector3[] normals = new Vector3[vertices.Length];//法线
        Vector3 normalsDirection = new Vector3(0, 1, 0);

        #region 赋值mesh数据

        //赋值vertices uv normal tangent
        Vector3 offsetVector3 = Vector2.zero;
        float distortion = 0;
        for (int i = 0; i < vertices.Length; i++)
        {
            // Vertices come in pairs per sample: the even index is the point on the spline, the
            // odd index the same point raised by fenceHeight.
            int index = i / 2;
            vertices[i] = Interpolate(targetCurvySpline, meshSegmentPointTfs[index], useWorldPosition);
            if (i % 2 != 0)
            {
                // InverseTransformDirection of transform.up is the spline's local up axis, so the
                // top vertex sits fenceHeight above the bottom one in spline space.
                vertices[i] += targetCurvySpline.transform.InverseTransformDirection(targetCurvySpline.transform.up) * fenceHeight;

            }
            if (i == 0)
            {
                offsetVector3 = Vector3.zero;
            }
            else
            {
                offsetVector3 = vertices[i] - vertices[i - 1];
            }
            if (i % 2 == 0)
            {
                uv[i].y = 0 + textureUVOffset.y;
            }
            else
            {
                // For odd indices offsetVector3 is top minus bottom of the same column, so v
                // follows the fence height; for example, height 1 with textureUnitSize.y 2 gives
                // 0.5 plus the offset.
                uv[i].y = offsetVector3.y / textureUnitSize.y + textureUVOffset.y;
            }
            offsetVector3.y = 0;
            // u accumulates horizontal distance only; for even indices this is the step from the
            // previous column's top to this bottom, so 3 units with textureUnitSize.x 1.5 adds 2.
            distortion += offsetVector3.magnitude / textureUnitSize.x;
            uv[i].x = distortion + textureUVOffset.x;
            tangents[i] = tangentDirection;
            normals[i] = normalsDirection;
        }
        CheckUvRepeation(ref uv, uvRepeatDirection, UVRepeatDirection.Horizontal);
        //通过点的数量求出构建面需要的索引三角面的数量
        List<int> triangles = new List<int>();
        List<Vector3> meshNormals = new List<Vector3>();
        if ((normalDirection & NormalDirection.Front) != 0)
        {
            // Each neighbouring column pair k, k+1 gives two triangles, (2k, 2k+1, 2k+3) and (2k,
            // 2k+3, 2k+2); with 3 samples that is 4 triangles and 12 indices.
            int[] faceIndex = new int[(count - 1) * 2 * 3];
            for (int i = 0, ii = (count - 1) * 2; i < ii; i++)
            {
                //获取当前点上一个
                int lastIndex = i / 2;
                if (i % 2 == 0)
                {
                    faceIndex[i * 3 + 0] = lastIndex * 2;
                    faceIndex[i * 3 + 1] = lastIndex * 2 + 1;
                    faceIndex[i * 3 + 2] = lastIndex * 2 + 3;
                }
                else
                {
                    faceIndex[i * 3 + 0] = lastIndex * 2;
                    faceIndex[i * 3 + 1] = lastIndex * 2 + 3;
                    faceIndex[i * 3 + 2] = lastIndex * 2 + 2;
                }
            }
            triangles.AddRange(faceIndex);
        }
        if ((normalDirection & NormalDirection.Back) != 0)
        {
            // Same quads with reversed winding, so setting both flags makes the strip visible from
            // both sides while sharing one set of vertices and normals.
            int[] faceIndex = new int[(count - 1) * 2 * 3];
            for (int i = 0, ii = (count - 1) * 2; i < ii; i++)
            {
                //获取当前点上一个
                int lastIndex = i / 2;
                if (i % 2 == 0)
                {
                    faceIndex[i * 3 + 0] = lastIndex * 2;
                    faceIndex[i * 3 + 1] = lastIndex * 2 + 3;
                    faceIndex[i * 3 + 2] = lastIndex * 2 + 1;
                }
                else
                {
                    faceIndex[i * 3 + 0] = lastIndex * 2;
                    faceIndex[i * 3 + 1] = lastIndex * 2 + 2;
                    faceIndex[i * 3 + 2] = lastIndex * 2 + 3;
                }
            }
            triangles.AddRange(faceIndex);
        }

        meshNormals.AddRange(normals);
        #endregion
        //组合新的mesh
        result.vertices = vertices;
        result.uv = uv;
        result.tangents = tangents;
        result.triangles = triangles.ToArray();
        result.normals = meshNormals.ToArray();
        SetMesh(result);
        base.UpdateMesh();
    }
}
