// Stand-in for DOTween: settings chained on a tween (each gives back the tween) and building sequences.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.m_Delay = delay;
            return t;
        }

        // loops: -1 for ever. Every loop restarts (the only loop type).
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.m_Loops = loops == 0 ? 1 : loops < 0 ? -1 : loops;
            return t;
        }

        // Fires once, when the last loop ends (or when killed with complete).
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            return s.Add(t);
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            return s.Add(new Tweener(null, interval, null));
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            return s.Add(new Tweener(null, 0, null).OnComplete(callback));
        }
    }
}
