/*
 * Builds a flat polygon mesh from spline samples. It takes positions at the checked TFs, projects
 * UVs from their X and Z, gives every vertex an up normal and an X tangent, and fans triangles
 * from the first point according to the normalDirection flags.
 */
using UnityEngine;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
/// <summary>
///做一个简易的评面
/// </summary>
public class CurvySplinePlaneMaker : CurvySplineMeshMaker
{
    [ContextMenu("UpdateMesh")]
    public override void UpdateMesh()
    {
        // Does nothing at all if either reference is missing.
        if (targetMeshFilter == null || targetCurvySpline == null)
        {
            return;
        }

        Mesh tmpMesh = new Mesh();     
        // On a check error, an empty mesh is set, which clears the old geometry and reports "0
        // verts, 0 tris".
        if (GetSegmentPointTfWithCheckError(targetCurvySpline, ref meshSegmentPointTfs, Extrusion, ExtrusionParameter, FromTF, ToTF))
        {
            SetMesh(tmpMesh);
            base.UpdateMesh();
            return;
        }
    
        Vector3[] pointsPos = new Vector3[meshSegmentPointTfs.Count];
        Vector2[] pointUvs = new Vector2[pointsPos.Length];
        Vector4[] pointTangents = new Vector4[pointsPos.Length];
        Vector4 tmpTangent = new Vector4(1, 0, 0, 1);
        Vector3[] pointNormals = new Vector3[pointsPos.Length];
        Vector3 tmpNormal = new Vector3(0,1,0);
        for (int i = 0; i < pointsPos.Length; i++)
        {

            pointsPos[i] = Interpolate(targetCurvySpline, meshSegmentPointTfs[i], useWorldPosition);
            // Planar projection: x 3 and z 4 with a unit size of (2, 2) give UV (1.5, 2) before
            // the offset is added.
            pointUvs[i] = new Vector2(pointsPos[i].x / textureUnitSize.x, pointsPos[i].z / textureUnitSize.y) + textureUVOffset;
            pointTangents[i] = tmpTangent;
            pointNormals[i] = tmpNormal;
        }
   
        List<int> triangleIndex = new List<int>();
        List<Vector3> normalList = new List<Vector3>();
        if ((normalDirection & NormalDirection.Front) != 0)
        {
            // Fan from vertex 0: five points give triangles (0,1,2), (0,2,3) and (0,3,4). Two
            // points give no triangles.
            int[] towards90Triangle = new int[(pointsPos.Length - 2) * 3];
            for (int i = 0; i < pointsPos.Length - 2; i++)
            {
                towards90Triangle[i * 3] = 0;
                towards90Triangle[i * 3 + 1] = i + 1;
                towards90Triangle[i * 3 + 2] = i + 2;
            }
            triangleIndex.AddRange(towards90Triangle);

        }

        if ((normalDirection & NormalDirection.Back) != 0)
        {
            int[] towardsMinus90Triangle = new int[(pointsPos.Length - 2) * 3];
            for (int i = 0; i < pointsPos.Length - 2; i++)
            {
                // The same fan with reversed winding, so the back face shares the vertices and
                // their +Y normals.
                towardsMinus90Triangle[i * 3] = i + 2;
                towardsMinus90Triangle[i * 3 + 1] = i + 1;
                towardsMinus90Triangle[i * 3 + 2] = 0;
            }
            triangleIndex.AddRange(towardsMinus90Triangle);
         
        }
        normalList.AddRange(pointNormals);

        tmpMesh.vertices = pointsPos;

        tmpMesh.uv = pointUvs;
        tmpMesh.tangents = pointTangents;
        tmpMesh.triangles = triangleIndex.ToArray();
        tmpMesh.normals = normalList.ToArray();
        SetMesh(tmpMesh);
        base.UpdateMesh();
    }

 

 


   
}
