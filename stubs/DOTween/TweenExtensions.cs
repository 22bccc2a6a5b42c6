// Stand-in for DOTween: controlling a tween that is already made.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        // complete: jump to the end and fire OnComplete. A null tween is ignored.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                t.Stop(complete);
            }
        }

        // Tweens play from the moment they are made; this only gives the tween back.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return new TweenWait(t);
        }
    }
}
