using UnityEngine;

/// <summary>
/// Close-up of one eye: the player paints the eyeshadow, picks a sticker and places the diamonds
/// under eyeContainer's "Diamods". Closing copies the look onto both eyes of the page.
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
