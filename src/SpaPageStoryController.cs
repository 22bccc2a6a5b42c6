/*
 * Story view shown around gameplay: a background sprite, a Spine end animation, dialog lines and a
 * skip button. ShowEndAnim is a fixed timed sequence of dialogs and music changes that finishes by
 * starting the manager's ShowLevelComplete. The skip button has two modes chosen by
 * m_ClickSkipAction: mode 0 switches into the gameplay view through StartGame, and any other value
 * cancels the end sequence and goes straight to level completion. The manager and its other
 * controllers are reached through SpaPageManager.Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System.Collections;
using DG.Tweening;

public class SpaPageStoryController : BaseView
{
    public SpriteRenderer m_Bg;
    public SkeletonAnimation m_AnimEnd;
    public TalkUIController talkUIController;
    public AudioClip m_Bgm;
    public AudioClip m_ChangeBgm;
    public Transform btnSkip;
    /// <summary>
    /// Set by ShowSkipButton; OnClickSkip treats 0 as the gameplay-start skip and any other value
    /// as the end-sequence skip.
    /// </summary>
    private int m_ClickSkipAction = 0;

    private void Awake()
    {

    }

    protected override void PreLoadComplete()
    {
        base.PreLoadComplete();
        m_Bg.sprite = BasePageManager.loadedSprite["Level_Makeup/bg.jpg"];
    }

    public void Init()
    {
        m_Bg.sprite = BasePageManager.loadedSprite["Level_Makeup/bg.jpg"];
    }

    /// <summary>
    /// Yields a single frame and ends; no further step is started from here.
    /// </summary>
    public IEnumerator ShowBeginAnim()
    {
        yield return null;
    }

    /// <summary>
    /// These coroutines are started on the UI controller rather than here, because this object is
    /// deactivated a few lines later and that would stop coroutines it owns.
    /// </summary>
    public void StartGame()
    {
        SpaPageManager.Instance.uiController.StartCoroutine(SpaPageManager.Instance.uiController.FlashWhiteScreen(0f, 1f));
        SpaPageManager.Instance.viewController.gameObject.SetActive(true);
        SpaPageManager.Instance.storyController.gameObject.SetActive(false);

        SpaPageManager.Instance.viewController.HideGirl1();
        SpaPageManager.Instance.viewController.ShowGirl2();
        SpaPageManager.Instance.uiController.StartCoroutine(SpaPageManager.Instance.uiController.ShowUI2());
    }

    public IEnumerator ShowEndAnim()
    {
        AudioManager.Instance.StopAllMusic();
        // The returned GUID lets this track be stopped later without touching other music.
        string bgmGuid = AudioManager.Instance.PlayMusic(m_Bgm, 1f, true, false);

        SpaPageManager.Instance.uiController.StartCoroutine(SpaPageManager.Instance.uiController.FlashWhiteScreen(0f, 1f));
        yield return new WaitForEndOfFrame();
        m_AnimEnd.gameObject.SetActive(true);
        m_AnimEnd.transform.localScale = Vector3.one;
        m_AnimEnd.AnimationName = "animation";
        yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(2.5f);
        // Mode 1 makes a skip from here on jump to level completion.
        ShowSkipButton(1);

        DialogManager.GetInstance().SetActive(true);
        DialogManager.GetInstance().ShowDialog(3);
        yield return new WaitForSeconds(3);
        DialogManager.GetInstance().ShowDialog(4);
        yield return new WaitForSeconds(4.3f);
        DialogManager.GetInstance().ShowDialog(5);
        yield return new WaitForSeconds(2.2f);
        DialogManager.GetInstance().ShowDialog(6);
        yield return new WaitForSeconds(4.2f);
        DialogManager.GetInstance().ShowDialog(7);
        yield return new WaitForSeconds(1.5f);
        DialogManager.GetInstance().ShowDialog(8);
        yield return new WaitForSeconds(9.5f);
        DialogManager.GetInstance().ShowDialog(9);
        yield return new WaitForSeconds(2.6f);
        DialogManager.GetInstance().ShowDialog(10);

        // Up to this point the waits add up to 38.3 seconds. The whole sequence, including the
        // 15-second music change and the last two dialogs, takes about 64.8 seconds.
        yield return new WaitForSeconds(8.5f);

        AudioManager.Instance.StopMusicByGUID(bgmGuid);
        string changeBgmGuid = AudioManager.Instance.PlayMusic(m_ChangeBgm, 1f, true, false);
        yield return new WaitForSeconds(15);
        AudioManager.Instance.StopMusicByGUID(changeBgmGuid);
        // This track's GUID is not kept, so it keeps playing into the level-complete step.
        AudioManager.Instance.PlayMusic(m_Bgm, 1f, true, false);
        DialogManager.GetInstance().ShowDialog(11);
        yield return new WaitForSeconds(7.5f);
        DialogManager.GetInstance().ShowDialog(12);
        yield return new WaitForSeconds(4);

        // Started on the manager so level completion does not depend on this component's
        // coroutines.
        SpaPageManager.Instance.StartCoroutine(SpaPageManager.Instance.ShowLevelComplete());
    }

    public void ShowSkipButton(int action = 0)
    {
        m_ClickSkipAction = action;
        btnSkip.gameObject.SetActive(true);
        btnSkip.DOScale(1f, 0.7f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Clicks are turned off during the shrink and turned back on with the deactivation. DOKill
    /// first stops a show tween that may still be running.
    /// </summary>
    public void HideSkipButton()
    {
        btnSkip.DOKill();
        btnSkip.GetComponent<Graphic>().raycastTarget = false;
        btnSkip.DOScale(0f, 0.75f).SetEase(Ease.InBack).OnComplete(delegate
        {
            btnSkip.GetComponent<Graphic>().raycastTarget = true;
            btnSkip.gameObject.SetActive(false);
        });
    }

    public void OnClickSkip()
    {
        if (m_ClickSkipAction == 0)
        {
            SpaPageManager.Instance.viewController.StopAllCoroutines();
            AudioManager.Instance.PlaySoundEffect("UI/button_common");
            HideSkipButton();
            StartGame();
            DialogManager.GetInstance().SetActive(false);
            DialogManager.GetInstance().HideAll();
        }
        else
        {
            AudioManager.Instance.PlaySoundEffect("UI/button_common");
            btnSkip.DOKill();
            btnSkip.GetComponent<Graphic>().raycastTarget = false;
            btnSkip.DOScale(0f, 0.75f).SetEase(Ease.InBack).OnComplete(delegate
            {
                Destroy(btnSkip.gameObject);
            });
            // Stops ShowEndAnim, which this component owns, and freezes the Spine animation. The
            // button is destroyed after its shrink, so it cannot be shown again.
            StopAllCoroutines();
            DialogManager.GetInstance().SetActive(false);
            DialogManager.GetInstance().HideAll();
            m_AnimEnd.timeScale = 0f;
            SpaPageManager.Instance.StartCoroutine(SpaPageManager.Instance.ShowLevelComplete());
        }
    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {

    }
}
