using UnityEngine;

/// <summary>
/// Flower picker for the basket. Each flower icon's onClick calls ChangeFlower; closing after a
/// pick completes STEP_3 once.
/// </summary>
public class BasketPopup : BasePopUp
{
    [Space]
    public Transform flowerIcons;

    bool m_Finish = false;

    protected override void OnStart()
    {
        base.OnStart();

        GamePageManager.gamePageInstance.ResetSoundRandCount("default");
    }

    protected override void OnUnlockContents()
    {
        base.OnUnlockContents();

        UnlockToolIcons(flowerIcons);
    }

    protected override void OnClose()
    {
        base.OnClose();

        // STEP_3 guards the effects and the level-complete check so they run once, even if the
        // popup opens again.
        if (m_Finish)
        {
            PartyDecoaViewController.s_BasketIsSet = true;
            if (!PartyDecoaManager.Instance.STEP_3)
            {
                PartyDecoaManager.Instance.quanpingParticle.Play();
                PartyDecoaManager.Instance.STEP_3 = true;
                PartyDecoaManager.Instance.CheckLevelComplete(true);
                AudioManager.Instance.PlaySoundEffect("UI/magic");
            }
        }
        else
        {
            // Closing with no pick hides the basket unless an earlier run already set it.
            if (!PartyDecoaViewController.s_BasketIsSet)
                PartyDecoaManager.Instance.viewController.m_Basket.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Wired to each flower icon; the icon's name ("Flower_n") picks the style.
    /// </summary>
    public void ChangeFlower(GameObject icon)
    {
        PartyDecoaManager.Instance.viewController.ChangeFlower(icon);
        m_Finish = true;
    }
}
