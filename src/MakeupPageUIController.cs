using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Bars and buttons of the makeup level. The second bar shows one icon group at a time: closing
/// it completes STEP_2 for the eyelash icons and STEP_3 for the mouth colour icons.
/// </summary>
public class MakeupPageUIController : MonoBehaviour
{
    public RectTransform btnHome;

    public RectTransform btnStore;

    public RectTransform btnMoregame;

    public RectTransform btnProgress;

    public RectTransform firstBar;

    public RectTransform secondBar;

    private RectTransform m_SecondContent;

    public RectTransform blusherIcons;
    public RectTransform eyelashIcons;
    public RectTransform colorMouthIcons;

    public Transform handTip;

    void Awake()
    {
        this.firstBar.gameObject.SetActive(false);
        this.secondBar.gameObject.SetActive(false);

        m_SecondContent = secondBar.Find("ScrollBar/Viewport/Content") as RectTransform;

        blusherIcons.gameObject.SetActive(false);
        eyelashIcons.gameObject.SetActive(false);
        colorMouthIcons.gameObject.SetActive(false);
        handTip.gameObject.SetActive(false);
    }

    public void UnlockToolsAndDecoras()
    {
        UnlockToolIcons(blusherIcons);
        UnlockToolIcons(eyelashIcons);
        UnlockToolIcons(colorMouthIcons);
    }

    void UnlockToolIcons(Transform icons)
    {
        if (icons)
        {
            // Includes inactive children, needed because Awake hides these icon groups.
            ToolIconButton[] bs = icons.GetComponentsInChildren<ToolIconButton>(true);
            foreach (ToolIconButton b in bs)
            {
                b.Unlock(false);
            }
        }
    }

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

    public IEnumerator ShowUI()
    {
        BlockLayer.Show("BlockLayer2");
        firstBar.gameObject.SetActive(true);

        // Children 1 to 6 start 200 left and slide back one by one once the bar has landed.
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

    public void ShowEyelashSecondBar()
    {
        ShowSecondBar(eyelashIcons);
    }

    public void ShowColorMouthSecondBar()
    {
        ShowSecondBar(colorMouthIcons);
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
    /// Each BlockLayer.Show is matched by one Remove. Closing the eyelash bar completes STEP_2
    /// once, the mouth colour bar STEP_3.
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
                Transform t = m_SecondContent.GetChild(0);
                if (t == eyelashIcons && !MakeupPageManager.Instance.STEP_2)
                {
                    MakeupPageManager.Instance.STEP_2 = true;
                    MakeupPageManager.Instance.quanpingParticle.Play();
                    MakeupPageManager.Instance.CheckLevelComplete(true);
                    AudioManager.Instance.PlaySoundEffect("UI/magic");
                }
                else if (t == colorMouthIcons && !MakeupPageManager.Instance.STEP_3)
                {
                    MakeupPageManager.Instance.STEP_3 = true;
                    MakeupPageManager.Instance.quanpingParticle.Play();
                    MakeupPageManager.Instance.CheckLevelComplete(true);
                    AudioManager.Instance.PlaySoundEffect("UI/magic");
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
    public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during = 2f)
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

    public void ShowBagPopup(Transform btn)
    {
        BasePopUp.Show<BagPopup>("BagPopup", btn);
    }

    #endregion
}
