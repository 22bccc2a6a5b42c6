using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Close-up of one pimple. A click on the bean squeezes it and closes the popup; closing after a
/// squeeze hides the spot on the face and counts it, and the last bean completes STEP_3.
/// </summary>
public class BeanPopup : BasePopUp
{
    /// <summary>
    /// The face spot this popup was opened for, set by ShowBeanPopup.
    /// </summary>
    [HideInInspector]
    public Transform spot;

    bool m_Squeezed = false;

    protected override void OnClose()
    {
        base.OnClose();

        if (!m_Squeezed)
        {
            return;
        }

        spot.gameObject.SetActive(false);
        FacialCarePageViewController view = FacialCarePageManager.Instance.viewController;
        view.m_PressedBeanCount++;
        if (view.m_PressedBeanCount >= FacialCarePageViewController.s_BeanCount && !FacialCarePageManager.Instance.STEP_3)
        {
            FacialCarePageManager.Instance.quanpingParticle.Play();
            FacialCarePageManager.Instance.STEP_3 = true;
            FacialCarePageManager.Instance.CheckLevelComplete();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
    }

    /// <summary>
    /// Wired to the bean's click. Only the first click counts.
    /// </summary>
    public void SqueezeBean(GameObject bean)
    {
        if (m_Squeezed)
        {
            return;
        }
        m_Squeezed = true;
        StartCoroutine(PlaySqueezeAnim(bean.transform));
    }

    /// <summary>
    /// The bean shrinks for 0.5 s, the sparkle plays, and the popup closes 1 s after the click.
    /// </summary>
    IEnumerator PlaySqueezeAnim(Transform bean)
    {
        BlockLayer.Show("BlockLayer2");
        AudioManager.Instance.PlaySoundEffect("Level_FacialCare/squeeze");
        bean.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
        yield return new WaitForSeconds(0.5f);
        FacialCarePageManager.Instance.quanpingsmallParticle.transform.position = bean.position;
        FacialCarePageManager.Instance.quanpingsmallParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
        yield return new WaitForSeconds(0.5f);
        BlockLayer.Remove();
        Close();
    }
}
