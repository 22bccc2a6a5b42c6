// Stand-in for DOTween: tweens of UI anchored positions, alpha and text.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        /// <summary>
        /// This stub ignores snapping; DOTween rounds the tweened values to whole numbers when it
        /// is true.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 s = target.anchoredPosition;
                return k => target.anchoredPosition = Tweener.L(s, endValue, k);
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.Float(target, duration, () => target.anchoredPosition.x, v =>
            {
                Vector2 p = target.anchoredPosition;
                p.x = v;
                target.anchoredPosition = p;
            }, endValue);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.Float(target, duration, () => target.anchoredPosition.y, v =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = v;
                target.anchoredPosition = p;
            }, endValue);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Tweener.Float(target, duration, () => target.color.a, v =>
            {
                Color c = target.color;
                c.a = v;
                target.color = c;
            }, endValue);
        }

        // Writes endValue letter by letter over the text there was at the start.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
        {
            // This stub ignores richTextEnabled; DOTween treats rich text tags as tags while
            // animating when it is true.
            return new Tweener(target, duration, () =>
            {
                string s = target.text ?? string.Empty;
                return k =>
                {
                    int n = System.Math.Min(endValue.Length, (int)(endValue.Length * k));
                    target.text = endValue.Substring(0, n) + (s.Length > n ? s.Substring(n) : string.Empty);
                };
            });
        }
    }
}
