using UnityEngine.Events;

/// <summary>
/// Rinses the foam off; completes like a ScribbleCleanTool.
/// </summary>
public class FoamCleanTool : ScribbleCleanTool
{
    public new UnityEvent<FoamCleanTool> onComplete = new UnityEvent<FoamCleanTool>();

    protected override void RaiseComplete()
    {
        base.RaiseComplete();
        onComplete.Invoke(this);
    }
}
