using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of the popups. Start: preload, OnStart, OnUnlockContents when bought, the opening, OnShow.
/// Close: the closing, OnClose, onCloseEvent, then the popup is destroyed.
/// </summary>
public class BasePopUp : BaseView
{
    public UnityEvent onCloseEvent = new UnityEvent();

    private Transform m_Container;
    private bool m_Closing;

    /// <summary>
    /// The content root: the child named "Container", or the popup itself when it has none.
    /// </summary>
    protected Transform container
    {
        get
        {
            if (!m_Container)
            {
                m_Container = transform.Find("Container");
                if (!m_Container)
                {
                    m_Container = transform;
                }
            }
            return m_Container;
        }
    }

    /// <summary>
    /// Opens the prefab registered under prefabName, under the active "PopupRoot" when there is
    /// one. from is the button or tool it opens from.
    /// </summary>
    public static T Show<T>(string prefabName, Transform from = null) where T : BasePopUp
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (!prefab)
        {
            return null;
        }
        GameObject root = GameObject.Find("PopupRoot");
        GameObject popup = root ? Instantiate(prefab, root.transform) : Instantiate(prefab);
        return popup.GetComponent<T>();
    }

    protected virtual IEnumerator Start()
    {
        AppStore.OnPurchased += OnPurchased;
        StartPreLoad();
        OnStart();
        if (AppStore.IsPurchased(IapPopUp.IapShopType.Full_Level.ToString()))
        {
            OnUnlockContents();
        }
        Vector3 scale = container.localScale;
        container.localScale = scale * 0.8f;
        container.DOScale(scale, 0.25f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(0.25f);
        if (!m_Closing)
        {
            OnShow();
        }
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnShow()
    {
    }

    protected virtual void OnClose()
    {
    }

    protected virtual void OnUnlockContents()
    {
    }

    protected virtual void OnDestroy()
    {
        AppStore.OnPurchased -= OnPurchased;
    }

    private void OnPurchased(string productId)
    {
        if (productId == IapPopUp.IapShopType.Full_Level.ToString())
        {
            OnUnlockContents();
        }
    }

    public void Close()
    {
        if (!m_Closing)
        {
            m_Closing = true;
            StartCoroutine(Closing());
        }
    }

    private IEnumerator Closing()
    {
        container.DOKill();
        container.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack);
        yield return new WaitForSeconds(0.2f);
        OnClose();
        onCloseEvent.Invoke();
        Destroy(gameObject);
    }

    /// <summary>
    /// Unlocks the tool icons under icons, hidden ones included.
    /// </summary>
    protected void UnlockToolIcons(Transform icons)
    {
        if (icons)
        {
            foreach (ToolIconButton b in icons.GetComponentsInChildren<ToolIconButton>(true))
            {
                b.Unlock(false);
            }
        }
    }
}
