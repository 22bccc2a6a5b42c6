// Stand-in for the Unity engine: LineRenderer (state only, nothing is drawn).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Points sit in an array that positionCount resizes, and SetPositions fills only the slots
    /// that already exist.
    /// </summary>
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
}
