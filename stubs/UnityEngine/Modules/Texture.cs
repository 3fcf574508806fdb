// Stand-in for Unity's textures, sprites and ImageConversion (Texture2D keeps its pixels, rows bottom-up as in Unity; PNG/JPG go through StbImageSharp and StbImageWriteSharp; the screen and render textures are blank, as nothing is rendered).
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT1 = 10, DXT5 = 12, RGBAHalf = 17, RGBAFloat = 20 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] _px;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { format = textureFormat; Reset(width, height); }

        void Reset(int w, int h) { width = w; height = h; _px = new Color[w * h]; }

        bool HasAlpha { get { return format != TextureFormat.RGB24 && format != TextureFormat.DXT1; } }
        /// <summary>
        /// DXT formats are stored as plain 8-bit colors here, whereas Unity's SetPixel and
        /// SetPixels fail on compressed textures.
        /// </summary>
        Color Store(Color c)
        {
            if (format == TextureFormat.RGBAHalf || format == TextureFormat.RGBAFloat) return c;
            Color32 q = c;
            Color r = q;
            if (format == TextureFormat.Alpha8) r.r = r.g = r.b = 1f;
            if (!HasAlpha) r.a = 1f;
            return r;
        }

        static int Wrap(int i, int n) { return ((i % n) + n) % n; }
        /// <summary>
        /// Coordinates always wrap as with Repeat, whereas Unity follows the texture's wrapMode.
        /// </summary>
        public Color GetPixel(int x, int y) { return _px.Length == 0 ? Color.clear : _px[Wrap(y, height) * width + Wrap(x, width)]; }
        /// <summary>
        /// Out-of-range coordinates are dropped, whereas Unity clamps or repeats them by wrapMode.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) _px[y * width + x] = Store(color); }

        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * width - 0.5f, fy = v * height - 0.5f;
            int x = Mathf.FloorToInt(fx), y = Mathf.FloorToInt(fy);
            float tx = fx - x, ty = fy - y;
            Color a = Color.Lerp(GetPixel(x, y), GetPixel(x + 1, y), tx), b = Color.Lerp(GetPixel(x, y + 1), GetPixel(x + 1, y + 1), tx);
            return Color.Lerp(a, b, ty);
        }

        public Color[] GetPixels() { return (Color[])_px.Clone(); }
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != _px.Length) throw new ArgumentException("Texture2D.SetPixels: array size does not match the texture size.");
            for (int i = 0; i < colors.Length; i++) _px[i] = Store(colors[i]);
        }

        public void Apply() { }
        /// <summary>
        /// Only the format changes and pixels keep their exact values, whereas Unity's compression
        /// loses detail.
        /// </summary>
        public void Compress(bool highQuality) { format = HasAlpha ? TextureFormat.DXT5 : TextureFormat.DXT1; }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            var rt = RenderTexture.active;
            int sw = rt != null ? rt.width : Screen.width, sh = rt != null ? rt.height : Screen.height;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    if (sx < 0 || sy < 0 || sx >= sw || sy >= sh) continue;
                    SetPixel(destX + x, destY + y, rt != null ? rt.pixels[sy * sw + sx] : Color.black);
                }
        }

        internal byte[] Bytes(int comps)
        {
            var b = new byte[width * height * comps];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = _px[y * width + x];
                    int o = ((height - 1 - y) * width + x) * comps;
                    b[o] = c.r; b[o + 1] = c.g; b[o + 2] = c.b;
                    if (comps == 4) b[o + 3] = c.a;
                }
            return b;
        }

        internal bool Load(byte[] data)
        {
            ImageResult img;
            try { img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            format = img.SourceComp == StbImageSharp.ColorComponents.RedGreenBlueAlpha || img.SourceComp == StbImageSharp.ColorComponents.GreyAlpha ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            Reset(img.Width, img.Height);
            for (int y = 0; y < img.Height; y++)
                for (int x = 0; x < img.Width; x++)
                {
                    int o = ((img.Height - 1 - y) * img.Width + x) * 4;
                    _px[y * img.Width + x] = Store(new Color32(img.Data[o], img.Data[o + 1], img.Data[o + 2], img.Data[o + 3]));
                }
            return true;
        }
    }

    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            var ms = new MemoryStream();
            new ImageWriter().WritePng(tex.Bytes(4), tex.width, tex.height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }
        public static byte[] EncodeToJPG(this Texture2D tex, int quality = 75)
        {
            var ms = new MemoryStream();
            new ImageWriter().WriteJpg(tex.Bytes(3), tex.width, tex.height, StbImageWriteSharp.ColorComponents.RedGreenBlue, ms, Mathf.Clamp(quality, 1, 100));
            return ms.ToArray();
        }
        /// <summary>
        /// markNonReadable is ignored, so the pixels stay readable.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false) { return tex.Load(data); }
    }

    public sealed class RenderTexture : Texture
    {
        internal Color[] pixels;
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; pixels = new Color[width * height]; }
    }

    public sealed class Cubemap : Texture
    {
        public TextureFormat format { get; private set; }
        public Cubemap(int width, TextureFormat textureFormat, bool mipChain) { this.width = height = width; format = textureFormat; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }
}
