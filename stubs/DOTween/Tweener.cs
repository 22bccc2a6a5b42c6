// Stand-in for DOTween: a tween of one value from its start (read when it starts) to its end.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public sealed class Tweener : Tween
    {
        readonly float m_Duration;
        readonly Func<Action<float>> m_Starter;
        Action<float> m_Apply;
        float m_Pos;

        // starter reads the start values and gives the setter for an eased position 0..1.
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> starter) : base(target)
        {
            m_Duration = duration;
            m_Starter = starter;
        }

        protected override void Begin()
        {
            if (m_Starter != null)
            {
                m_Apply = m_Starter();
            }
        }

        protected override bool StepLoop(ref float dt)
        {
            m_Pos += dt;
            if (m_Pos < m_Duration - Eps)
            {
                Apply(m_Pos / m_Duration);
                dt = 0;
                return false;
            }
            dt = Math.Max(0, m_Pos - m_Duration);
            Apply(1);
            return true;
        }

        protected override void Reset()
        {
            m_Pos = 0;
            Apply(0);
        }

        protected override void Finish()
        {
            Apply(1);
        }

        void Apply(float t)
        {
            if (m_Apply == null)
            {
                return;
            }
            m_Apply(Eased(m_Ease, t));
        }

        internal static float Eased(Ease e, float t)
        {
            if (t <= 0 || t >= 1)
            {
                return t <= 0 ? 0 : 1;
            }
            const float s = 1.70158f, s2 = s * 1.525f;
            float u = t - 1;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
                case Ease.InOutSine: return (1 - Mathf.Cos(t * Mathf.PI)) / 2;
                case Ease.OutQuart: return 1 - u * u * u * u;
                case Ease.InOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * u * u * u * u;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: return u * u * ((s + 1) * u + s) + 1;
                case Ease.InOutBack:
                    float v = 2 * t;
                    if (v < 1)
                    {
                        return v * v * ((s2 + 1) * v - s2) / 2;
                    }
                    v -= 2;
                    return (v * v * ((s2 + 1) * v + s2) + 2) / 2;
                // Any ease not listed above is played as OutQuad, DOTween's default, whereas
                // DOTween gives each ease its own curve.
                default: return 1 - u * u;
            }
        }

        // A tween of one number, read by get when it starts and written by set.
        internal static Tweener Float(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end)
        {
            return new Tweener(target, duration, () =>
            {
                float s = get();
                return k => set(L(s, end, k));
            });
        }

        // Interpolation that lands exactly on both ends.
        internal static float L(float a, float b, float k)
        {
            return a * (1 - k) + b * k;
        }

        internal static Vector3 L(Vector3 a, Vector3 b, float k)
        {
            return a * (1 - k) + b * k;
        }

        internal static Vector2 L(Vector2 a, Vector2 b, float k)
        {
            return a * (1 - k) + b * k;
        }
    }
}
