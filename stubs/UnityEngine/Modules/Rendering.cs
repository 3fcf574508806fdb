// Stand-in for Unity's rendering side: Camera, Renderer and its kinds, Material, Shader, Light, Projector, LensFlare, Gizmos (nothing is drawn; values set are kept; Renderer.material gives a per-renderer copy as in Unity).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera")); } }
        public RenderTexture targetTexture { get; set; }
        public float[] layerCullDistances { get; set; } = new float[32];
        public void Render() { }
        public bool RenderToCubemap(Cubemap cubemap) { return cubemap != null; }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader, whereas Unity returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            if (shader == null) throw new ArgumentNullException("shader");
            this.shader = shader; name = "New Material";
            props["_Color"] = Color.white; props["_MainTex"] = null;
        }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            foreach (var p in source.props) props[p.Key] = p.Value;
        }

        /// <summary>
        /// True for _Color, _MainTex and any name set so far, whereas Unity answers from the
        /// shader's properties.
        /// </summary>
        public bool HasProperty(string name) { return props.ContainsKey(name); }
        T Get<T>(string name, T def) { return props.TryGetValue(name, out var v) && v is T t ? t : def; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Vector2 mainTextureOffset
        {
            get { var v = Get("_MainTex_ST", new Vector4(1, 1, 0, 0)); return new Vector2(v.z, v.w); }
            set { var v = Get("_MainTex_ST", new Vector4(1, 1, 0, 0)); props["_MainTex_ST"] = new Vector4(v.x, v.y, value.x, value.y); }
        }

        public void SetColor(string name, Color value) { props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.clear); }
        public void SetFloat(string name, float value) { props[name] = value; }
        public void SetTexture(string name, Texture value) { props[name] = value; }
    }

    public class Renderer : Component
    {
        Material _shared;
        [NonSerialized] Material _own;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return _shared; } set { _shared = value; } }
        public Material material
        {
            get
            {
                if (_shared != null && (object)_shared != _own) _shared = _own = new Material(_shared) { name = _shared.name + " (Instance)" };
                return _shared;
            }
            set { _shared = _own = value; }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public sealed class TrailRenderer : Renderer { }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public sealed class Projector : Behaviour
    {
        public float orthographicSize { get; set; } = 10f;
    }

    public sealed class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1f;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
