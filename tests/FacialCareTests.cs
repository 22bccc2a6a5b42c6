/*
 * Plays the FacialCare level through a fresh Host per test and checks the scene objects, the
 * page's STEP flags and the text the host writes to m_Out. Most tests go through Play, which
 * starts the level, lets three seconds pass and then feeds command strings one by one. Further
 * commands go to the same host through Run or RunAll. The last two tests skip Play and run whole
 * command scripts read by CommandFile from the example folder. The page is read through its static
 * Instance after the commands have run, so a test sees the level the host loaded last.
 */
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The FacialCare level played through the example's scene and commands, one task a test.
public class FacialCareTests : LevelTests
{
    /// <summary>
    /// Set by Play or directly by the last two tests. Each test builds its own host before using
    /// Find.
    /// </summary>
    Host m_Host;

    /// <summary>
    /// Read anew on every use rather than cached, so after "level FacialCare" in the last test it
    /// gives the newly loaded page.
    /// </summary>
    static FacialCarePageManager Page => FacialCarePageManager.Instance;

    // Starts the level, waits for the opening, then runs the commands.
    void Play(params string[] commands)
    {
        // The host writes to m_Out, and assertions search that text for "popup opened:" and "popup
        // closed:" lines.
        m_Host = new Host(m_Out);
        m_Host.Start("FacialCare");
        m_Host.Run("wait 3");
        foreach (string command in commands)
        {
            m_Host.Run(command);
        }
    }

    GameObject Find(string name) => m_Host.Find(name);

    /// <summary>
    /// The compiler fills in here with this source file's path, so the script is found relative to
    /// the tests folder whatever the working directory. For example, CommandFile("Makeup") reads
    /// &lt;tests folder&gt;/../example/Makeup.txt.
    /// </summary>
    static string CommandFile(string level = "FacialCare", [CallerFilePath] string here = "") =>
        File.ReadAllText(Path.Combine(Path.GetDirectoryName(here), "..", "example", level + ".txt"));

    [Fact]
    public void OpeningShowsBellaAndTheFirstBar()
    {
        Play();
        // The last argument compares to 2 decimal places, so any x that rounds to 0.95 passes.
        Assert.Equal(0.95f, Find("Bella").transform.localPosition.x, 2);
        Assert.Equal("blink", Find("AnimationRoot").GetComponent<Animator>().CurrentState);
        Assert.True(Find("FirstBar").activeInHierarchy);
        // A count of zero means no block layer is left showing once the opening is over.
        Assert.Equal(0, BlockLayer.Count);
    }

    [Fact]
    public void FoamThenRinseCleansTheFace()
    {
        Play("drag Tool1 Face");
        Assert.Equal(0f, Find("FaceDirty").GetComponent<SpriteRenderer>().color.a, 2);
        Assert.False(Find("Tool1").activeSelf);
        // Foam alone is not enough; STEP_1 turns true only after the rinse drag that follows.
        Assert.False(Page.STEP_1);
        m_Host.Run("drag Tool6 Face");
        Assert.True(Page.STEP_1);
    }

    [Fact]
    public void ThreeEyebrowsOnThePlateSetStep2()
    {
        Play("drag Tool2 PlateRoot 3", "drag Tool2 PlateRoot 3");
        // Two eyebrows leave the step unset; the third, plus two seconds, sets it and removes
        // Eyebrow3.
        Assert.False(Page.STEP_2);
        m_Host.Run("drag Tool2 PlateRoot 3");
        m_Host.Run("wait 2");
        Assert.True(Page.STEP_2);
        Assert.Null(Find("Eyebrow3"));
    }

    [Fact]
    public void ThreeSqueezedBeansSetStep3()
    {
        // Each bean takes a squeeze drag, a click on Bean and a 1.5 second wait; two beans are not
        // enough for the step.
        Play("drag Tool3 Bean1", "click Bean", "wait 1.5", "drag Tool3 Bean2", "click Bean", "wait 1.5");
        Assert.False(Find("Bean2").activeSelf);
        Assert.False(Page.STEP_3);
        // RunAll takes the same commands separated by newlines, the form CommandFile returns.
        m_Host.RunAll("drag Tool3 Bean3\nclick Bean\nwait 1.5");
        Assert.True(Page.STEP_3);
        Assert.Equal(3, Page.viewController.m_PressedBeanCount);
        Assert.Contains("popup closed: BeanPopup", m_Out.ToString());
    }

