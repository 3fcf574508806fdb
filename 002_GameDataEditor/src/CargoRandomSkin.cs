/*
 * Gives a cargo a random look by choosing a random mesh and a random material and applying them to
 * the target filter and renderer at Start. Context menu entries rerun the choice, reapply the
 * stored indices, or fill the mesh array from a set of mesh filters.
 */
using System;
using UnityEngine;

public class CargoRandomSkin : MonoBehaviour
{
    public MeshFilter targetCargoMeshFilter;
    public MeshRenderer targetCargoRenderer;

    public Mesh[] cargoMeshes;
    public MeshFilter[] cargoMeshFilters;
    public Material[] cargoMaterials;

    public int meshIndex;
    public int materialIndex;

    public void Reset()
    {
        // Reset is called by the Unity editor when the component is added or reset.
        targetCargoMeshFilter = gameObject.GetComponent<MeshFilter>();
        targetCargoRenderer = gameObject.GetComponent<MeshRenderer>();
    }
    void Start()
    {
        RandomCargoSkin();
    }

    [ContextMenu("RandomCargoSkin")]
    public void RandomCargoSkin()
    {
        if (cargoMeshes.Length > 0)
        {
            // The range runs from 0 to n*100-1, and the modulo turns it into an index from 0 to
            // n-1; with 3 meshes, a roll of 157 gives index 1.
            meshIndex = UnityEngine.Random.Range(0, cargoMeshes.Length * 100) % cargoMeshes.Length;
        }
        if (cargoMaterials.Length > 0)
        {
            materialIndex = UnityEngine.Random.Range(0, cargoMaterials.Length * 100) % cargoMaterials.Length;
        }
        FreshCargo();
    }
    [ContextMenu("FreshCargo")]
    public void FreshCargo()
    {
        // An empty array leaves the current mesh or material in place.
        if (cargoMeshes.Length > 0)
        {
            targetCargoMeshFilter.sharedMesh = cargoMeshes[meshIndex];
        }
        if (cargoMaterials.Length > 0)
        {
            targetCargoRenderer.sharedMaterial = cargoMaterials[materialIndex];
        }
    }
    [ContextMenu("GetCargoMesh")]
    public void GetCargoMesh()
    {
        // The array is replaced, not appended to, so its order matches cargoMeshFilters.
        cargoMeshes = new Mesh[cargoMeshFilters.Length];
        for (int i = 0; i < cargoMeshFilters.Length; i++)
        {
            cargoMeshes[i] = cargoMeshFilters[i].sharedMesh;
        }
    }
}
