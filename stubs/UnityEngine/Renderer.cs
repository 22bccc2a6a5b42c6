// Stand-in for the Unity engine: Renderer, the base of the renderers, with its material (state only, nothing is drawn).
namespace UnityEngine
{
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
}
