// Stand-in for the Unity engine: renderers, materials, textures and sprites (state only, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureWrapMode { Repeat, Clamp }
    public enum SpriteMeshType { FullRect, Tight }
    public enum LineTextureMode { Stretch }

    public class Renderer : Component
    {
        Material m_Material;
        bool m_Own;
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        public Material sharedMaterial { get => m_Material; set { m_Material = value; m_Own = false; } }
        // The first read gives this renderer its own copy.
        public Material material
        {
            get
            {
                if (!m_Own)
                {
                    m_Material = m_Material != null ? new Material(m_Material) { name = m_Material.name + " (Instance)" }
                        : new Material(Shader.Find("Sprites/Default"));
                    m_Own = true;
                }
                return m_Material;
            }
            set => sharedMaterial = value;
        }

        internal override void ResetClone() => m_Own = false;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public LineTextureMode textureMode { get; set; }
        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, Math.Max(0, value));
        }
        public void SetPositions(Vector3[] positions) => Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values;
        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
            m_Values = new Dictionary<string, object>();
        }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Values = new Dictionary<string, object>(source.m_Values);
        }
        internal override Object Copy() => new Material(this);

        T Get<T>(string key, T fallback) => m_Values.TryGetValue(key, out var v) && v is T t ? t : fallback;
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetTexture(string key, Texture value) => m_Values[key] = value;
        public Texture GetTexture(string key) => Get<Texture>(key, null);
        public void SetFloat(string key, float value) => m_Values[key] = value;
        public void SetTextureScale(string key, Vector2 value) => m_Values[key + "_ST"] = value;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Reads the size from a PNG or JPEG header; other data leaves the texture as it was.
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = Big(data, 16, 4);
                height = Big(data, 20, 4);
                return true;
            }
            if (data[0] != 0xFF || data[1] != 0xD8) return false;
            for (int i = 2; i + 9 < data.Length && data[i] == 0xFF;)
            {
                int m = data[i + 1];
                if (m == 0xFF) { i++; continue; }
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    height = Big(data, i + 5, 2);
                    width = Big(data, i + 7, 2);
                    return true;
                }
                i += 2 + Big(data, i + 2, 2);
            }
            return false;
        }
        static int Big(byte[] d, int at, int n)
        {
            int v = 0;
            for (int i = 0; i < n; i++) v = (v << 8) | d[at + i];
            return v;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        // pivot is given as a fraction of the rect and kept in pixels, as Unity does.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0,
            SpriteMeshType meshType = SpriteMeshType.Tight) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }
}
