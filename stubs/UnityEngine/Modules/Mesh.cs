// Stand-in for Unity's Mesh, MeshFilter and StaticBatchingUtility (mesh data is kept; normals and bounds are really computed; nothing is drawn).

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
        Vector2[] _uv = new Vector2[0];
        Vector4[] _tangents = new Vector4[0];
        int[] _triangles = new int[0];

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        public Vector3[] vertices { get { return Copy(_vertices); } set { _vertices = Copy(value); RecalculateBounds(); } }
        /// <summary>
        /// Any length is kept here, and the same holds for uv and tangents; Unity rejects such an
        /// array with a logged error when its length differs from the vertex count.
        /// </summary>
        public Vector3[] normals { get { return Copy(_normals); } set { _normals = Copy(value); } }
        public Vector2[] uv { get { return Copy(_uv); } set { _uv = Copy(value); } }
        public Vector4[] tangents { get { return Copy(_tangents); } set { _tangents = Copy(value); } }
        public int vertexCount { get { return _vertices.Length; } }
        public Bounds bounds { get; set; }
        public int[] triangles
        {
            get { return Copy(_triangles); }
            set { if (Valid(value)) { _triangles = Copy(value); RecalculateBounds(); } }
        }

        bool Valid(int[] t)
        {
            string e = t == null || t.Length % 3 != 0 ? "the index count must be a multiple of 3" : null;
            if (e == null) foreach (int i in t) if (i < 0 || i >= _vertices.Length) { e = "index " + i + " is out of bounds of " + _vertices.Length + " vertices"; break; }
            if (e != null) Debug.LogError("Failed setting triangles: " + e + ".");
            return e == null;
        }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Vector3 min = _vertices[0], max = _vertices[0];
            foreach (var v in _vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[_vertices.Length];
            var s = _triangles;
            for (int i = 0; i + 2 < s.Length; i += 3)
            {
                Vector3 a = _vertices[s[i]], b = _vertices[s[i + 1]], c = _vertices[s[i + 2]];
                Vector3 f = Vector3.Cross(b - a, c - a);
                n[s[i]] += f; n[s[i + 1]] += f; n[s[i + 2]] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            _normals = n;
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh _shared;
        [System.NonSerialized] Mesh _own;
        public Mesh sharedMesh { get { return _shared; } set { _shared = value; _own = null; } }
        public Mesh mesh
        {
            get
            {
                if (_shared == null) return null;
                if ((object)_own != _shared) { _own = Instantiate(_shared); _own.name = _shared.name + " Instance"; _shared = _own; }
                return _own;
            }
            set { _shared = _own = value; }
        }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>
        /// Does nothing, whereas Unity combines the static meshes under the root into batches.
        /// </summary>
        public static void Combine(GameObject staticBatchRoot) { }
    }
}
