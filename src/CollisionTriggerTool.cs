using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A tool in a bar. While its drager is dragged, each frame the first of its colliders that
/// holds the trigger point becomes currentCollider and onHover is raised.
/// </summary>
public class CollisionTriggerTool : BaseTool
{
    public UGUIDrag drager;

    public Collider2D[] colliders = new Collider2D[0];

    [HideInInspector]
    public Collider2D currentCollider;

    // Shown while dragging.
    public GameObject draggingTip;

    public UnityEvent<CollisionTriggerTool> onHover = new UnityEvent<CollisionTriggerTool>();

    public UnityEvent<CollisionTriggerTool> onStartDrag = new UnityEvent<CollisionTriggerTool>();

    // Raised on release, before the drag goes back.
    public UnityEvent<CollisionTriggerTool> onEndDrag = new UnityEvent<CollisionTriggerTool>();

    private Sprite m_DefaultSprite;

    void Awake()
    {
        if (!drager)
            drager = GetComponent<UGUIDrag>();
        drager.OnBeginDragAction += OnDragerBegin;
        drager.OnEndDragAction += OnDragerEnd;
    }

    void Start()
    {
        // Read here, once the drag has set its dragTarget in its own Awake.
        Image image = drager.dragTarget.GetComponent<Image>();
        SpriteRenderer sr = drager.dragTarget.GetComponent<SpriteRenderer>();
        m_DefaultSprite = image ? image.sprite : sr ? sr.sprite : null;
    }

    void OnDestroy()
    {
        if (drager)
        {
            drager.OnBeginDragAction -= OnDragerBegin;
            drager.OnEndDragAction -= OnDragerEnd;
        }
    }

    void OnDragerBegin(UGUIDrag drag, PointerEventData eventData)
    {
        if (!isActiveAndEnabled)
            return;
        if (draggingTip)
            draggingTip.SetActive(true);
        onStartDrag.Invoke(this);
    }

    void OnDragerEnd(UGUIDrag drag, PointerEventData eventData)
    {
        if (!isActiveAndEnabled)
            return;
        HideDraggingTip();
        onEndDrag.Invoke(this);
    }

    void Update()
    {
        if (!drager || !drager.isDragging)
            return;

        Collider2D hit = FirstHit(colliders, drager.triggerPos.position);
        if (hit)
        {
            currentCollider = hit;
            onHover.Invoke(this);
        }
    }

    // The first of colliders that is enabled, active and holds point; null when none does.
    public static Collider2D FirstHit(Collider2D[] colliders, Vector2 point)
    {
        foreach (Collider2D c in colliders)
        {
            if (c && c.enabled && c.gameObject.activeInHierarchy && c.OverlapPoint(point))
                return c;
        }
        return null;
    }

    public void HideDraggingTip()
    {
        if (draggingTip)
            draggingTip.SetActive(false);
    }

    public void SetDragEnable(bool enable = true)
    {
        drager.enabled = enable;
    }

    // Puts back the sprite the drag target had at start.
    public void SetDefauleSprite()
    {
        Image image = drager.dragTarget.GetComponent<Image>();
        if (image)
        {
            image.sprite = m_DefaultSprite;
            return;
        }
        SpriteRenderer sr = drager.dragTarget.GetComponent<SpriteRenderer>();
        if (sr)
            sr.sprite = m_DefaultSprite;
    }
}
