/*
 * Popup for the star-connecting mini game in the party level. On start it assigns preloaded
 * background and star sprites, and after a one-second delay it shows the star-line root, plays a
 * sound and shows the hand hint. When the game is finished it fades in the title and star image,
 * plays particles and closes, adding a close listener. That listener shows the star on the party
 * view and, the first time only, sets STEP_5 and checks level completion. Closing the popup zooms
 * the party view back out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StarGamePopup : BasePopUp
{
    [Space]
    public Transform m_Title;
    public Transform m_StarImage;
    public Transform m_StarLineRoot;
    //已播放的story数量
    private int m_Count;
    //已加载的story资源数量
    private int m_LoadCount;
    //是否完成整个游戏
    private bool m_Finish;

    //游戏开始提示小手
    public RectTransform handTip;
    public Image m_Bg;
    public Image m_Star;
    public Image m_StarBright;
    private Transform m_GameRoot;

    protected override void OnStart()
    {
        base.OnStart();
        GamePageManager.gamePageInstance.ResetSoundRandCount("default");
        m_Bg.sprite = loadedSprite["Level_Party/StarGamePopup/bg.png"];
        m_Star.sprite = loadedSprite["Level_Party/StarGamePopup/Stars.png"];
        m_StarBright.sprite = loadedSprite["Level_Party/StarGamePopup/StarsBright.png"];
        Init();
    }

    protected override void OnClose()
    {
        base.OnClose();
        PartyDecoaManager.Instance.viewController.ZoomOut();
    }

    IEnumerator InitGame()
    {
        yield return new WaitForSeconds(1);
        m_StarLineRoot.gameObject.SetActive(true);
        AudioManager.Instance.PlaySoundEffect("Common/GlassCrackCrunch1");
        handTip.gameObject.SetActive(true);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        BlockLayer.Show( "BlockLayer2");
        // GameRoot is looked up only here, and the flash-tip methods search for FlashTips under
        // it, so Init must run before them.
        m_GameRoot = container.Find("GameRoot");
        StartCoroutine(InitGame());
        BlockLayer.Remove();
    }

    void LoadCallback(Texture2D t)
    {
        // Counts down outstanding texture loads; only when the last one returns does it lift the
        // block layer and start the game.
        m_LoadCount--;
        if (m_LoadCount == 0)
        {
            BlockLayer.Remove();
            StartCoroutine(InitGame());
        }
    }

    /// <summary>
    /// 隐藏游戏提示
    /// </summary>
    public void HideTips()
    {
        handTip.gameObject.SetActive(false);
    }

    /// <summary>
    /// 完成游戏
    /// </summary>
    public void OnGameFinish()
    {
        BlockLayer.Show("BlockLayer2");
        StartCoroutine(Complete());
    }

    IEnumerator Complete()
    {
        m_Title.gameObject.SetActive(true);
        m_StarImage.gameObject.SetActive(true);
        m_Title.GetComponent<Image>().DOFade(1,0.5f);
        m_StarImage.GetComponent<Image>().DOFade(1, 0.5f);
        PartyDecoaManager.Instance.quanpingsmallParticle.transform.position = Vector3.up * 0.5f;
        PartyDecoaManager.Instance.quanpingsmallParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/theStarsFlash");
        yield return new WaitForSeconds(2.5f);        
        BlockLayer.Remove();
        // The listener is added just before Close so it runs when the popup closes; the STEP_5
        // check keeps the reward particles and sound from repeating after a later win.
        onCloseEvent.AddListener(()=> {
            PartyDecoaManager.Instance.viewController.ShowStar();
            if (!PartyDecoaManager.Instance.STEP_5)
            {
                PartyDecoaManager.Instance.quanpingParticle.Play();
                PartyDecoaManager.Instance.STEP_5 = true;
                PartyDecoaManager.Instance.CheckLevelComplete();
                AudioManager.Instance.PlaySoundEffect("UI/magic");
            }
        });
        PartyDecoaManager.Instance.viewController.DestoryPathPoint();
        Close();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GamePageManager.gamePageInstance.ResetSoundRandCount("default");
    }

    /// <summary>
    /// 显示闪烁提示动画
    /// </summary>
    public void ShowFlashTips()
    {
        Image flashTips = m_GameRoot.Find("FlashTips").GetComponent<Image>();
        flashTips.DOKill();
        flashTips.DOFade(1, 0.2f);
    }

    /// <summary>
    /// 隐藏闪烁提示动画
    /// </summary>
    public void HideFlashTips()
    {
        Image flashTips = m_GameRoot.Find("FlashTips").GetComponent<Image>();
        flashTips.DOKill();
        // The fade-out waits 0.4 seconds, and DOKill first stops any fade already running so show
        // and hide calls don't overlap.
        flashTips.DOFade(0, 0.2f).SetDelay(0.4f);
    }

    public void ClosePopup()
    {
        // Kills every DOTween tween in the game, not only this popup's, before it removes the path
        // points, stops coroutines and closes.
        DOTween.KillAll();
        PartyDecoaManager.Instance.viewController.DestoryPathPoint();
        StopAllCoroutines();
        Close();    
    }
	
}
