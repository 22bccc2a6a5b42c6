// Stand-in for DOTween: how a looping tween starts its next loop.
namespace DG.Tweening
{
    public enum LoopType
    {
        Restart
    }
}
