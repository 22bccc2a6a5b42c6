/*
 * Runs the makeup scene: when a draggable tool enters a face zone, the tool is disabled, its drag
 * target tweens through the zone's child points, and a block layer holds input. The tool is then
 * sent back, and a one-shot return handler removes the block and opens the next popup or second
 * bar. The Change and Refresh methods swap sprites or textures on the girl and play particles and
 * voice lines. Step flags on MakeupPageManager.Instance gate each first-time celebration and the
 * CheckLevelComplete call. The girl material's texture is replaced in PreLoadComplete and restored
 * in OnDisable.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MakeupGameViewController : BaseView
{
    /// <summary>
    /// 背景
    /// </summary>
    [Space]
    public SpriteRenderer m_Bg;
    public AudioClip bgm;

    /// <summary>
    /// Character root: Showbella slides it, ShowHair finds hair objects by path under it, and
    /// HatComplete and BagComplete play states on its child Animator.
    /// </summary>
    public Transform bella;

    /// <summary>
    /// 眼影1
    /// </summary>
    [Header("眼睛部分")]
    public RenderTexturePainter leftEyeShadow;
    /// <summary>
    /// Gets the same canvas texture and mask as leftEyeShadow in RefreshEyeStyle, so both eyes
    /// always show one shared result.
    /// </summary>
    public RenderTexturePainter rightEyeshadow;

    /// <summary>
    /// The starting eyelashes: ChangeEyelash hides them, and nothing here shows them again.
    /// </summary>
    public SpriteRenderer m_OldLeftEyelash;
    public SpriteRenderer m_OldRightEyelash;

    /// <summary>
    /// Receive the sprite that ChangeEyelash loads; both eyes load the same path.
    /// </summary>
    public SpriteRenderer leftEyelash;
    public SpriteRenderer rightEyelash;

    /// <summary>
    /// Both take the sticker sprite of the eye popup in RefreshEyeStyle.
    /// </summary>
    public SpriteRenderer leftSticker;
    public SpriteRenderer rightSticker;

    /// <summary>
    /// Stays off until tool 5 lands on its zone.
    /// </summary>
    public SpriteRenderer m_Hairpin;

    /// <summary>
    /// RefreshEyeStyle clears this container on every call and then fills it with two copies of the
    /// popup's diamonds.
    /// </summary>
    public Transform eyeContainer;
    public Transform mouthContainer;


    /// <summary>
    /// 脸红
    /// </summary>
    [Header("腮红部分")]
    public SpriteRenderer m_Blusher;
    /// <summary>
    /// PlayBlusherAnim indexes this with m_CurrentSmokeColorIndex, so the index must be below the
    /// array's length.
    /// </summary>
    public Color[] m_SmokeColor;

    /// <summary>
    /// 嘴部
    /// </summary>
    [Header("嘴巴部分")]
    public SpriteRenderer m_Mouth;

    /// <summary>
    /// 工具
    /// </summary>
    [Header("工具")]
    public GameObject m_BlusherBoxEmptyTool;
    /// <summary>
    /// SetBlusherBoxFull and SetBlusherBoxEmpty keep exactly one of the two box tools active.
    /// </summary>
    public GameObject m_BlusherBoxFullTool;
    /// <summary>
    /// 女孩默认底图材质
    /// </summary>
    [Space]
    public Material m_GirlAnimMat;
    /// <summary>
    /// The material's texture from before PreLoadComplete, put back in OnDisable.
    /// </summary>
    Texture m_CachedGirlAnimTex;

    Transform m_CurrentBlusher;
    /// <summary>
    /// Written by SetCurrentSmokeColorIndex and read when the blusher animation starts, so a change
    /// during the animation does not recolor it.
    /// </summary>
    int m_CurrentSmokeColorIndex = 0;

    /// <summary>
    /// Counts OnTool1Hover calls; each time it reaches 90 it is reset and the hair advances one
    /// stage.
    /// </summary>
    int m_hoverHairTick = 0;
    /// <summary>
    /// ShowHair handles only 2 and 3, so values above 3 change nothing.
    /// </summary>
    int m_hairShowIndex = 1; // 1默认 2 3

    public void Showbella()
    {
        // The drop uses Ease.OutBack, so bella overshoots local x 0.9 slightly before settling;
        // the tween takes 0.4 seconds.
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        bella.DOLocalMoveX(0.9f, 0.4f).SetEase(Ease.OutBack);
    }

    public void Init()
    {
        // The sprite must already be in BasePageManager.loadedSprite under this key.
        m_Bg.sprite = BasePageManager.loadedSprite["Level_Makeup/bg.jpg"];
    }

    protected override void PreLoadComplete()
    {
        base.PreLoadComplete();
        // The texture is cached before it is overwritten; swapping these two lines would cache the
        // replacement, and OnDisable would have nothing to restore.
        m_CachedGirlAnimTex = m_GirlAnimMat.mainTexture;
        m_GirlAnimMat.mainTexture = loadedTexture2D["Level_FacialCare/Girl.png"];
    }

    public void OnHoverEyeshadowZone(CollisionTriggerTool tool)
    {
        // The trigger tool and dragging are turned off so the zone cannot fire again and the
        // player cannot drag while the scripted pass plays.
        tool.enabled = false;
        tool.SetDragEnable(false);
        Sequence moveSeq = DOTween.Sequence();
        Transform zoneTransform = tool.currentCollider.transform;
        // The zone needs at least four children; four 0.4 second hops make a 1.6 second pass.
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(0).position, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(1).position, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(2).position, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(3).position, 0.4f));
        moveSeq.Play();
        // Input stays blocked until OnEyeShadowToolBack removes the layer, after the tool has
        // returned.
        BlockLayer.Show("BlockLayer2");
        moveSeq.OnComplete(() =>
        {
            // Removing before adding keeps at most one subscription, even if the zone is entered
            // again before the last return ended.
            tool.drager.OnTweenOverAction -= OnEyeShadowToolBack;
            tool.drager.OnTweenOverAction += OnEyeShadowToolBack;
            // BackPosition starts the return tween; its end raises OnTweenOverAction, which runs
            // the handler added just above.
            tool.drager.BackPosition();
            tool.SetDragEnable(true);
            tool.enabled = true;
        });
    }

    void OnEyeShadowToolBack(UGUIDrag drager)
    {
        // The handler removes itself, so later returns after ordinary drags do not open the popup
        // again.
        drager.OnTweenOverAction -= OnEyeShadowToolBack;
        BlockLayer.Remove();

        // The tool's drag target is handed to the eye popup.
        BasePopUp.Show<MakeupEyePopupController>("MakeupEyePopup", drager.dragTarget);
    }

    /// <summary>
    /// Same path as the eyeshadow zone, except that the dragging tip is hidden first and the return
    /// opens the blusher icon bar.
    /// </summary>
    public void OnHoverFaceshadowZone(CollisionTriggerTool tool)
    {
        tool.HideDraggingTip();

        tool.enabled = false;
        tool.SetDragEnable(false);
        Sequence moveSeq = DOTween.Sequence();
        Transform zoneTransform = tool.currentCollider.transform;
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(0).position, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(1).position, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(2).position, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(3).position, 0.4f));
        moveSeq.Play();
        BlockLayer.Show("BlockLayer2");
        moveSeq.OnComplete(() =>
        {
            tool.drager.OnTweenOverAction -= OnFaceShadowToolBack;
            tool.drager.OnTweenOverAction += OnFaceShadowToolBack;
            tool.drager.BackPosition();
            tool.SetDragEnable(true);
            tool.enabled = true;
        });
    }

    void OnFaceShadowToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnFaceShadowToolBack;
        BlockLayer.Remove();
        MakeupPageManager.Instance.uiController.ShowSecondBar(MakeupPageManager.Instance.uiController.blusherIcons);
    }

    /// <summary>
    /// A single 0.4 second move onto the zone's own position; the zone needs no child points.
    /// </summary>
    public void OnHoverBagZone(CollisionTriggerTool tool)
    {
        tool.HideDraggingTip();
        tool.enabled = false;
        tool.SetDragEnable(false);
        Sequence moveSeq = DOTween.Sequence();
        Transform zoneTransform = tool.currentCollider.transform;
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.position, 0.4f));
        moveSeq.Play();
        BlockLayer.Show("BlockLayer2");
        moveSeq.OnComplete(() =>
        {
            tool.drager.OnTweenOverAction -= OnBagToolBack;
            tool.drager.OnTweenOverAction += OnBagToolBack;
            tool.drager.BackPosition();
            tool.SetDragEnable(true);
            tool.enabled = true;


        });
    }

    void OnBagToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnBagToolBack;
        BlockLayer.Remove();
        // The bag popup receives the drager's own transform, not its dragTarget.
        MakeupPageManager.Instance.uiController.ShowBagPopup(drager.transform);

    }

    /// <summary>
    /// Copies the eye popup's finished result onto both eyes; the painters are set up lazily on
    /// first use.
    /// </summary>
    public void RefreshEyeStyle(MakeupEyePopupController ctr)
    {
        if (!rightEyeshadow.isInited)
        {
            rightEyeshadow.Init();
        }
        if (!leftEyeShadow.isInited)
        {
            leftEyeShadow.Init();
        }

        leftEyeShadow.canvasMat.mainTexture = ctr.eyeshadowPaint.canvasMat.mainTexture;
        rightEyeshadow.canvasMat.mainTexture = ctr.eyeshadowPaint.canvasMat.mainTexture;

        leftEyeShadow.canvasMat.SetFloat("_BlendSrc", 1);
        rightEyeshadow.canvasMat.SetFloat("_BlendSrc", 1);


        leftEyeShadow.maskTexture = ctr.eyeshadowPaint.maskTexture;
        rightEyeshadow.maskTexture = ctr.eyeshadowPaint.maskTexture;


        leftSticker.sprite = ctr.stick.sprite;
        rightSticker.sprite = ctr.stick.sprite;

        // Children are gathered first and destroyed afterwards, because DestroyImmediate inside an
        // index loop would shift the remaining children and skip every second one.
        List<GameObject> needDels = new List<GameObject>();
        for (int i = 0; i < eyeContainer.childCount; i++)
        {
            needDels.Add(eyeContainer.GetChild(i).gameObject);
        }
        for (int i = 0; i < needDels.Count; i++)
        {
            DestroyImmediate(needDels[i]);
        }

        // If the popup's eyeContainer has no child named "Diamods", diamonds is null and the loop
        // below throws.
        Transform diamonds = ctr.eyeContainer.Find("Diamods");


        // Passing true also reaches inactive children; colliders and SpriteDrag are removed from
        // the popup's own diamonds, so the copies below cannot be dragged.
        SpriteRenderer[] renders = diamonds.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (SpriteRenderer item in renders)
        {
            item.sortingLayerName = "Default";
            item.sortingOrder = 0;
            DestroyImmediate(item.GetComponent<Collider2D>());
            DestroyImmediate(item.GetComponent<SpriteDrag>());
        }


        // Assigning parent keeps the world pose, and the local values set next override it; this
        // first copy is mirrored on x by the scale of -1.
        Transform tra = Instantiate(diamonds);
        tra.parent = eyeContainer;
        tra.localScale = new Vector3(-1, 1, 1);
        tra.localPosition = new Vector3(1.766f, 1.334f, -0.9f);
        tra.localRotation = Quaternion.Euler(0, 0, 9.91f);

        // The second copy is not mirrored and uses its own fixed local placement.
        tra = Instantiate(diamonds);
        tra.parent = eyeContainer;
        tra.localScale = new Vector3(1, 1, 1);
        tra.localPosition = new Vector3(-2.234f, 0.619f, -0.9f);
        tra.localRotation = Quaternion.Euler(0, 0, 9.94f);

        // STEP_1 is shared with HatComplete and OnTool1Back; whichever sets it first plays the
        // full celebration, and later eye refreshes only play a shine sound.
        if (!MakeupPageManager.Instance.STEP_1)
        {
            MakeupPageManager.Instance.quanpingParticle.Play();
            MakeupPageManager.Instance.STEP_1 = true;
            MakeupPageManager.Instance.CheckLevelComplete(true);
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
        else
        {
            AudioManager.Instance.PlaySoundEffect("UI/shiny");
        }

        // The burst is moved to a fixed world point and plays on every refresh, whether first or
        // not.
        MakeupPageManager.Instance.togetherParticle.transform.position = new Vector3(0.71f, 1.51f, 0);
        MakeupPageManager.Instance.togetherParticle.Play();

    }

    /// <summary>
    /// Like the eyeshadow zone, but with eight child points (3.2 seconds), each shifted by
    /// EyelashAnimOffset; eyelash 1 is applied when the pass ends.
    /// </summary>
    public void OnHoverEyelashZone(CollisionTriggerTool tool)
    {
        tool.SetDragEnable(false);
        tool.enabled = false;
        Sequence moveSeq = DOTween.Sequence();
        Transform zoneTransform = tool.currentCollider.transform;
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(0).position + EyelashAnimOffset, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(1).position + EyelashAnimOffset, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(2).position + EyelashAnimOffset, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(3).position + EyelashAnimOffset, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(4).position + EyelashAnimOffset, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(5).position + EyelashAnimOffset, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(6).position + EyelashAnimOffset, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(7).position + EyelashAnimOffset, 0.4f));
        moveSeq.Play();
        BlockLayer.Show("BlockLayer2");
        moveSeq.OnComplete(() =>
        {
            tool.drager.OnTweenOverAction -= OnEyelashToolBack;
            tool.drager.OnTweenOverAction += OnEyelashToolBack;
            tool.drager.BackPosition();
            tool.SetDragEnable(true);
            tool.enabled = true;

            ChangeEyelash(1);
        });
    }

    void OnEyelashToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnEyelashToolBack;
        BlockLayer.Remove();
        MakeupPageManager.Instance.uiController.ShowEyelashSecondBar();
    }

    /// <summary>
    /// Builds the path from the index, for example 2 gives "Level_Makeup/Eyelash/2.png", and starts
    /// one load per eye.
    /// </summary>
    public void ChangeEyelash(int index)
    {
        m_OldLeftEyelash.gameObject.SetActive(false);
        m_OldRightEyelash.gameObject.SetActive(false);

        string texturePath = "Level_Makeup/Eyelash/" + index + ".png";


        StartCoroutine(LoadSpriteAndReplace(texturePath, leftEyelash));
        StartCoroutine(LoadSpriteAndReplace(texturePath, rightEyelash));

        MakeupPageManager.Instance.quanpingsmallParticle.transform.position = new Vector3(0.75f, 0.69f, 0);
        MakeupPageManager.Instance.quanpingsmallParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/shiny");


        // The pool is set before PlayRandomSound, so the random voice line is drawn from these
        // three.
        GamePageManager.gamePageInstance.SetSounds(new string[] { "Common/stunning", "Common/amazing", "Common/lovely" });
        GamePageManager.gamePageInstance.PlayRandomSound();
    }


    /// <summary>
    /// Four-point pass like the eyeshadow zone; lipstick color 1 is applied when it ends, and the
    /// return opens the mouth color bar.
    /// </summary>
    public void OnHoverMouthZone(CollisionTriggerTool tool)
    {
        tool.SetDragEnable(false);
        tool.enabled = false;
        Sequence moveSeq = DOTween.Sequence();
        Transform zoneTransform = tool.currentCollider.transform;
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(0).position, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(1).position, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(2).position, 0.4f));
        moveSeq.Append(tool.drager.dragTarget.DOMove(zoneTransform.GetChild(3).position, 0.4f));
        moveSeq.Play();
        BlockLayer.Show("BlockLayer2");
        moveSeq.OnComplete(() =>
        {
            tool.drager.OnTweenOverAction -= OnLipstickToolBack;
            tool.drager.OnTweenOverAction += OnLipstickToolBack;
            tool.drager.BackPosition();
            tool.SetDragEnable(true);
            tool.enabled = true;

            ChangeMouthColor(1);
        });
    }

    void OnLipstickToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnLipstickToolBack;
        BlockLayer.Remove();
        MakeupPageManager.Instance.uiController.ShowColorMouthSecondBar();
    }

    public void ChangeMouthColor(int index)
    {

        // For example, index 3 gives "Level_Makeup/Color_Mouth/3.png".
        string path = "Level_Makeup/Color_Mouth/" + index + ".png";

        StartCoroutine(LoadSpriteAndReplace(path, m_Mouth));
        MakeupPageManager.Instance.quanpingsmallParticle.transform.position = new Vector3(0.75f, 0.69f, 0);
        MakeupPageManager.Instance.quanpingsmallParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/shiny");


        GamePageManager.gamePageInstance.SetSounds(new string[] { "Common/cool", "Common/great", "Common/nice" });
        GamePageManager.gamePageInstance.PlayRandomSound();
    }



    /// <summary>
    /// The scale tween to 0.85 is not part of the sequence, so it runs alongside the 0.4 second
    /// move. This tool subscribes no return handler: its completion resets the tool to its defaults
    /// and removes the block layer itself.
    /// </summary>
    public void OnTool5Hover(CollisionTriggerTool tool)
    {
        tool.SetDragEnable(false);
        tool.enabled = false;
        Sequence moveSeq = DOTween.Sequence();
        tool.drager.dragTarget.DOScale(Vector3.one * 0.85f, 0.4f);
        moveSeq.Append(tool.drager.dragTarget.DOMove(tool.currentCollider.transform.position, 0.4f));
        moveSeq.Play();
        BlockLayer.Show("BlockLayer2");
        moveSeq.OnComplete(() =>
        {
            AudioManager.Instance.PlaySoundEffect("UI/Click");
            m_Hairpin.enabled = true;
            tool.drager.BackPosition();
            tool.drager.SetDefaultPosition();
            tool.drager.SetDefaultRotation();
            tool.drager.SetDefaultScale();
            tool.SetDefauleSprite();
            tool.SetDragEnable(true);
            tool.enabled = true;

            // STEP_5 is shared with BagComplete, so only the first of the two plays the
            // celebration.
            if (!MakeupPageManager.Instance.STEP_5)
            {
                MakeupPageManager.Instance.STEP_5 = true;
                MakeupPageManager.Instance.quanpingParticle.Play();
                MakeupPageManager.Instance.CheckLevelComplete(true);
                AudioManager.Instance.PlaySoundEffect("UI/magic");
            }

            AudioManager.Instance.PlaySoundEffect("Level_Makeup/socute", 1, 0.2f);
            BlockLayer.Remove();
        });
    }

    public void ShowBlusherTips()
    {
        // The hand hint goes from the full blusher box to the blusher on the face.
        MakeupPageManager.Instance.uiController.ShowHandTip(m_BlusherBoxFullTool.transform.position, m_Blusher.transform.position);
    }

    public void ChangeBlusher(int index)
    {
        string path = "Level_Makeup/blusher/" + index + ".png";
        // The loaded blusher is made fully transparent, so it stays hidden until PlayBlusherAnim
        // fades it in.
        StartCoroutine(LoadSpriteAndReplace(path, m_Blusher, (arg) =>
        {
            m_Blusher.color = new Color(1, 1, 1, 0);
        }));


        MakeupPageManager.Instance.quanpingsmallParticle.transform.position = new Vector3(0.75f, 0.69f, 0);
        MakeupPageManager.Instance.quanpingsmallParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/shiny");

        GamePageManager.gamePageInstance.SetSounds(new string[] { "Common/good_job", "Common/perfect", "Common/great", "Common/wow" });
        GamePageManager.gamePageInstance.PlayRandomSound();
    }


    /// <summary>
    /// The block layer is shown before the coroutine starts, and the coroutine's last step removes
    /// it.
    /// </summary>
    public void OnTool6Hover(CollisionTriggerTool tool)
    {
        BlockLayer.Show("BlockLayer2");
        tool.HideDraggingTip();
        tool.SetDragEnable(false);
        tool.enabled = false;
        StartCoroutine(PlayBlusherAnim(tool));
    }

    public void SetCurrentSmokeColorIndex(int index)
    {
        m_CurrentSmokeColorIndex = index;
    }

    /// <summary>
    /// m_Blusher needs children named P1 to P8. Each point takes 0.6 seconds: 0.3 to move there,
    /// then a 0.3 second smoke puff, so the whole pass lasts 4.8 seconds.
    /// </summary>
    public IEnumerator PlayBlusherAnim(CollisionTriggerTool tool)
    {
        Transform target = tool.drager.dragTarget;
        Transform point = null;
        ParticleSystem p = target.GetComponentInChildren<ParticleSystem>();
        var part = p.main;
        // Assigning through the main module struct changes the particle system itself.
        part.startColor = m_SmokeColor[m_CurrentSmokeColorIndex];

        for (int i = 1; i <= 8; i++)
        {
            point = m_Blusher.transform.Find("P" + i);
            target.DOMove(point.position, 0.3f);
            // This 1 second scale tween back to 1 is started again on every point.
            target.DOScale(1, 1);
            yield return new WaitForSeconds(0.3f);
            p.Play();
            AudioManager.Instance.PlaySoundEffect("Common/comb_use");
            yield return new WaitForSeconds(0.3f);
            p.Stop();
        }

        // Fades the blusher from the alpha 0 set in ChangeBlusher up to full over 0.1 seconds.
        m_Blusher.DOFade(1, 0.1f);


        // After use, the empty box replaces the full one.
        SetBlusherBoxEmpty();
        AudioManager.Instance.PlaySoundEffect("Level_Makeup/wowilikeit");

        if (!MakeupPageManager.Instance.STEP_4)
        {
            MakeupPageManager.Instance.STEP_4 = true;
            MakeupPageManager.Instance.quanpingParticle.Play();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
            MakeupPageManager.Instance.CheckLevelComplete(true);
        }

        // No return handler is subscribed here, so the block layer is removed directly at the end.
        tool.drager.BackPosition();
        tool.drager.SetDefaultPosition();
        tool.SetDragEnable(true);
        tool.enabled = true;
        BlockLayer.Remove();
    }

    /// <summary>
    /// Does nothing if STEP_1 is already set by the eye refresh or the hair tool, so the pose
    /// change plays only when this is the first step 1 completion.
    /// </summary>
    public void HatComplete()
    {
        if (!MakeupPageManager.Instance.STEP_1)
        {
            bella.GetComponentInChildren<Animator>().Play("Change_To_Pose2");
            AudioManager.Instance.PlaySoundEffect("Level_Makeup/trendystyle");


            MakeupPageManager.Instance.quanpingParticle.Play();
            MakeupPageManager.Instance.STEP_1 = true;
            MakeupPageManager.Instance.CheckLevelComplete(true);
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
    }


    /// <summary>
    /// Shares STEP_5 with OnTool5Hover; after either has run, this method does nothing.
    /// </summary>
    public void BagComplete()
    {
        if (!MakeupPageManager.Instance.STEP_5)
        {
            bella.GetComponentInChildren<Animator>().Play("glass");
            AudioManager.Instance.PlaySoundEffect("Level_Makeup/rocktheparty");


            MakeupPageManager.Instance.STEP_5 = true;
            MakeupPageManager.Instance.quanpingParticle.Play();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
            MakeupPageManager.Instance.CheckLevelComplete(true);
        }
    }

    void OnDisable()
    {
        // The null checks cover a disable that happens before PreLoadComplete has cached anything.
        if (m_CachedGirlAnimTex != null && m_GirlAnimMat != null)
        {
            m_GirlAnimMat.mainTexture = m_CachedGirlAnimTex;
        }
    }

    /// <summary>
    /// Each call counts one hover tick. After 90 calls the hair moves to stage 2, and after 90 more
    /// to stage 3. At stage 3 the tip and the zone collider are destroyed and a return handler is
    /// registered to finish step 1.
    /// </summary>
    public void OnTool1Hover(CollisionTriggerTool tool)
    {
        m_hoverHairTick++;
        if (m_hoverHairTick == 90)
        {
            m_hoverHairTick = 0;
            m_hairShowIndex += 1;
            ShowHair(m_hairShowIndex);

            if (m_hairShowIndex == 3)
            {
                if (tool.draggingTip != null)
                {
                    GameObject.Destroy(tool.draggingTip);
                }
                // Remove-then-add leaves exactly one subscription, which OnTool1Back then removes
                // itself.
                tool.drager.OnTweenOverAction -= OnTool1Back;
                tool.drager.OnTweenOverAction += OnTool1Back;
                GameObject.Destroy(tool.currentCollider);
            }
        }
    }



    void OnTool1Back(UGUIDrag drager)
    {
        // One-shot handler: it unsubscribes before doing anything else.
        drager.OnTweenOverAction -= OnTool1Back;

        if (!MakeupPageManager.Instance.STEP_1)
        {
            MakeupPageManager.Instance.quanpingParticle.Play();
            MakeupPageManager.Instance.STEP_1 = true;
            MakeupPageManager.Instance.CheckLevelComplete(true);
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
    }

    /// <summary>
    /// Each stage turns off the objects shown by the previous stage, so stage 3 expects stage 2's
    /// state. Every path must exist under bella, and any other index does nothing.
    /// </summary>
    public void ShowHair(int index)
    {
        switch (index)
        {
            case 2:
                bella.Find("root/body/face/backhair1/backhair1").gameObject.SetActive(false);
                bella.Find("root/body/face/backhair1/backhair2").gameObject.SetActive(true);

                bella.Find("root/body/face/zafa1/hair2").gameObject.SetActive(true);

                bella.Find("root/body/face/hair/hair/hairfront_1").gameObject.SetActive(false);
                bella.Find("root/body/face/hair/hair/hairfront_2").gameObject.SetActive(true);

                bella.Find("root/body/face/hair/zafa2/zafa2/zafa2").gameObject.SetActive(true);
                break;
            case 3:
                bella.Find("root/body/face/backhair1/backhair2").gameObject.SetActive(false);
                bella.Find("root/body/face/backhair1/backhair3").gameObject.SetActive(true);

                bella.Find("root/body/face/zafa1/hair2").gameObject.SetActive(false);
                bella.Find("root/body/face/zafa1/zafa3").gameObject.SetActive(true);

                bella.Find("root/body/face/hair/hair/hairfront_2").gameObject.SetActive(false);
                bella.Find("root/body/face/hair/hair/hairfront_3").gameObject.SetActive(true);

                bella.Find("root/body/face/hair/zafa2/zafa2/zafa2").gameObject.SetActive(false);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Shows the full box; the empty one is hidden.
    /// </summary>
    public void SetBlusherBoxFull()
    {
        m_BlusherBoxEmptyTool.gameObject.SetActive(false);
        m_BlusherBoxFullTool.gameObject.SetActive(true);
    }

    public void SetBlusherBoxEmpty()
    {
        m_BlusherBoxEmptyTool.gameObject.SetActive(true);
        m_BlusherBoxFullTool.gameObject.SetActive(false);
    }
    /// <summary>
    /// World-space offset added to every eyelash path point; its z is 0.
    /// </summary>
    static Vector3 EyelashAnimOffset = new Vector3(0.383f, -0.573f);
}
