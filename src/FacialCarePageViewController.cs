/*
 * Runs the facial-care scene and reacts to each drag tool. Init fills the background and dirt
 * sprites from BasePageManager's preloaded caches, swaps the girl material's texture, and finds
 * the character's Animator; OnDisable puts the texture back. The scene's tools (foam and rinse,
 * cream, eyebrow tweezers, eyelash wand, bean) call the public On… handlers. Each step's handler
 * sets its STEP_n flag on FacialCarePageManager only while that flag is still false, then plays a
 * particle and a sound and calls CheckLevelComplete. Counters, the tweezers' two-state field and a
 * pending cream-tip position carry progress between calls.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FacialCarePageViewController : BaseView
{
    [Space]
    public SpriteRenderer bg;

    public Material m_GirlMat;

    /// <summary>
    /// Keeps the texture the material had before Init replaced it, so OnDisable can restore it.
    /// </summary>
    private Texture m_CachedGirlTexture;

    public Transform bella;
    /// <summary>
    /// Found under bella's "AnimationRoot" child in Init and null until then, so ShowBella needs
    /// Init to have run first.
    /// </summary>
    private Animator m_MainRoleAnimator;

    public SpriteRenderer hair;

    public SpriteRenderer backHair;

    public SpriteRenderer faceDiry;

    public Transform waterPrefab;

    public Transform m_MaskeRoot;

    public Transform m_Freckle;

    public Transform[] m_Eyebrow;

    public Transform m_Container;

    public Transform m_Eyelash;

    public RectTransform m_EyebrowPlate;

    public FoamTool foamTool;

    public Transform m_CreamTips;

    private int m_TearCount = 0;

    private int m_EyeCount = 0;

    private int m_EyebrowCount = 0;

    /// <summary>
    /// Counts cream drops reported through Tool4CheckComplete; the second drop completes step 4.
    /// </summary>
    private int m_CreamCount;

    [HideInInspector]
    public int m_PressedBeanCount = 0;

    public static int s_BeanCount = 3;

    private const int TOOL2_STATE_EMPTY = 0;

    private const int TOOL2_STATE_HAVEITEM = 1;

    /// <summary>
    /// TOOL2_STATE_EMPTY while the tweezers carry nothing; TOOL2_STATE_HAVEITEM from picking up an
    /// eyebrow in OnTool2Hover until it is dropped on the plate or the drag ends.
    /// </summary>
    private int m_Tool2State;

    /// <summary>
    /// Set by OnTool1Complete; CheckTool6Complete completes step 1 only when this is true, so
    /// rinsing counts only after foaming.
    /// </summary>
    bool m_Tool1Com;

    Eyebrow m_CurrentDragEyebrow;

    public Transform m_TornMaskTips;

    bool m_CreamTipsIsShow = false;

    /// <summary>
    /// Position waiting to be shown by ShowCreamTips; Vector3.zero means nothing is pending.
    /// </summary>
    Vector3 m_CreamTipsPos = Vector3.zero;

    public void Init()
    {
        bg.sprite = BasePageManager.loadedSprite["Level_FacialCare/bg.jpg"];

        faceDiry.sprite = BasePageManager.loadedSprite["Level_FacialCare/facedirty.png"];

        m_CachedGirlTexture = m_GirlMat.mainTexture;
        // The current texture is cached on the previous line before it is overwritten here.
        m_GirlMat.mainTexture = BasePageManager.loadedTexture2D["Level_FacialCare/Girl.png"];

        m_MainRoleAnimator = bella.Find("AnimationRoot").GetComponent<Animator>();
    }

    public void ShowBella()
    {
        // Slides the character in to local x 0.95 over 0.4 s, overshooting slightly before it
        // settles.
        bella.DOLocalMoveX(0.95f, 0.4f).SetEase(Ease.OutBack);
        m_MainRoleAnimator.Play("blink");

    }

    public void OnTool4StartDrag()
    {
        HideCreamTips();
    }

    public void OnTool4Hover(CollisionTriggerTool tool)
    {
        // Each cream spot's collider carries a ColliderLink to the cream blob it reveals. The blob
        // is shown and grown to full size, and the collider is destroyed so the same spot cannot
        // fire twice. Its position is then stored for the next cream tip.
        ColliderLink link = tool.currentCollider.transform.GetComponent<ColliderLink>();
        link.m_LinkObject.gameObject.SetActive(true);
        link.m_LinkObject.DOScale(new Vector3(1, 1, 1), 0.5f);
        AudioManager.Instance.PlaySoundEffect("Level_FacialCare/squeeze");
        Destroy(tool.currentCollider.gameObject);
        SetCreamTips(link.m_LinkObject.position);
    }

    /// <summary>
    /// Step 4 completes on the second call. For example, call 1 leaves the count at 1 and does
    /// nothing, call 2 reaches 2 and completes the step, and call 3 reaches 3 and only plays the
    /// satisfying sound because STEP_4 is already true.
    /// </summary>
    public void Tool4CheckComplete()
    {
        m_CreamCount++;
        if (m_CreamCount >= 2)
        {
            AudioManager.Instance.PlaySoundEffect("Common/satisfying");
            if (!FacialCarePageManager.Instance.STEP_4)
            {
                FacialCarePageManager.Instance.quanpingParticle.Play();
                FacialCarePageManager.Instance.STEP_4 = true;
                FacialCarePageManager.Instance.CheckLevelComplete();
                AudioManager.Instance.PlaySoundEffect("UI/magic");
                // Hides the freckles once the cream step is done.
                m_Freckle.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Removes itself from the tween-finished event before doing anything else, so it runs once per
    /// subscription, then completes step 1 if still open.
    /// </summary>
    private void Tool1Back(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= Tool1Back;
        if (!FacialCarePageManager.Instance.STEP_1)
        {
            FacialCarePageManager.Instance.quanpingParticle.Play();
            FacialCarePageManager.Instance.STEP_1 = true;
            FacialCarePageManager.Instance.CheckLevelComplete();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
    }

    /// <summary>
    /// Opens the bean popup for the touched spot and sends the tool straight back. Dragging is
    /// switched off around BackPosition and switched on again afterwards.
    /// </summary>
    public void OnTool3Hover(CollisionTriggerTool tool)
    {
        tool.HideDraggingTip();
        FacialCarePageManager.Instance.uiController.ShowBeanPopup(tool.currentCollider.transform);

        tool.SetDragEnable(false);
        tool.drager.BackPosition(0);
        tool.SetDragEnable(true);
    }

    /// <summary>
    /// Same one-shot unsubscribe pattern as Tool1Back, completing step 3.
    /// </summary>
    private void OnTool3Back(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnTool3Back;
        if (!FacialCarePageManager.Instance.STEP_3)
        {
            FacialCarePageManager.Instance.quanpingParticle.Play();
            FacialCarePageManager.Instance.STEP_3 = true;
            FacialCarePageManager.Instance.CheckLevelComplete();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
            AudioManager.Instance.PlaySoundEffect("lv6/just_go_to_bed");
        }
    }

    /// <summary>
    /// Locks the wand for the scripted stroke; PlayEyelashAnim unlocks it when the stroke ends.
    /// </summary>
    public void OnTool5Hover(CollisionTriggerTool tool)
    {
        tool.SetDragEnable(false);
        tool.drager.enabled = false;

        this.StartCoroutine(PlayEyelashAnim(tool));
        AudioManager.Instance.PlaySoundEffect("UI/Click");
    }

    /// <summary>
    /// Tilts the wand 40° and then visits child points Point1 through Point7 of the touched
    /// collider, each offset 0.4 to the right, at 0.4 s per point, which takes about 2.8 s in all.
    /// It then returns the wand, re-enables dragging, and opens the eyelash popup at the tool.
    /// </summary>
    public IEnumerator PlayEyelashAnim(CollisionTriggerTool tool)
    {
        tool.drager.dragTarget.DOLocalRotate(new Vector3(0, 0, 40), 0.2f);
        for (int i = 1; i <= 7; i++)
        {
            AudioManager.Instance.PlaySoundEffect("Common/steam");
            tool.drager.dragTarget.DOMove(tool.currentCollider.transform.Find("Point" + i).position + new Vector3(0.4f, 0, 0), 0.4f);
            yield return new WaitForSeconds(0.4f);
        }

        tool.drager.BackPosition(-1);
        tool.drager.SetDefaultPosition();
        tool.SetDragEnable(true);
        tool.drager.enabled = true;

        FacialCarePageManager.Instance.uiController.ShowMakeEyelashPopup(tool.transform);
    }

    public void OnTool1Complete(FoamTool tool)
    {
        // Removing before adding keeps exactly one OnTool1Back subscription even if completion is
        // reported more than once.
        tool.drager.OnTweenOverAction -= OnTool1Back;
        tool.drager.OnTweenOverAction += OnTool1Back;

        m_Tool1Com = true;

        if (faceDiry)
        {
            faceDiry.DOFade(0, 0.5f);
        }

        // Fires the small particle at a fixed world point, the same spot OnTool6Complete uses.
        FacialCarePageManager.Instance.quanpingsmallParticle.transform.position = new Vector3(0.71f, 1.7f, 0);
        FacialCarePageManager.Instance.quanpingsmallParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
    }

    /// <summary>
    /// When the foam tool finishes returning, it hides itself and its sibling "Tool6" (the rinse
    /// tool) appears. A hand hint then moves from Tool6 to (0.68, 0.89) over 2 s.
    /// </summary>
    void OnTool1Back(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnTool1Back;

        GameObject tool6 = drager.transform.parent.Find("Tool6").gameObject;

        tool6.SetActive(true);
        drager.gameObject.SetActive(false);

        FacialCarePageManager.Instance.uiController.ShowHandTip(tool6.transform.position, new Vector3(0.68f, 0.89f, 0f), 2f);
    }

    /// <summary>
    /// Runs when the rinse tool returns. It completes step 1 only if foaming happened first, and it
    /// always resets the foam tool.
    /// </summary>
    public void CheckTool6Complete()
    {
        if (m_Tool1Com && !FacialCarePageManager.Instance.STEP_1)
        {
            FacialCarePageManager.Instance.quanpingParticle.Play();
            FacialCarePageManager.Instance.STEP_1 = true;
            FacialCarePageManager.Instance.CheckLevelComplete();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
            AudioManager.Instance.PlaySoundEffect("Common/perfect");
        }
        foamTool.ResetStatus();
    }

    public void OnTool6Complete(FoamCleanTool tool)
    {
        AudioManager.Instance.PlaySoundEffect("Common/perfect");
        FacialCarePageManager.Instance.quanpingsmallParticle.transform.position = new Vector3(0.71f, 1.7f, 0);
        FacialCarePageManager.Instance.quanpingsmallParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/shiny");

        // Same remove-then-add pattern, so CheckTool6Complete runs once per return.
        tool.drager.OnTweenOverAction -= OnTool6Back;
        tool.drager.OnTweenOverAction += OnTool6Back;
    }
    void OnTool6Back(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnTool6Back;
        CheckTool6Complete();
    }

    /// <summary>
    /// Opens the tweezers' animation and subscribes the end-drag handler exactly once.
    /// </summary>
    public void OnTool2StartDrag(CollisionTriggerTool tool)
    {
        Animator animator = tool.drager.dragTarget.GetComponent<Animator>();
        animator.Play("EyelashOpen");

        tool.drager.OnEndDragAction -= OnTool2EndDrag;
        tool.drager.OnEndDragAction += OnTool2EndDrag;
        HideCreamTips();
    }

    /// <summary>
    /// The plate always slides away on release. If an eyebrow is still held, it goes back to its
    /// place and the state empties. Otherwise the tweezers close. This close also covers a drop on
    /// the plate, because OnTool2Hover has already emptied the state by then.
    /// </summary>
    private void OnTool2EndDrag(UGUIDrag drager, UnityEngine.EventSystems.PointerEventData pointData)
    {
        HidePlate();

        if (m_Tool2State == TOOL2_STATE_HAVEITEM)
        {
            if (m_CurrentDragEyebrow != null)
            {
                m_CurrentDragEyebrow.BackToPosition();
                m_CurrentDragEyebrow = null;
            }
            m_Tool2State = TOOL2_STATE_EMPTY;
        }
        else
        {
            Animator animator = drager.dragTarget.GetComponent<Animator>();
            animator.Play("EyelashClose");
        }
    }

    /// <summary>
    /// Works in two phases. With empty tweezers, hovering an Eyebrow picks it up, shows the plate
    /// and closes the tweezers. While holding one, only the plate reacts: the tool is disabled
    /// until ClearPlate finishes. Any other collider is ignored while an eyebrow is held.
    /// </summary>
    public void OnTool2Hover(CollisionTriggerTool tool)
    {
        if (m_Tool2State == TOOL2_STATE_HAVEITEM)
        {
            if (tool.currentCollider.transform == m_EyebrowPlate)
            {
                m_Tool2State = TOOL2_STATE_EMPTY;
                tool.enabled = false;
                StartCoroutine(ClearPlate(m_CurrentDragEyebrow, tool));
                Animator animator = tool.drager.dragTarget.GetComponent<Animator>();
                animator.Play("EyelashOpen");
                AudioManager.Instance.PlaySoundEffect("Level_FacialCare/mask_pick");
            }
        }
        else
        {
            Eyebrow eyebrow = tool.currentCollider.GetComponent<Eyebrow>();
            if (eyebrow != null)
            {
                m_Tool2State = TOOL2_STATE_HAVEITEM;
                eyebrow.StartDrag(tool.drager.dragTarget);
                ShowPlate();
                Animator animator = tool.drager.dragTarget.GetComponent<Animator>();
                animator.Play("EyelashClose");
                m_CurrentDragEyebrow = eyebrow;
                AudioManager.Instance.PlaySoundEffect("Level_FacialCare/medical_spray_pick");
                AudioManager.Instance.PlaySoundEffect("Level_FacialCare/ouch");
            }
        }
    }

    public void ShowPlate()
    {
        // Killing running tweens first stops a show and a hide from fighting; shown is x 0, hidden
        // is x 715.
        m_EyebrowPlate.DOKill();
        m_EyebrowPlate.DOAnchorPosX(0, 0.5f).SetEase(Ease.OutBack);
        AudioManager.Instance.PlaySoundEffect("UI/hd_fx_sys_popup");
    }

    public void HidePlate(bool reset = true)
    {
        m_EyebrowPlate.DOKill();
        m_EyebrowPlate.DOAnchorPosX(715, 0.5f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Runs this timeline: the UI eyebrow moves to the plate's centre over 0.4 s. After 0.3 s it
    /// spins one full turn over 0.6 s with a particle. After 0.6 s the scene eyebrow is destroyed,
    /// 0.6 s later the plate hides, and 0.3 s later the UI copy is destroyed and the tool comes
    /// back, about 1.8 s in total.
    /// </summary>
    public IEnumerator ClearPlate(Eyebrow eyebrow, CollisionTriggerTool tool)
    {
        eyebrow.m_UIDragEyebrow.SetParent(m_EyebrowPlate);
        eyebrow.m_UIDragEyebrow.DOAnchorPos(new Vector2(0, 0), 0.4f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.3f);
        eyebrow.m_UIDragEyebrow.DOLocalRotate(new Vector3(0, 0, 360), 0.6f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
        FacialCarePageManager.Instance.quanpingsmallParticle.transform.position = eyebrow.m_UIDragEyebrow.position;
        FacialCarePageManager.Instance.quanpingsmallParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
        yield return new WaitForSeconds(0.6f);
        Destroy(eyebrow.gameObject);
        yield return new WaitForSeconds(0.6f);
        HidePlate();
        yield return new WaitForSeconds(0.3f);
        Destroy(eyebrow.m_UIDragEyebrow.gameObject);
        tool.enabled = true;
        foreach (Collider2D collider in tool.colliders)
        {
            // Colliders that have been destroyed test false in Unity and are skipped.
            if (collider)
            {
                collider.enabled = true;
            }
        }

        m_EyebrowCount++;
        // The third eyebrow cleared completes step 2; later ones do nothing more.
        if (m_EyebrowCount >= 3)
        {
            if (!FacialCarePageManager.Instance.STEP_2)
            {
                FacialCarePageManager.Instance.STEP_2 = true;
                FacialCarePageManager.Instance.quanpingParticle.Play();
                FacialCarePageManager.Instance.CheckLevelComplete();
                AudioManager.Instance.PlaySoundEffect("UI/magic");
            }
        }
    }

    /// <summary>
    /// Shows the torn-mask tip and slides the plate in after a 1 s delay.
    /// </summary>
    public IEnumerator StartTornMask()
    {
        yield return new WaitForSeconds(1.0f);
        m_TornMaskTips.gameObject.SetActive(true);
        ShowPlate();

    }

    public void SetCreamTips(Vector3 pos)
    {
        m_CreamTipsPos = pos;
    }

    public void ShowCreamTips()
    {
        // Returns without showing anything when no position is pending.
        if (m_CreamTipsPos == Vector3.zero)
        {
            return;
        }

        ShowCreamTips(m_CreamTipsPos);
    }

    public void ShowCreamTips(Vector3 pos)
    {
        // Ignored while already visible. After showing, the pending position is cleared, so each
        // stored position is shown at most once.
        if (m_CreamTipsIsShow)
            return;

        m_CreamTipsIsShow = true;
        m_CreamTips.position = pos;
        m_CreamTips.gameObject.SetActive(true);
        m_CreamTips.GetComponent<Animator>().Play("Animation");
        m_CreamTipsPos = Vector3.zero;
    }

    public void HideCreamTips()
    {
        m_CreamTipsIsShow = false;
        m_CreamTips.gameObject.SetActive(false);
    }

    /// <summary>
    /// Scales and moves the container together with the same easing, so the view zooms toward
    /// endPos; ZoomOut reverses this to scale 1 at the origin over 0.4 s.
    /// </summary>
    public void ZoomIn(float scale, Vector3 endPos, float duration)
    {
        m_Container.DOScale(scale, duration).SetEase(Ease.OutQuart);
        m_Container.DOLocalMove(endPos, duration).SetEase(Ease.OutQuart);
    }

    public void ZoomOut()
    {
        m_Container.DOScale(1, 0.4f).SetEase(Ease.OutQuart);
        m_Container.DOLocalMove(Vector3.zero, 0.4f).SetEase(Ease.OutQuart);
    }

    void OnDisable()
    {
        // Checks both references, since either may already be destroyed during teardown.
        if (m_CachedGirlTexture && m_GirlMat)
        {
            m_GirlMat.mainTexture = m_CachedGirlTexture;
        }
    }

    public void ShowEyelash()
    {
        m_Eyelash.gameObject.SetActive(true);
    }
}
