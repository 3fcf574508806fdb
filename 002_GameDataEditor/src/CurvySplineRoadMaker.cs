/*
 * Builds a flat ribbon mesh along a Curvy spline. Each TF in meshSegmentPointTfs gives a left and
 * a right vertex, offset by half of roadWidth along a right direction, and consecutive pairs form
 * two triangles. UpdateMesh refreshes the TFs through the base class and computes vertices, UVs,
 * tangents and upward normals in one loop. It then adds front and/or back triangles according to
 * normalDirection and passes the mesh to SetMesh and base.UpdateMesh.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using FluffyUnderware.Curvy;

public class CurvySplineRoadMaker : CurvySplineMeshMaker
{
    //示例参数
    public float roadWidth = 12;
    public UVRepeatDirection uvRepeatDirection;
    /// <summary>
    /// Chooses how each vertex's U base is taken from the previous pair, in the same way as the
    /// rectangle maker.
    /// </summary>
    public SectionVerticalUvMode uvMode = SectionVerticalUvMode.ControlPointPosition;

    [ContextMenu("UpdateMesh")]
    public override void UpdateMesh()
    {
        // Without a target filter or spline nothing is built and the current mesh stays.
        if (targetMeshFilter == null || targetCurvySpline == null)
        {
            return;
        }
        Mesh mesh = new Mesh();
        // On a TF sampling error, the empty mesh replaces the old one.
        if (GetSegmentPointTfWithCheckError(targetCurvySpline, ref meshSegmentPointTfs,
           Extrusion, ExtrusionParameter, FromTF, ToTF))
        {
            SetMesh(mesh);
            base.UpdateMesh();
            return;
        }

        int segCount = meshSegmentPointTfs.Count;
        // Two vertices per TF: even indices lie on the left side and odd indices on the right.
        Vector3[] vertices = new Vector3[segCount * 2];
        Vector2[] uvs = new Vector2[vertices.Length];
        Vector4[] tangents = new Vector4[vertices.Length];
        Vector4 tangent = new Vector4(1f, 0f, 0f, 1.0f);
        Vector3[] normals = new Vector3[vertices.Length];
        Vector3 normal = new Vector3(0, 1f, 0);

        Vector3 tempDis = Vector3.zero;
        Vector3 rightDir = this.worldRightDirection;
        Vector3 tempCaculatePoint = Vector3.zero;
        Vector3 tempPreviousDir = Vector3.zero;
        Vector3 tempNextDir = Vector3.zero;
        Vector3 tempNextOrPreviousDir = Vector3.zero;

        float tempTfValue = 0;
        for (int i = 0; i < vertices.Length; i++)
        {
            var tempSectionCount = i / 2;
            tempTfValue = meshSegmentPointTfs[tempSectionCount];

            tempCaculatePoint = Interpolate(targetCurvySpline,
                tempTfValue, useWorldPosition);

            float tempOwnCaculateWidth = roadWidth * 0.5f;

            // The right direction comes from the segment's transform, the mitred average, or the
            // spline's right at the TF. It always ends up in spline-local space.
            if (this.pointDirectionType == PointDirectionType.SegmentControlPoint)
            {
                var cp = CurvySplineAdapter.TfToSegment(targetCurvySpline, tempTfValue);
                rightDir = targetCurvySpline.transform.InverseTransformDirection(cp.transform.right);
            }
            else
            {
                // Mitre for interior TFs: right vectors sampled before and after the TF are
                // averaged, then divided by the cosine of the half angle. Samples 60° apart widen
                // the road by about 1.155 at that point.
                if (this.pointDirectionType == PointDirectionType.CaculateDirection
                    && tempTfValue != 0 && tempTfValue != 1 &&
                    tempSectionCount != segCount)
                {
                    // TF step: 0.01, or smaller on splines longer than 100.
                    float tfStep = Mathf.Min(0.01f, 1 / targetCurvySpline.Length);

                    tempPreviousDir = CurvySplineAdapter.TfToUpward(targetCurvySpline, tempTfValue - tfStep);
                    tempNextDir = CurvySplineAdapter.TfToUpward(targetCurvySpline, tempTfValue + tfStep);

                    Vector3 t1 = Vector3.Cross(tempPreviousDir,
                        CurvySplineAdapter.TfToForward(targetCurvySpline, tempTfValue - tfStep));
                    Vector3 t2 = Vector3.Cross(tempNextDir,
                        CurvySplineAdapter.TfToForward(targetCurvySpline, tempTfValue + tfStep));

                    tempNextOrPreviousDir = (t1 + t2) / 2f;

                    tempNextOrPreviousDir = tempNextOrPreviousDir.normalized;
                    //与前一点的向量夹角
                    var angle = Vector3.Angle(t1, tempNextOrPreviousDir);

                    rightDir = tempNextOrPreviousDir / Mathf.Cos(angle * Mathf.Deg2Rad);
                }
                else
                {
                    rightDir = CurvySplineAdapter.TfToRightward(targetCurvySpline, tempTfValue);
                }
                rightDir = targetCurvySpline.transform.InverseTransformDirection(rightDir);
            }
            if (i % 2 == 0)
            {
                vertices[i] = tempCaculatePoint - rightDir * tempOwnCaculateWidth;
            }
            else
            {
                vertices[i] = tempCaculatePoint + rightDir * tempOwnCaculateWidth;
            }

            // V spans the road width; with roadWidth 12, textureUnitSize.y 4 and zero offset, the
            // left side gets -1 and the right side gets 2.
            if (i % 2 == 0)
            {
                uvs[i].y = 0.5f - roadWidth * 0.5f / textureUnitSize.y +
                    this.textureUVOffset.y;
            }
            else
            {
                uvs[i].y = 0.5f + roadWidth * 0.5f / textureUnitSize.y +
                    this.textureUVOffset.y;
            }
            if (i >= 2)
            {
                // Index arithmetic selects the previous pair for both sides: i=4 and i=5 both read
                // uvs[3] and uvs[2].
                float tempUvCaculateBaseOn = (uvs[i - 1 - i % 2].x + uvs[i - 2 - i % 2].x) / 2f;
                float tempX = tempUvCaculateBaseOn;
                if (this.uvMode == SectionVerticalUvMode.ControlPointPosition)
                {
                    tempX = tempUvCaculateBaseOn;
                }
                else if (this.uvMode == SectionVerticalUvMode.VerticsPositionBeforeControlPointPosition)
                {
                    tempX = uvs[i - 2].x;
                }
                else if (this.uvMode == SectionVerticalUvMode.VerticsAndControlPointPosition)
                {
                    tempX = tempUvCaculateBaseOn + (uvs[i - 2].x - tempUvCaculateBaseOn) * 0.5f;
                }
                // Distance from the same-side vertex of the previous pair.
                tempDis = vertices[i] - vertices[i - 2];
                // The base already holds the texture offset, which the first pair starts U at.
                uvs[i].x = tempX + tempDis.magnitude / textureUnitSize.x;
            }
            else
            {
                // The first pair starts U at the texture offset.
                tempDis = Vector3.zero;
                uvs[i].x = this.textureUVOffset.x;
            }
            tangents[i] = tangent;
            // Normals stay at (0,1,0); this method does not recalculate them.
            normals[i] = normal;
        }

        CheckUvRepeation(ref uvs, uvRepeatDirection, UVRepeatDirection.Horizontal);

        List<int> triangles = new List<int>();
        List<Vector3> norList = new List<UnityEngine.Vector3>();
        if ((normalDirection & NormalDirection.Front) != 0)
        {
            // Two triangles per pair of sections; for the first quad they are (0,3,1) and (0,2,3).
            int[] trianglesFront = new int[(segCount - 1) * 2 * 3];
            for (int j = (segCount - 1) * 2, k = 0; k < j; k++)
            {
                int tempIndex = k / 2;
                if (k % 2 == 0)
                {
                    trianglesFront[k * 3] = tempIndex * 2;
                    trianglesFront[k * 3 + 1] = tempIndex * 2 + 3;
                    trianglesFront[k * 3 + 2] = tempIndex * 2 + 1;
                }
                else
                {
                    trianglesFront[k * 3] = tempIndex * 2;
                    trianglesFront[k * 3 + 1] = tempIndex * 2 + 2;
                    trianglesFront[k * 3 + 2] = tempIndex * 2 + 3;
                }
            }
            triangles.AddRange(trianglesFront);
        }
        if ((normalDirection & NormalDirection.Back) != 0)
        {
            // The same quads with the last two indices swapped, giving the opposite winding.
            int[] trianglesBack = new int[(segCount - 1) * 2 * 3];

            for (int j = (segCount - 1) * 2, k = 0; k < j; k++)
            {
                int tempIndex = k / 2;
                if (k % 2 == 0)
                {
                    trianglesBack[k * 3] = tempIndex * 2;
                    trianglesBack[k * 3 + 1] = tempIndex * 2 + 1;
                    trianglesBack[k * 3 + 2] = tempIndex * 2 + 3;
                }
                else
                {
                    trianglesBack[k * 3] = tempIndex * 2;
                    trianglesBack[k * 3 + 1] = tempIndex * 2 + 3;
                    trianglesBack[k * 3 + 2] = tempIndex * 2 + 2;
                }
            }
            triangles.AddRange(trianglesBack);
        }
        norList.AddRange(normals);
        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.tangents = tangents;
        mesh.triangles = triangles.ToArray();
        // norList holds the constant upward normals from the loop.
        mesh.normals = norList.ToArray();

        SetMesh(mesh);
        base.UpdateMesh();
    }
}
