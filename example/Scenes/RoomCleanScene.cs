/*
 * Builds the RoomClean level's object tree under the given root and links the page manager to its
 * view, UI and story controllers. Build first fills the manager's preload list and particles. It
 * then makes the room's world sprites and 2D colliders, then the canvas, whose bar tools take
 * those colliders as targets and the view's handlers as listeners, then the story, and last the
 * popup prefabs. The order matters: the UI section uses colliders and view methods made earlier,
 * and the skip button made there is shared by view and story. The local helpers capture room,
 * view, ui or plate, so each works only after that variable is set.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// The RoomClean level's objects as its scene would hold them; built under an inactive root the host activates.
public static class RoomCleanScene
{
    public static void Build(Transform root)
    {
        // Every preload and frame path below is dir plus a file name, e.g.
        // "Level_RoomClean/bg.jpg".
        const string dir = "Level_RoomClean/";
        RoomCleanManager page = Add<RoomCleanManager>(root.gameObject);
        // The background and the five rubbish pictures, added in this order to whatever the
        // manager's list already holds.
        foreach (string name in new[] { "bg.jpg", "RubbishOnGround1.png", "RubbishOnGround2.png", "RubbishOnDesk1.png", "RubbishOnDesk2.png", "RubbishOnDesk3.png" })
        {
            page.preloadSprites.Add(dir + name);
        }
        page.quanpingParticle = Add<ParticleSystem>(Path(root, "Particles/Quanping"));
        page.quanpingsmallParticle = Add<ParticleSystem>(Path(root, "Particles/QuanpingSmall"));
        page.togetherParticle = Add<ParticleSystem>(Path(root, "Particles/Together"));
        page.levelfinishParticle = Add<ParticleSystem>(Path(root, "Particles/LevelFinish"));

        // Positions with z 0, so every room object lies on one plane; the Transform is returned so
        // callers can add components or keep it in a view field.
        Transform At(Transform parent, string path, float x, float y)
        {
            Transform t = Path(parent, path).transform;
            t.localPosition = new Vector3(x, y, 0);
            return t;
        }
        // A UI object placed by Ui at x, y, with an Image added to it.
        Image Img(Transform parent, string path, float x, float y) => Add<Image>(Ui(parent, path, x, y).gameObject);

        // The room: the view's container of world sprites; the tableware comes first, so `show Image` finds its Image.
        RoomCleanViewController view = Add<RoomCleanViewController>(Path(root, "View"));
        // room is also the view's m_Container and the parent of every world object below.
        Transform room = view.m_Container = Path(view.transform, "Room").transform;
        view.bg = Sprite(room, "Bg", 0, 0);
        view.m_Tableware = At(room, "Tableware", -0.3f, -0.4f);
        // The tableware's box is later Tool5's only target; desk is Tool2's and chair is Tool4's.
        Collider2D table = Box(view.m_Tableware.gameObject, 1.2f, 0.6f);
        Add<ParticleSystem>(Sprite(view.m_Tableware, "Image", 0, 0).gameObject);
        Collider2D desk = Box(At(room, "Desk", -0.5f, -0.9f).gameObject, 3, 1);
        view.m_ChairTT = At(room, "ChairTT", 3.4f, -1.6f);
        Collider2D chair = Box(view.m_ChairTT.gameObject, 1.4f, 1.6f);
        Add<ParticleSystem>(Sprite(view.m_ChairTT, "Cover", 0, 0).gameObject);

        // A rubbish spot with an Image sprite child; ground rubbish gets its collider on that
        // child, while desk rubbish gets it on the spot itself.
        Transform Rubbish(string name, float x, float y)
        {
            Transform t = At(room, name, x, y);
            Sprite(t, "Image", 0, 0);
            return t;
        }
        view.m_RubbishOnGround1 = Rubbish("RubbishOnGround1", -1.5f, -2.9f);
        view.m_RubbishOnGround2 = Rubbish("RubbishOnGround2", 1.6f, -3.1f);
        // These two colliders are the targets of Tool1.
        Collider2D ground1 = Box(view.m_RubbishOnGround1.Find("Image").gameObject, 0.8f, 0.8f);
        Collider2D ground2 = Box(view.m_RubbishOnGround2.Find("Image").gameObject, 0.8f, 0.8f);

        // The desk rubbish is dragged onto the plate once the room has zoomed in on the desk.
        view.m_RubbishPlate = At(room, "RubbishPlate", 0.45f, 0.32f);
        // The plate is the only collider in each desk rubbish's trigger tool, so desk rubbish
        // reacts to hovering over the plate and nothing else.
        Collider2D plate = Box(view.m_RubbishPlate.gameObject, 1.2f, 0.6f);
        view.m_CleanDeskTips = At(room, "CleanDeskTips", 0.45f, 0.9f);
        view.m_CleanDeskTips.gameObject.SetActive(false);
        Transform DeskRubbish(string name, float x, float y)
        {
            Transform t = Rubbish(name, x, y);
            // The desk rubbish's own box starts disabled, and nothing in this method turns it on.
            Box(t.gameObject, 0.5f, 0.5f).enabled = false;
            Add<SpriteDrag>(t.gameObject).OnBeginDragAction += view.OnRubbishOnDeskStartDrag;
            SpriteCollisionTriggerTool tool = Add<SpriteCollisionTriggerTool>(t.gameObject);
            tool.colliders = new[] { plate };
            tool.onHover.AddListener(view.OnRubbishOnDeskHover);
            return t;
        }
        view.m_RubbishOnDesk1 = DeskRubbish("RubbishOnDesk1", -1.6f, 0.2f);
        view.m_RubbishOnDesk2 = DeskRubbish("RubbishOnDesk2", -0.9f, 0.35f);
        view.m_RubbishOnDesk3 = DeskRubbish("RubbishOnDesk3", 1.6f, 0.6f);

        // A stain: the sprayed spot (with its arrow), the clean water the spray brings and the dirt under it.
        Transform Stain(string group, string name, float x, float y)
        {
            Transform g = At(room, group, x, y);
            Sprite(g, "Dirty", 0, 0);
            Transform spot = At(g, name, 0, 0);
            Box(spot.gameObject, 0.8f, 0.5f);
            Path(spot, "Arrow");
            SpriteRenderer water = Sprite(g, "CleanWater", 0, 0);
            water.color = new Color(1, 1, 1, 0);
            Box(water.gameObject, 0.8f, 0.5f);
            water.gameObject.SetActive(false);
            return spot;
        }
        view.m_DirtyOnDesk1 = Stain("Stain1", "DirtyOnDesk1", -2.2f, -0.3f);
        view.m_DirtyOnDesk2 = Stain("Stain2", "DirtyOnDesk2", 2.0f, -0.4f);
        // These lookups depend on Stain returning the spot, whose parent holds CleanWater;
        // Transform.Find also finds the inactive child. The two water colliders become Tool6's
        // targets.
        Collider2D water1 = view.m_DirtyOnDesk1.parent.Find("CleanWater").GetComponent<Collider2D>();
        Collider2D water2 = view.m_DirtyOnDesk2.parent.Find("CleanWater").GetComponent<Collider2D>();

        // The UI: bars on the left edge, buttons at the top and right, the TT icons, the white mask, the skip button.
        RoomCleanUIController ui = Add<RoomCleanUIController>(Ui(Canvas(root), "UI").gameObject);
        // The bars are placed relative to Left at x -568, and the buttons relative to Top at y
        // 384.
        Transform left = Ui(ui.transform, "Left", -568, 0), top = Ui(ui.transform, "Top", 0, 384);
        ui.btnHome = Img(top, "BtnHome", -480, 80).rectTransform;
        ui.btnStore = Img(top, "BtnStore", 480, 80).rectTransform;
        ui.btnMoregame = Img(top, "BtnMoregame", -360, 80).rectTransform;
        ui.btnProgress = Img(Ui(ui.transform, "Right", 568, 0), "BtnProgress", 100, 250).rectTransform;
        ui.firstBar = Ui(left, "FirstBar", -90, 0);
        Img(ui.firstBar, "Bg", 0, 0);
        // Each bar tool is an icon at x 0 on the first bar, with a drag and a trigger over the
        // given targets. The y values run 250, 150, 50, -50, -150, and Tool6 reuses 50, the same
        // place as Tool3.
        CollisionTriggerTool Tool(string name, float y, params Collider2D[] targets)
        {
            Image icon = Img(ui.firstBar, name, 0, y);
            Add<UGUIDrag>(icon.gameObject);
            CollisionTriggerTool tool = Add<CollisionTriggerTool>(icon.gameObject);
            tool.colliders = targets;
            return tool;
        }
        CollisionTriggerTool tool1 = Tool("Tool1", 250, ground1, ground2);
        Img(tool1.transform, "Icon", 0, 0);
        // The hidden second icon under DragTarget must exist before the next line, or Find returns
        // null and dragTarget stays unset.
        Img(tool1.transform, "DragTarget/Icon", 0, 0).gameObject.SetActive(false);
        tool1.GetComponent<UGUIDrag>().dragTarget = tool1.transform.Find("DragTarget");
        tool1.onStartDrag.AddListener(view.OnTool1StartDrag);
        tool1.onHover.AddListener(view.OnTool1HoverRubbish);
        Tool("Tool2", 150, desk).onHover.AddListener(view.OnTool2Hover);
        // Tool3 targets the stain spots' colliders, not the hidden water ones that Tool6 uses.
        CollisionTriggerTool tool3 = Tool("Tool3", 50, view.m_DirtyOnDesk1.GetComponent<Collider2D>(), view.m_DirtyOnDesk2.GetComponent<Collider2D>());
        Add<ParticleSystem>(Path(tool3.transform, "Spray"));
        tool3.onHover.AddListener(view.OnTool3Hover);
        Tool("Tool4", -50, chair).onHover.AddListener(view.OnTool4Hover);
        Tool("Tool5", -150, table).onHover.AddListener(view.OnTOol5Hover);
        Tool("Tool6", 50, water1, water2).onHover.AddListener(view.OnTool6Hover);

        ui.secondBar = Ui(left, "SecondBar", -120, 0);
        Ui(ui.secondBar, "ScrollBar/Viewport/Content");
        // The clicked object is ignored; the button always calls HideSecondBar(true).
        Add<ToolIconButton>(Img(ui.secondBar, "BtnClose", 0, 330).gameObject).onClick.AddListener(go => ui.HideSecondBar(true));
        ui.m_TTIcons = Ui(ui.transform, "TTIcons", 2000, 2000);
        ui.m_TTIcons.sizeDelta = new Vector2(120, 1100);
        // With y = 605 - 110 * i, TT_1 sits at 495 and TT_10 at -495, inside the group's 1100-high
        // rect, which is placed at 2000, 2000.
        for (int i = 1; i <= 10; i++)
        {
            Add<ToolIconButton>(Img(ui.m_TTIcons, "TT_" + i, 0, 605 - 110 * i).gameObject).onClick.AddListener(view.ChangeTT);
        }
        Locked(ui.m_TTIcons.Find("TT_10"));
        ui.m_WhiteMask = Img(ui.transform, "WhiteMask", 0, 0);
        ui.m_WhiteMask.gameObject.SetActive(false);

        Image skip = Img(ui.transform, "BtnSkip", 480, -300);
        // The skip button starts at scale zero, and its one transform is given to both
        // view.btnSkip and story.btnSkip.
        skip.transform.localScale = Vector3.zero;
        Add<ToolIconButton>(skip.gameObject).onClick.AddListener(go => view.OnClickSkip());
        view.btnSkip = skip.transform;

        // The story plays while the room view is off.
        RoomCleanStoryController story = Add<RoomCleanStoryController>(Path(root, "Story"));
        story.gameObject.SetActive(false);
        story.m_StoryAnimator = Add<Animator>(Path(story.transform, "StoryAnim"));
        story.m_StartAnimMat = new Material(Shader.Find("Sprites/Default"));
        story.preloadTextures.Add(dir + "StartAnim.png");
        story.btnSkip = skip.transform;

        // The manager is linked only after all three controllers are built.
        page.uiController = ui;
        page.viewController = view;
        page.storyController = story;

        // Popups.
        Store();
        Transform board = Prefab("StoryBoardPopup");
        Add<StoryBoardPopup>(board.gameObject);
        Img(board, "Picture", 0, 0);
        Add<Text>(Ui(board, "Text", 0, -300).gameObject);
        Add<PresentPopupController>(Prefab("PresentPopup").gameObject);

        // Tableware: four style buttons; each style's eight parts fly above their BottomPart spots
        // and are dragged down onto them (the collider is the spot's child Spot<n>).
        Transform prefab = Prefab("TablewarePopup");
        TablewarePopup popup = Add<TablewarePopup>(prefab.gameObject);
        Transform box = Ui(prefab, "Container");
        popup.styles = Ui(box, "Styles");
        popup.bgKuang = Img(box, "BgKuang", 0, 0).transform;
        popup.bgKuang.gameObject.SetActive(false);
        for (int s = 1; s <= 4; s++)
        {
            // A fresh copy per pass is needed because the for variable s is shared by all passes,
            // so lambdas capturing it would all see 5 after the loop.
            int style = s;
            popup.preloadSprites.Add(dir + "Tableware/Select/" + s + ".png");
            // The clicked icon is the popup's own copy, so its popup is found from it.
            Add<ToolIconButton>(Img(popup.styles, "Style" + s, 250 * s - 625, 0).gameObject).onClick.AddListener(go => go.GetComponentInParent<TablewarePopup>().OnSelectSytle(style));
            Transform select = Ui(box, "Select" + s);
            select.gameObject.SetActive(false);
            // Top and Parts share y 150, and the BottomPart spots sit 300 below them at -150.
            Transform topParts = Ui(select, "Top", 0, 150), parts = Ui(select, "Parts", 0, 150), spots = Ui(select, "BottomPart", 0, -150);
            topParts.gameObject.SetActive(false);
            for (int i = 1; i <= 8; i++)
            {
                // x = 100 * i - 450 gives -350 to 350 in steps of 100, the same for a part's faded
                // top copy and its spot.
                float x = 100 * i - 450;
                Img(topParts, "Part" + i, x, 0).color = new Color(1, 1, 1, 0.5f);
                // The 80 by 80 collider sits on the Spot<i> child, not on BottomPart's Part<i>
                // itself.
                Collider2D spot = Box(Ui(Ui(spots, "Part" + i, x, 0), "Spot" + i).gameObject, 80, 80);
                // Each part starts at y -150 inside Parts, which is at 150, so it sits at y 0 in
                // its Select group. Its only target is the spot with the same number.
                GameObject part = Img(parts, "Part" + i, 0, -150).gameObject;
                Add<UGUIDrag>(part);
                CollisionTriggerTool tool = Add<CollisionTriggerTool>(part);
                tool.colliders = new[] { spot };
                tool.onHover.AddListener(popup.OnPartHover);
            }
        }
        Locked(popup.styles.Find("Style4"));
        // The popup is looked up from the clicked object, as with the style buttons.
        Add<ToolIconButton>(Img(box, "BtnClose", 500, 300).gameObject).onClick.AddListener(go => go.GetComponentInParent<TablewarePopup>().ClosePopup());
        Image hand = Img(box, "HandTip", 0, 0);
        hand.gameObject.SetActive(false);
        popup.handTip = hand.rectTransform;
        SpriteFrameAnim frames = Add<SpriteFrameAnim>(hand.gameObject);
        // The hand tip has two frames, given as paths under dir and played from the start.
        frames.m_UseLoadFrame = true;
        frames.m_FramesPath = new[] { dir + "HandTip/1.png", dir + "HandTip/2.png" };
        frames.CanPlay = true;
    }
}
