/*
 * Runs one level page from loading to the hand-off to the map page. Init prepares the three
 * controllers and the dialog data, and swaps two shared end-animation materials to loaded
 * textures; OnDisable puts the original textures back. After loading, a scene lock and then a
 * storyboard popup lead into the first gameplay view. When all five step flags are set,
 * CheckLevelComplete hands control to the story controller's end animation. That animation calls
 * back ShowLevelComplete, whose present popup leads to the typed next-story screen and then loads
 * the map page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class SpaPageManager : GamePageManager
{
    /// <summary>
    /// Set in Awake and read by the story controller to reach this manager and its controllers, so
    /// it stays null until this page's Awake has run.
    /// </summary>
    public static SpaPageManager Instance;

    [Space]
    public AudioClip m_NextAppBgm;

    public SpaPageUIController uiController;
    public SpaPageViewController viewController;
    public SpaPageStoryController storyController;

    public RectTransform nextStory;

    public Material m_LevelEndAnim1Mat;
    /// <summary>
    /// Holds the texture the material had before Init replaced it, so OnDisable can restore it.
    /// </summary>
    private Texture m_CachedLevelEndAnim1Tex;
    public Material m_LevelEndAnim2Mat;
    private Texture m_CachedLevelEndAnim2Tex;

    private void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        uiController.Init();
        viewController.Init();
        storyController.Init();

        DialogManager.GetInstance().InitDialog("dialog/Dialog_Level_Spa.xml");

        // The original is cached before the texture is overwritten; if these two lines were
        // swapped, the cache would hold the loaded texture and the restore would change nothing.
        m_CachedLevelEndAnim1Tex = m_LevelEndAnim1Mat.mainTexture;
        m_LevelEndAnim1Mat.mainTexture = loadedTexture2D["Level_Spa/LevelEndAnim1.png"];

        m_CachedLevelEndAnim2Tex = m_LevelEndAnim2Mat.mainTexture;
        m_LevelEndAnim2Mat.mainTexture = loadedTexture2D["Level_Spa/LevelEndAnim2.png"];
    }

    protected override void OnLoadingRemoved()
    {
        ModuleManager.Instance.EnterModule("comb1.0_core_clean_up", false);
        // Nested callbacks: the scene lock finishes first, then the storyboard popup, and only
        // when the popup closes does the first gameplay view appear.
        ShowSceneLock(UnlockManager.LEVEL_NAME_LIST[UnlockManager.LEVEL_SPA], () =>
        {
            StoryBoardPopup.ShowStoyBoardWithText("Level_Spa/storyboard.jpg", "Hannah arrives back home very late. " +
                "She sneaks into her bedroom and opens the necklace.", "Level_Spa/storyboard", 7f).onCloseEvent.AddListener(delegate
                {
                    viewController.ShowGirl1();
                    // The flash runs on this manager while ShowUI1 runs on the UI controller, so
                    // each coroutine is tied to the lifetime of the object that started it.
                    StartCoroutine(uiController.FlashWhiteScreen(0f, 0.8f));
                    uiController.StartCoroutine(uiController.ShowUI1());
                });
        });
    }

    protected override void OnUnlockContents()
    {

    }

    protected override void OnUnlockLevels()
    {
        uiController.UnlockLevels();
    }

    /// <summary>
    /// Returns true only when all five step flags are set, and then starts the end sequence. The
    /// progress animation plays whether or not the level is complete, unless showChangeAnim is
    /// false.
    /// </summary>
    public bool CheckLevelComplete(bool showChangeAnim = true)
    {
        if (showChangeAnim)
        {
            uiController.ShowProgressChangeAnim();
        }
        if (STEP_1 && STEP_2 && STEP_3 && STEP_4 && STEP_5)
        {
            StartCoroutine(ShowEndAnim());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts the story background music looping, then begins preloading the story view, whose
    /// completion starts the begin animation.
    /// </summary>
    public void ShowStartAnim()
    {
        BlockLayer.Show("BlockLayer2");
        AudioManager.Instance.PlayBgMusic(storyController.m_Bgm, true);
        BlockLayer.Remove();
        ShowStartStory();
    }

    /// <summary>
    /// Hides the buttons and bar, then holds for 2 seconds under a block layer so no input gets
    /// through before the story view takes over.
    /// </summary>
    private IEnumerator ShowEndAnim()
    {
        BlockLayer.Show("BlockLayer2");
        uiController.HideBtns();
        uiController.HideFirstBar2();
        yield return new WaitForSeconds(2);
        BlockLayer.Remove();
        ShowEndStory();
    }

    /// <summary>
    /// Called by the story controller when the end animation finishes or is skipped. Input is
    /// blocked for 2.5 seconds: the sound and particle play after 0.5 seconds, and the completion
    /// count is saved during that time. The present popup is created with autoMap off, and its
    /// OnComplete starts the next-story screen.
    /// </summary>
    public IEnumerator ShowLevelComplete()
    {
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlaySoundEffect("UI/MagicWand");
        levelfinishParticle.Play();
        UnlockManager.instance.SaveLvCompleteCount();
        yield return new WaitForSeconds(2);
        BlockLayer.Remove();

        PresentPopupController presentPop = BasePopUp.Show<PresentPopupController>("PresentPopup");
        presentPop.autoMap = false;

        presentPop.OnComplete = delegate
        {
            StartCoroutine(ShowNextStory());
        };
    }

    /// <summary>
    /// Fades in the overlay, then shows seven lines. For each line, a looping type sound starts,
    /// DOText types the line over its duration, the sound stops when typing completes, and a voice
    /// clip plays. Each wait is at least the typing time. The whole sequence takes about 43.5
    /// seconds before the map page loads.
    /// </summary>
    private IEnumerator ShowNextStory()
    {
        AudioManager.Instance.StopAllMusic();
        AudioManager.Instance.PlayBgMusic(m_NextAppBgm, true);

        nextStory.gameObject.SetActive(true);
        // Moves the overlay to the last sibling position so it draws above the rest of the page.
        nextStory.SetAsLastSibling();

        // Typing waits until the background fade has finished.
        yield return nextStory.Find("Bg").GetComponent<Image>().DOFade(1f, 0.5f).WaitForCompletion();

        Text text = nextStory.GetComponentInChildren<Text>();

        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlayMusic("UI/Type", 1f, true, true);
        text.DOText("Next on Secret Double Life...", 3f).OnComplete(delegate
        {
            AudioManager.Instance.StopMusicByPath("UI/Type");
        });
        AudioManager.Instance.PlaySoundEffect("Level_Spa/nextonsecretdoublelife");

        yield return new WaitForSeconds(3.5f);

        // Clears the previous line so DOText starts typing from empty instead of changing the old
        // text into the new one.
        text.text = string.Empty;
        AudioManager.Instance.PlayMusic("UI/Type", 1f, true, true);
        text.DOText("Sesame is not here. Let me try to use the magic by myself!", 4f).OnComplete(delegate
        {
            AudioManager.Instance.StopMusicByPath("UI/Type");
        });
        AudioManager.Instance.PlaySoundEffect("Level_Spa/1");
        yield return new WaitForSeconds(5);

        text.text = string.Empty;
        AudioManager.Instance.PlayMusic("UI/Type", 1f, true, true);
        text.DOText("Hi there, my name is Mr.Clooney. I work for CVW, the TV station. I think you are superstar material!", 9f).OnComplete(delegate
            {
                AudioManager.Instance.StopMusicByPath("UI/Type");
            });
        AudioManager.Instance.PlaySoundEffect("Level_Spa/2");
        yield return new WaitForSeconds(9f);

        text.text = string.Empty;
        AudioManager.Instance.PlayMusic("UI/Type", 1f, true, true);
        text.DOText("Me? Superstar?", 3f).OnComplete(delegate
        {
            AudioManager.Instance.StopMusicByPath("UI/Type");
        });
        AudioManager.Instance.PlaySoundEffect("Level_Spa/3");
        yield return new WaitForSeconds(3.5f);

        text.text = string.Empty;
        AudioManager.Instance.PlayMusic("UI/Type", 1f, true, true);
        text.DOText("I forgot to introduce myself. My name is Jeremy. Nice to meet you! What's your name?", 7f).OnComplete(delegate
        {
            AudioManager.Instance.StopMusicByPath("UI/Type");
        });
        AudioManager.Instance.PlaySoundEffect("Level_Spa/4");
        yield return new WaitForSeconds(7.5f);

        text.text = string.Empty;
        AudioManager.Instance.PlayMusic("UI/Type", 1f, true, true);
        text.DOText("Jeremy, it is me Han... Vanessa. Hi!", 4.5f).OnComplete(delegate
        {
            AudioManager.Instance.StopMusicByPath("UI/Type");
        });
        AudioManager.Instance.PlaySoundEffect("Level_Spa/5");
        yield return new WaitForSeconds(5);

        text.text = string.Empty;
        AudioManager.Instance.PlayMusic("UI/Type", 1f, true, true);
        text.DOText("More stories of Hannah and Vanessa will be revealed. Stay tuned for our next app!", 8f).OnComplete(delegate
        {
            AudioManager.Instance.StopMusicByPath("UI/Type");
        });
        AudioManager.Instance.PlaySoundEffect("Level_Spa/nextappsecretdoublelife");

        // 9 seconds covers the 8-second typing plus a one-second hold before the map page loads.
        yield return new WaitForSeconds(9);
        Loading.Create("MapPage");
    }

    /// <summary>
    /// The end animation is started on the story controller, so that controller's own
    /// StopAllCoroutines, used by its skip button, cancels it.
    /// </summary>
    private void ShowEndStory()
    {
        viewController.gameObject.SetActive(false);
        storyController.gameObject.SetActive(true);
        storyController.StartCoroutine(storyController.ShowEndAnim());
    }

    private void ShowStartStory()
    {
        // The handler is added before StartPreLoad so it is already in place when preloading
        // completes.
        storyController.OnPreloaded += delegate
        {
            storyController.StartCoroutine(storyController.ShowBeginAnim());
        };
        storyController.StartPreLoad();
    }

    /// <summary>
    /// Each restore runs only when both the cached texture and the material exist, so a page
    /// disabled before Init leaves the materials unchanged.
    /// </summary>
    private void OnDisable()
    {
        if (m_CachedLevelEndAnim1Tex && m_LevelEndAnim1Mat)
        {
            m_LevelEndAnim1Mat.mainTexture = m_CachedLevelEndAnim1Tex;
        }
        if (m_CachedLevelEndAnim2Tex && m_LevelEndAnim2Mat)
        {
            m_LevelEndAnim2Mat.mainTexture = m_CachedLevelEndAnim2Tex;
        }
    }
}
