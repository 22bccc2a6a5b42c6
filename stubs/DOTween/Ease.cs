// Stand-in for DOTween: the easing curves the game uses (Unset means the default, OutQuad).
namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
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
