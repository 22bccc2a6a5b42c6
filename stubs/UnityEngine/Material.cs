// Stand-in for the Unity engine: Material, named after its shader, and the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Values live in a dictionary owned by each material, and the copy constructor duplicates it,
    /// so later sets on a copy stay apart from its source.
    /// </summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values;

        public Material(Shader shader)
        {
            name = shader != null ? shader.name : "";
            m_Values = new Dictionary<string, object>();
        }
        public Material(Material source)
        {
            name = source.name;
            m_Values = new Dictionary<string, object>(source.m_Values);
        }

        T Get<T>(string key, T fallback) => m_Values.TryGetValue(key, out var v) && v is T t ? t : fallback;
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        void SetTexture(string key, Texture value) => m_Values[key] = value;
        Texture GetTexture(string key) => Get<Texture>(key, null);
        public void SetFloat(string key, float value) => m_Values[key] = value;
        public void SetTextureScale(string key, Vector2 value) => m_Values[key + "_ST"] = value;
    }
}
