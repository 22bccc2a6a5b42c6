using DG.Tweening;
using UnityEngine;

/// <summary>
/// A tool or icon that the full version may lock. A locked one opens the store when used.
/// </summary>
public class BaseTool : MonoBehaviour
{
    public IapPopUp.IapShopType iapShopType;

    private bool m_Unlocked;

    private bool IsLocked
    {
        get
        {
            return iapShopType == IapPopUp.IapShopType.Full_Level && !m_Unlocked
                && !AppStore.IsPurchased(iapShopType.ToString());
        }
    }

    public void Unlock()
    {
        Unlock(true);
    }

    // Hides the child "Lock", if any, shrinking it first when playAnim is set.
    public void Unlock(bool playAnim)
    {
        m_Unlocked = true;
        Transform lockIcon = transform.Find("Lock");
        if (!lockIcon)
            return;

        if (playAnim)
        {
            lockIcon.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(() => lockIcon.gameObject.SetActive(false));
        }
        else
        {
            lockIcon.gameObject.SetActive(false);
        }
    }

    // Opens the store when locked; true means the use is refused.
    public bool CheckLocked()
    {
        if (!IsLocked)
            return false;

        IapPopUp.Show();
        return true;
    }
}
