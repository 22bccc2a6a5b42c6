/*
 * Runs the party-decoration level's side UI: the first tool bar, a second bar that hosts one icon
 * panel at a time, the top buttons, popups and a white flash overlay. Most sequences are DOTween
 * tweens with staggered delays. While a sequence runs, "BlockLayer2" is shown and then removed by
 * the last tween's completion, so each show needs its matching remove. A panel is swapped into the
 * second bar by reparenting it under m_SecondContent, and the panel shown before it is parked back
 * under this transform. Hiding the second bar can advance the level when the blanket panel was the
 * one shown.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class PartyDecoaUIController : MonoBehaviour {

    public RectTransform btnHome;

    public RectTransform btnStore;

    public RectTransform btnMoregame;

    public RectTransform btnProgress;

    public RectTransform firstBar;

    public RectTransform secondBar;

    /// <summary>
    /// Resolved in Awake by path under secondBar; ClearSecondBarContent detaches only child 0, so
    /// ShowSecondBar relies on it holding at most one panel.
    /// </summary>
    private RectTransform m_SecondContent;

    public RectTransform m_BlanketIcons;
    public RectTransform lightColorIcons;

    public Image m_WhiteMask;

    /// <summary>
    /// Both bars and both icon panels start hidden; ShowUI and ShowSecondBar activate them later.
    /// </summary>
    void Awake()
    {
        this.firstBar.gameObject.SetActive(false);
        this.secondBar.gameObject.SetActive(false);

        m_SecondContent = secondBar.Find("ScrollBar/Viewport/Content") as RectTransform;

        m_BlanketIcons.gameObject.SetActive(false);
        lightColorIcons.gameObject.SetActive(false);
    }

    public void UnlockToolsAndDecoras()
    {
        UnlockToolIcons(m_BlanketIcons);
        UnlockToolIcons(lightColorIcons);
    }

    void UnlockToolIcons(Transform icons)
    {
        // A missing panel is skipped rather than throwing.
        if (icons)
        {
            // Passing true includes inactive children, so panels that are hidden or parked are
            // unlocked as well.
            ToolIconButton[]  bs = icons.GetComponentsInChildren<ToolIconButton>(true);
            foreach (ToolIconButton b in bs)
            {
                b.Unlock(false);
            }
        }
    }
	
	/// <summary>
	/// Only tools in the first bar whose shop type is Full_Level are unlocked; all other tools keep
	/// their state.
	/// </summary>
	public void UnlockLevels()
    {
        BaseTool[] bs = firstBar.GetComponentsInChildren<BaseTool>(true);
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

    /// <summary>
    /// Children 1 to 6 are first shifted 200 left, the bar slides in to x=85, and then each child
    /// slides back 200 at 0.1s intervals. Child 0 is skipped. For example, a child at x=50 starts
    /// at -150 and returns to 50.
    /// </summary>
    public IEnumerator ShowUI()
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

        // Input is unblocked once the child tweens have started, before the top buttons drop in.
        BlockLayer.Remove();

        yield return new WaitForSeconds(0.25f);

        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        btnStore.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack);
        btnHome.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
        btnMoregame.DOAnchorPosY(-170, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.2f);

        btnProgress.DOAnchorPosX(-88, 0.2f).SetEase(Ease.OutBack).SetDelay(0.5f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.5f);
    }

    /// <summary>
    /// Repeats the top-button drop from ShowUI, without the progress button.
    /// </summary>
    public void ShowTopButton()
    {
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        btnStore.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack);
        btnHome.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
        btnMoregame.DOAnchorPosY(-170, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.2f);
    }

    public void HideFirstBar()
    {
        // Kills any running slide-in so its tween cannot fight this slide-out before OnComplete
        // deactivates the bar.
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

    public void ShowChecklistPopup(Transform btn)
    {
        BasePopUp.Show<CheckListPopup>("PartyDecCheckListPopup", btn);
    }

    public void ShowProgressChangeAnim()
    {
        // The spin is stopped first and the rotation is reset to identity when it ends, so
        // repeated calls always start a clean 360 degree turn.
        btnProgress.DOKill();
        btnProgress.DOLocalRotate(new Vector3(0,0,360), 1, RotateMode.FastBeyond360).SetEase(Ease.InOutQuart).OnComplete(()=> {
            btnProgress.localRotation = Quaternion.identity;
        });
    }

    public void ShowSecondBarWithBlanketIcons()
    {
        ShowSecondBar(m_BlanketIcons);
    }

    /// <summary>
    /// Timeline: the first bar leaves between 0.4s and 0.8s, and the second bar enters between 1.0s
    /// and 1.4s, which removes the block layer. The panel then scrolls down from half its height to
    /// y=0 between 1.4s and 2.15s. A panel 600 high starts at y=300. The content height is set to
    /// the panel height.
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
    /// Slides the second bar out after 0.4s, deactivates it and unblocks input, with no further
    /// effect.
    /// </summary>
    public void HideSecondBar()
    {
        BlockLayer.Show("BlockLayer2");
        secondBar.DOKill();
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.4f);
        secondBar.DOAnchorPosX(-120, 0.4f).SetDelay(0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            secondBar.gameObject.SetActive(false);
            BlockLayer.Remove();
        });
    }

    /// <summary>
    /// When showFirstBar is true, the block layer is removed by the first bar's slide-in, which
    /// ends near 1.3s, instead of by the second bar's exit, which ends near 0.8s.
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

            // The completion bonus applies only when the blanket panel is the sole content.
            if (m_SecondContent.childCount == 1)
            {
                if (m_SecondContent.GetChild(0) == m_BlanketIcons)
                {
                    AudioManager.Instance.PlaySoundEffect("Level_Party/sosoft");
                    PartyDecoaManager.Instance.viewController.ZoomOut();
                    // STEP_1 guards the particles, the level check and the sound so they happen
                    // only the first time; the zoom-out happens on every close.
                    if (!PartyDecoaManager.Instance.STEP_1)
                    {
                        PartyDecoaManager.Instance.STEP_1 = true;
                        PartyDecoaManager.Instance.quanpingParticle.Play();
                        PartyDecoaManager.Instance.CheckLevelComplete(true);
                        AudioManager.Instance.PlaySoundEffect("UI/magic");
                    }
                }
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

    /// <summary>
    /// The previous panel is moved under this transform, placed off screen at (2000, 2000) and
    /// deactivated, so it can be reparented again later. Only child 0 is handled.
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

    #endregion

    #region 功能

    public void ShowDecoaLightPopup(Transform btn)
    {
        BasePopUp.Show<DecoaLightPopup>("DecoaLightPopup", btn);
    }

    public void ShowBasketPopup(Transform btn)
    {
        BasePopUp.Show<BasketPopup>("BasketPopup", btn);
    }

    #endregion

    public StarGamePopup ShowStarGamePopup(Transform btn)
    {
        return BasePopUp.Show<StarGamePopup>("StarGamePopup", btn);
    }

    /// <summary>
    /// A fadeInTime of 0 makes the mask opaque at once without waiting; the necklace callback in
    /// the story controller uses (0, 0.4). With the defaults the flash lasts 1.6s in total, after
    /// which the mask is deactivated.
    /// </summary>
    public IEnumerator FlashWhiteScreen(float fadeInTime = 0.8f, float fadeOutTime = 0.8f)
    {
        m_WhiteMask.gameObject.SetActive(true);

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
