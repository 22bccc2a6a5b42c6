/*
 * Runs a drag puzzle that rebuilds a broken light from five pieces. Init loads eleven sprites in
 * parallel coroutines, and LoadCallback counts them down; once all have arrived, InitGame moves
 * the pieces to their bottom slots and then enables dragging. OnPartHover snaps each dropped piece
 * onto its target and counts it, and the last placement shows the whole image and starts Complete,
 * which closes the popup. OnClose reads the finish flag to turn the scene light on or hide it, and
 * OnDestroy frees every loaded texture.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DecoaLightPopup : BasePopUp
{
    public RectTransform handTip = null;
    [Space]
    Transform m_Unbroken = null;
    Transform m_TopParts = null;
    Transform m_Parts = null;
    Transform m_BottomPosints = null;
    /// <summary>
    /// Pieces placed so far, compared with the number of bottom points to decide completion.
    /// </summary>
    int m_Count = 0;

    int m_LoadCount = 0;
    // Every sprite loaded for the puzzle, freed with the popup.
    List<Sprite> m_LoadedSprites = new List<Sprite>();
    /// <summary>
    /// Set only when every piece is placed; OnClose reads it.
    /// </summary>
    bool m_Finish = false;
    public Text m_Progress = null;
    Transform m_GameRoot = null;

    protected override void OnStart()
    {
        base.OnStart();

        GamePageManager.gamePageInstance.ResetSoundRandCount("default");

        Init();
    }
    protected override void OnClose()
    {
        base.OnClose();

        if (m_Finish)
        {
			// s_LightIsSet is static, so it outlives this popup, and the STEP_2 check below lets
			// the full-screen particle, level check and sound happen only on the first finish.
			PartyDecoaViewController.s_LightIsSet = true;
            PartyDecoaManager.Instance.viewController.m_DecorateLight.GetComponent<Animator>().Play("lightTurnOn");
            if (!PartyDecoaManager.Instance.STEP_2)
            {
                PartyDecoaManager.Instance.quanpingParticle.Play();
                PartyDecoaManager.Instance.STEP_2 = true;
                PartyDecoaManager.Instance.CheckLevelComplete(true);
                AudioManager.Instance.PlaySoundEffect("UI/magic");
            }
        }
        else
        {
            // Closing unfinished hides the light only if no earlier run has set it.
            if (!PartyDecoaViewController.s_LightIsSet)
                PartyDecoaManager.Instance.viewController.m_DecorateLight.gameObject.SetActive(false);
        }
        PartyDecoaManager.Instance.viewController.ZoomOut();
    }

    IEnumerator InitGame()
    {
        yield return new WaitForSeconds(0.5f);
        m_Parts.parent.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlaySoundEffect("Common/GlassCrackCrunch1");
        for (int i = 0; i < m_Parts.childCount; ++i)
        {
            Transform _child = m_Parts.GetChild(i);
            // Pieces and bottom points are paired by sharing a name.
            Transform _destTrans = m_BottomPosints.Find(_child.name);
            _child.DOLocalMove(_destTrans.localPosition, 2).SetEase(Ease.InOutQuart);
            _child.DOScale(_destTrans.localScale, 2);
            _child.DOLocalRotate(_destTrans.localEulerAngles, 2, RotateMode.FastBeyond360);
            // Dragging stays off during the 2-second tween and is enabled again after the wait
            // below.
            _child.GetComponent<UGUIDrag>().enabled = false;
        }
        yield return new WaitForSeconds(2);
        for (int i = 0; i < m_Parts.childCount; ++i)
        {
            Transform _child = m_Parts.GetChild(i);
            _child.GetComponent<UGUIDrag>().enabled = true;
        }

         handTip.gameObject.SetActive(true);
           // The hand tip repeats its move towards (40, 137) indefinitely.
           handTip.DOAnchorPos(new Vector2(40, 137), 2).SetLoops(-1, LoopType.Restart);
    }

    public void Init()
    {
        // Input stays blocked until LoadCallback sees the last sprite.
        BlockLayer.Show("BlockLayer2");
        m_GameRoot = container.Find("GameRoot");
        m_Parts = m_GameRoot.Find("Parts");
        m_BottomPosints = m_GameRoot.Find("BottomPart");
        m_TopParts = m_GameRoot.Find("TopPartPoints");
        m_Unbroken = m_GameRoot.Find("Top");

        int _partsCount = 5;
        // The whole image, then two images a part.
        m_LoadCount = _partsCount * 2 + 1;
        string _path = "Level_Party/decoalight/";
        StartCoroutine(LoadSpriteAndReplace(_path + "unbroken.png", m_Unbroken.GetComponent<Image>(), LoadCallback));
        for (int i = 1; i <= _partsCount; ++i)
        {
            StartCoroutine(LoadSpriteAndReplace(_path + i + "_1.png", m_Parts.Find("Part" + i).GetComponent<Image>(), LoadCallback));
            StartCoroutine(LoadSpriteAndReplace(_path + i + "_2.png", m_TopParts.Find("Part" + i).GetComponent<Image>(), LoadCallback));
        }
    }

    void LoadCallback(Sprite t)
    {
        m_LoadedSprites.Add(t);
        // After the eleventh callback the count reaches 0. A null sprite still counts down, and
        // OnDestroy skips it.
        m_LoadCount--;
        if (m_LoadCount == 0)
        {
            BlockLayer.Remove();
            StartCoroutine(InitGame());
        }
    }

    public void OnPartHover(CollisionTriggerTool tool)
    {
        Transform _trans = tool.transform;
        Transform  _dest = tool.currentCollider.transform;

        // Timeline: the piece moves for 0.5s and grows to 1.2 from 0.5s. From 1s it shrinks back
        // over 1.5s while spinning two extra turns onto the target's rotation.
        _trans.DOMove(_dest.position, 0.5f);

        _trans.DOScale(Vector3.one * 1.2f, 0.5f).SetDelay(0.5f);
        HideFlashTips();

        AudioManager.Instance.PlaySoundEffect("UI/Click");
        _trans.DOScale(Vector3.one, 1.5f).SetDelay(1).SetEase(Ease.InBack);
        _trans.DOLocalRotate(_dest.localEulerAngles + new Vector3(0, 0, 720), 1.5f, RotateMode.FastBeyond360)
            .SetEase(Ease.InOutQuart).SetDelay(1).OnComplete(() =>
            {
                tool.drager.dragTarget.SetParent(tool.drager.prevParent);
                PartyDecoaManager.Instance.togetherParticle.transform.position = _dest.position;
                PartyDecoaManager.Instance.togetherParticle.Play();
                AudioManager.Instance.PlaySoundEffect("UI/shiny");

                m_Count++;
                m_Progress.text = m_Count + "/5";
                // With five bottom points, the fifth placement shows 5/5 and finishes the puzzle.
                if (m_Count == m_BottomPosints.childCount)
                {
                    Destroy(m_Parts.gameObject);
                    m_Unbroken.gameObject.SetActive(true);
                    BlockLayer.Show("BlockLayer2");
                    StartCoroutine(Complete());
                    // Complete waits a second before closing, so the flag is already set when
                    // OnClose runs.
                    m_Finish = true;
                }
            });
        // Removing the collider, drag component and trigger tool stops a placed piece from being
        // dragged or matched again.
        Destroy(tool.currentCollider);
        Destroy(tool.drager);
        Destroy(tool);
    }

    IEnumerator Complete()
    {
        yield return new WaitForSeconds(1);
        // Timeline: after 1s the small particle plays, then 1.5s later input is unblocked and the
        // popup closes with an extra sound.
        PartyDecoaManager.Instance.quanpingsmallParticle.transform.position = Vector3.up * 0.5f;
        PartyDecoaManager.Instance.quanpingsmallParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/theStarsFlash");
        yield return new WaitForSeconds(1.5f);
        BlockLayer.Remove();
        onCloseEvent.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("Level_Party/wowromantic");
        });
        Close();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        GamePageManager.gamePageInstance.ResetSoundRandCount("default");

        // Finished or not, the whole image, the outlines and the parts go with the popup.
        foreach (var _sprite in m_LoadedSprites)
        {
            if (_sprite)
            {
                // The texture goes first, then the sprite that wraps it.
                DestroyImmediate(_sprite.texture);
                DestroyImmediate(_sprite);
            }
        }
    }
    public void ShowFlashTips()
    {
        var flashTips = m_GameRoot.Find("FlashTips").GetComponent<Image>();
        // Killing the running fade keeps a pending delayed hide from overriding the show.
        flashTips.DOKill();
        flashTips.DOFade(1, 0.2f);
    }
    public void HideFlashTips()
    {
        var flashTips = m_GameRoot.Find("FlashTips").GetComponent<Image>();
        flashTips.DOKill();
        flashTips.DOFade(0, 0.2f).SetDelay(0.4f);
    }

    public void ClosePopup()
    {
        // KillAll stops every DOTween tween in the game, not only this popup's, before the
        // coroutines end and the popup closes.
        DOTween.KillAll();
        StopAllCoroutines();
        Close();
    }
}
