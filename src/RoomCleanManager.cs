/*
 * Level controller for the room-cleaning scene. It exposes itself as a static Instance,
 * initialises its UI, view and story controllers and the level dialog, and after loading shows a
 * storyboard whose close starts the story. StartStory and StartGame switch which of the view and
 * story objects is active behind a white flash. CheckLevelComplete needs all five STEP flags
 * before it runs the completion sequence, which raises the unlocked map level to at least 2,
 * records the completion and opens the present popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using DG.Tweening;
using Spine.Unity;
using BW;

public class RoomCleanManager : GamePageManager
{
    public static RoomCleanManager Instance;

    [Space]
    public RoomCleanUIController uiController;

    public RoomCleanViewController viewController;

    public RoomCleanStoryController storyController;

    private void Awake()
    {
        // Instance is set in Awake so that other scripts can reach this manager, and any later
        // instance overwrites it.
        Instance = this;
    }

    protected override void Init()
    {
        uiController.Init();
        viewController.Init();
        storyController.Init();
        DialogManager.GetInstance().InitDialog("dialog/Dialog_Level_RoomClean.xml");
    }

    protected override void OnLoadingRemoved()
    {
        ModuleManager.Instance.EnterModule("comb1.0_core_party_decoration", false);
        StoryBoardPopup.ShowStoyBoardWithText("Level_RoomClean/storyboard.jpg", "It's Sunday today, and Hannah and Jeremy will go to a picnic this afternoon. But first, Hannah needs to finish her chores.", "Level_RoomClean/storyboard", 8f).onCloseEvent.AddListener(() =>
        {
            StartStory();
        });
    }

    protected override void OnUnlockContents()
    {
        uiController.UnlockToolsAndDecoras();
    }

    protected override void OnUnlockLevels()
    {
        uiController.UnlockLevels();
    }

    public bool CheckLevelComplete(bool showChangeAnim = true)
    {
        if (showChangeAnim)
        {
            uiController.ShowProgressChangeAnim();
        }
        // Completion needs every one of the five flags, and the progress animation plays first
        // whether or not the check passes.
        if (STEP_1 && STEP_2 && STEP_3 && STEP_4 && STEP_5)
        {
            StartCoroutine(ShowLevelComplete());
            return true;
        }
        return false;
    }



    /// <summary>
    /// Blocks input for four seconds while hiding the buttons and both bars, then hands over to the
    /// view controller's own animation.
    /// </summary>
    IEnumerator ShowAnim()
    {
        BlockLayer.Show( "BlockLayer2");
        yield return new WaitForSeconds(2f);
        uiController.HideBtns();
        uiController.HideFirstBar();
        uiController.HideSecondBar(false);
        yield return new WaitForSeconds(2f);
        BlockLayer.Remove();
        viewController.StartCoroutine(viewController.ShowAnim());
    }

    public IEnumerator ShowLevelComplete()
    {
        BlockLayer.Show( "BlockLayer2");
        yield return new WaitForSeconds(0.5f);
        // The map level is only raised, so a level already above 2 is left unchanged.
        if (UnlockManager.instance.GetUnlockMapLevel() < 2)
        {
            BasePageManager.sharedData["UnlockedMap"] = 2;
            UnlockManager.instance.SetMapLevel(2);
        }
        UnlockManager.instance.SaveLvCompleteCount();
        AudioManager.Instance.PlaySoundEffect("UI/MagicWand");
        levelfinishParticle.Play();
        yield return new WaitForSeconds(2f);
        BlockLayer.Remove();
        BasePopUp.Show<PresentPopupController>("PresentPopup");
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// 开始故事
    /// </summary>
    public void StartStory()
    {
        StartCoroutine(Instance.uiController.FlashWhiteScreen(0, 1));
        viewController.gameObject.SetActive(false);
        storyController.gameObject.SetActive(true);
        BlockLayer.Remove();
        storyController.StartCoroutine(storyController.StartStoryAnim());
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        StartCoroutine(Instance.uiController.FlashWhiteScreen(0, 1));
        uiController.StartCoroutine(uiController.ShowUI());
        viewController.gameObject.SetActive(true);
        storyController.gameObject.SetActive(false);
    }
}
