/*
 * Counts the triangles of the meshes on this object, or on it and its children, and writes the
 * total into the object's name after a colon.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriangleCounter : MonoBehaviour
{
    public bool includeChildrend;
    public bool includeInactive;

    public List<MeshFilter> filterList = new List<MeshFilter>();

    public List<SkinnedMeshRenderer> skinMesh = new List<SkinnedMeshRenderer>();

    [ContextMenu("CountTriangle")]
    public void CountTriangle()
    {
        // Cleared each run, so the lists show exactly the components counted last.
        filterList.Clear();
        skinMesh.Clear();
        int targetNum;
        if (includeChildrend)
        {
            filterList.AddRange(gameObject.GetComponentsInChildren<MeshFilter>(includeInactive));
        }
        else
        {
            MeshFilter mesh = gameObject.GetComponent<MeshFilter>();
            if (mesh != null)
            {
                filterList.Add(mesh);
            }
        }

        targetNum = 0;
        for (int i = 0; i < filterList.Count; i++)
        {
            if (filterList[i].sharedMesh != null)
            {
                // The index list covers all submeshes at three indices per triangle; a shared mesh
                // is counted once for each component that uses it.
                targetNum += filterList[i].sharedMesh.triangles.Length / 3;
            }
        }


        if (includeChildrend)
        {
            skinMesh.AddRange(gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(includeInactive));
        }
        else
        {
            SkinnedMeshRenderer mesh = gameObject.GetComponent<SkinnedMeshRenderer>();
            if (mesh != null)
            {
                skinMesh.Add(mesh);
            }
        }
        for (int i = 0; i < skinMesh.Count; i++)
        {
            if (skinMesh[i].sharedMesh != null)
            {
                targetNum += skinMesh[i].sharedMesh.triangles.Length / 3;
            }
        }

        RenameWithCountNumber(targetNum);
    }
    public void RenameWithCountNumber(int num)
    {
        // Everything from the first colon on is dropped before appending, so Car:1200 becomes
        // Car:3400 on a recount instead of stacking counts, and a name that already held a colon
        // is cut there too.
        int i = gameObject.name.IndexOf(":");
        if (i != -1)
        {
            gameObject.name = gameObject.name.Substring(0, i);
        }
        gameObject.name = gameObject.name + ":" + num;
    }
}
