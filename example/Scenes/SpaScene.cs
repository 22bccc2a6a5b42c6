/*
 * Builds the Spa level's object tree under the given root and links the page manager to its view,
 * story and UI controllers. Build sets the page's preload lists, materials and particles. It then
 * makes the two girls and girl 2's face areas as sprites with box colliders, the closing story,
 * the canvas with its two tool bars, the skip button and the next-story teaser, and last calls
 * BuildPopups for the popup prefabs. Bar tools take the face colliders as targets and view methods
 * as listeners, so the view section must run before the UI section. The private helpers keep one
 * layout: bar tools at x 0 with a y on the bar, face areas 0.4 by 0.3 unless sized.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// The Spa level's objects as its scene would hold them; built under an inactive root the host activates.
public static class SpaScene
{
    const string Art = "Level_Spa/";

    public static void Build(Transform root)
    {
        SpaPageManager page = Add<SpaPageManager>(Path(root, "Page"));
        // The lists are replaced, not appended to, and the first sprite comes from the
        // Level_Makeup folder, not Art.
        page.preloadSprites = new List<string> { "Level_Makeup/bg.jpg", Art + "SchoolBagPopup/bag_close.png", Art + "hairband.png" };
        page.preloadTextures = new List<string> { Art + "LevelEndAnim1.png", Art + "LevelEndAnim2.png", Art + "Girl1.png", Art + "Girl2.png" };
        // Each Mat call makes a new material, so no two fields share one.
        page.m_LevelEndAnim1Mat = Mat();
        page.m_LevelEndAnim2Mat = Mat();
        page.quanpingParticle = Particle(root, "Particles/Quanping");
        page.quanpingsmallParticle = Particle(root, "Particles/QuanpingSmall");
        page.togetherParticle = Particle(root, "Particles/Together");
        page.levelfinishParticle = Particle(root, "Particles/LevelFinish");

        // The view: girl 1 before the change of clothes, girl 2 after it; girl 2's face (centre 0.7, 1.2 once she
        // is in) holds the areas the handlers look up.
        SpaPageViewController view = page.viewController = Add<SpaPageViewController>(Path(root, "View"));
        view.bg = Sprite(view.transform, "Bg", 0, 0);
        view.m_Girl1Mat = Mat();
        view.m_Girl2Mat = Mat();
        view.m_Girl1 = Path(view.transform, "Girl1").transform;
        view.m_Girl2 = Path(view.transform, "Girl2").transform;
        // Both girls start at the same local position, (8, 0, 0).
        view.m_Girl1.localPosition = view.m_Girl2.localPosition = new Vector3(8, 0, 0);
        Add<Animator>(Path(view.m_Girl1, "AnimRoot"));
        Add<Animator>(Path(view.m_Girl2, "AnimRoot"));
        // Girl 1's only area is a 2 by 4 body box, which is the Clothes tool's target.
        Collider2D body = Area(view.m_Girl1, "Body", 0, 0, 2, 4);
        Transform g = view.m_Girl2;
        // The hair box is 1.6 by 0.4, and the hairband sprite sits at the same point.
        Collider2D hair = Area(g, "Hair", 2.2f, 2.4f, 1.6f, 0.4f);
        view.m_Hairband = Sprite(g, "Hairband", 2.2f, 2.4f).transform;
        Collider2D[] eyes = { Area(g, "EyeL", 1.8f, 1.45f), Area(g, "EyeR", 2.6f, 1.45f) };
        foreach (Collider2D eye in eyes)
        {
            Sprite(eye.transform, "EyeRed", 0, 0);
        }
        Collider2D[] tears = { Area(g, "Tear1", 1.8f, 1.1f), Area(g, "Tear2", 2.6f, 1.1f) };
        Collider2D[] waters = { Area(g, "Water1", 1.5f, 1.9f), Area(g, "Water2", 2.9f, 1.9f) };
        // Three areas stacked on x 2.2. Each gets a hidden Cream child added before its visible
        // Inflamed child, so Cream is child 0.
        Collider2D[] inflamed = { Area(g, "Inflamed1", 2.2f, 1.95f), Area(g, "Inflamed2", 2.2f, 1.05f), Area(g, "Inflamed3", 2.2f, 0.5f) };
        foreach (Collider2D area in inflamed)
        {
            Sprite(area.transform, "Cream", 0, 0).gameObject.SetActive(false);
            Sprite(area.transform, "Inflamed", 0, 0);
        }
        Collider2D[] cheeks = { Area(g, "Cheek1", 1.65f, 0.75f), Area(g, "Cheek2", 2.75f, 0.75f) };
        Area(g, "Face", 2.2f, 1.2f, 1.6f, 2.2f);
        view.m_FaceDiry = Path(g, "FaceDirty").transform;
        // x = 1.8 + 0.15 * i puts Dirty1 to Dirty4 at 1.95, 2.1, 2.25 and 2.4, all at y 1.0.
        for (int i = 1; i <= 4; i++)
        {
            Sprite(view.m_FaceDiry, "Dirty" + i, 1.8f + i * 0.15f, 1.0f);
        }
        SpriteRenderer freckle = Sprite(g, "Freckle", 2.2f, 1.2f);
        // The freckle starts fully transparent.
        freckle.color = new Color(1, 1, 1, 0);
        view.m_Freckle = freckle.transform;
        Collider2D notebookSpot = Area(g, "NotebookSpot", 3.6f, -0.8f, 1, 1);
        view.m_NotebookCollider = notebookSpot.transform;
        Collider2D bagSpot = Area(g, "BagSpot", 1.2f, -1.6f, 1, 1);
        view.m_Schoolbag = Sprite(g, "Schoolbag", 1.2f, -1.6f);
        // The drop is a prefab object given a SpriteRenderer directly, with no child sprite.
        Transform drop = Prefab("SpaWaterDrop");
        drop.gameObject.AddComponent<SpriteRenderer>();
        view.waterPrefab = drop;

        // The closing scene.
        SpaPageStoryController story = page.storyController = Add<SpaPageStoryController>(Path(root, "Story"));
        story.m_Bg = Sprite(story.transform, "Bg", 0, 0);
        story.m_AnimEnd = Add<SkeletonAnimation>(Path(story.transform, "AnimEnd"));
        // Both the end animation and the whole story start inactive.
        story.m_AnimEnd.gameObject.SetActive(false);
        story.gameObject.SetActive(false);

        // UI: bars slide from the left edge, the buttons from the top edge.
        Transform canvas = Canvas(root);
        // The UI controller sits on its own object under root, while the bars and buttons it
        // references are made under the canvas.
        SpaPageUIController ui = page.uiController = Add<SpaPageUIController>(Path(root, "UI"));
        // Left is at x -568, and the button groups at the top corners are at (-568, 384) and (568,
        // 384).
        Transform left = Ui(canvas, "Left", -568, 0), top = Ui(canvas, "TopLeft", -568, 384), right = Ui(canvas, "TopRight", 568, 384);
        ui.btnHome = Ui(top, "BtnHome", 70, 100);
        ui.btnStore = Ui(top, "BtnStore", 180, 100);
        ui.btnMoregame = Ui(right, "BtnMoregame", -70, 100);
        ui.btnProgress = Ui(right, "BtnProgress", 100, -60);
        // Both first bars share the position (-90, 0); bar 1 holds only the Clothes tool, and bar
        // 2 holds girl 2's tools.
        ui.firstBar1 = Ui(left, "FirstBar1", -90, 0);
        ui.firstBar2 = Ui(left, "FirstBar2", -90, 0);
        ui.handTip = Img(canvas, "HandTip", 0, 0).transform;
        ui.m_WhiteMask = Img(canvas, "WhiteMask", 0, 0);
        ui.m_WhiteMask.gameObject.SetActive(false);
        Img(ui.firstBar1, "Bg", 0, 0);
        Img(ui.firstBar2, "Bg", 0, 0);

        Tool(ui.firstBar1, "Clothes", 0, body).onHover.AddListener(view.OnHoverClothes);

        // Girl 2's tools; children 1 to 6 slide in one by one, Tool6 takes the foam's place when it is done.
        CollisionTriggerTool band = Tool(ui.firstBar2, "Tool1", 330, hair);
        band.onHover.AddListener(view.OnTool1Hover);
        band.onStartDrag.AddListener(t => view.OnTool1StartDrag(t.drager));
        band.onEndDrag.AddListener(t => view.OnTool1EndDrag(t.drager));
        Particle(band.transform, "Sparkle");
        Tool(ui.firstBar2, "Dropper", 270, eyes).onHover.AddListener(view.OnHoverEye);
        Tool(ui.firstBar2, "TowelTear", 210, tears).onHover.AddListener(view.OnHoverTear);
        Tool(ui.firstBar2, "TowelWater", 150, waters).onHover.AddListener(view.OnHoverWater);
        // The check is built for y 90, the foam's place, and the same data is given to both the
        // foam and Tool6.
        view.m_FullFaceCheckData = Check(view.transform, "FullFaceCheck", 90);
        FoamTool foam = view.foamTool = Scrub<FoamTool>(ui.firstBar2, "FoamTool", 90, view.m_FullFaceCheckData);
        foam.onComplete.AddListener(view.OnTool5Complete);
        FoamCleanTool rinse = Scrub<FoamCleanTool>(ui.firstBar2, "Tool6", 90, view.m_FullFaceCheckData);
        rinse.onComplete.AddListener(view.OnTool6Complete);
        // Tool6 starts inactive at the foam's y of 90.
        rinse.gameObject.SetActive(false);
        // The scrub has its own DirtCheck, built for its own y of 30.
        Scrub<ScribbleCleanTool>(ui.firstBar2, "Scrub", 30, Check(view.transform, "DirtCheck", 30)).onComplete.AddListener(view.OnTool2Complete);
        Tool(ui.firstBar2, "Sponge", -30, inflamed).onHover.AddListener(view.OnTool3Hover);
        Tool(ui.firstBar2, "NotebookTool", -90, notebookSpot).onHover.AddListener(view.OnTool4Hover);
        CollisionTriggerTool puff = Tool(ui.firstBar2, "Puff", -150, cheeks);
        puff.onHover.AddListener(view.OnHoverBlood);
        Particle(puff.transform, "Powder");
        Tool(ui.firstBar2, "BagTool", -210, bagSpot).onHover.AddListener(view.OnTool5Hover);

        // The skip button starts at scale zero and inactive, and its click ignores the clicked
        // object.
        story.btnSkip = Img(canvas, "BtnSkip", 480, -300).transform;
        story.btnSkip.localScale = Vector3.zero;
        story.btnSkip.gameObject.AddComponent<ToolIconButton>().onClick.AddListener(_ => story.OnClickSkip());
        story.btnSkip.gameObject.SetActive(false);

        // The next-story teaser: a background that fades in and the typed lines.
        page.nextStory = Ui(canvas, "NextStory");
        // The teaser background starts black at alpha 0.
        Img(page.nextStory, "Bg", 0, 0).color = new Color(0, 0, 0, 0);
        Path(page.nextStory, "Teaser").AddComponent<Text>();
        page.nextStory.gameObject.SetActive(false);

        BuildPopups();
    }

    /// <summary>
    /// Builds the popup prefabs in turn, reusing p for each root and dir for each popup's art
    /// folder.
    /// </summary>
    static void BuildPopups()
    {
        Store();
        Transform p = Prefab("StoryBoardPopup");
        p.gameObject.AddComponent<StoryBoardPopup>();
        Img(p, "Picture", 0, 0);
        Path(p, "Caption").AddComponent<Text>();
        p = Prefab("PresentPopup");
        p.gameObject.AddComponent<PresentPopupController>();
        p = Prefab("SceneLockPopup");
        p.gameObject.AddComponent<SceneLockPopup>();
        Path(p, "LevelName").AddComponent<Text>();

        // The notebook: stickers, photo, paper and border bars, one shown at a time under SecondContent.
        p = Prefab("NotebookPopup");
        NotebookPopup note = p.gameObject.AddComponent<NotebookPopup>();
        string dir = Art + "NotebookPopup/";
        // The notebook's preload list is replaced, not appended to.
        note.preloadSprites = new List<string> { dir + "bg.png", dir + "notebook_bg.png", dir + "notebook_border.png", dir + "notebook_text.png" };
        note.m_Bg = Img(p, "Bg", 0, 0);
        note.m_NoteBook = Ui(p, "NoteBook", -100, 0);
        note.m_NoteBookBg = Img(note.m_NoteBook, "NoteBookBg", 0, 0);
        note.m_PhotoPaper = Img(note.m_NoteBook, "PhotoPaper", 0, 60);
        note.m_Photo = Img(note.m_NoteBook, "Photo", 0, 60);
        note.m_PhotoBorder = Img(note.m_NoteBook, "PhotoBorder", 0, 60);
        note.m_NoteBookBorder = Img(note.m_NoteBook, "NoteBookBorder", 0, 0);
        note.m_NoteBookText = Img(note.m_NoteBook, "NoteBookText", 0, -150);
        note.m_StickersContainer = Path(note.m_NoteBook, "Stickers").transform;
        GameObject sheet = Path(note.m_NoteBook, "Sheet");
        sheet.layer = LayerMask.NameToLayer("UI");
        // The sheet is a 500 by 400 box on the layer named UI.
        Box(sheet, 500, 400);
        note.diamodSpriteMat = Mat();
        note.secondContent = Ui(p, "SecondContent", 450, 0);
        note.m_StickerIcons = Icons(p, "StickerIcons", "Sticker", note.AddSticker);
        note.m_PhotoIcon = Icons(p, "PhotoIcons", "Photo", note.Photo);
        note.m_PaperIcons = Icons(p, "PaperIcons", "Paper", note.Paper);
        note.m_BorderIcons = Icons(p, "BorderIcons", "Border", note.Border);
        for (int i = 1; i <= 2; i++)
        {
            // Each sticker icon gets an Icon child whose sprite comes from sticker1.png or
            // sticker2.png.
            Img(note.m_StickerIcons.Find("Sticker" + i), "Icon", 0, 0).sprite = BaseView.LoadSprite(dir + "sticker" + i + ".png");
        }
        // BtnClose goes last, so Tab's default branch closes the popup; y = 200 - 100 * i gives
        // 200 down to -200.
        string[] tabs = { "TabSticker", "TabPhoto", "TabPaper", "TabBorder", "BtnClose" };
        for (int i = 0; i < tabs.Length; i++)
        {
            Img(p, tabs[i], -450, 200 - i * 100).gameObject.AddComponent<ToolIconButton>().onClick.AddListener(note.Tab);
        }

        // The school bag: four items dragged onto their slots in the open bag.
        p = Prefab("SchoolBagPopup");
        SchoolBagPopup bag = p.gameObject.AddComponent<SchoolBagPopup>();
        dir = Art + "SchoolBagPopup/";
        bag.m_Bg = Img(p, "Bg", 0, 0);
        bag.m_BagOpen = Img(p, "BagOpen", 200, -50).transform;
        bag.m_BagOpen.gameObject.AddComponent<ToolIconButton>().onClick.AddListener(go => go.GetComponentInParent<SchoolBagPopup>().ShakeBag());
        Img(p, "BtnClose", 450, 300).gameObject.AddComponent<ToolIconButton>().onClick.AddListener(go => go.GetComponentInParent<SchoolBagPopup>().ClosePopup());
        bag.m_BagClose = Img(p, "BagClose", 200, -50).transform;
        bag.m_TargetPoints = Path(p, "TargetPoints").transform;
        bag.m_Parts = Path(p, "Parts").transform;
        string[] items = { "Book", "Pen", "Ruler", "Eraser" };
        // One chip per item, filled in the same order as items.
        bag.m_Chilps = new Chip[items.Length];
        bag.preloadSprites = new List<string> { dir + "bg.png" };
        for (int i = 0; i < items.Length; i++)
        {
            Img(bag.m_BagOpen, items[i], 0, 0).gameObject.SetActive(false);
            // Slots run at x = 120 + 80 * i, that is 120, 200, 280 and 360, all at y -50.
            RectTransform slot = Ui(bag.m_TargetPoints, items[i] + "Slot", 120 + i * 80, -50);
            Box(slot.gameObject, 60, 60);
            // Tool places the part at y 0, and the next line moves it to (-350, 150 - 100 * i),
            // that is 150 down to -150.
            CollisionTriggerTool part = Tool(bag.m_Parts, items[i], 0, slot.GetComponent<Collider2D>());
            part.transform.localPosition = new Vector3(-350, 150 - i * 100, 0);
            part.onHover.AddListener(bag.OnPartHover);
            // e.g. "Level_Spa/SchoolBagPopup/book.png"; the same path goes into the chip and into
            // the preload list.
            string file = dir + items[i].ToLowerInvariant() + ".png";
            bag.m_Chilps[i] = new Chip { m_Chilp = part.GetComponent<Image>(), m_ImageName = file };
            bag.preloadSprites.Add(file);
        }
    }

    // Icon clicks that pass a value, as the prefab's buttons do: the value comes from the icon's name.
    static void Photo(this NotebookPopup p, GameObject icon) => p.ChangePhoto(Index(icon));

    static void Paper(this NotebookPopup p, GameObject icon) => p.ChangePhotoPaper(Index(icon));

    static void Border(this NotebookPopup p, GameObject icon) => p.ChangeBorder(Index(icon));

    /// <summary>
    /// Switches on the clicked object's name; any name but the four tabs, here BtnClose, closes the
    /// popup.
    /// </summary>
    static void Tab(this NotebookPopup p, GameObject tab)
    {
        switch (tab.name)
        {
            case "TabSticker": p.ShowSecondBar(p.m_StickerIcons); break;
            case "TabPhoto": p.ShowSecondBar(p.m_PhotoIcon); break;
            case "TabPaper": p.ShowSecondBar(p.m_PaperIcons); break;
            case "TabBorder": p.ShowSecondBar(p.m_BorderIcons); break;
            default: p.Close(); break;
        }
    }

    /// <summary>
    /// The last character minus '0', so "Paper2" gives 2. This holds only for names ending in one
    /// digit.
    /// </summary>
    static int Index(GameObject icon) => icon.name[icon.name.Length - 1] - '0';

    // A bar of two icons; the second is full-version content.
    static RectTransform Icons(Transform popup, string bar, string icon, UnityEngine.Events.UnityAction<GameObject> onClick)
    {
        RectTransform icons = Ui(popup, bar, 2000, 2000);
        icons.sizeDelta = new Vector2(200, 400);
        for (int i = 1; i <= 2; i++)
        {
            Img(icons, icon + i, 0, 150 - i * 100).gameObject.AddComponent<ToolIconButton>().onClick.AddListener(onClick);
        }
        Locked(icons.GetChild(1));
        return icons;
    }

    // A bar tool: a UI image with a drag and a trigger over the target colliders.
    static CollisionTriggerTool Tool(Transform bar, string name, float y, params Collider2D[] targets)
    {
        CollisionTriggerTool tool = Dragged(bar, name, y).AddComponent<CollisionTriggerTool>();
        tool.colliders = targets;
        return tool;
    }

    /// <summary>
    /// The constraint means FoamTool and FoamCleanTool are ScribbleCleanTool types, so each can
    /// take checkData.
    /// </summary>
    static T Scrub<T>(Transform bar, string name, float y, ScribbleCheckData data) where T : ScribbleCleanTool
    {
        T tool = Dragged(bar, name, y).AddComponent<T>();
        tool.checkData = data;
        return tool;
    }

    static GameObject Dragged(Transform bar, string name, float y)
    {
        GameObject go = Img(bar, name, 0, y).gameObject;
        go.AddComponent<UGUIDrag>();
        return go;
    }

    // Points on the face (world, centre 0.7, 1.2) along the stroke from a tool of the second bar at y.
    static ScribbleCheckData Check(Transform parent, string name, float y)
    {
        ScribbleCheckData data = Add<ScribbleCheckData>(Path(parent, name));
        Vector3 face = new Vector3(0.7f, 1.2f, 0), tool = new Vector3(-4.83f, y / 100, 0);
        data.points = new[] { face, Vector3.Lerp(face, tool, 0.1f), Vector3.Lerp(face, tool, 0.2f) };
        return data;
    }

    /// <summary>
    /// A sprite under the parent with a box on the same object, 0.4 by 0.3 unless a size is given.
    /// </summary>
    static Collider2D Area(Transform parent, string name, float x, float y, float w = 0.4f, float h = 0.3f)
    {
        SpriteRenderer sr = Sprite(parent, name, x, y);
        return Box(sr.gameObject, w, h);
    }

    static Image Img(Transform parent, string name, float x, float y) => Ui(parent, name, x, y).gameObject.AddComponent<Image>();

    static ParticleSystem Particle(Transform parent, string path) => Add<ParticleSystem>(Path(parent, path));

    static Material Mat() => new Material(Shader.Find("Sprites/Default"));
}