    [Fact]
    public void TwoCreamSpotsSetStep4AndHideTheFreckles()
    {
        Play("drag Tool4 Cream1", "drag Tool4 Cream2");
        Assert.True(Page.STEP_4);
        Assert.True(Find("CreamBlob2").activeSelf);
        Assert.False(Find("Freckle").activeSelf);
    }

    [Fact]
    public void CreamTipShowsAtTheCreamedSpotOnceAfterItsStroke()
    {
        Play("drag Tool4 Cream1");
        GameObject tip = Find("CreamTips");
        Assert.True(tip.activeSelf);
        // Assert.Equal compares through IEquatable Equals, which matches components exactly rather
        // than with the tolerance of ==, so the tip must sit exactly on the blob.
        Assert.Equal(Find("CreamBlob1").transform.position, tip.transform.position);
        // A stroke that creams nothing hides the tip and does not show it again.
        m_Host.Run("drag Tool4 Bean1");
        Assert.False(tip.activeSelf);
    }

    [Fact]
    public void PeelOffMaskSetsStep4AndBringsTheBarBack()
    {
        Play("click BtnMask", "wait 1.5");
        // Opening the mask hides the first bar until the mask has been peeled onto the plate.
        Assert.False(Find("FirstBar").activeSelf);
        m_Host.RunAll("drag Mask Plate\nwait 2");
        Assert.True(Page.STEP_4);
        Assert.False(Find("Mask").activeSelf);
        Assert.True(Find("FirstBar").activeSelf);
        Assert.Equal(0, BlockLayer.Count);
    }

    [Fact]
    public void EyelashPopupFilledSetsStep5()
    {
        Play("drag Tool5 LashLine", "wait 1", "click Eyelash_3", "wait 1");
        Assert.Equal("Level_Makeup/eyeshadowpopup/eyelash/eyelash_3.png", Find("LashPicture").GetComponent<SpriteRenderer>().sprite.name);
        GameObject handTip = Find("Container/HandTip");
        Assert.True(handTip.activeSelf);
        // The first lash stroke hides the hand tip; the remaining three go in the order 3, 2, 1.
        m_Host.RunAll("drag EyelashTool Lash4 1");
        Assert.False(handTip.activeSelf);
        m_Host.RunAll("drag EyelashTool Lash3 1\ndrag EyelashTool Lash2 1\ndrag EyelashTool Lash1 1\nwait 1");
        Assert.True(Page.STEP_5);
        Assert.True(Find("Eyelash").activeSelf);
        Assert.Contains("popup closed: MakeEyelashPopup", m_Out.ToString());
    }

    [Fact]
    public void AllFiveStepsEndTheLevelOnTheMap()
    {
        m_Host = new Host(m_Out);
        m_Host.Start("FacialCare");
        // The whole example script runs straight after Start, with no opening wait added by Play.
        m_Host.RunAll(CommandFile());
        Assert.Contains("popup opened: PresentPopup", m_Out.ToString());
        Assert.Equal(4, UnlockManager.instance.GetUnlockMapLevel());
        Assert.Equal("MapPage", StandIn.LastSceneRequested);
    }

    [Fact]
    public void FacialCareCompletedAfterMakeupKeepsTheMapLevel()
    {
        m_Host = new Host(m_Out);
        m_Host.Start("Makeup");
        m_Host.RunAll(CommandFile("Makeup"));
        Assert.Equal(5, UnlockManager.instance.GetUnlockMapLevel());
        m_Host.Run("level FacialCare");
        m_Host.RunAll(CommandFile());
        Assert.True(Page.STEP_5);
        // Splitting on the message gives one more piece than there are matches: two presents give
        // three pieces, so 3 - 1 = 2, one per level finished.
        Assert.Equal(2, m_Out.ToString().Split("popup opened: PresentPopup").Length - 1);
        // Finishing FacialCare after Makeup leaves the unlocked map level at 5 rather than setting
        // it to the 4 the first test sees.
        Assert.Equal(5, UnlockManager.instance.GetUnlockMapLevel());
    }
}
