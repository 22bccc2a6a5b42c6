using UnityEngine.Events;

/// <summary>
/// Spreads foam over the face; completes like a ScribbleCleanTool.
/// </summary>
public class FoamTool : ScribbleCleanTool
{
    public new UnityEvent<FoamTool> onComplete = new UnityEvent<FoamTool>();

    protected override void RaiseComplete()
    {
        base.RaiseComplete();
        onComplete.Invoke(this);
    }
}
