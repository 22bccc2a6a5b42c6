using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The framework's pages, popups, block layer, dialogs, praise voices, scene lock and purchases.
public class FrameworkTests
{
    public class TestPage : GamePageManager
    {
        public static List<string> Log = new List<string>();
        public PartyDecoaUIController ui;

        protected override void Init()
        {
            // The entry records whether the Loading object still exists and whether both preloads
            // are present when Init runs; the first test expects all three, so Init comes after
            // preloading but before loading is removed.
            Log.Add("Init loading=" + (bool)GameObject.Find("Loading") + " texture=" + loadedTexture2D.ContainsKey("t.png")
                + " sprite=" + (loadedSprite.ContainsKey("s.png") ? loadedSprite["s.png"].name : "none"));
        }

        protected override void OnLoadingRemoved()
        {
            Log.Add("OnLoadingRemoved");
        }

        protected override void OnUnlockLevels()
        {
            // ui must be assigned before the page calls this hook; the purchase test sets it right
            // after adding the page.
            ui.UnlockLevels();
        }

        public void Lock(string levelName, Action onUnlocked)
        {
            // Gives tests access to the protected ShowSceneLock.
            ShowSceneLock(levelName, onUnlocked);
        }
    }

    public class TestPopup : BasePopUp
    {
        public static List<string> Log = new List<string>();
        /// <summary>
        /// Each override runs the base first and logs after, so the log shows the order in which
        /// the base class called the hooks.
        /// </summary>
        protected override void OnStart() { base.OnStart(); Log.Add("OnStart"); }
        protected override void OnShow() { base.OnShow(); Log.Add("OnShow"); }
        protected override void OnClose() { base.OnClose(); Log.Add("OnClose"); }
        protected override void OnDestroy() { base.OnDestroy(); Log.Add("OnDestroy"); }
    }

    static void Fresh()
    {
        StandIn.Reset();
        AppStore.Reset();
        TestPage.Log.Clear();
        TestPopup.Log.Clear();
    }

    static void Frames(float seconds)
    {
        // Runs RoundToInt(seconds * 30) frames of 1/30 s each: 0.2 gives 6 frames and 0.5 gives
        // 15.
        for (int i = Mathf.RoundToInt(seconds * 30); i > 0; i--)
        {
            StandIn.Frame(1 / 30f);
        }
    }

