using UnityEngine;

/// <summary>
/// An eyebrow the tweezers can pluck. While carried, its UI copy rides on the tweezers and the
/// eyebrow in the scene is hidden.
/// </summary>
public class Eyebrow : MonoBehaviour
{
    public RectTransform m_UIDragEyebrow;

    private Transform m_Parent;
    private Vector3 m_LocalPosition;
    private Quaternion m_LocalRotation;
    private Vector3 m_LocalScale;
    private bool m_Active;

    void Awake()
    {
        m_Parent = m_UIDragEyebrow.parent;
        m_LocalPosition = m_UIDragEyebrow.localPosition;
        m_LocalRotation = m_UIDragEyebrow.localRotation;
        m_LocalScale = m_UIDragEyebrow.localScale;
        m_Active = m_UIDragEyebrow.gameObject.activeSelf;
    }

    // The copy becomes a child of dragTarget, so it follows until it is given another parent.
    public void StartDrag(Transform dragTarget)
    {
        m_UIDragEyebrow.gameObject.SetActive(true);
        m_UIDragEyebrow.SetParent(dragTarget, true);
        m_UIDragEyebrow.position = dragTarget.position;
        ShowInScene(false);
    }

    public void BackToPosition()
    {
        m_UIDragEyebrow.SetParent(m_Parent, false);
        m_UIDragEyebrow.localPosition = m_LocalPosition;
        m_UIDragEyebrow.localRotation = m_LocalRotation;
        m_UIDragEyebrow.localScale = m_LocalScale;
        m_UIDragEyebrow.gameObject.SetActive(m_Active);
        ShowInScene(true);
    }

    void ShowInScene(bool show)
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr)
            sr.enabled = show;
        Collider2D c = GetComponent<Collider2D>();
        if (c)
            c.enabled = show;
    }
}
