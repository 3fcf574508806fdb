/*
 * Copies a terrain's prototype and instance summary into inspector lists on demand: tree prefabs,
 * tree instance count, splat textures, the distinct detail meshes and textures, and the sorted set
 * of tree prototype indices actually placed. TerrainTree turns one tree instance into readable
 * data, with its position scaled to terrain-local units.
 */
using System.Collections.Generic;
using UnityEngine;

public class TerrainDataViewer : MonoBehaviour
{
    public Terrain targetTerrain;
    public List<GameObject> prefabs = new List<GameObject>();
    public List<Texture2D> terrainTextures = new List<Texture2D>();
    public int treeCount;
    public Transform treeInstanceRoot;
    public List<int> treeId = new List<int>();

    public List<GameObject> detailObject = new List<GameObject>();
    public List<Texture> detailTexture = new List<Texture>();

    public List<int> createTreeId = new List<int>();

    public void Reset()
    {
        // Fills the target from a Terrain on the same object when the component is added or reset;
        // otherwise it stays null.
        targetTerrain = gameObject.GetComponent<Terrain>();
    }
    [ContextMenu("FreshData")]
    public void FreshData()
    {
        // Without a target nothing is refreshed, and the lists keep their old contents.
        if (targetTerrain != null)
        {

            List<TreePrototype> trees = new List<TreePrototype>();
            trees.AddRange(targetTerrain.terrainData.treePrototypes);

            prefabs.Clear();
            // Kept in prototype order, so prefabs[i] matches prototypeIndex i of a tree instance.
            for (int i = 0; i < trees.Count; i++)
            {
                prefabs.Add(trees[i].prefab);
            }
            treeCount = targetTerrain.terrainData.treeInstanceCount;

            terrainTextures.Clear();
            for (int i = 0; i < targetTerrain.terrainData.splatPrototypes.Length; i++)
            {
                terrainTextures.Add (targetTerrain.terrainData.splatPrototypes[i].texture);
            }

            detailObject.Clear();
            detailTexture.Clear();
            for (int i = 0; i < targetTerrain.terrainData.detailPrototypes.Length; i++)
            {
                // Null entries are skipped and repeats collapsed, so these lists do not line up
                // with detail prototype indices.
                if (targetTerrain.terrainData.detailPrototypes[i].prototype != null && 
                    !detailObject.Contains(targetTerrain.terrainData.detailPrototypes[i].prototype))
                {
                    detailObject.Add(targetTerrain.terrainData.detailPrototypes[i].prototype);
                }

                if (targetTerrain.terrainData.detailPrototypes[i].prototypeTexture != null &&
                    !detailTexture.Contains(targetTerrain.terrainData.detailPrototypes[i].prototypeTexture))
                {
                    detailTexture.Add(targetTerrain.terrainData.detailPrototypes[i].prototypeTexture);
                }
            }

            // Each prototype index appears once; after sorting, a terrain whose trees use
            // prototypes 2, 0, 2 gives [0, 2], showing which prefabs are placed.
            treeId.Clear();
            for (int i = 0; i < targetTerrain.terrainData.treeInstanceCount; i++)
            {
                if (!treeId.Contains(targetTerrain.terrainData.treeInstances[i].prototypeIndex))
                {
                    treeId.Add(targetTerrain.terrainData.treeInstances[i].prototypeIndex);
                }
            }
            treeId.Sort();
        }
    }

    [System.Serializable]
    public class TerrainTree
    {
        public string name;
        public Vector3 position;
        public float rotation;
        public GameObject prefab;

        public float widthScale;
        public float heightScale;

        public int index;


        public TerrainTree(TreeInstance instance, Terrain terrain)
        {
            // Instance positions are stored as 0 to 1 fractions of the terrain. With size (1000,
            // 600, 1000), (0.5, 0.1, 0.25) becomes (500, 60, 250), relative to the terrain origin.
            position = instance.position;
            position.x *= terrain.terrainData.size.x;
            position.y *= terrain.terrainData.size.y;
            position.z *= terrain.terrainData.size.z;

            rotation = instance.rotation;
            index = instance.prototypeIndex;
            prefab = terrain.terrainData.treePrototypes[instance.prototypeIndex].prefab;

            widthScale = instance.widthScale;
            heightScale = instance.heightScale;

            name = prefab.name + " --> " + index;
        }
    }
}
