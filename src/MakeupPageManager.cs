using System.Collections;
using UnityEngine;

/// <summary>
/// Manager for the makeup level: the view preloads its own textures, Bella slides in with the
/// first bar, and the five steps end in ShowLevelComplete.
/// </summary>
public class MakeupPageManager : GamePageManager
{
    public static MakeupPageManager Instance;

    [Space]
    public MakeupPageUIController uiController;

    public MakeupGameViewController viewController;

    private void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        uiController.Init();
        viewController.Init();
        // The view's own lists hold the girl's texture that its PreLoadComplete swaps in.
        viewController.StartPreLoad();
    }

    protected override void OnLoadingRemoved()
    {
        viewController.Showbella();
        uiController.StartCoroutine(uiController.ShowUI());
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
    /// The progress animation plays even when the level is not complete. Every call made with all
    /// five steps set starts ShowLevelComplete again.
    /// </summary>
    public bool CheckLevelComplete(bool showChangeAnim = true)
    {
        if (showChangeAnim)
        {
            uiController.ShowProgressChangeAnim();
        }
        if (STEP_1 && STEP_2 && STEP_3 && STEP_4 && STEP_5)
        {
            StartCoroutine(ShowLevelComplete());
            return true;
        }
        return false;
    }

    public IEnumerator ShowLevelComplete()
    {
        return CompleteLevel(5);
    }
}
