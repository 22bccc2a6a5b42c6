using UnityEngine;

/// <summary>
/// Bars and buttons of the makeup level. The second bar shows one icon group at a time: closing
/// it completes STEP_2 for the eyelash icons and STEP_3 for the mouth colour icons.
/// </summary>
public class MakeupPageUIController : LevelUIController
{
    public RectTransform blusherIcons;
    public RectTransform eyelashIcons;
    public RectTransform colorMouthIcons;

    protected override void Awake()
    {
        base.Awake();

        blusherIcons.gameObject.SetActive(false);
        eyelashIcons.gameObject.SetActive(false);
        colorMouthIcons.gameObject.SetActive(false);
    }

    public void UnlockToolsAndDecoras()
    {
        UnlockToolIcons(blusherIcons);
        UnlockToolIcons(eyelashIcons);
        UnlockToolIcons(colorMouthIcons);
    }

    #region 移动位置

    public void ShowEyelashSecondBar()
    {
        ShowSecondBar(eyelashIcons);
    }

    public void ShowColorMouthSecondBar()
    {
        ShowSecondBar(colorMouthIcons);
    }

    // Each step is completed once, by the first close of its bar.
    protected override void OnSecondBarClosed(Transform icons)
    {
        bool eyelash = icons == eyelashIcons && !MakeupPageManager.Instance.STEP_2;
        bool colorMouth = icons == colorMouthIcons && !MakeupPageManager.Instance.STEP_3;
        if (eyelash || colorMouth)
        {
            MakeupPageManager.Instance.STEP_2 |= eyelash;
            MakeupPageManager.Instance.STEP_3 |= colorMouth;
            MakeupPageManager.Instance.quanpingParticle.Play();
            MakeupPageManager.Instance.CheckLevelComplete(true);
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
    }

    // The base's, with a default duration.
    public new void ShowHandTip(Vector3 startPos, Vector3 endPos, float during = 2f)
    {
        base.ShowHandTip(startPos, endPos, during);
    }

    #endregion

    #region 功能

    public void ShowBagPopup(Transform btn)
    {
        BasePopUp.Show<BagPopup>("BagPopup", btn);
    }

    #endregion
}
