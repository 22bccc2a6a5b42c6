// Stand-in for DOTween: the callback type of OnComplete and AppendCallback.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
