/*
 * Runs the facial-care level on the base page's start sequence: Init prepares both controllers
 * behind the loading screen, OnLoadingRemoved slides Bella and the first bar in, and a full-level
 * purchase unlocks the bar's paid tools.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Manager for the facial-care level: Bella slides in with the first bar, and the five steps
/// end in ShowLevelComplete.
/// </summary>
public class FacialCarePageManager : GamePageManager
{
    public static FacialCarePageManager Instance;

    [Space]
    public FacialCarePageUIController uiController;

    public FacialCarePageViewController viewController;

    private void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        uiController.Init();
        viewController.Init();
    }

    protected override void OnLoadingRemoved()
    {
        viewController.ShowBella();
        uiController.StartCoroutine(uiController.ShowUI());
    }

    protected override void OnUnlockLevels()
    {
        uiController.UnlockLevels();
    }

    /// <summary>
    /// Returns true and starts the level end only when all five step flags are set; the progress
    /// spin plays either way unless showChangeAnim is false.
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
        // Raises the unlocked map level to 4 if it is lower.
        return CompleteLevel(4);
    }
}
