/*
 * Finds the lowest vertex height of the shared mesh and moves the object up or down through a
 * TransformAdjust on the same object. That component is added if missing and set to add a
 * world-space position offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class PivotBottomOffset : MonoBehaviour
{
    public float offset = 0;
    public float lowest = 0;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    [ContextMenu("CaculateOffset")]
    public void CaculateOffset()
    {
        MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
        List<Vector3> vertices = new List<Vector3>();
        vertices.AddRange(meshFilter.sharedMesh.vertices);
        // With no vertices, lowest stays at float.MaxValue.
        lowest = float.MaxValue;
        for (int i = 0; i < vertices.Count; i++)
        {
            if(vertices[i].y < lowest)
            {
                lowest = vertices[i].y;
            }
        }
        // World y minus a mesh-space height, unscaled: y 5 and lowest -1 give an offset of 6.
        offset = gameObject.transform.position.y - lowest;
    }
    [ContextMenu("MoveOffset")]
    public void MoveOffset()
    {
        MoveTargetOffset(offset);
    }
    [ContextMenu("MoveLower")]
    public void MoveLower()
    {
        MoveTargetOffset(lowest);
    }
    [ContextMenu("SetGroudPosition")]
    public void SetGroudPosition()
    {
        // With y 5 and lowest -1, this passes -4 as the upward offset.
        MoveTargetOffset(-transform.position.y - lowest);
    }
    public void MoveTargetOffset(float targetOffset)
    {
        TransformAdjust transformAdjust = gameObject.GetComponent<TransformAdjust>();
        if (transformAdjust == null)
        {
            transformAdjust = gameObject.AddComponent<TransformAdjust>();
        }
        // Every call overwrites these settings, so earlier values on the component are replaced.
        transformAdjust.targetSpace = TransformAdjustSpace.World;
        transformAdjust.targetProperties = TransformProperties.Position;
        transformAdjust.targetCaculation = TransformAdjustCalculation.Addition;
        transformAdjust.adjustValue = Vector3.up * targetOffset;
        transformAdjust.Adjust();
    }
}
