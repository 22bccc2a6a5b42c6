using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Bars and buttons shared by the level UIs: the first bar and its slide-in, the top buttons, the
/// second bar that shows one icon group at a time, the hand tip and the white flash. A level
/// leaves empty the fields it does not use.
/// </summary>
public class LevelUIController : MonoBehaviour
{
    public RectTransform btnHome;

    public RectTransform btnStore;

    public RectTransform btnMoregame;

    public RectTransform btnProgress;

    public RectTransform firstBar;

    public RectTransform secondBar;

    private RectTransform m_SecondContent;

    public Transform handTip;

    public Image m_WhiteMask;

    protected virtual void Awake()
    {
        if (firstBar)
        {
            firstBar.gameObject.SetActive(false);
        }

        if (secondBar)
        {
            secondBar.gameObject.SetActive(false);
            m_SecondContent = secondBar.Find("ScrollBar/Viewport/Content") as RectTransform;
        }

        if (handTip)
        {
            handTip.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unlocks the icons under the group, inactive ones too, since Awake hides the groups.
    /// </summary>
    protected void UnlockToolIcons(Transform icons)
    {
        if (icons)
        {
            ToolIconButton[] bs = icons.GetComponentsInChildren<ToolIconButton>(true);
            foreach (ToolIconButton b in bs)
            {
                b.Unlock(false);
            }
        }
    }

    public virtual void UnlockLevels()
    {
        UnlockLevels(firstBar);
    }

    protected void UnlockLevels(Transform bar)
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

    public IEnumerator ShowUI()
    {
        yield return SlideInBar(firstBar);

        yield return new WaitForSeconds(0.25f);

        SlideInBtns();
    }

    /// <summary>
    /// The bar slides in under the block, then its children 1 to 6, which start 200 left, slide
    /// back one by one.
    /// </summary>
    protected IEnumerator SlideInBar(RectTransform bar)
    {
        BlockLayer.Show("BlockLayer2");
        bar.gameObject.SetActive(true);

        for (int i = 1; i < bar.childCount && i < 7; i++)
        {
            RectTransform child = bar.GetChild(i) as RectTransform;
            Vector2 pos = child.anchoredPosition;
            pos.x -= 200f;
            child.anchoredPosition = pos;
        }

        yield return new WaitForSeconds(0.1f);

        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        yield return bar.DOAnchorPosX(85, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();

        yield return new WaitForSeconds(0.05f);

        for (int i = 1; i < bar.childCount && i < 7; i++)
        {
            RectTransform child = bar.GetChild(i) as RectTransform;
            child.DOAnchorPosX(child.anchoredPosition.x + 200f, 0.25f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.1f);

            AudioManager.Instance.PlaySoundEffect("UI/button_common");
        }

        BlockLayer.Remove();
    }

    /// <summary>
    /// The top buttons drop in one after another, then the progress button comes from the right.
    /// </summary>
    protected void SlideInBtns()
    {
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        btnStore.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack);
        btnHome.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
        btnMoregame.DOAnchorPosY(-170, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.2f);

        btnProgress.DOAnchorPosX(-88, 0.2f).SetEase(Ease.OutBack).SetDelay(0.5f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.5f);
    }

    public void ShowFirstBar()
    {
        firstBar.gameObject.SetActive(true);
        firstBar.DOKill();
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        firstBar.DOAnchorPosX(85, 0.4f).SetEase(Ease.OutBack);
    }

    public void HideFirstBar()
    {
        HideBar(firstBar);
    }

    protected void HideBar(RectTransform bar)
    {
        // Kills any running slide so two tweens do not fight over the bar's X position.
        bar.DOKill();
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        bar.DOAnchorPosX(-90, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            bar.gameObject.SetActive(false);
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
    /// First bar leaves from 0.4 to 0.8 s, second bar enters from 1.0 to 1.4 s and removes the
    /// block, then the icons slide down.
    /// </summary>
    public void ShowSecondBar(RectTransform bar)
    {
        BlockLayer.Show("BlockLayer2");
        ClearSecondBarContent();

        firstBar.DOKill();
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.3f);
        firstBar.DOAnchorPosX(-90, 0.4f).SetDelay(0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            firstBar.gameObject.SetActive(false);
        });

        secondBar.gameObject.SetActive(true);
        bar.gameObject.SetActive(true);
        bar.SetParent(m_SecondContent);
        bar.localScale = Vector3.one;
        bar.anchoredPosition = new Vector2(0, bar.sizeDelta.y * 0.5f);
        m_SecondContent.sizeDelta = new Vector2(m_SecondContent.sizeDelta.x, bar.sizeDelta.y);
        m_SecondContent.anchoredPosition = Vector2.zero;

        secondBar.DOKill();
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.9f);
        secondBar.DOAnchorPosX(85, 0.4f).SetDelay(1f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            BlockLayer.Remove();
        });

        bar.DOKill();
        bar.DOAnchorPosY(0, 0.75f).SetDelay(1.4f).SetEase(Ease.InOutSine);
    }

    /// <summary>
    /// Each BlockLayer.Show is matched by one Remove. Once the second bar has left holding one
    /// icon group, OnSecondBarClosed gets that group.
    /// </summary>
    public void HideSecondBar(bool showFirstBar)
    {
        BlockLayer.Show("BlockLayer2");
        secondBar.DOKill();
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.4f);
        secondBar.DOAnchorPosX(-120, 0.4f).SetDelay(0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            secondBar.gameObject.SetActive(false);

            if (!showFirstBar)
            {
                BlockLayer.Remove();
            }

            if (m_SecondContent.childCount == 1)
            {
                OnSecondBarClosed(m_SecondContent.GetChild(0));
            }
        });

        if (showFirstBar)
        {
            firstBar.gameObject.SetActive(true);
            firstBar.DOKill();
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.9f);
            firstBar.DOAnchorPosX(85, 0.4f).SetDelay(0.9f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                BlockLayer.Remove();
            });
        }
    }

    protected virtual void OnSecondBarClosed(Transform icons)
    {
    }

    /// <summary>
    /// Parks the bar held by the content off-screen under this object, so ShowSecondBar can
    /// reparent it again.
    /// </summary>
    private void ClearSecondBarContent()
    {
        if (m_SecondContent.childCount > 0)
        {
            RectTransform t = m_SecondContent.GetChild(0) as RectTransform;
            t.SetParent(this.transform);
            t.anchoredPosition = new Vector2(2000, 2000);
            t.gameObject.SetActive(false);
        }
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
