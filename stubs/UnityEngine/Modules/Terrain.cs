// Stand-in for Unity's Terrain, TerrainData and TerrainCollider (the heightmap is kept in a float[,], indexed [y, x] as in Unity; nothing is drawn; a TerrainCollider has no shape for queries).
using System;

namespace UnityEngine
{
    public sealed class TreePrototype { public GameObject prefab { get; set; } }
    public sealed class SplatPrototype { public Texture2D texture { get; set; } }
    public sealed class DetailPrototype
    {
        public GameObject prototype { get; set; }
        public Texture2D prototypeTexture { get; set; }
    }
    public struct TreeInstance
    {
        public Vector3 position;
        public float widthScale, heightScale, rotation;
        public int prototypeIndex;
    }

    public sealed class TerrainData : Object
    {
        float[,] heights = new float[513, 513];
        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
        public int heightmapResolution
        {
            get { return heights.GetLength(0); }
            // Only clamped to 33 through 4097, whereas Unity also forces a power of two plus one.
            set { heights = new float[Mathf.Clamp(value, 33, 4097), Mathf.Clamp(value, 33, 4097)]; }
        }
        public TreePrototype[] treePrototypes { get; set; } = new TreePrototype[0];
        public TreeInstance[] treeInstances { get; set; } = new TreeInstance[0];
        public int treeInstanceCount { get { return treeInstances.Length; } }
        public SplatPrototype[] splatPrototypes { get; set; } = new SplatPrototype[0];
        public DetailPrototype[] detailPrototypes { get; set; } = new DetailPrototype[0];

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            int r = heightmapResolution;
            if (xBase < 0 || yBase < 0 || width < 0 || height < 0 || xBase + width > r || yBase + height > r) throw new ArgumentException("Trying to access out-of-bounds terrain height information.");
            var a = new float[height, width];
            for (int y = 0; y < height; y++) for (int x = 0; x < width; x++) a[y, x] = heights[yBase + y, xBase + x];
            return a;
        }

        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            int r = heightmapResolution, h = values.GetLength(0), w = values.GetLength(1);
            if (xBase < 0 || yBase < 0 || xBase + w > r || yBase + h > r) throw new ArgumentException("X or Y base out of bounds. Setting up to " + (xBase + w) + "x" + (yBase + h) + " while map size is " + r + "x" + r);
            for (int y = 0; y < h; y++) for (int x = 0; x < w; x++) heights[yBase + y, xBase + x] = Mathf.Clamp01(values[y, x]);
        }
    }

    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }
    }

    /// <summary>
    /// Has zero bounds, so Physics raycasts skip it, whereas in Unity they hit the terrain surface.
    /// </summary>
    public sealed class TerrainCollider : Collider { }
}
