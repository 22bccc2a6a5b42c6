// Stand-in for the Unity engine: Animator, ParticleSystem, AudioClip and AudioSource (they remember what plays).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        // The state last asked for with Play (stand-in only, for the host to read).
        public string CurrentState { get; private set; }
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => CurrentState = stateName;
    }

    public class ParticleSystem : Component
    {
        bool m_Playing;
        MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);

        public bool isPlaying => m_Playing;
        public bool isStopped => !m_Playing;
        public MainModule main => new MainModule(this);
        public void Play(bool withChildren = true) => Set(true, withChildren);
        public void Stop(bool withChildren = true) => Set(false, withChildren);
        void Set(bool on, bool withChildren)
        {
            if (!withChildren) m_Playing = on;
            else foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.m_Playing = on;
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

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    // Plays nothing; isPlaying is true for the clip's length (or while looping) after Play.
    public class AudioSource : Behaviour
    {
        bool m_Playing;
        double m_Start;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        // The clip last given to PlayOneShot (stand-in only).
        public AudioClip LastOneShot { get; private set; }

        public bool isPlaying => m_Playing && clip != null && (loop || StandIn.s_Time - m_Start < clip.length);
        public void Play()
        {
            m_Playing = clip != null;
            m_Start = StandIn.s_Time;
        }
        public void PlayDelayed(float delay)
        {
            Play();
            m_Start += delay;
        }
        public void Stop() => m_Playing = false;
        public void Pause() => m_Playing = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => LastOneShot = clip;
    }
}
