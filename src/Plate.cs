/*
 * Handles a mask dropped on the plate. It completes step 4 if still open, then plays the mask's
 * exit animation, resets and hides the mask, brings back the first bar and zooms the view out.
 * While the animation runs, BlockLayer is shown to block input; it is removed at the end.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Plate : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void OnMaskHover(GameObject obj)
    {
        if (!FacialCarePageManager.Instance.STEP_4)
        {
            FacialCarePageManager.Instance.STEP_4 = true;
            FacialCarePageManager.Instance.quanpingParticle.Play();
            FacialCarePageManager.Instance.CheckLevelComplete();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }

        StartCoroutine(TronMask(obj));
    }

    /// <summary>
    /// Shrinks the mask to 0.6 while moving it to (0.18, −3.4) over 0.4 s, then waits 0.8 s. It
    /// hides the plate and slides the mask to x 7.15, and 0.3 s later cuts those tweens short.
    /// Finally it returns the mask to its start point, records that as its default, and hides it.
    /// </summary>
    public IEnumerator TronMask(GameObject obj)
    {
        BlockLayer.Show("BlockLayer2");
        SpriteDrag sd = obj.GetComponent<SpriteDrag>();
        sd.enabled = false;
        obj.transform.DOLocalMoveX(0.18f, 0.4f).SetEase(Ease.Linear);
        obj.transform.DOLocalMoveY(-3.4f, 0.4f).SetEase(Ease.Linear);
        obj.transform.DOScale(new Vector3(0.6f, 0.6f, 1), 0.4f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.8f);
        FacialCarePageManager.Instance.viewController.HidePlate();
        obj.transform.DOLocalMoveX(7.15f, 0.4f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(0.3f);
        obj.transform.DOKill();
        AudioManager.Instance.PlaySoundEffect("Level_FacialCare/flawlessskin");
        sd.enabled = false;
        sd.BackPosition();
        sd.SetDefaultPosition();
        obj.SetActive(false);
        FacialCarePageManager.Instance.uiController.ShowFirstBar();
        FacialCarePageManager.Instance.viewController.ZoomOut();
        BlockLayer.Remove(0);
    }
}
