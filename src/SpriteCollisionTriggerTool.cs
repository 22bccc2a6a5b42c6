using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A world sprite tool. While m_drag is dragged, each frame the first of its colliders that
/// holds the dragTarget's position becomes hoverCollider2D and onHover is raised. On release it
/// goes back.
/// </summary>
public class SpriteCollisionTriggerTool : BaseTool
{
    public SpriteDrag m_drag;

    public Collider2D[] colliders = new Collider2D[0];

    [HideInInspector]
    public Collider2D hoverCollider2D;

    public UnityEvent<SpriteCollisionTriggerTool> onHover = new UnityEvent<SpriteCollisionTriggerTool>();

    void Awake()
    {
        if (!m_drag)
            m_drag = GetComponent<SpriteDrag>();
        m_drag.OnEndDragAction += OnDragEnd;
    }

    void OnDestroy()
    {
        if (m_drag)
        {
            m_drag.OnEndDragAction -= OnDragEnd;
        }
    }

    void OnDragEnd(SpriteDrag drag)
    {
        if (isActiveAndEnabled)
            m_drag.BackPosition();
    }

    void Update()
    {
        if (!m_drag || !m_drag.isDragging)
            return;

        Collider2D hit = CollisionTriggerTool.FirstHit(colliders, m_drag.dragTarget.position);
        if (hit)
        {
            hoverCollider2D = hit;
            onHover.Invoke(this);
        }
    }
}
