// Stand-in for the Unity engine: ParticleSystem with its main module and start color (it remembers whether it plays).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_Playing;
        MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);

        public MainModule main => new MainModule(this);
        public void Play() => Set(true);
        public void Stop() => Set(false);
        void Set(bool on)
        {
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.m_Playing = on;
        }

        // A view of the system's settings; setting through a copy writes to the system.
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public MinMaxGradient startColor { get => m_System.m_StartColor; set => m_System.m_StartColor = value; }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
