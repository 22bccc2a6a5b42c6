/*
 * Drives the PartyDecoa level through a Host with text commands, then checks its step flags,
 * sprites, animator states, popups and output. Play always starts the level and runs the leaf
 * sweep first, then runs each command array it is given, in order. The arrays are reused and
 * combined, so the two ending tests chain all five tasks before their own waits. Results are read
 * from the static PartyDecoaManager.Instance and from the text gathered in m_Out.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The PartyDecoa level played through the example's scene and commands, one task a test.
// The view's static s_BasketIsSet and s_LightIsSet stay set from one test to the next; every test
// here finishes what it opens, so they do not change what it sees.
public class PartyDecoaTests : LevelTests
{
    /// <summary>
    /// Play adds Sweep itself and no test passes it in. The other arrays each script one task, so
    /// tests can pass any of them in any order and number.
    /// </summary>
    static readonly string[] Sweep = { "wait 1", "drag Besom Leaf1", "drag Besom Leaf2", "drag Besom Leaf3", "wait 2" };
    static readonly string[] Blanket = { "drag Tool1 Blanket", "wait 2", "click Blanket_2", "click BtnCloseBar", "wait 2" };
    /// <summary>
    /// Each PartN is dragged to TopPartPoints/PartN. The final wait 4 comes after the fifth part,
    /// and only after it does the test find no popup left open.
    /// </summary>
    static readonly string[] Lights =
    {
        "drag Tool2 LightSpot", "wait 3", "drag Parts/Part1 TopPartPoints/Part1", "drag Parts/Part2 TopPartPoints/Part2",
        "drag Parts/Part3 TopPartPoints/Part3", "drag Parts/Part4 TopPartPoints/Part4", "drag Parts/Part5 TopPartPoints/Part5", "wait 4",
    };
    static readonly string[] Basket = { "drag Tool3 BasketSpot", "click Flower_2", "click BtnClose", "wait 1" };
    static readonly string[] Music = { "drag Tool4 RecorderSpot" };
    static readonly string[] Stars = { "drag Tool5 TelescopeSpot", "wait 1.5", "trace Point1 Point1 Point3 Point5 Point2 Point4 Point1", "wait 4" };

    // Starts the level, sweeps the leaves, then runs the commands.
    Host Play(params string[][] tasks)
    {
        Host host = new Host(m_Out);
        host.Start("PartyDecoa");
        // new[] { Sweep } wraps Sweep as a one-element array of arrays so that Concat can put it
        // before the tasks, and SelectMany flattens the result into one command stream. With no
        // tasks, only the sweep runs.
        foreach (string command in new[] { Sweep }.Concat(tasks).SelectMany(j => j))
        {
            host.Run(command);
        }
        return host;
    }

    /// <summary>
    /// Page reads the static Instance on every use, so it returns whatever manager the current
    /// level has set.
    /// </summary>
    static PartyDecoaManager Page => PartyDecoaManager.Instance;

    /// <summary>
    /// Returns null when no sprite is set, so Assert.Equal compares a missing name rather than
    /// throwing on sr.sprite.name.
    /// </summary>
    static string SpriteName(SpriteRenderer sr) => sr.sprite ? sr.sprite.name : null;

    [Fact]
    public void SweepingThreeLeavesShowsScene2AndTheFirstBar()
    {
        Host host = Play();
        Assert.False(host.Find("Scene1").activeInHierarchy);
        Assert.True(host.Find("Scene2").activeInHierarchy);
        Assert.True(host.Find("Tool1").activeInHierarchy);
    }

    [Fact]
    public void BlanketPickedAndBarClosedSetsStep1()
    {
        Host host = Play(Blanket);
        Assert.True(Page.STEP_1);
        Assert.Equal("Level_Party/Blanket/2.png", SpriteName(host.Find("Blanket/Image").GetComponent<SpriteRenderer>()));
    }

    [Fact]
    public void LightPartsOnTheirOutlinesTurnTheLightOnAndSetStep2()
    {
        Host host = Play(Lights);
        Assert.True(Page.STEP_2);
        Assert.Equal("lightTurnOn", host.Find("DecorateLight").GetComponent<Animator>().CurrentState);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BasePopUp>());
    }

    [Fact]
    public void FlowerPickedAndBasketClosedSetsStep3()
    {
        Host host = Play(Basket);
        Assert.True(Page.STEP_3);
        Assert.Equal("Level_Party/flowers/Style_5_2.png", SpriteName(host.Find("Decorate1/Flower").GetComponent<SpriteRenderer>()));
    }

    [Fact]
    public void BasketClosedWithNoFlowerOrLightWithFourPartsOfFiveSetsNoStep()
    {
        // Basket is cut to skip Flower_2, so the basket closes with nothing picked. Lights.Take(6)
        // keeps the tool drag, its wait and only Part1 to Part4. The final wait 4 matches the one
        // that Take(6) drops, and the light popup is still open after it.
        Play(new[] { "drag Tool3 BasketSpot", "click BtnClose", "wait 1" }, Lights.Take(6).ToArray(), new[] { "wait 4" });
        Assert.Contains("popup closed: BasketPopup", m_Out.ToString());
        Assert.False(Page.STEP_3);
        Assert.False(Page.STEP_2);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<DecoaLightPopup>());
    }

    [Fact]
    public void RecorderPlaysAndSetsStep4()
    {
        Host host = Play(Music);
        Assert.True(Page.STEP_4);
        Assert.True(host.Find("Recorder").activeInHierarchy);
    }

    [Fact]
    public void TracingEveryStarLinkShowsTheStarAndSetsStep5()
    {
        Host host = Play(Stars);
        Assert.True(Page.STEP_5);
        Assert.True(host.Find("Star").activeInHierarchy);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BasePopUp>());
    }

    [Fact]
    public void ChecklistTicksTheStepsDone()
    {
        // Only Blanket has run before the checklist opens. activeSelf reads each tick's own flag,
        // whatever the state of its parents.
        Host host = Play(Blanket, new[] { "click BtnProgress", "wait 0.5" });
        Assert.True(host.Find("Step1/Tick").activeSelf);
        Assert.False(host.Find("Step2/Tick").activeSelf);
    }

    [Fact]
    public void NecklaceOnTheGirlEndsTheLevelOnTheMap()
    {
        // The full ending runs here: wait 26 after the star task, then the necklace drag, then
        // wait 38 until the map scene is requested with the map level at 3.
        Host host = Play(Blanket, Lights, Basket, Music, Stars, new[] { "wait 26", "drag Necklace Girl", "wait 38" });
        Assert.Contains("dialog: Party line 9", m_Out.ToString());
        Assert.Contains("popup opened: PresentPopup", m_Out.ToString());
        Assert.Equal(3, UnlockManager.instance.GetUnlockMapLevel());
        Assert.Equal("MapPage", StandIn.LastSceneRequested);
    }

    [Fact]
    public void SkippingTheEndingCompletesTheLevel()
    {
        // BtnSkip is clicked 8 seconds after the star task. After wait 3.5 one present popup is
        // open and no dialog text is left.
        Host host = Play(Blanket, Lights, Basket, Music, Stars, new[] { "wait 8", "click BtnSkip", "wait 3.5" });
        Assert.Equal(3, UnlockManager.instance.GetUnlockMapLevel());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PresentPopupController>());
        Assert.Null(DialogManager.GetInstance().CurrentText);
        // Past the time the necklace would show: the ending stays stopped.
        host.Run("wait 20");
        Assert.Equal("MapPage", StandIn.LastSceneRequested);
        Assert.False(host.Find("Necklace").activeInHierarchy);
    }
}