    static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        // Registers the object under name so that showing a resource by that name finds it.
        StandIn.AddResource(name, go);
        return go;
    }

    // A PNG header is all the texture stand-in reads.
    static void Png(string dir, string name)
    {
        byte[] png = { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 8, 0, 0, 0, 4, 8, 6, 0, 0, 0 };
        File.WriteAllBytes(Path.Combine(dir, name), png);
    }

    [Fact]
    public void PageStartsBehindLoadingWithItsListsPreloaded()
    {
        Fresh();
        string dir = Directory.CreateTempSubdirectory().FullName;
        Png(dir, "t.png");
        Png(dir, "s.png");
        StandIn.StreamingAssetsPath = dir;
        TestPage page = new GameObject("Page").AddComponent<TestPage>();
        page.preloadTextures.Add("t.png");
        page.preloadSprites.Add("s.png");

        Frames(0.2f);

        // Exact order: Init runs once behind the loading object, and OnLoadingRemoved follows only
        // after it.
        Assert.Equal(new[] { "Init loading=True texture=True sprite=s.png", "OnLoadingRemoved" }, TestPage.Log);
        Assert.False(GameObject.Find("Loading"));
        Assert.Same(page, GamePageManager.gamePageInstance);
    }

    [Fact]
    public void PopupRunsItsLifeCycleInOrder()
    {
        Fresh();
        GameObject root = new GameObject("PopupRoot");
        Prefab("TestPopup").AddComponent<TestPopup>();
        // An unknown resource name yields null rather than a popup.
        Assert.Null(BasePopUp.Show<TestPopup>("Missing"));

        TestPopup popup = BasePopUp.Show<TestPopup>("TestPopup");
        popup.onCloseEvent.AddListener(() => TestPopup.Log.Add("onCloseEvent"));
        // The shown popup is parented under the object named PopupRoot.
        Assert.Same(root.transform, popup.transform.parent);
        Frames(0.5f);
        Assert.Equal(new[] { "OnStart", "OnShow" }, TestPopup.Log);

        popup.Close();
        // The second Close adds nothing: the final log has a single OnClose and a single
        // onCloseEvent.
        popup.Close();
        Frames(0.5f);
        Assert.Equal(new[] { "OnStart", "OnShow", "OnClose", "onCloseEvent", "OnDestroy" }, TestPopup.Log);
        // Unity's bool conversion is false for a destroyed object, which confirms that the popup
        // was destroyed after closing.
        Assert.False(popup);
    }

    [Fact]
    public void BlockLayerCountsShowsAndRemoves()
    {
        Fresh();
        BlockLayer.Show("BlockLayer2");
        BlockLayer.Show("BlockLayer2");
        BlockLayer.Remove();
        // Two shows and one remove leave a count of 1.
        Assert.Equal(1, BlockLayer.Count);

        BlockLayer.Remove();
        // The extra remove keeps the count at 0 instead of going negative.
        BlockLayer.Remove();
        Assert.Equal(0, BlockLayer.Count);
    }

    [Fact]
    public void DialogReadsTheLevelFileAndChangesText()
    {
        Fresh();
        StandIn.StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        DialogManager dialog = DialogManager.GetInstance();
        dialog.InitDialog("dialog/Dialog_Level_Spa.xml");
        dialog.ChangeText(1);
        // Before ShowDialog, ChangeText leaves CurrentText null.
        Assert.Null(dialog.CurrentText);

        dialog.ShowDialog(0);
        Assert.Equal("Spa line 0", dialog.CurrentText);
        dialog.ChangeText(12);
        Assert.Equal("Spa line 12", dialog.CurrentText);
    }

    [Fact]
    public void PraisePlaysThePoolBeforeAnyRepeat()
    {
        Fresh();
        GamePageManager page = new GameObject("Page").AddComponent<GamePageManager>();
        string[] pool = { "Common/nice", "Common/perfect", "Common/sparkling", "Common/stunning" };
        for (int round = 0; round < 3; round++)
        {
            List<string> played = new List<string>();
            foreach (string unused in pool)
            {
                // Callers set the same pool before each praise; that keeps the order going.
                page.SetSounds((string[])pool.Clone());
                played.Add(page.PlayRandomSound());
            }
            // Both lists are sorted so that only the set matters: each round of four plays every
            // sound once, in any order.
            Assert.Equal(pool.OrderBy(s => s), played.OrderBy(s => s));
        }

        page.PlayRandomSound();
        page.ResetSoundRandCount("default");
        // After ResetSoundRandCount("default"), four plays give four different sounds.
        Assert.Equal(4, Enumerable.Range(0, 4).Select(i => page.PlayRandomSound("default")).Distinct().Count());
    }

    [Fact]
    public void SceneLockShowsTheClosedLevelAndRunsAnOpenOne()
    {
        Fresh();
        GameObject prefab = Prefab("SceneLockPopup");
        prefab.AddComponent<SceneLockPopup>();
        new GameObject("Name").AddComponent<Text>().transform.SetParent(prefab.transform);
        TestPage page = new GameObject("Page").AddComponent<TestPage>();
        int started = 0;

        page.Lock("RoomClean", () => started++);
        page.Lock(UnlockManager.LEVEL_NAME_LIST[UnlockManager.LEVEL_SPA], () => started++);
        // Only the RoomClean lock ran its callback; the Spa lock showed the popup instead.
        Assert.Equal(1, started);
        SceneLockPopup popup = UnityEngine.Object.FindObjectsOfType<SceneLockPopup>().Single();
        // The popup's child Text shows the level name.
        Assert.Equal("Spa", popup.GetComponentInChildren<Text>().text);

        UnlockManager.instance.SetMapLevel(UnlockManager.LEVEL_SPA + 1);
        // Raising the map level past LEVEL_SPA opens Spa, so this lock runs its callback at once.
        page.Lock("Spa", () => started++);
        Assert.Equal(2, started);
    }

    [Fact]
    public void FullLevelToolStaysLockedUntilAPurchaseIsReported()
    {
        Fresh();
        Prefab("IapPopUp").AddComponent<IapPopUp>();
        GameObject uiObject = new GameObject("UI");
        uiObject.SetActive(false);
        PartyDecoaUIController ui = uiObject.AddComponent<PartyDecoaUIController>();
        ui.firstBar = SceneKit.Ui(uiObject.transform, "FirstBar");
        ui.secondBar = SceneKit.Ui(uiObject.transform, "SecondBar");
        ui.m_BlanketIcons = SceneKit.Ui(uiObject.transform, "Blanket");
        ui.lightColorIcons = SceneKit.Ui(uiObject.transform, "Light");
        ToolIconButton tool = SceneKit.Ui(ui.firstBar, "Tool").gameObject.AddComponent<ToolIconButton>();
        tool.iapShopType = IapPopUp.IapShopType.Full_Level;
        GameObject lockIcon = SceneKit.Ui(tool.transform, "Lock").gameObject;
        int used = 0;
        tool.onClick.AddListener(go => used++);
        // Every field is assigned while the UI object is inactive, and it is activated only
        // afterwards.
        uiObject.SetActive(true);
        // The bar starts hidden; the level's ShowUI shows it.
        ui.firstBar.gameObject.SetActive(true);
        new GameObject("Page").AddComponent<TestPage>().ui = ui;
        Frames(0.2f);

        tool.OnPointerClick(new PointerEventData());
        Frames(0.5f);
        IapPopUp store = UnityEngine.Object.FindObjectsOfType<IapPopUp>().Single();
        store.Buy();
        Frames(0.5f);
        // Buying alone does not unlock the tool: the lock icon stays and the click listener has
        // not run.
        Assert.True(lockIcon.activeSelf);
        Assert.Equal(0, used);

        AppStore.SetPurchasedForTest("Full_Level");
        Frames(0.5f);
        // Once the purchase is reported, a few frames later the lock icon hides and the store
        // popup is gone.
        Assert.False(lockIcon.activeSelf);
        Assert.False(store);
        tool.OnPointerClick(new PointerEventData());
        Assert.Equal(1, used);
    }
}
