/*
 * Checks the Spa level as a player reaches it. Started directly, it shows only its lock. It opens
 * after the four earlier levels have been played through their example command files. Task scripts
 * are newline-separated strings fed to RunAll, and the ending tests join all five tasks into one
 * script. xUnit builds a new instance, and so a new Host, for every test. Steps compares all five
 * flags at once, so a task that sets the wrong step also fails.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Spa level as a player runs it: the lock, then each task with the level opened by progress.
public class SpaTests : LevelTests
{
    const string Hairband = "drag Tool1 Hair", Eyes = "drag Dropper EyeL\ndrag Dropper EyeR\nwait 1";
    const string Water = "drag TowelWater Water1 4\ndrag TowelWater Water2 4";
    const string Blusher = "drag Puff Cheek1\ndrag Puff Cheek2\nwait 4";
    const string Notebook = "drag NotebookTool NotebookSpot\nwait 1\nclick Sticker1\nclick TabPhoto\nclick Photo1\nclick BtnClose\nwait 5";

    readonly Host m_Host;

    public SpaTests()
    {
        m_Host = new Host(m_Out);
    }

    static SpaPageManager Page => SpaPageManager.Instance;

    string Out => m_Out.ToString();

    bool Active(string name) => m_Host.Find(name).activeInHierarchy;

    float X(string name) => m_Host.Find(name).transform.position.x;

    string Anim(string name) => m_Host.Find(name).GetComponent<Animator>().CurrentState;

    // Plays the four earlier levels from their command files (the map level rises to 5), then opens
    // Spa and plays to girl 2; the output then holds Spa's lines only.
    void Open(bool changeClothes = true)
    {
        m_Host.Start("RoomClean");
        // RoomClean is started, and each later level is reached with the level command followed by
        // its own file, in map order.
        m_Host.RunAll(Example("RoomClean.txt"));
        foreach (string level in new[] { "PartyDecoa", "FacialCare", "Makeup" })
        {
            m_Host.Run("level " + level);
            m_Host.RunAll(Example(level + ".txt"));
        }
        Assert.Equal(5, UnlockManager.instance.GetUnlockMapLevel());
        m_Out.GetStringBuilder().Clear();
        m_Host.RunAll("level Spa\nwait 9");
        // Without the clothes drag, the level stays at girl 1 with bar 1, as the opening and skip
        // tests need. wait 17 lets the change to girl 2 finish.
        if (changeClothes)
        {
            m_Host.RunAll("drag Clothes Body\nwait 17");
        }
    }

    static string Example(string file, [CallerFilePath] string here = "")
    {
        // Walks up from the test run's base directory, then from this source file's path, looking
        // for an example folder that holds the file. The first match is read whole. If neither
        // walk finds it, FileNotFoundException is thrown.
        foreach (string start in new[] { AppContext.BaseDirectory, here })
        {
            // Starting from a file path still works, since its Parent is the folder that holds it.
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "example", file);
                if (File.Exists(path))
                {
                    return File.ReadAllText(path);
                }
            }
        }
        throw new FileNotFoundException(file);
    }

    void Steps(bool s1, bool s2, bool s3, bool s4, bool s5)
    {
        // Comparing whole arrays puts every flag into a failure message, not just the first wrong
        // one.
        Assert.Equal(new[] { s1, s2, s3, s4, s5 }, new[] { Page.STEP_1, Page.STEP_2, Page.STEP_3, Page.STEP_4, Page.STEP_5 });
    }

    [Fact]
    public void LockedSpaShowsOnlyTheLockPopup()
    {
        m_Host.Start("Spa");
        m_Host.Run("wait 9");
        // Started without the earlier levels, the lock popup's text names the level, no storyboard
        // runs, and Girl1 stays at x 8 rather than the 0 it reaches once opened.
        Assert.Equal("Spa", m_Host.Find("SceneLockPopup").GetComponentInChildren<Text>().text);
        Assert.DoesNotContain("StoryBoardPopup", Out);
        Assert.False(Active("FirstBar1"));
        Assert.Equal(8, X("Girl1"));
    }

    [Fact]
    public void OpeningShowsTheStoryboardThenGirl1AndBar1()
    {
        Open(false);
        Assert.Contains("popup closed: StoryBoardPopup", Out);
        Assert.Equal(0, X("Girl1"));
        Assert.True(Active("FirstBar1"));
    }

    [Fact]
    public void ClothesChangeToGirl2AndBar2()
    {
        Open();
        Assert.Contains("dialog: Spa line 2", Out);
        Assert.Equal("change2", Anim("Girl1/AnimRoot"));
        // The third argument, 3, is the number of decimal places used for the float comparison.
        Assert.Equal(-1.5f, X("Girl2"), 3);
        Assert.True(Active("FirstBar2"));
    }

    [Fact]
    public void SkipTheChangeStartsTheGame()
    {
        Open(false);
        m_Host.RunAll("drag Clothes Body\nwait 4\nclick BtnSkip\nwait 2");
        Assert.Equal(-1.5f, X("Girl2"), 3);
        Assert.True(Active("FirstBar2"));
        Assert.False(Active("BtnSkip"));
        Assert.Null(DialogManager.GetInstance().CurrentText);
    }

    [Fact]
    public void HairbandSetsStep1()
    {
        Open();
        m_Host.Run(Hairband);
        Assert.True(Active("Hairband"));
        Steps(true, false, false, false, false);
    }

    [Fact]
    public void EyeDropsSetStep2()
    {
        Open();
        m_Host.RunAll(Eyes);
        // Both eyes are gone after the drops. The next test shows that one eye alone hides only
        // EyeL and sets no step.
        Assert.False(Active("EyeR"));
        Steps(false, true, false, false, false);
    }

    [Fact]
    public void OneEyeOfTwoLeavesStep2Unset()
    {
        Open();
        m_Host.RunAll("drag Dropper EyeL\nwait 1");
        Assert.False(Active("EyeL"));
        Assert.True(Active("EyeR"));
        Steps(false, false, false, false, false);
    }

    [Fact]
    public void TowelsSetStep2ThenStep3()
    {
        Open();
        // The tear towels alone set step 2. The water towels then add step 3 while step 2 stays
        // set.
        m_Host.RunAll("drag TowelTear Tear1 4\ndrag TowelTear Tear2 4");
        Steps(false, true, false, false, false);
        m_Host.RunAll(Water);
        // Water2 is checked with Find rather than Active, because Active would throw on a null
        // result.
        Assert.Null(m_Host.Find("Water2"));
        Steps(false, true, true, false, false);
    }

    [Fact]
    public void FoamThenRinseSetsStep2()
    {
        Open();
        // Foam alone shows Tool6 but leaves step 2 unset. The rinse with Tool6 is what sets it.
        m_Host.Run("drag FoamTool Face");
        Assert.True(Active("Tool6"));
        Assert.False(Page.STEP_2);
        m_Host.Run("drag Tool6 Face");
        Steps(false, true, false, false, false);
    }

    [Fact]
    public void ScribbleCleanSetsStep2()
    {
        Open();
        m_Host.Run("drag Scrub Face");
        Steps(false, true, false, false, false);
    }

    [Fact]
    public void SpongeOnThreeRednessAreasSetsStep3()
    {
        Open();
        // All three redness areas must get the sponge; after the wait the last one is hidden and
        // only step 3 is set.
        m_Host.RunAll("drag Sponge Inflamed1\ndrag Sponge Inflamed2\ndrag Sponge Inflamed3\nwait 1");
        Assert.False(Active("Inflamed3"));
        Steps(false, false, true, false, false);
    }

    [Fact]
    public void NotebookSetsStep4()
    {
        Open();
        m_Host.RunAll(Notebook);
        Assert.Contains("popup closed: NotebookPopup", Out);
        // After the notebook closes, girl 2's animator is in animation3.
        Assert.Equal("animation3", Anim("Girl2/AnimRoot"));
        Steps(false, false, false, true, false);
    }

    [Fact]
    public void BlusherSetsStep5()
    {
        Open();
        m_Host.RunAll(Blusher);
        Steps(false, false, false, false, true);
    }

    [Fact]
    public void SchoolBagSetsStep5()
    {
        Open();
        m_Host.RunAll("drag BagTool BagSpot\nwait 1\ndrag Book BookSlot\ndrag Pen PenSlot\ndrag Ruler RulerSlot\ndrag Eraser EraserSlot\nwait 3");
        Assert.Contains("popup closed: SchoolBagPopup", Out);
        Assert.True(Active("Schoolbag"));
        Steps(false, false, false, false, true);
    }

    [Fact]
    public void EndingShowsPresentThenTeaserThenMap()
    {
        Open();
        // wait 70 is part of the same script. At that point the present popup is open but no scene
        // has been requested; the next 50 seconds bring the teaser text and the map request.
        m_Host.RunAll(string.Join("\n", Hairband, Eyes, Water, Blusher, Notebook, "wait 70"));
        Assert.Contains("dialog: Spa line 12", Out);
        Assert.Contains("popup opened: PresentPopup", Out);
        Assert.DoesNotContain("scene requested", Out);
        m_Host.Run("wait 50");
        Assert.Equal("More stories of Hannah and Vanessa will be revealed. Stay tuned for our next app!",
            m_Host.Find("Teaser").GetComponent<Text>().text);
        Assert.Contains("scene requested: MapPage", Out);
    }

    [Fact]
    public void SkipTheEndingShowsLevelComplete()
    {
        Open();
        m_Host.RunAll(string.Join("\n", Hairband, Eyes, Water, Blusher, Notebook, "wait 5", "click BtnSkip", "wait 3"));
        Assert.DoesNotContain("dialog: Spa line 5", Out);
        Assert.Contains("popup opened: PresentPopup", Out);
        Assert.Equal(0, Page.storyController.m_AnimEnd.timeScale);
        m_Host.Run("wait 50");
        Assert.Contains("scene requested: MapPage", Out);
    }
}
