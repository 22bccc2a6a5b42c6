using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Bar and buttons of the facial-care level, the hand tip, and the bean and eyelash popups.
/// </summary>
public class FacialCarePageUIController : MonoBehaviour
{
    public RectTransform btnHome;

    public RectTransform btnStore;

    public RectTransform btnMoregame;

    public RectTransform btnProgress;

    public RectTransform firstBar;

    public Transform handTip;

    void Awake()
    {
        this.firstBar.gameObject.SetActive(false);
        handTip.gameObject.SetActive(false);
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

    /// <summary>
    /// The popup hides the given spot once its bean is squeezed.
    /// </summary>
    public void ShowBeanPopup(Transform spot)
    {
        BeanPopup popup = BasePopUp.Show<BeanPopup>("BeanPopup", spot);
        popup.spot = spot;
    }

    public void ShowMakeEyelashPopup(Transform btn)
    {
        BasePopUp.Show<MakeEyelashPopup>("MakeEyelashPopup", btn);
    }

    #endregion
}
