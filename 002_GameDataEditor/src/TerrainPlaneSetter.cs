/*
 * Converts between world points and heightmap samples of a terrain, and writes single heightmap
 * samples. targetUnit holds the world size of one sample step on x and z and the full terrain
 * height on y, so FreshUnit must run before any conversion. WorldToTerrainPostion yields a sample
 * index on x and z and a normalized height on y. SetTerrainHeight checks bounds and the chosen
 * mode before writing that height, and TerrainToWorldPosition reverses the mapping.
 */
using UnityEngine;

public class TerrainPlaneSetter : MonoBehaviour
{

    public Terrain targetTerrain;
    public Vector3 targetUnit = Vector2.one;

    public float interval = 0.25f;
    public float detectHighOffset = 1000;
    TerrainCollider terrainCollider;

    public Collider targetShadeCollider;

    public TerrainSetterMode setterMode = TerrainSetterMode.TargetHeight;

    public int testXIndex;
    public int testYIndex;
    public Transform testTransform;

    public void Reset()
    {
        targetShadeCollider = gameObject.GetComponent<Collider>();
    }

    [ContextMenu("FreshUnit")]
    public void FreshUnit()
    {
        // Samples sit on the edges of each cell, hence resolution minus one; size 1000 with
        // resolution 513 gives 1000 / 512, about 1.95 per step.
        targetUnit.x = targetTerrain.terrainData.size.x / (targetTerrain.terrainData.heightmapResolution - 1);
        // Heights are stored as 0 to 1 fractions of this value.
        targetUnit.y = targetTerrain.terrainData.size.y;
        targetUnit.z = targetTerrain.terrainData.size.z / (targetTerrain.terrainData.heightmapResolution - 1);
    }

    public enum TerrainSetterMode
    {
        TargetHeight,
        OnlyIncreaseHeight,
        OnlyDecreaseHeigh,
    }

    public Vector3 SetTerrainHeight(Vector3 worldPosition, TerrainSetterMode mode = TerrainSetterMode.TargetHeight)
    {
        Vector3 terrainPositionBeforeRound = WorldToTerrainPostion(worldPosition);
        // The index checks come first, so the height read inside IsAvailableHeight is never made
        // outside the heightmap.
        if (IsAvailableIndex(terrainPositionBeforeRound.x, targetTerrain.terrainData.heightmapResolution) &&
            IsAvailableIndex(terrainPositionBeforeRound.z, targetTerrain.terrainData.heightmapResolution) &&
            IsAvailableHeight(terrainPositionBeforeRound, mode))
        {
            float currentXIndex = terrainPositionBeforeRound.x;
            float currentYIndex = terrainPositionBeforeRound.z;
            // Writes a one-by-one block at the x index and the z index, replacing that sample with
            // the normalized height.
            targetTerrain.terrainData.SetHeights((int)(currentXIndex), (int)(currentYIndex), new float[,] { { terrainPositionBeforeRound.y } });
        }
        // The converted position is returned whether or not the write happened.
        return terrainPositionBeforeRound;
    }

    public bool IsAvailableHeight(Vector3 terrainPosition, TerrainSetterMode mode = TerrainSetterMode.TargetHeight)
    {
        bool isAvailable = false;
        // TargetHeight always allows the write; the other modes compare against the stored height,
        // and both refuse an equal height.
        if (!isAvailable && mode == TerrainSetterMode.TargetHeight)
        {
            isAvailable = true;
            return isAvailable;
        }
        float currentHeight = GetTerrainHeight((int)terrainPosition.x, (int)terrainPosition.z);

        if (!isAvailable && mode == TerrainSetterMode.OnlyIncreaseHeight &&
            currentHeight < terrainPosition.y)
        {
            isAvailable = true;
        }
        if (!isAvailable && mode == TerrainSetterMode.OnlyDecreaseHeigh &&
            currentHeight > terrainPosition.y)
        {
            isAvailable = true;
        }

        return isAvailable;
    }

    public bool IsAvailableIndex(float value,int heightmapReSolution)
    {
        // Valid indices run from 0 to resolution minus one.
        if (value >= 0 && value < heightmapReSolution)
        {
            return true;
        }
        return false;
    }

    public Vector3 WorldToTerrainPostion(Vector3 worldPosition)
    {
        Vector3 terrainPositionBeforeRound = targetTerrain.transform.InverseTransformPoint(worldPosition);
        // x and z are rounded to the nearest sample and y is only divided; a point 10 units above
        // the base of a 600-high terrain gives y of about 0.0167.
        terrainPositionBeforeRound = new Vector3(Mathf.RoundToInt(terrainPositionBeforeRound.x / targetUnit.x),
              terrainPositionBeforeRound.y / targetUnit.y, Mathf.RoundToInt(terrainPositionBeforeRound.z / targetUnit.z));
        return terrainPositionBeforeRound;
    }

    public Vector3 TerrainToWorldPosition(int x,int y)
    {
        // Here y is the z sample index, and the stored height becomes the y coordinate.
        Vector3 terrainPosition = new Vector3(x,GetTerrainHeight(x,y),y);
        return TerrainToWorldPosition(terrainPosition);
    }

    private float GetTerrainHeight(int x,int y)
    {
        return targetTerrain.terrainData.GetHeights(x, y, 1, 1)[0, 0];
    }

    public Vector3 TerrainToWorldPosition(Vector3 terrainPosition)
    {
        Vector3 terrainPositionWithUnit = new Vector3(terrainPosition.x * targetUnit.x,
           terrainPosition.y * targetUnit.y, terrainPosition.z * targetUnit.z);
        return targetTerrain.transform.TransformPoint(terrainPositionWithUnit);
    }

    [ContextMenu("SetTerrainPlane")]
    public void SetTerrainPlane()
    {
    }

    private bool IsAvailableCollider(RaycastHit hit)
    {
        bool isCorrect = false;
        if (hit.collider == targetShadeCollider)
        {
            isCorrect = true;
        }
        else if (hit.collider.transform.IsChildOf(targetShadeCollider.transform))
        {
            isCorrect = true;
        }

        return isCorrect;
    }

    [ContextMenu("GetToTargetPositionHeight")]
    public float GetToTargetPositionHeight()
    {
        float height = GetTerrainHeight(testXIndex, testYIndex);
        Debug.Log("Height :" + height);
        return height;
    }

    [ContextMenu("SetToTestPosition")]
    public void SetToTestPosition()
    {
        testTransform.position = TerrainToWorldPosition(new Vector3(testXIndex, GetToTargetPositionHeight(), testYIndex));
    }

    [ContextMenu("SetToTestHeight")]
    public void SetToTestHeight()
    {
        SetTerrainHeight(testTransform.position, setterMode);
    }
}
