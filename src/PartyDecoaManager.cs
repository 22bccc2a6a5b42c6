using System.Collections;
using UnityEngine;

/// <summary>
/// Manager for the party-decoration level. The play view starts on Scene1 (the leaves); once all
/// five steps are set the story view plays the ending, which ends in ShowLevelComplete.
/// </summary>
public class PartyDecoaManager : GamePageManager
{
    public static PartyDecoaManager Instance;

    [Space]
    public PartyDecoaUIController uiController;

    public PartyDecoaViewController viewController;

    public PartyDecoaStoryController storyController;

    private void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        uiController.Init();
        viewController.Init();
        storyController.Init();
        DialogManager.GetInstance().InitDialog("dialog/Dialog_Level_Party.xml");
    }

    protected override void OnLoadingRemoved()
    {
        // Only the play view is shown, on its first scene; Scene2 appears after the leaves.
        storyController.gameObject.SetActive(false);
        viewController.gameObject.SetActive(true);
        viewController.m_Scene2.gameObject.SetActive(false);
        viewController.m_Scene1.gameObject.SetActive(true);
    }

    protected override void OnUnlockContents()
    {
        uiController.UnlockToolsAndDecoras();
    }

    protected override void OnUnlockLevels()
    {
        uiController.UnlockLevels();
    }

    /// <summary>
    /// The progress animation plays even when the level is not complete. Each step sets its flag
    /// only once, so the ending starts once.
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
    /// Blocks input for 4 s while the buttons and bars hide, then swaps to the story view and
    /// plays the ending once its textures are loaded.
    /// </summary>
    IEnumerator ShowEndAnim()
    {
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(2f);
        uiController.HideBtns();
        uiController.HideFirstBar();
        if (uiController.secondBar.gameObject.activeSelf)
        {
            uiController.HideSecondBar(false);
        }
        yield return new WaitForSeconds(2f);
        BlockLayer.Remove();

        StartCoroutine(uiController.FlashWhiteScreen(0f, 0.8f));
        viewController.gameObject.SetActive(false);
        storyController.gameObject.SetActive(true);
        storyController.OnPreloaded += delegate
        {
            storyController.StartCoroutine(storyController.StartLevelEndAnim());
        };
        storyController.StartPreLoad();
    }

    public IEnumerator ShowLevelComplete()
    {
        return CompleteLevel(3);
    }
}
