// Stand-in for the Unity engine: ParticleSystem with its main module and start color (nothing is drawn).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);

        public MainModule main => new MainModule(this);
        public void Play() { }
        public void Stop() { }

        // A view of the system's settings; setting through a copy writes to the system.
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public MinMaxGradient startColor { set => m_System.m_StartColor = value; }
        }

        public struct MinMaxGradient
        {
            Color m_Color;
            public MinMaxGradient(Color color) { m_Color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
