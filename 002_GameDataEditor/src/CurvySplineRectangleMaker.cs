/*
 * Builds a box-shaped tube mesh along a Curvy spline. At each sampled TF it places a six-vertex
 * ring around the spline point and joins consecutive rings with quads. A second, smaller ring set
 * scaled by hollowShapePercent can make the tube hollow. UpdateMesh drives the path: it refreshes
 * meshSegmentPointTfs through the base class, calls CreateRectangleMesh once or twice, merges the
 * shells and optionally closes the ends by index arithmetic on the merged vertex order. It then
 * hands the result to SetMesh. CreateRectangleMesh reads meshSegmentPointTfs and the shared
 * settings, then calls UpdateMeshUv, which assumes the same ring layout chosen by mirrorDirection.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using FluffyUnderware.Curvy;

/// <summary>
/// Relies on inherited state: targetMeshFilter, targetCurvySpline, meshSegmentPointTfs,
/// normalDirection, pointDirectionType, textureUnitSize and textureUVOffset.
/// </summary>
public class CurvySplineRectangleMaker : CurvySplineMeshMaker
{
    //示例参数
    public Vector2 hollowShapePercent = Vector2.zero;
    /// <summary>
    /// x is the full width along the right direction and y the full height along the up direction;
    /// vertices sit at half of each. The same values also set the V coordinates in UpdateMeshUv.
    /// </summary>
    public Vector2 rectangeSize = Vector2.one;
    /// <summary>
    /// Passed to the inherited CheckUvRepeation at the end of UpdateMeshUv.
    /// </summary>
    public UVRepeatDirection uvRepeatDirection;
    //镂空面
    public bool hollowShapeCapFlag;
    /// <summary>
    /// Chooses how each ring's U base is taken from the previous ring; see UpdateMeshUv.
    /// </summary>
    public SectionVerticalUvMode uvMode = SectionVerticalUvMode.ControlPointPosition;
    /// <summary>
    /// Picks the ring layout, which is used by vertex placement, the cap index tables and the V
    /// table. Horizontal puts the extra vertices mid-top and mid-bottom, and Vertical puts them
    /// mid-right and mid-left.
    /// </summary>
    public MirrorDirection mirrorDirection;
    /// <summary>
    /// Adds UpdateMesh to the component's context menu in the Unity editor, so the mesh can be
    /// rebuilt by hand.
    /// </summary>
    [ContextMenu("UpdateMesh")]

    public override void UpdateMesh()
    {
        // Without a target filter or spline nothing is built, and whatever mesh was there stays.
        if (targetMeshFilter == null || targetCurvySpline == null)
        {
            return;
        }
        // When TF sampling reports an error, an empty mesh replaces the old one and
        // base.UpdateMesh still runs.
        if (GetSegmentPointTfWithCheckError(targetCurvySpline, ref meshSegmentPointTfs,
           Extrusion, ExtrusionParameter, FromTF, ToTF))
        {
            SetMesh(new Mesh());
            base.UpdateMesh();
            return;
        }

        // Any nonzero component makes the tube hollow; (0,0) gives a solid box.
        bool hollowFlag = hollowShapePercent.magnitude > float.Epsilon;
        // CreateRectangleMesh, UpdateMeshUv and the cap tables below all assume six vertices per
        // ring.
        int eachSectionVertiesCount = 6;

        Mesh rlt = null;
        // Outer shell at the full rectangeSize.
        Mesh mesh = CreateRectangleMesh(eachSectionVertiesCount, Vector2.one, normalDirection);
        Mesh hollowMesh = null;

        if (hollowFlag)
        {
            // The inner shell gets the opposite side to the outer one, so its winding is reversed;
            // Both stays Both.
            NormalDirection hollowNormalSide = NormalDirection.Both;
            if (normalDirection == NormalDirection.Front)
            {
                hollowNormalSide = NormalDirection.Back;
            }
            else if (normalDirection == NormalDirection.Back)
            {
                hollowNormalSide = NormalDirection.Front;
            }
            hollowMesh = CreateRectangleMesh(eachSectionVertiesCount,
                hollowShapePercent, hollowNormalSide);
        }

        if (hollowMesh != null)
        {
            // The cap code below treats the first half of the combined vertices as the outer shell
            // and the second half as the inner shell.
            rlt = CombineMesh(mesh, hollowMesh);
        }
        else
        {
            rlt = mesh;
        }

        //镂空不会添加顶部面时，进行前后面补充
        if (hollowShapeCapFlag)
        {
            // Starts from the existing side triangles so the caps are appended, not substituted.
            List<int> tempTriangles = new List<int>();
            tempTriangles.AddRange(rlt.triangles);

            // Solid case: each end of the tube is closed by a fan of four triangles over ring
            // indices 0 to 5.
            if (!hollowFlag)//单面，添加首尾
            {
                List<int> tempTrianglesAdd = new List<int>();
                if (mirrorDirection == MirrorDirection.Vertical)
                {
                    // Triangles (0,1,5), (1,4,5), (1,3,4), (1,2,3) all share vertex 1 and cover
                    // the hexagon.
                    int[] iss = new int[12]
                        {0,1,5,
                        1,4,5,
                        1,3,4,
                        1,2,3 };
                    tempTrianglesAdd.AddRange(iss);
                }
                else
                {
                    int[] iss = new int[12]
                    {0,1,5,
                        1,4,5,
                        1,3,4,
                        1,2,3 };
                    tempTrianglesAdd.AddRange(iss);
                }
                // arr is the same list with the second and third index of every triangle swapped,
                // which reverses winding: (0,1,5) becomes (0,5,1).
                int[] arr = new int[tempTrianglesAdd.Count];
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i % 3 == 0)
                    {
                        arr[i] = tempTrianglesAdd[i];
                    }
                    else if (i % 3 == 1)
                    {
                        arr[i] = tempTrianglesAdd[i + 1];
                    }
                    else if (i % 3 == 2)
                    {
                        arr[i] = tempTrianglesAdd[i - 1];
                    }
                }
                // First index of the last ring; with 10 rings (60 vertices) this is 54.
                int pointOffset = rlt.vertices.Length - eachSectionVertiesCount;
                // Front uses the original winding on the first ring and the reversed winding on
                // the last, so the two caps face opposite ways along the spline. Back pairs them
                // the other way round.
                if ((normalDirection & NormalDirection.Front) != 0)
                {
                    tempTriangles.AddRange(tempTrianglesAdd);
                    for (int i = 0; i < arr.Length; i++)
                    {
                        tempTriangles.Add(pointOffset + arr[i]);
                    }
                }
                if ((normalDirection & NormalDirection.Back) != 0)
                {
                    tempTriangles.AddRange(arr);
                    for (int i = 0; i < tempTrianglesAdd.Count; i++)
                    {
                        tempTriangles.Add(pointOffset + tempTrianglesAdd[i]);
                    }
                }
            }
            else
            {
                // Start of the inner shell's first ring. The tables below pair outer ring vertex k
                // with inner vertex k+pointOffset.
                int pointOffset = rlt.vertices.Length / 2;
                List<int> tempTrianglesAdd = new List<int>();

                // Twelve triangles, two per ring edge, fill the frame between the outer and inner
                // hexagons of the first rings.
                if (mirrorDirection == MirrorDirection.Horizontal)
                {
                    int[] iss = new int[]
                    {0,1,pointOffset,
                         1,1+pointOffset,pointOffset,

                         1,2+pointOffset,1+pointOffset,
                         2,2+pointOffset,1,

                         2,3+pointOffset,2+pointOffset,
                         3,3+pointOffset,2,

                         3,4,3+pointOffset,
                         4,4+pointOffset,3+pointOffset,

                         4,5+pointOffset,4+pointOffset,
                         5,5+pointOffset,4,

                          5,0,5+pointOffset,
                         0,pointOffset,5+pointOffset};
                    tempTrianglesAdd.AddRange(iss);
                }
                else if (mirrorDirection == MirrorDirection.Vertical)
                {
                    // The same frame for the Vertical layout's vertex order.
                    int[] iss = new int[]
                        {
                            4,5,4+pointOffset,
                            5+pointOffset,4+pointOffset,5,
                            pointOffset,4+pointOffset,5,
                            5,0,pointOffset,
                            0,1+pointOffset,pointOffset,
                            0,1,1+pointOffset,
                            1,2,1+pointOffset,
                            2,2+pointOffset,1+pointOffset,
                            2,3+pointOffset,2+pointOffset,
                            2,3,3+pointOffset,
                            3,4,3+pointOffset,
                            4,4+pointOffset,3+pointOffset,
                        };
                    tempTrianglesAdd.AddRange(iss);
                }

                int[] arr = new int[tempTrianglesAdd.Count];
                // Recomputed as the first index of the last outer ring. Adding it to values that
                // already hold the old offset shifts outer k to the last outer ring and inner
                // k+Length/2 to the last inner ring. Example: 60 vertices per shell gives 54, so
                // inner index 60+k becomes 114+k.
                pointOffset = rlt.vertices.Length / 2 - eachSectionVertiesCount;
                // Reverses winding exactly as in the solid case.
                for (int i = 0; i < tempTrianglesAdd.Count; i++)
                {
                    if (i % 3 == 0)
                    {
                        arr[i] = tempTrianglesAdd[i];
                    }
                    else if (i % 3 == 1)
                    {
                        arr[i] = tempTrianglesAdd[i + 1];
                    }
                    else if (i % 3 == 2)
                    {
                        arr[i] = tempTrianglesAdd[i - 1];
                    }
                }
                if ((normalDirection & NormalDirection.Front) != 0)
                {
                    tempTriangles.AddRange(tempTrianglesAdd);
                    for (int i = 0; i < arr.Length; i++)
                    {
                        tempTriangles.Add(pointOffset + arr[i]);
                    }
                }
                if ((normalDirection & NormalDirection.Back) != 0)
                {
                    tempTriangles.AddRange(arr);
                    for (int i = 0; i < tempTrianglesAdd.Count; i++)
                    {
                        tempTriangles.Add(pointOffset + tempTrianglesAdd[i]);
                    }
                }
            }
            // Only the index list changes; vertices and UVs from the shells are kept.
            rlt.triangles = tempTriangles.ToArray();
        }

        // Bounds and normals are recomputed after the caps are added, replacing the normals from
        // CreateRectangleMesh.
        rlt.RecalculateBounds();
        rlt.RecalculateNormals();

        SetMesh(rlt);
        base.UpdateMesh();
    }

    /// <summary>
    /// 创建长方体
    /// </summary>
    Mesh CreateRectangleMesh(int eachSectionVertiesCount, Vector2 percentValue, NormalDirection targetNormalDiretion)
    {
        // Builds one shell: one ring of eachSectionVertiesCount vertices per TF, joined ring to
        // ring. percentValue scales the ring relative to rectangeSize, and targetNormalDiretion
        // picks which windings are emitted.
        int segmentCounts = meshSegmentPointTfs.Count;
        Mesh mesh = new Mesh();
        Vector3[] vertices = new Vector3[segmentCounts * eachSectionVertiesCount];
        Vector4[] tangents = new Vector4[vertices.Length];
        // Constant tangent and normal for every vertex; RecalculateNormals later replaces the
        // normals.
        Vector4 tangent = new Vector4(1f, 0f, 0f, 1.0f);
        Vector3[] normals = new Vector3[vertices.Length];
        Vector3 normal = new Vector3(0, 1f, 0);
        List<int> triangles = new List<int>();

        // Starting values only; each ring overwrites both directions before use.
        Vector3 rightDir = this.worldRightDirection;
        Vector3 upDir = this.worldUpDirection;
        Vector3 tempCaculatePoint = Vector3.zero;
        Vector3 tempPreviousDir = Vector3.zero;
        Vector3 tempNextDir = Vector3.zero;
        Vector3 tempNextOrPreviousDir = Vector3.zero;
        float tempTfValue = 0;
        for (int i = 0; i < vertices.Length; i++)
        {
            // The work runs once per ring, at its first index; the inner j loop then fills all six
            // vertices of that ring.
            if (i % eachSectionVertiesCount == 0)
            {
                int tempSectionCount = i / eachSectionVertiesCount;

                tempTfValue = meshSegmentPointTfs[tempSectionCount];
                tempCaculatePoint = Interpolate(targetCurvySpline,
                    tempTfValue, useWorldPosition);

                // Half extents; for example, rectangeSize (4,2) with percentValue (0.5,0.5) gives
                // 1 and 0.5.
                float tempOwnCaculateWidth = rectangeSize.x * 0.5f * percentValue.x;
                float tempOwnCaculateHeight = rectangeSize.y * 0.5f * percentValue.y;

                // The orientation comes from the transform of the spline segment that contains
                // this TF.
                if (this.pointDirectionType == PointDirectionType.SegmentControlPoint)
                {
                    //获取控制点的上向量及右向量
                    CurvySplineSegment cp = CurvySplineAdapter.TfToSegment(targetCurvySpline, tempTfValue);
                    upDir = cp.transform.up;
                    rightDir = cp.transform.right;
                }
                else
                {
                    // Mitre mode for TFs strictly inside the spline: up vectors are sampled
                    // slightly before and after the TF and averaged.
                    if (this.pointDirectionType == PointDirectionType.CaculateDirection
                        && tempTfValue != 0 && tempTfValue != 1 &&
                        tempSectionCount != segmentCounts)
                    {
                        // Sampling step in TF; a spline of length 50 gives 0.01 and one of length
                        // 200 gives 0.005.
                        float tfStep = Mathf.Min(0.01f, 1 / targetCurvySpline.Length);
                        tempPreviousDir = CurvySplineAdapter.TfToUpward(targetCurvySpline, tempTfValue - tfStep);
                        tempNextDir = CurvySplineAdapter.TfToUpward(targetCurvySpline, tempTfValue + tfStep);
                        // Dividing the unit average by the cosine of its angle to one sample
                        // lengthens it at bends. Samples 60° apart give 30° and a factor of about
                        // 1.155, which pushes ring corners outward.
                        tempNextOrPreviousDir = (tempPreviousDir + tempNextDir) / 2f;
                        tempNextOrPreviousDir = tempNextOrPreviousDir.normalized;
                        //与前一点的向量夹角
                        var angle = Vector3.Angle(tempPreviousDir, tempNextOrPreviousDir);
                        upDir = tempNextOrPreviousDir / Mathf.Cos(angle * Mathf.Deg2Rad);

                        // Right vectors are sampled as up crossed with forward at the two TFs and
                        // mitred the same way.
                        tempPreviousDir = Vector3.Cross(tempPreviousDir,
                            CurvySplineAdapter.TfToForward(targetCurvySpline, tempTfValue - tfStep));

                        tempNextDir = Vector3.Cross(tempNextDir,
                            CurvySplineAdapter.TfToForward(targetCurvySpline, tempTfValue + tfStep));

                        tempNextOrPreviousDir = (tempPreviousDir + tempNextDir) / 2f;
                        tempNextOrPreviousDir = tempNextOrPreviousDir.normalized;
                        //与前一点的向量夹角
                        angle = Vector3.Angle(tempPreviousDir, tempNextOrPreviousDir);
                        rightDir = tempNextOrPreviousDir / Mathf.Cos(angle * Mathf.Deg2Rad);
                    }
                    else
                    {
                        // At the spline ends, and in the remaining mode, the frame at the TF
                        // itself is used.
                        upDir = CurvySplineAdapter.TfToUpward(targetCurvySpline, tempTfValue);
                        rightDir = Vector3.Cross(upDir,
                            CurvySplineAdapter.TfToForward(targetCurvySpline, tempTfValue));
                    }
                }

                //向量归入类本地位置
                upDir = targetCurvySpline.transform.InverseTransformDirection(upDir);
                rightDir = targetCurvySpline.transform.InverseTransformDirection(rightDir);

                for (int j = 0; j < eachSectionVertiesCount; j++)
                {
                    //解决两种方式
                    if (this.mirrorDirection == MirrorDirection.Horizontal)
                    {
                        // Horizontal ring order: top-left, top-middle, top-right, bottom-right,
                        // bottom-middle, bottom-left, where top is +up and right is +right.
                        if (j == 0)
                        {
                            vertices[i + j] = tempCaculatePoint -
                                1 * tempOwnCaculateWidth * rightDir +
                                1 * tempOwnCaculateHeight * upDir;
                        }
                        else if (j == 1)
                        {
                            vertices[i + j] = tempCaculatePoint +
                                1 * tempOwnCaculateHeight * upDir;
                        }
                        else if (j == 2)
                        {
                            vertices[i + j] = tempCaculatePoint +
                                1 * tempOwnCaculateWidth * rightDir +
                                1 * tempOwnCaculateHeight * upDir;
                        }
                        else if (j == 3)
                        {
                            vertices[i + j] = tempCaculatePoint +
                                1 * tempOwnCaculateWidth * rightDir -
                                1 * tempOwnCaculateHeight * upDir;
                        }
                        else if (j == 4)
                        {
                            vertices[i + j] = tempCaculatePoint -
                                1 * tempOwnCaculateHeight * upDir;
                        }
                        else
                        {
                            vertices[i + j] = tempCaculatePoint -
                                1 * tempOwnCaculateWidth * rightDir -
                                1 * tempOwnCaculateHeight * upDir;
                        }
                    }
                    else
                    {
                        // Vertical ring order: top-left, top-right, middle-right, bottom-right,
                        // bottom-left, middle-left.
                        if (j == 0)
                        {
                            vertices[i + j] = tempCaculatePoint -
                                1 * tempOwnCaculateWidth * rightDir +
                                1 * tempOwnCaculateHeight * upDir;
                        }
                        else if (j == 1)
                        {
                            vertices[i + j] = tempCaculatePoint +
                                1 * tempOwnCaculateWidth * rightDir +
                                1 * tempOwnCaculateHeight * upDir;
                        }
                        else if (j == 2)
                        {
                            vertices[i + j] = tempCaculatePoint +
                                1 * tempOwnCaculateWidth * rightDir;
                        }
                        else if (j == 3)
                        {
                            vertices[i + j] = tempCaculatePoint +
                                1 * tempOwnCaculateWidth * rightDir -
                                1 * tempOwnCaculateHeight * upDir;
                        }
                        else if (j == 4)
                        {
                            vertices[i + j] = tempCaculatePoint -
                                1 * tempOwnCaculateWidth * rightDir -
                                1 * tempOwnCaculateHeight * upDir;
                        }
                        else
                        {
                            vertices[i + j] = tempCaculatePoint -
                                1 * tempOwnCaculateWidth * rightDir;
                        }
                    }
                }
            }
        }

        for (int i = 0; i < vertices.Length; i++)
        {
            tangents[i] = tangent;
            normals[i] = normal;
        }

        // Front winding: for each pair of adjacent rings, each ring edge becomes a quad of two
        // triangles.
        if ((targetNormalDiretion & NormalDirection.Front) != 0)
        {
            // Each ring pair has six edges, each giving two triangles of three indices. A single
            // ring gives a length of zero and no triangles.
            int allTriangleCount = (segmentCounts - 1) * eachSectionVertiesCount * 3 * 2;
            int[] frontTriangles = new int[allTriangleCount];

            for (int l = segmentCounts - 1, s = 0; s < l; s++)
            {
                int piceCount = s;
                for (int e = 0; e < eachSectionVertiesCount; e++)
                {
                    // On the last edge, subtracting the ring size wraps e+1 back to index 0 of the
                    // same ring. For s=0, e=5 this gives (5,11,6) and (5,6,0).
                    int extraPicePointCount = 0;
                    if (e == eachSectionVertiesCount - 1)
                    {
                        extraPicePointCount = eachSectionVertiesCount;
                    }
                    // Each ring pair owns 36 slots and each edge owns 6 of them.
                    int extraChangePicePointCount = piceCount * eachSectionVertiesCount * 3 * 2 + e * 3 * 2;
                    frontTriangles[extraChangePicePointCount] =
                        piceCount * eachSectionVertiesCount + e;
                    frontTriangles[extraChangePicePointCount + 1] =
                        (piceCount + 1) * eachSectionVertiesCount + e;
                    frontTriangles[extraChangePicePointCount + 2] =
                        (piceCount + 1) * eachSectionVertiesCount + e + 1 - extraPicePointCount;

                    frontTriangles[extraChangePicePointCount + 3] =
                        piceCount * eachSectionVertiesCount + e;
                    frontTriangles[extraChangePicePointCount + 4] =
                        (piceCount + 1) * eachSectionVertiesCount + e + 1 - extraPicePointCount;
                    frontTriangles[extraChangePicePointCount + 5] =
                        piceCount * eachSectionVertiesCount + e + 1 - extraPicePointCount;
                }
            }
            triangles.AddRange(frontTriangles);
        }

        // The same quads as Front, with the second and third index of each triangle swapped.
        if ((targetNormalDiretion & NormalDirection.Back) != 0)
        {
            int allTriangleCount = (segmentCounts - 1) * eachSectionVertiesCount * 3 * 2;
            int[] backTriangles = new int[allTriangleCount];

            for (int l = segmentCounts - 1, s = 0; s < l; s++)
            {
                int piceCount = s;
                for (int e = 0; e < eachSectionVertiesCount; e++)
                {
                    int extraPicePointCount = 0;
                    if (e == eachSectionVertiesCount - 1)
                    {
                        extraPicePointCount = eachSectionVertiesCount;
                    }
                    int extraChangePicePointCount = piceCount * eachSectionVertiesCount * 3 * 2 + e * 3 * 2;
                    backTriangles[extraChangePicePointCount] =
                        piceCount * eachSectionVertiesCount + e;
                    backTriangles[extraChangePicePointCount + 1] =
                        (piceCount + 1) * eachSectionVertiesCount + e + 1 - extraPicePointCount;
                    backTriangles[extraChangePicePointCount + 2] =
                        (piceCount + 1) * eachSectionVertiesCount + e;

                    backTriangles[extraChangePicePointCount + 3] =
                        piceCount * eachSectionVertiesCount + e;
                    backTriangles[extraChangePicePointCount + 4] =
                        piceCount * eachSectionVertiesCount + e + 1 - extraPicePointCount;
                    backTriangles[extraChangePicePointCount + 5] =
                        (piceCount + 1) * eachSectionVertiesCount + e + 1 - extraPicePointCount;
                }
            }
            triangles.AddRange(backTriangles);
        }

        mesh.vertices = vertices;
        mesh.tangents = tangents;
        mesh.normals = normals;
        mesh.triangles = triangles.ToArray();

        // Normals come from the triangles here; the constant ones set above do not survive.
        mesh.RecalculateNormals();
        // UVs are computed last because UpdateMeshUv reads mesh.vertices.
        UpdateMeshUv(mesh, eachSectionVertiesCount);
        return mesh;
    }

    /// <summary>
    /// V is a fixed value per ring position, and U grows with the distance each vertex travels from
    /// the previous ring, divided by textureUnitSize.x. It expects vertices grouped in rings in the
    /// order CreateRectangleMesh writes them.
    /// </summary>
    public void UpdateMeshUv(Mesh mesh, int eachSectionVertiesCount)
    {
        if (mesh == null) { return; }

        Vector3[] vertices = mesh.vertices;
        Vector2[] uvs = new Vector2[vertices.Length];

        // The V table is centred on 0.5 plus textureUVOffset.y and uses the full rectangeSize, not
        // percentValue, so the inner shell gets the same V values. Vertical example with size
        // (2,1), textureUnitSize.y 1 and zero offset: -0.5, 1.5, 2, 1.5, -0.5, -1.
        float yUvBase = 0.5f;
        List<float> tempHeightUvValueList = new List<float>();

        // For Horizontal, the middle vertices 1 and 4 lie half the width plus half the height from
        // the centre, and the corners lie half the height from it.
        if (this.mirrorDirection == MirrorDirection.Horizontal)
        {
            tempHeightUvValueList.Add(yUvBase - rectangeSize.y / 2f / textureUnitSize.y + this.textureUVOffset.y);
            tempHeightUvValueList.Add(yUvBase - (rectangeSize.x / 2f + rectangeSize.y / 2f) / textureUnitSize.y + this.textureUVOffset.y);
            tempHeightUvValueList.Add(yUvBase - rectangeSize.y / 2f / textureUnitSize.y + this.textureUVOffset.y);

            tempHeightUvValueList.Add(yUvBase + rectangeSize.y / 2f / textureUnitSize.y + this.textureUVOffset.y);
            tempHeightUvValueList.Add(yUvBase + (rectangeSize.x / 2f + rectangeSize.y / 2f) / textureUnitSize.y + this.textureUVOffset.y);
            tempHeightUvValueList.Add(yUvBase + rectangeSize.y / 2f / textureUnitSize.y + this.textureUVOffset.y);
        }
        else
        {
            tempHeightUvValueList.Add(yUvBase - rectangeSize.x / 2f / textureUnitSize.y + this.textureUVOffset.y);
            tempHeightUvValueList.Add(yUvBase + rectangeSize.x / 2f / textureUnitSize.y + this.textureUVOffset.y);

            tempHeightUvValueList.Add(yUvBase + (rectangeSize.x / 2f + rectangeSize.y / 2f) / textureUnitSize.y + this.textureUVOffset.y);

            tempHeightUvValueList.Add(yUvBase + rectangeSize.x / 2f / textureUnitSize.y + this.textureUVOffset.y);
            tempHeightUvValueList.Add(yUvBase - rectangeSize.x / 2f / textureUnitSize.y + this.textureUVOffset.y);

            tempHeightUvValueList.Add(yUvBase - (rectangeSize.x / 2f + rectangeSize.y / 2f) / textureUnitSize.y + this.textureUVOffset.y);
        }
        float previousSetionFrontUVValue = 0;
        float frontUVValue = 0;

        for (int i = 0; i < vertices.Length; i++)
        {
            if (i % eachSectionVertiesCount == 0)
            {
                frontUVValue = 0;
                for (int j = 0; j < eachSectionVertiesCount; j++)
                {
                    uvs[i + j].y = tempHeightUvValueList[j];

                    // Every vertex of the first ring starts at textureUVOffset.x.
                    if (i + j < eachSectionVertiesCount)
                    {
                        uvs[i + j].x = this.textureUVOffset.x;
                    }
                    else
                    {
                        //平均数
                        float tempX = previousSetionFrontUVValue;
                        if (this.uvMode == SectionVerticalUvMode.ControlPointPosition)
                        {
                            tempX = previousSetionFrontUVValue;
                        }
                        else if (this.uvMode == SectionVerticalUvMode.VerticsPositionBeforeControlPointPosition)
                        {
                            tempX = uvs[i + j - eachSectionVertiesCount].x;
                        }
                        else if (this.uvMode == SectionVerticalUvMode.VerticsAndControlPointPosition)
                        {
                            tempX = previousSetionFrontUVValue +
                                (uvs[i + j - eachSectionVertiesCount].x - previousSetionFrontUVValue) * 0.5f;
                        }

                        // Example: previous ring average 0, this vertex's previous U 0.4,
                        // ring-to-ring distance 3, textureUnitSize.x 1.5. ControlPointPosition
                        // gives 2, VerticsPositionBeforeControlPointPosition gives 2.4 and
                        // VerticsAndControlPointPosition gives 2.2.
                        uvs[i + j].x = tempX + (vertices[i + j] -
                        vertices[i + j - eachSectionVertiesCount]).magnitude / textureUnitSize.x;
                    }
                    frontUVValue += uvs[i + j].x;
                }

                // The ring's average U becomes the ControlPointPosition base for the next ring.
                previousSetionFrontUVValue = frontUVValue / eachSectionVertiesCount;
            }
        }
        // The inherited repeat handling gets the array by reference before it is assigned to the
        // mesh.
        CheckUvRepeation(ref uvs, uvRepeatDirection, UVRepeatDirection.Horizontal);
        mesh.uv = uvs;
    }

    /// <summary>
    /// The ring layout chosen by mirrorDirection.
    /// </summary>
    public enum MirrorDirection
    {
        Horizontal = 0,
        Vertical = 1,
    }
}
