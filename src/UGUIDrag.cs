using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drags a UI tool. While dragged, the dragTarget leaves its parent and follows the pointer with
/// its trigger point under it; on release it goes back to its place.
/// </summary>
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    // Seconds BackPosition takes when it is given a negative duration.
    public const float DEFAULT_BACK_DURATION = 0.3f;

    public Transform dragTarget;

    // The parent the dragTarget goes back to.
    public Transform prevParent;

    // The point that touches things; the dragTarget itself when unset.
    public Transform triggerPos;

    [HideInInspector]
    public bool isDragging;

    public event Action<UGUIDrag, PointerEventData> OnBeginDragAction;

    public event Action<UGUIDrag, PointerEventData> OnEndDragAction;

    // Raised when the dragTarget is back in its place.
    public event Action<UGUIDrag> OnTweenOverAction;

    private Vector3 m_DefaultPosition;
    private Quaternion m_DefaultRotation;
    private Vector3 m_DefaultScale;

    // Local position under prevParent when the drag began.
    private Vector3 m_HomePosition;

    // True from the start of a drag until the dragTarget is home again.
    private bool m_Away;

    private Tween m_BackTween;

    // Adding it to a point puts the trigger point there.
    public Vector3 orginToTriggerOffset
    {
        get { return dragTarget.position - triggerPos.position; }
    }

    void Awake()
    {
        if (!dragTarget)
            dragTarget = transform;
        if (!triggerPos)
            triggerPos = dragTarget;
        if (!prevParent)
            prevParent = dragTarget.parent;

        m_DefaultPosition = dragTarget.localPosition;
        m_DefaultRotation = dragTarget.localRotation;
        m_DefaultScale = dragTarget.localScale;
        m_HomePosition = m_DefaultPosition;
    }

    void OnDisable()
    {
        // A disabled drag lets go; the target stays where it is.
        isDragging = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isActiveAndEnabled)
            return;

        // A locked tool opens the store instead.
        BaseTool tool = GetComponent<BaseTool>();
        if (tool && tool.CheckLocked())
            return;

        KillBackTween();
        if (!m_Away)
        {
            prevParent = dragTarget.parent;
            m_HomePosition = dragTarget.localPosition;
            m_Away = true;
        }

        // Out of its bar, above everything else under the same root.
        if (prevParent && dragTarget.parent == prevParent)
        {
            Transform layer = prevParent;
            while (layer.parent)
                layer = layer.parent;
            dragTarget.SetParent(layer, true);
            dragTarget.SetAsLastSibling();
        }

        isDragging = true;
        FollowPointer(eventData);

        if (OnBeginDragAction != null)
            OnBeginDragAction(this, eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isDragging)
            FollowPointer(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isDragging)
            return;
        isDragging = false;

        if (OnEndDragAction != null)
            OnEndDragAction(this, eventData);

        BackPosition();
    }

    void FollowPointer(PointerEventData eventData)
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position) + orginToTriggerOffset;
        pos.z = dragTarget.position.z;
        dragTarget.position = pos;
    }

    /// <summary>
    /// Ends the drag and sends the dragTarget back under prevParent to where the drag began.
    /// A negative duration takes the default time, 0 puts it there at once.
    /// </summary>
    public void BackPosition(float duration = -1)
    {
        isDragging = false;
        KillBackTween();

        if (prevParent && dragTarget.parent != prevParent)
            dragTarget.SetParent(prevParent, true);

        if (duration < 0)
            duration = DEFAULT_BACK_DURATION;

        if (duration == 0)
        {
            dragTarget.localPosition = m_HomePosition;
            BackOver();
            return;
        }

        m_BackTween = dragTarget.DOLocalMove(m_HomePosition, duration).OnComplete(BackOver);
    }

    void BackOver()
    {
        m_BackTween = null;
        m_Away = false;
        if (OnTweenOverAction != null)
            OnTweenOverAction(this);
    }

    void KillBackTween()
    {
        if (m_BackTween != null)
        {
            m_BackTween.Kill();
            m_BackTween = null;
        }
    }

    public void SetDefaultPosition()
    {
        dragTarget.localPosition = m_DefaultPosition;
    }

    public void SetDefaultRotation()
    {
        dragTarget.localRotation = m_DefaultRotation;
    }

    public void SetDefaultScale()
    {
        dragTarget.localScale = m_DefaultScale;
    }
}
