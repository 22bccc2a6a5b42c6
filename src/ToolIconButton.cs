using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// An icon in a bar. A click runs onClick with the icon's GameObject, or opens the store when the
/// icon is locked.
/// </summary>
public class ToolIconButton : BaseTool, IPointerClickHandler
{
    public UnityEvent<GameObject> onClick = new UnityEvent<GameObject>();

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isActiveAndEnabled || CheckLocked())
            return;

        onClick.Invoke(gameObject);
    }
}
