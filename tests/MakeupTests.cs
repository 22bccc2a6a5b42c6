/*
 * Plays the Makeup level, one task per test, by building command lists out of the task arrays
 * below. Play starts a fresh Host, lets two seconds pass, then runs every command of the given
 * tasks in order and returns the host for further commands and lookups. Checks read the page
 * through the static Instance and its view and UI controllers. SpriteName turns renderer sprites
 * into comparable names. Tests combine tasks, or prefixes of them taken with Take, to reach states
 * in the middle of a task or after several.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The Makeup level played through the example's scene and commands, one task a test.
public class MakeupTests : LevelTests
{
    /// <summary>
    /// Each array finishes one task from start to end, so tests can run them alone or in sequence.
    /// </summary>
    static readonly string[] Hair = { "drag Tool1 HairZone 7" };
    static readonly string[] Eyeshadow = { "drag Eyeshadow EyeZone", "click BtnClose", "wait 1" };
    static readonly string[] Eyelash = { "drag Eyelash EyelashZone", "click Eyelash_2", "click BtnCloseBar", "wait 2" };
    static readonly string[] Lipstick = { "drag Lipstick MouthZone", "click Mouth_2", "click BtnCloseBar", "wait 2" };
    static readonly string[] Blusher = { "drag BlusherBox FaceZone", "click Blusher_2", "click BtnCloseBar", "drag Tool6 Blusher", "wait 6" };
    static readonly string[] Hairpin = { "drag Tool5 HairpinZone", "wait 1" };
    static readonly string[] Bag = { "drag Bag BagZone", "click BtnClose", "wait 1" };

    // Starts the level, lets the opening play, then runs the commands.
    Host Play(params string[][] tasks)
    {
        Host host = new Host(m_Out);
        host.Start("Makeup");
        host.Run("wait 2");
        // Flattens the tasks in the order given: Play(Hair, Eyelash) runs "drag Tool1 HairZone 7"
        // and then the four eyelash commands.
        foreach (string command in tasks.SelectMany(j => j))
        {
            host.Run(command);
        }
        return host;
    }

    static MakeupPageManager Page => MakeupPageManager.Instance;

    /// <summary>
    /// A missing or destroyed sprite converts to false, so the result is null rather than an
    /// exception.
    /// </summary>
    static string SpriteName(SpriteRenderer sr) => sr.sprite ? sr.sprite.name : null;

    [Fact]
    public void OpeningShowsBellaAndTheFirstBar()
    {
        Play();
        // Compared to 3 decimal places.
        Assert.Equal(0.9f, Page.viewController.bella.localPosition.x, 3);
        Assert.True(Page.uiController.firstBar.gameObject.activeInHierarchy);
        Assert.Equal("Level_Makeup/bg.jpg", SpriteName(Page.viewController.m_Bg));
        Assert.Equal("Level_FacialCare/Girl.png", Page.viewController.m_GirlAnimMat.mainTexture.name);
        Assert.Equal(0, BlockLayer.Count);
    }

    [Fact]
    public void CombShowsHairStyleThreeAndSetsStep1()
    {
        Host host = Play(Hair);
        Assert.True(host.Find("backhair3").activeSelf);
        Assert.True(host.Find("hairfront_3").activeSelf);
        Assert.False(host.Find("hairfront_2").activeSelf);
        Assert.True(Page.STEP_1);
    }

    [Fact]
    public void EyePopupStylesBothEyesAndSetsStep1()
    {
        Host host = Play(Eyeshadow.Take(1).ToArray());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<MakeupEyePopupController>());
        // With the eye popup still open, the step is not set yet; closing it and waiting one
        // second sets the step.
        Assert.False(Page.STEP_1);

        host.Run("click BtnClose");
        host.Run("wait 1");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<MakeupEyePopupController>());
        Assert.Equal("Sticker", SpriteName(Page.viewController.leftSticker));
        Assert.Equal("Sticker", SpriteName(Page.viewController.rightSticker));
        // One child per eye.
        Assert.Equal(2, Page.viewController.eyeContainer.childCount);
        Assert.True(Page.STEP_1);
    }

    [Fact]
    public void EyelashIconChangesBothLashesAndClosingSetsStep2()
    {
        Play(Eyelash);
        Assert.False(Page.viewController.m_OldLeftEyelash.gameObject.activeSelf);
        Assert.Equal("Level_Makeup/Eyelash/2.png", SpriteName(Page.viewController.leftEyelash));
        Assert.Equal("Level_Makeup/Eyelash/2.png", SpriteName(Page.viewController.rightEyelash));
        Assert.True(Page.STEP_2);
    }

    [Fact]
    public void MouthColourIconChangesTheMouthAndClosingSetsStep3()
    {
        Play(Lipstick);
        Assert.Equal("Level_Makeup/Color_Mouth/2.png", SpriteName(Page.viewController.m_Mouth));
        Assert.True(Page.STEP_3);
        // Only the lipstick task ran, so STEP_2 stays false; each task sets only its own flag.
        Assert.False(Page.STEP_2);
    }

    [Fact]
    public void FullBlusherBoxOnTheCheekSetsStep4AndEmptiesTheBox()
    {
        Play(Blusher);
        MakeupGameViewController view = Page.viewController;
        Assert.Equal("Level_Makeup/blusher/2.png", SpriteName(view.m_Blusher));
        Assert.Equal(1f, view.m_Blusher.color.a, 3);
        Assert.True(view.m_BlusherBoxEmptyTool.activeSelf);
        Assert.False(view.m_BlusherBoxFullTool.activeSelf);
        Assert.True(Page.STEP_4);
    }

    [Fact]
    public void ClosingTheBlusherIconsBarSetsNoStep()
    {
        // Take(3) drops the "drag Tool6 Blusher" stroke and the six-second wait, so the icons bar
        // is closed without any blusher applied.
        Play(Blusher.Take(3).ToArray(), new[] { "wait 2" });
        Assert.False(Page.uiController.secondBar.gameObject.activeSelf);
        // new bool[5] is five false values, so no STEP flag may be set.
        Assert.Equal(new bool[5], new[] { Page.STEP_1, Page.STEP_2, Page.STEP_3, Page.STEP_4, Page.STEP_5 });
    }

    [Fact]
    public void HairpinSetsStep5()
    {
        Play(Hairpin);
        Assert.True(Page.viewController.m_Hairpin.enabled);
        Assert.True(Page.STEP_5);
    }

    [Fact]
    public void ClosingTheBagPopupSetsStep5()
    {
        Host host = Play(Bag);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BagPopup>());
        Assert.Equal("glass", host.Find("Bella").GetComponent<Animator>().CurrentState);
        Assert.True(Page.STEP_5);
    }

    [Fact]
    public void FiveStepsEndTheLevelOnTheMap()
    {
        // Eyeshadow and Bag are left out, and the order sets steps 1, 2, 3, 5 and then 4.
        Host host = Play(Hair, Eyelash, Lipstick, Hairpin, Blusher);
        // The map level and the present popup appear right away; the scene request to MapPage
        // comes only after four more seconds.
        Assert.Equal(5, UnlockManager.instance.GetUnlockMapLevel());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PresentPopupController>());

        host.Run("wait 4");
        Assert.Equal("MapPage", StandIn.LastSceneRequested);
    }
}
