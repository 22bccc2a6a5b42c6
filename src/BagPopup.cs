/// <summary>
/// The bag shown close up; closing it completes the bag step on the page.
/// </summary>
public class BagPopup : BasePopUp
{
    protected override void OnClose()
    {
        base.OnClose();

        MakeupPageManager.Instance.viewController.BagComplete();
    }
}
