// Stand-in for DOTween: how DOLocalRotate reaches its angles.
namespace DG.Tweening
{
    public enum RotateMode
    {
        // The shortest way on each axis.
        Fast,
        // Straight from the start angle to the given one, whole turns included (0 to 720 is two turns).
        FastBeyond360
    }
}
