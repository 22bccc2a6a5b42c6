using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Bars and buttons of the spa level. firstBar1 holds girl 1's tools (the clothes), firstBar2
/// the tools used on girl 2 after the change.
/// </summary>
public class SpaPageUIController : MonoBehaviour
{
    public RectTransform btnHome;

    public RectTransform btnStore;

    public RectTransform btnMoregame;

    public RectTransform btnProgress;

    public RectTransform firstBar1;

    public RectTransform firstBar2;

    public Transform handTip;

    public Image m_WhiteMask;

    void Awake()
    {
        this.firstBar1.gameObject.SetActive(false);
        this.firstBar2.gameObject.SetActive(false);
        handTip.gameObject.SetActive(false);
    }

    public void UnlockLevels()
    {
        UnlockLevels(firstBar1);
        UnlockLevels(firstBar2);
    }

    void UnlockLevels(Transform bar)
    {
        BaseTool[] bs = bar.GetComponentsInChildren<BaseTool>(true);
        foreach (BaseTool b in bs)
        {
            if (b.iapShopType == IapPopUp.IapShopType.Full_Level)
            {
                b.Unlock();
            }
        }
    }

    public void Init()
    {
    }

    #region 移动位置

    public IEnumerator ShowUI1()
    {
        return ShowFirstBar(firstBar1);
    }

    // Runs on whichever component starts it; the view starts it too.
    public IEnumerator ShowUI2()
    {
        return ShowFirstBar(firstBar2);
    }

    /// <summary>
    /// The bar slides in, then its children 1 to 6 one by one, then the top buttons, which
    /// HideBtns may have shrunk before the change of clothes.
    /// </summary>
    IEnumerator ShowFirstBar(RectTransform firstBar)
    {
        BlockLayer.Show("BlockLayer2");
        firstBar.gameObject.SetActive(true);

        for (int i = 1; i < firstBar.childCount && i < 7; i++)
        {
            RectTransform child = firstBar.GetChild(i) as RectTransform;
            Vector2 pos = child.anchoredPosition;
            pos.x -= 200f;
            child.anchoredPosition = pos;
        }

        yield return new WaitForSeconds(0.1f);

        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        yield return firstBar.DOAnchorPosX(85, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();

        yield return new WaitForSeconds(0.05f);

        for (int i = 1; i < firstBar.childCount && i < 7; i++)
        {
            RectTransform child = firstBar.GetChild(i) as RectTransform;
            child.DOAnchorPosX(child.anchoredPosition.x + 200f, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.1f);

            AudioManager.Instance.PlaySoundEffect("UI/button_common");
        }

        BlockLayer.Remove();

        yield return new WaitForSeconds(0.25f);

        btnStore.localScale = Vector3.one;
        btnHome.localScale = Vector3.one;
        btnMoregame.localScale = Vector3.one;
        btnProgress.localScale = Vector3.one;

        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        btnStore.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack);
        btnHome.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
        btnMoregame.DOAnchorPosY(-170, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.2f);

        btnProgress.DOAnchorPosX(-88, 0.2f).SetEase(Ease.OutBack).SetDelay(0.5f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.5f);
    }

    public void HideFirstBar1()
    {
        HideFirstBar(firstBar1);
    }

    public void HideFirstBar2()
    {
        HideFirstBar(firstBar2);
    }

    void HideFirstBar(RectTransform firstBar)
    {
        // Kills any running slide so two tweens do not fight over the bar's X position.
        firstBar.DOKill();
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        firstBar.DOAnchorPosX(-90, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            firstBar.gameObject.SetActive(false);
        });
    }

    public void HideBtns()
    {
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        btnProgress.DOScale(Vector3.zero, 0.2f);
        btnStore.DOScale(Vector3.zero, 0.2f);
        btnMoregame.DOScale(Vector3.zero, 0.2f);
        btnHome.DOScale(Vector3.zero, 0.2f);
    }

    public void ShowProgressChangeAnim()
    {
        btnProgress.DOKill();
        btnProgress.DOLocalRotate(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360).SetEase(Ease.InOutQuart).OnComplete(() =>
        {
            btnProgress.localRotation = Quaternion.identity;
        });
    }

    /// <summary>
    /// Moves the hand tip once from startPos to endPos (world points), then hides it.
    /// </summary>
    public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during)
    {
        handTip.DOKill();
        handTip.gameObject.SetActive(true);
        handTip.position = startPos;
        handTip.SetAsLastSibling();
        handTip.DOMove(endPos, during).SetEase(Ease.OutSine).OnComplete(() =>
        {
            handTip.gameObject.SetActive(false);
        });
    }

    #endregion

    #region 功能

    public void ShowSchoolBagPopup(Transform btn)
    {
        BasePopUp.Show<SchoolBagPopup>("SchoolBagPopup", btn);
    }

    public void ShowNotebookPopup(Transform btn)
    {
        BasePopUp.Show<NotebookPopup>("NotebookPopup", btn);
    }

    #endregion

    public IEnumerator FlashWhiteScreen(float fadeInTime = 0.8f, float fadeOutTime = 0.8f)
    {
        m_WhiteMask.gameObject.SetActive(true);

        // An exact 0 skips the fade-in and shows full white at once.
        if (fadeInTime == 0)
        {
            m_WhiteMask.color = new Color(1, 1, 1, 1);
        }
        else
        {
            m_WhiteMask.DOFade(1, fadeInTime);
            yield return new WaitForSeconds(fadeInTime);
        }

        m_WhiteMask.DOFade(0, fadeOutTime);
        yield return new WaitForSeconds(fadeOutTime);

        m_WhiteMask.gameObject.SetActive(false);
    }
}
