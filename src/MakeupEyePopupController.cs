using UnityEngine;

/// <summary>
/// Close-up of one eye: it holds the look (the eyeshadow painter, the sticker, the diamonds under
/// eyeContainer's "Diamods") and, on close, copies it onto both eyes of the page.
/// </summary>
public class MakeupEyePopupController : BasePopUp
{
    [Space]
    public RenderTexturePainter eyeshadowPaint;

    public SpriteRenderer stick;

    public Transform eyeContainer;

    protected override void OnStart()
    {
        base.OnStart();

        // RefreshEyeStyle reads the painter's canvasMat, which only exists once it is inited.
        if (!eyeshadowPaint.isInited)
        {
            eyeshadowPaint.Init();
        }
    }

    protected override void OnClose()
    {
        base.OnClose();

        MakeupPageManager.Instance.viewController.RefreshEyeStyle(this);
    }
}
