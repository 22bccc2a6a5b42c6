// Stand-in for DOTween: the easing curves the game uses.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        OutSine,
        InOutSine,
        OutQuart,
        InOutQuart,
        InBack,
        OutBack,
        InOutBack
    }
}
