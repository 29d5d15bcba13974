// Stand-in for Unity's renderers, materials, shaders and textures, written from the game's callers: they keep what is set on them (enabled, materials, colours, line points, pixels) and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_shared, m_material;
        public bool enabled { get; set; } = true;
        // As in Unity, a renderer's material is its own copy (of the one it shares with its prefab), made when first asked for.
        public Material material
        {
            get { if (m_material == null) m_material = m_shared == null ? new Material() : new Material(m_shared); return m_material; }
            set { m_material = value; }
        }
        public Material[] materials { get { return new[] { material }; } set { m_material = value != null && value.Length > 0 ? value[0] : null; } }
        internal override void ResetForCopy() { base.ResetForCopy(); m_shared = m_material ?? m_shared; m_material = null; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Bounds localBounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];
        float m_startWidth = 1f, m_endWidth = 1f;
        Color m_startColor = Color.white, m_endColor = Color.white;
        public void SetWidth(float start, float end) { m_startWidth = start; m_endWidth = end; }
        public void SetColors(Color start, Color end) { m_startColor = start; m_endColor = end; }
        public void SetVertexCount(int count) { System.Array.Resize(ref m_positions, count); }
        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
        internal override void ResetForCopy() { base.ResetForCopy(); m_positions = (Vector3[])m_positions.Clone(); }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        public Material() { }
        public Material(Shader shader) { name = shader == null ? "" : shader.name; }
        public Material(Material source)
        {
            name = source.name;
            m_colors = new Dictionary<string, Color>(source.m_colors);
            m_textures = new Dictionary<string, Texture>(source.m_textures);
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { Texture t; return m_textures.TryGetValue("_MainTex", out t) ? t : null; } set { m_textures["_MainTex"] = value; } }
        public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }
        Color GetColor(string propertyName) { Color c; return m_colors.TryGetValue(propertyName, out c) ? c : Color.white; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    // A texture that the project holds no file for is a blank 2x2 one; a PNG that it holds is read (ReadPng).
    public class Texture2D : Texture
    {
        Color[] m_pixels;
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; m_pixels = new Color[width * height]; }
        public Color GetPixel(int x, int y)
        {
            if (width <= 0 || height <= 0) return new Color(0f, 0f, 0f, 0f);
            x = ((x % width) + width) % width; y = ((y % height) + height) % height;
            return m_pixels[y * width + x];
        }
        // A PNG's pixels (8-bit RGB or RGBA, not interlaced), as Unity imports the images that the game reads by GetPixel: the IDAT
        // chunks inflated, each row unfiltered (None, Sub, Up, Average, Paeth); Unity's y counts from the bottom row.
        internal static Texture2D ReadPng(string name, byte[] png)
        {
            int at = 8, channels = 3, w = 0, h = 0;
            System.IO.MemoryStream idat = new System.IO.MemoryStream();
            while (at + 8 <= png.Length)
            {
                int length = (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3];
                string kind = System.Text.Encoding.ASCII.GetString(png, at + 4, 4);
                if (kind == "IHDR") { w = (png[at + 8] << 24) | (png[at + 9] << 16) | (png[at + 10] << 8) | png[at + 11]; h = (png[at + 12] << 24) | (png[at + 13] << 16) | (png[at + 14] << 8) | png[at + 15]; channels = png[at + 17] == 6 ? 4 : 3; }
                if (kind == "IDAT") idat.Write(png, at + 8, length);
                at += 12 + length;
            }
            idat.Position = 0;
            System.IO.MemoryStream raw = new System.IO.MemoryStream();
            using (System.IO.Compression.ZLibStream z = new System.IO.Compression.ZLibStream(idat, System.IO.Compression.CompressionMode.Decompress)) z.CopyTo(raw);
            byte[] data = raw.ToArray();
            int stride = w * channels;
            byte[] prev = new byte[stride], row = new byte[stride];
            Texture2D tex = new Texture2D(w, h) { name = name };
            for (int y = 0; y < h; y++)
            {
                int filter = data[y * (stride + 1)];
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? row[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                    int p = a + b - c, pa = System.Math.Abs(p - a), pb = System.Math.Abs(p - b), pc = System.Math.Abs(p - c);
                    int guess = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
                    row[i] = (byte)(data[y * (stride + 1) + 1 + i] + guess);
                }
                for (int x = 0; x < w; x++)
                    tex.m_pixels[(h - 1 - y) * w + x] = new Color32(row[x * channels], row[x * channels + 1], row[x * channels + 2], channels == 4 ? row[x * channels + 3] : (byte)255);
                byte[] t = prev; prev = row; row = t;
            }
            return tex;
        }
        // No image encoder stands in here: the bytes are empty.
        public byte[] EncodeToJPG() { return new byte[0]; }
    }
}
