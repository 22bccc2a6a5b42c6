using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PartyDecoaStoryController : BaseView
{
    [Space]
    public Transform m_Container;

    public AudioClip m_StoryBgMusic;

    public Animator m_StoryAnimator;
    public Transform m_Necklace;

    public Material m_EndAnimMat1;
    private Texture m_CachedEndAnimTex1;
    public Material m_EndAnimMat2;
    private Texture m_CachedEndAnimTex2;

    private bool m_PlayerInputed;

    [Space]
    public TalkUIController talkUIController;

    public Transform btnSkip;

    [HideInInspector]
    public bool clickedUnderBed = false;

    public void Init()
    {
    }

    protected override void PreLoadComplete()
    {
        base.PreLoadComplete();

        // Replace end anim material main texture
        m_CachedEndAnimTex1 = m_EndAnimMat1.mainTexture;
        // The materials are shared assets, so their original main textures are cached here and put
        // back in OnDisable; otherwise the swapped textures stay on every user of these materials.
        m_EndAnimMat1.mainTexture = loadedTexture2D["Level_Party/endanim1.png"];

        m_CachedEndAnimTex2 = m_EndAnimMat2.mainTexture;
        m_EndAnimMat2.mainTexture = loadedTexture2D["Level_Party/endanim2.png"];
    }

    public IEnumerator StartLevelEndAnim()
    {
        // Play bg music
        AudioManager.Instance.StopAllMusic();
        AudioManager.Instance.PlayBgMusic(m_StoryBgMusic, true);

        // Play sound
        AudioManager.Instance.PlaySoundEffect("Level_Party/Magic Spell of Falling Darkness");

        // Change scale before play
        m_StoryAnimator.transform.localScale = Vector3.one;

        // Play animation
        m_StoryAnimator.Play("animation1");

        // Wait one frame
        yield return new WaitForEndOfFrame();
        // Cue times counted after the end-of-frame wait: dialog 0 at 0.8 s, text 1 at 4.8 s, spell
        // sounds at 12.8 s and 16.8 s, scroll at 21.3 s, necklace at 21.8 s.
        yield return new WaitForSeconds(0.8f);

        // Show dialog 0
        DialogManager.GetInstance().SetActive(true);
        DialogManager.GetInstance().ShowDialog(0);

        // Show btn skip
        btnSkip.DOScale(1, 0.7f).SetEase(Ease.OutBack);

        // Wait dialog 0 ending
        yield return new WaitForSeconds(4f);

        // Change dialog 1
        DialogManager.GetInstance().ChangeText(1);

        // Wait dialog 1 ending
        yield return new WaitForSeconds(8f);

        // Play sound
        AudioManager.Instance.PlaySoundEffect("Level_Party/Enchanted Illusion Spell");

        // Wait
        yield return new WaitForSeconds(4f);

        // Play sound
        AudioManager.Instance.PlaySoundEffect("Level_Party/Magical Light 03");

        // Wait
        yield return new WaitForSeconds(4.5f);

        // Scroll to Necklace
        m_Container.DOMoveX(0.8f, 0.1f);

        // Wait
        yield return new WaitForSeconds(0.5f);

        // Show Necklace
        m_Necklace.gameObject.SetActive(true);

        // Wait for player input
        while (!m_PlayerInputed)
        {
            // Polls once per frame until OnNecklaceHover sets m_PlayerInputed; this class never
            // clears the flag.
            yield return null;
        }

        // Play animation 3
        m_StoryAnimator.Play("animation3");

        // Show bubble 1
        DialogManager.GetInstance().ShowDialog(2);

        // Wait bubble 1 ending
        yield return new WaitForSeconds(4.2f);

        // Show bubble 2
        DialogManager.GetInstance().ShowDialog(3);

        // Wait bubble 2 ending
        yield return new WaitForSeconds(2.4f);

        // Show bubble 3
        DialogManager.GetInstance().ShowDialog(4);

        // Wait bubble 3 ending
        yield return new WaitForSeconds(6f);

        // Show bubble 4
        DialogManager.GetInstance().ChangeText(5);

        // Wait bubble 4 ending
        yield return new WaitForSeconds(2.5f);

        // Show bubble 2
        DialogManager.GetInstance().ShowDialog(6);

        // Wait bubble 2 ending
        yield return new WaitForSeconds(4f);

        // Show bubble 3
        DialogManager.GetInstance().ChangeText(7);

        // Wait bubble 3 ending
        yield return new WaitForSeconds(2.5f);

        // Show bubble 4
        DialogManager.GetInstance().ShowDialog(8);

        // Wait bubble 4 ending
        yield return new WaitForSeconds(6f);

        // Show Dialog 4
        DialogManager.GetInstance().ChangeText(9);

        // Wait for Dialog ending
        yield return new WaitForSeconds(5f);

        // Show level complete
        PartyDecoaManager.Instance.StartCoroutine(PartyDecoaManager.Instance.ShowLevelComplete());
    }

    public void StopLevelEndAnim()
    {
        // Only ends coroutines started on this component, so StartLevelEndAnim must be started
        // through it to be stopped here. ShowLevelComplete runs on the manager and is not
        // affected.
        StopAllCoroutines();

        DialogManager.GetInstance().HideAll();

        // Speed 0 freezes the animator on its current frame rather than resetting it.
        m_StoryAnimator.speed = 0;
    }

    void OnDisable()
    {
        // The texture is put back only when one was cached and the material still exists.
        if (m_CachedEndAnimTex1 && m_EndAnimMat1)
        {
            // Revert replaced texture
            m_EndAnimMat1.mainTexture = m_CachedEndAnimTex1;
        }

        if (m_CachedEndAnimTex2 && m_EndAnimMat2)
        {
            // Revert replaced texture
            m_EndAnimMat2.mainTexture = m_CachedEndAnimTex2;
        }
    }

    /* Callback for SpriteCollisionTriggerTool */
    public void OnNecklaceHover(SpriteCollisionTriggerTool tool)
    {
        // Hide necklace
        tool.gameObject.SetActive(false);

        // Set flag
        m_PlayerInputed = true;

        // Started on this component, so StopAllCoroutines in StopLevelEndAnim also ends the flash.
        // A zero fade-in turns the mask white at once, then it fades over 0.4 s.
        StartCoroutine(PartyDecoaManager.Instance.uiController.FlashWhiteScreen(0f, 0.4f));
    }
}
