/*
 * Runs the eyelash popup, where the player fills faint eyelash guides with a tool and can switch
 * eyelash styles. OnShow slides the tool in and then loops a hand hint until a drag or a close
 * hides it for good. Each hover on a guide raises the alpha of its parent Image by 0.05. When a
 * guide reaches full opacity it is switched off and counted. The fourth completed guide finishes
 * step 5, shows the eyelash in the main view, and closes the popup; CheckLevelComplete waits until
 * the close.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class MakeEyelashPopup : BasePopUp
{
    [Space]
    public Transform eyeContainer;

    public RectTransform secondContent;

    public Image head;


    public SpriteRenderer eyelash;
    public Material diamodSpriteMat;

    public RectTransform m_EyelashTool;

    public RectTransform handTip;
    Sequence m_HandTipQue;
    // Once hidden by a drag or a close, the hand tip is not shown again.
    bool m_HandTipHidden = false;
    /// <summary>
    /// Number of guides filled to full opacity; reaching 4 ends the popup.
    /// </summary>
    int m_EyelashCount = 0;

    void Awake()
    {
    }

    protected override void OnUnlockContents()
    {
    }

    protected override IEnumerator Start()
    {
        return base.Start();
    }

    protected override void OnStart()
    {
        base.OnStart();

        head.sprite = loadedSprite["Level_FacialCare/MakeEyelashPopup/head.png"];

        string file = "Level_Makeup/eyeshadowpopup/eyelash/eyelash.png";

        // Loads the default eyelash sprite into the eyelash renderer.
        StartCoroutine(LoadSpriteAndReplace(file, eyelash));

        GamePageManager.gamePageInstance.ResetSoundRandCount("default");
    }

    protected override void OnShow()
    {
        base.OnShow();

        // Slides the tool in over 0.6 s. The hint then moves from y −258 to y 248, unless a drag
        // has already hidden it.
        m_EyelashTool.DOAnchorPosX(0, 0.6f).SetEase(Ease.InOutBack).OnComplete(() =>
        {
            if (!m_HandTipHidden)
                ShowHandTip(new Vector3(8f, -258f, 0), new Vector3(8f, 248f, 0f), 1.2f);
        });
    }

    void Update()
    {

    }

    public void ChangeEyelash(GameObject go)
    {
        // Takes the text after the last underscore as the style: "Item_3" gives "3" and loads
        // "eyelash_3.png". With no underscore, LastIndexOf returns −1 and the whole name is used.
        string name = go.name.Substring(go.name.LastIndexOf("_") + 1);
        string file = "Level_Makeup/eyeshadowpopup/eyelash/eyelash_" + name + ".png";

        StartCoroutine(LoadSpriteAndReplace(file, eyelash));

        GamePageManager.gamePageInstance.SetSounds(new[] { "Common/good_job", "Common/perfect", "Common/great", "Common/sparkling" });
        GamePageManager.gamePageInstance.PlayRandomSound("default");
    }

    public void ClosePopup()
    {
        HideHandTip();
        m_EyelashTool.gameObject.SetActive(false);
        Close();
    }

    protected override void OnClose()
    {
        base.OnClose();
        GamePageManager.gamePageInstance.ResetSoundRandCount("default");
    }


    public void OnToolStartDrag()
    {
        HideHandTip();
    }

    public void OnToolHover(CollisionTriggerTool tool)
    {
        // Brightens the touched guide a little on every hover. Starting from alpha 0, it takes
        // about twenty hovers to reach full opacity.
        Color color = tool.currentCollider.transform.parent.transform.GetComponent<Image>().color;
        float alpha = color.a;
        alpha += 0.05f;

        if (alpha >= 1.0f)
        {
            alpha = 1.0f;
            tool.currentCollider.gameObject.SetActive(false);

            m_EyelashCount++;

            if (m_EyelashCount >= 4)
            {
                tool.drager.BackPosition(-1);
                tool.drager.SetDefaultPosition();
                tool.drager.enabled = false;
                AudioManager.Instance.PlaySoundEffect("Common/satisfying");

                if (!FacialCarePageManager.Instance.STEP_5)
                {
                    FacialCarePageManager.Instance.quanpingParticle.Play();
                    FacialCarePageManager.Instance.STEP_5 = true;
                    AudioManager.Instance.PlaySoundEffect("UI/magic");
                }

                FacialCarePageManager.Instance.viewController.ShowEyelash();
                // Added before ClosePopup so the sound and the level check run when the close
                // happens, not before.
                onCloseEvent.AddListener(() =>
                {
                    AudioManager.Instance.PlaySoundEffect("Common/perfect");
                    FacialCarePageManager.Instance.CheckLevelComplete();
                });
                ClosePopup();
            }
        }

        color.a = alpha;
        tool.currentCollider.transform.parent.transform.GetComponent<Image>().color = color;
    }

    public void HideHandTip()
    {
        m_HandTipHidden = true;
        // Kill(false) stops the loop without jumping it to its end state.
        m_HandTipQue.Kill(false);
        handTip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays an endless loop: fade in for 0.2 s, move to endPos over `during`, fade out for 0.2 s,
    /// then pause for 0.2 s. Any earlier loop is killed first so only one runs.
    /// </summary>
    public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during)
    {
        m_HandTipQue.Kill(false);
        handTip.gameObject.SetActive(true);
        // Resets the colour to opaque white in case a previous loop was stopped mid-fade.
        handTip.GetComponentInChildren<Image>().color = Color.white;
        handTip.anchoredPosition = startPos;
        handTip.transform.SetAsLastSibling();

        m_HandTipQue = DOTween.Sequence();
        m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(1, 0.2f));
        m_HandTipQue.Append(handTip.DOAnchorPos(endPos, during).SetEase(Ease.OutSine));
        m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(0, 0.2f));
        m_HandTipQue.AppendInterval(0.2f);
        m_HandTipQue.SetLoops(-1, LoopType.Restart);
        m_HandTipQue.Play();
    }
}
