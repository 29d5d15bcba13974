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

    // A texture that the project holds no file for is a blank 2x2 one.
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
        // No image encoder stands in here: the bytes are empty.
        public byte[] EncodeToJPG() { return new byte[0]; }
    }
}
