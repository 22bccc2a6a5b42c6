// Stand-in for DOTween: making sequences and killing every tween.
namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (Tween t in TweenRunner.s_Tweens.ToArray())
            {
                if (!t.m_Done && !t.m_Nested)
                {
                    t.Stop(complete);
                    n++;
                }
            }
            return n;
        }
    }
}
