using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drags a world sprite by its collider. A bare SpriteDrag stays where it is dropped; a
/// SpriteCollisionTriggerTool on it sends it back with BackPosition.
/// </summary>
public class SpriteDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    // Seconds BackPosition takes.
    public const float BACK_DURATION = 0.3f;

    public Transform dragTarget;

    // Where the dragTarget sits from the pointer when isDragOriginPoint is set.
    public Vector2 dragOffset;

    // Added to z while dragged, so the sprite comes to the front.
    public float dragOffsetZ;

    // True: the dragTarget's origin is put on the pointer plus dragOffset. False: the point
    // that was pressed stays under the pointer.
    public bool isDragOriginPoint;

    // A press on a UI-layer collider other than its own is not a drag.
    public bool dragCheckUGUI = true;

    [HideInInspector]
    public bool isDragging;

    public event Action<SpriteDrag> OnBeginDragAction;

    // Raised after each move.
    public event Action<SpriteDrag> OnDragAction;

    public event Action<SpriteDrag> OnEndDragAction;

    public event Action<SpriteDrag> OnTweenBackAction;

    private Vector3 m_DefaultPosition;
    private Vector3 m_HomePosition;
    private bool m_Away;
    private Vector3 m_GrabOffset;
    private float m_StartZ;
    private Tween m_BackTween;

    void Awake()
    {
        if (!dragTarget)
            dragTarget = transform;
        m_DefaultPosition = dragTarget.localPosition;
        m_HomePosition = m_DefaultPosition;
    }

    void OnDisable()
    {
        isDragging = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isActiveAndEnabled)
            return;

        // Its own collider takes the touch; a disabled one takes none.
        Collider2D own = GetComponent<Collider2D>();
        if (own && !own.enabled)
            return;

        Vector3 pointer = PointerWorld(eventData);
        if (dragCheckUGUI && IsOverUI(pointer))
            return;

        // A locked tool opens the store instead.
        BaseTool tool = GetComponent<BaseTool>();
        if (tool && tool.CheckLocked())
            return;

        if (m_BackTween != null)
        {
            m_BackTween.Kill();
            m_BackTween = null;
        }
        if (!m_Away)
        {
            m_HomePosition = dragTarget.localPosition;
            m_Away = true;
        }

        m_StartZ = dragTarget.position.z;
        m_GrabOffset = dragTarget.position - pointer;
        isDragging = true;
        FollowPointer(pointer);

        if (OnBeginDragAction != null)
            OnBeginDragAction(this);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDragging)
            return;

        FollowPointer(PointerWorld(eventData));
        if (OnDragAction != null)
            OnDragAction(this);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isDragging)
            return;
        isDragging = false;

        Vector3 pos = dragTarget.position;
        pos.z = m_StartZ;
        dragTarget.position = pos;

        if (OnEndDragAction != null)
            OnEndDragAction(this);
    }

    Vector3 PointerWorld(PointerEventData eventData)
    {
        return Camera.main.ScreenToWorldPoint(eventData.position);
    }

    void FollowPointer(Vector3 pointer)
    {
        Vector3 offset = isDragOriginPoint ? (Vector3)dragOffset : m_GrabOffset;
        Vector3 pos = pointer + offset;
        pos.z = m_StartZ + dragOffsetZ;
        dragTarget.position = pos;
    }

    bool IsOverUI(Vector3 point)
    {
        foreach (Collider2D c in Physics2D.OverlapPointAll(point, 1 << LayerMask.NameToLayer("UI")))
        {
            if (c.gameObject != gameObject)
                return true;
        }
        return false;
    }

    // Ends the drag and tweens the dragTarget to where the drag began.
    public void BackPosition()
    {
        isDragging = false;
        if (m_BackTween != null)
            m_BackTween.Kill();

        m_BackTween = dragTarget.DOLocalMove(m_HomePosition, BACK_DURATION).OnComplete(() =>
        {
            m_BackTween = null;
            m_Away = false;
            if (OnTweenBackAction != null)
                OnTweenBackAction(this);
        });
    }

    public void SetDefaultPosition()
    {
        dragTarget.localPosition = m_DefaultPosition;
    }
}
