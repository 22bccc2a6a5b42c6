// Stand-in for DOTween: tweens of a Transform's position, scale and rotation, and DOKill.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping flag is ignored here, as in every shortcut of this stub that takes one, so
        /// values are never rounded; DOTween rounds the tweened values to whole numbers when
        /// snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 s = target.position;
                return k => target.position = Tweener.L(s, endValue, k);
            });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.Float(target, duration, () => target.position.x, v =>
            {
                Vector3 p = target.position;
                p.x = v;
                target.position = p;
            }, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 s = target.localPosition;
                return k => target.localPosition = Tweener.L(s, endValue, k);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.Float(target, duration, () => target.localPosition.x, v =>
            {
                Vector3 p = target.localPosition;
                p.x = v;
                target.localPosition = p;
            }, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.Float(target, duration, () => target.localPosition.y, v =>
            {
                Vector3 p = target.localPosition;
                p.y = v;
                target.localPosition = p;
            }, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 s = target.localScale;
                return k => target.localScale = Tweener.L(s, endValue, k);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Fast takes the shortest way on each axis; FastBeyond360 goes straight to the given angles.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 s = target.localEulerAngles;
                Vector3 e = mode == RotateMode.Fast
                    ? new Vector3(Near(s.x, endValue.x), Near(s.y, endValue.y), Near(s.z, endValue.z)) : endValue;
                return k => target.localEulerAngles = Tweener.L(s, e, k);
            });
        }

        // The angle equal to e (mod 360) nearest to s.
        static float Near(float s, float e)
        {
            float d = (e - s) % 360;
            return s + (d > 180 ? d - 360 : d < -180 ? d + 360 : d);
        }

        // Moves to endValue in numJumps arcs of height jumpPower.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int n = System.Math.Max(1, numJumps);
            Tweener move = new Tweener(target, duration, () =>
            {
                Vector3 s = target.position;
                return k =>
                {
                    float h = k * n % 1;
                    target.position = Tweener.L(s, endValue, k) + Vector3.up * (4 * jumpPower * h * (1 - h));
                };
            }).SetEase(Ease.Linear);
            Sequence seq = DOTween.Sequence();
            seq.m_Target = target;
            return seq.Append(move);
        }

        // Shakes the local position by random offsets (fading out when asked) and ends where it began.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // Vibrato and randomness are ignored here: a fresh random offset is drawn on every
            // step. DOTween uses vibrato for the number of shakes and randomness to vary each
            // shake's direction.
            return new Tweener(target, duration, () =>
            {
                Vector3 s = target.localPosition;
                return k =>
                {
                    float r = k >= 1 ? 0 : strength * (fadeOut ? 1 - k : 1);
                    target.localPosition = s + new Vector3(Random.Range(-r, r), Random.Range(-r, r), 0);
                };
            }).SetEase(Ease.Linear);
        }

        // Kills the running tweens whose target is this component; complete jumps them to the end.
        public static int DOKill(this Component target, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in TweenRunner.s_Tweens.ToArray())
            {
                if (!t.m_Done && !t.m_Nested && ReferenceEquals(t.m_Target, target))
                {
                    t.Stop(complete);
                    n++;
                }
            }
            return n;
        }
    }
}
