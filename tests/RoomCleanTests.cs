/*
 * Plays the RoomClean level from example/RoomClean.txt, replaying the same command file in each
 * test up to a chosen task heading. It then checks RoomCleanManager state, scene objects and the
 * output in m_Out. Stopping before the heading for the next task leaves the level just after the
 * previous task; for example, "Desk" stops once the floor is clean. Some tests add their own
 * commands after stopping. One test starts the level without the file to check the story skip. The
 * Host is kept in m_Host so that Find reaches the current scene.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The RoomClean level played through the example's scene and its command file, one task a test.
public class RoomCleanTests : LevelTests
{
    Host m_Host;

    static RoomCleanManager Page => RoomCleanManager.Instance;

    // Starts the level and plays example/RoomClean.txt up to the comment that starts with "# " + task
    // (to its end without a task).
    void PlayUntil(string task = null, [CallerFilePath] string here = "")
    {
        m_Host = new Host(m_Out);
        m_Host.Start("RoomClean");
        // CallerFilePath fills here with this source file's path at compile time, so ../example is
        // found next to the tests folder whatever the working directory is.
        string file = Path.Combine(Path.GetDirectoryName(here), "..", "example", "RoomClean.txt");
        foreach (string line in File.ReadAllLines(file))
        {
            // Every line before the matching heading goes to Run, earlier headings included. The
            // heading and everything after it are skipped. A null task, or a name that never
            // matches, plays the whole file.
            if (task != null && line.StartsWith("# " + task))
            {
                return;
            }
            m_Host.Run(line);
        }
    }

    GameObject Find(string name) => m_Host.Find(name);

    [Fact]
    public void OpeningPlaysStoryboardAndStoryThenShowsTheFirstBar()
    {
        PlayUntil("Floor");
        string output = m_Out.ToString();
        Assert.Contains("popup closed: StoryBoardPopup", output);
        Assert.Contains("dialog: RoomClean line 8", output);
        Assert.True(Find("FirstBar").activeInHierarchy);
        Assert.False(Page.storyController.gameObject.activeSelf);
        Assert.True(Page.viewController.gameObject.activeSelf);
    }

    [Fact]
    public void SkipStopsTheStoryAndStartsTheGame()
    {
        m_Host = new Host(m_Out);
        m_Host.Start("RoomClean");
        // RunAll takes newline-separated commands. The skip comes 16 seconds into the opening.
        m_Host.RunAll("wait 16\nclick BtnSkip\nwait 2");
        Assert.Null(Find("BtnSkip"));
        Assert.True(Find("FirstBar").activeInHierarchy);
        Assert.False(Page.storyController.gameObject.activeSelf);
        // Another 30 seconds pass without the story's first dialog line appearing, so the skipped
        // story does not resume.
        m_Host.Run("wait 30");
        Assert.DoesNotContain("dialog: RoomClean line 1", m_Out.ToString());
    }

    [Fact]
    public void FloorRubbishWipedSetsStep1()
    {
        PlayUntil("Desk");
        Assert.True(Page.STEP_1);
        Assert.Null(Page.viewController.m_RubbishOnGround1.Find("Image"));
        Assert.Null(Page.viewController.m_RubbishOnGround2.Find("Image"));
    }

    [Fact]
    public void OneFloorPieceWipedLeavesStep1Unset()
    {
        PlayUntil("Floor");
        // Only the first floor piece is wiped, and step 1 stays unset while the second still has
        // its Image.
        m_Host.Run("drag Tool1 RubbishOnGround1");
        Assert.Null(Page.viewController.m_RubbishOnGround1.Find("Image"));
        Assert.NotNull(Page.viewController.m_RubbishOnGround2.Find("Image"));
        Assert.False(Page.STEP_1);
    }

    [Fact]
    public void DeskRubbishOnThePlateSetsStep2AndEnablesTool5()
    {
        PlayUntil("Stains");
        Assert.True(Page.STEP_2);
        // The three desk pieces are now children of the plate.
        Assert.Equal(3, Page.viewController.m_RubbishPlate.childCount);
        Assert.True(Find("Tool5").GetComponent<UGUIDrag>().enabled);
    }

    [Fact]
    public void StainsSprayedThenWipedSetStep3()
    {
        PlayUntil("Chair");
        Assert.True(Page.STEP_3);
        Assert.False(Find("Tool3").activeSelf);
        Assert.True(Find("Tool6").activeSelf);
        // The stain counts as gone when the Dirty sprite beside m_DirtyOnDesk2 reaches alpha 0.
        Assert.Equal(0f, Page.viewController.m_DirtyOnDesk2.parent.Find("Dirty").GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void ChairCoverChosenAndBarClosedSetStep4()
    {
        PlayUntil("Tableware");
        Assert.True(Page.STEP_4);
        Assert.Equal("Level_RoomClean/TT/Style3.png", Find("Cover").GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(Find("SecondBar").activeSelf);
    }

    [Fact]
    public void LockedCoverOpensTheStoreAndStaysLockedWhenTheStoreAnswersUnpaid()
    {
        // The store state is reset before the level starts, so buying TT_10 meets a store with no
        // paid answer. The cover then keeps a null sprite and its Lock child stays active.
        AppStore.Reset();
        PlayUntil("Chair");
        m_Host.RunAll("drag Tool4 ChairTT\nwait 2\nclick TT_10\nclick IapPopUp/BtnBuy\nwait 0.5");
        Assert.Contains("popup opened: IapPopUp", m_Out.ToString());
        Assert.Null(Find("Cover").GetComponent<SpriteRenderer>().sprite);
        Assert.True(Find("TT_10/Lock").activeSelf);
        m_Host.RunAll("click IapPopUp/BtnClose\nwait 0.5");
        Assert.Contains("popup closed: IapPopUp", m_Out.ToString());
    }

    [Fact]
    public void TablewarePartsPlacedChangeTheTablewareAndSetStep5()
    {
        PlayUntil("Tableware");
        // Picking Style2 in the tableware popup is what later makes the table show
        // Tableware/2.png.
        m_Host.RunAll("drag Tool5 Tableware\nwait 0.5\nclick Style2\nwait 3.5");
        // The hand tip plays frames loaded from StreamingAssets.
        Image hand = Find("HandTip").GetComponent<Image>();
        // The texture name is read, then read again 0.6 seconds later. A different name means the
        // hand tip has moved to another frame.
        string frame = hand.sprite.texture.name;
        m_Host.Run("wait 0.6");
        Assert.NotEqual(frame, hand.sprite.texture.name);
        for (int i = 1; i <= 8; i++)
        {
            // Part1 to Part8 go to Spot1 to Spot8, each with the same extra argument 0.3.
            m_Host.Run($"drag Part{i} Spot{i} 0.3");
        }
        m_Host.Run("wait 6");
        Assert.True(Page.STEP_5);
        Assert.Contains("popup closed: TablewarePopup", m_Out.ToString());
        Assert.Equal("Level_RoomClean/Tableware/2.png", Page.viewController.m_Tableware.Find("Image").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void LevelEndRaisesTheMapLevelAndRequestsTheMap()
    {
        // With no task, the whole file plays, ending included. After it the map level is 2 and the
        // map scene has been requested.
        PlayUntil();
        Assert.Equal(2, UnlockManager.instance.GetUnlockMapLevel());
        Assert.Contains("popup opened: PresentPopup", m_Out.ToString());
        Assert.Equal("MapPage", StandIn.LastSceneRequested);
    }
}
