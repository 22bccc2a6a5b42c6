/*
 * Builds the PartyDecoa level's objects under the root the host passes in. It creates a page
 * manager, a play view whose zooming container holds the leaf scene and the picnic scene, a story
 * view for the ending, and a canvas with tool bars and buttons, then the popup prefabs. Drag tools
 * connect to drop spots through their colliders lists, and their start, end and hover events call
 * view, story or popup methods. The same skip button is handed to both views. `using static
 * SceneKit` lets Path, Box, Ui, Add, Canvas, Locked, Store and Prefab be called without a prefix.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// The PartyDecoa level's objects as its scene would hold them; built under an inactive root the host activates.
public static class PartyDecoaScene
{
    public static void Build(Transform root)
    {
        // Small shapes used again and again: a world spot with a box, a UI image, an icon button, a particle.
        Func<Transform, string, float, float, float, float, BoxCollider2D> spot = (p, name, x, y, w, h) =>
        {
            GameObject go = Path(p, name);
            go.transform.localPosition = new Vector3(x, y, 0);
            return Box(go, w, h);
        };
        Func<Transform, string, float, float, Image> img = (p, name, x, y) => Add<Image>(Ui(p, name, x, y).gameObject);
        // An icon is an Image with a ToolIconButton whose onClick passes the clicked object to its
        // listeners.
        Func<Transform, string, float, float, ToolIconButton> icon = (p, name, x, y) => Add<ToolIconButton>(img(p, name, x, y).gameObject);
        Func<Transform, string, ParticleSystem> particle = (p, name) => Add<ParticleSystem>(Path(p, name));
        // Every call makes a new material, so no two fields share one.
        Func<Material> material = () => new Material(Shader.Find("Sprites/Default"));

        PartyDecoaManager page = Add<PartyDecoaManager>(Path(root, "Page"));
        page.preloadSprites.AddRange(new[] { "Level_Party/bg_sky.png", "Level_Party/bg_tree.png" });
        page.preloadTextures.Add("Level_Party/SitAnim.png");
        page.quanpingParticle = particle(page.transform, "Quanping");
        page.quanpingsmallParticle = particle(page.transform, "QuanpingSmall");
        page.togetherParticle = particle(page.transform, "Together");
        page.levelfinishParticle = particle(page.transform, "LevelFinish");

        // The play view: Scene1 (the leaves) and Scene2 (the picnic) inside the container that zooms.
        PartyDecoaViewController view = Add<PartyDecoaViewController>(Path(root, "View"));
        Transform box = Path(view.transform, "Container").transform;
        view.m_Container = box;
        view.m_BgSky = SceneKit.Sprite(box, "BgSky", 0, 0);
        view.m_BgTree = SceneKit.Sprite(box, "BgTree", 0, 0);
        view.m_SitAnimMat = material();
        Transform s1 = Path(box, "Scene1").transform, s2 = Path(box, "Scene2").transform;
        view.m_Scene1 = s1;
        view.m_Scene2 = s2;

        GameObject besom = Path(s1, "Besom");
        besom.transform.localPosition = new Vector3(-3, -2, 0);
        Box(besom, 1, 1);
        Add<ParticleSystem>(besom);
        // The besom drags as a sprite in world space and reacts when it hovers any of the three
        // leaves.
        SpriteCollisionTriggerTool besomTool = Add<SpriteCollisionTriggerTool>(besom);
        besomTool.m_drag = Add<SpriteDrag>(besom);
        besomTool.colliders = new Collider2D[]
        {
            spot(s1, "Leaf1", -1, -2.5f, 0.8f, 0.6f), spot(s1, "Leaf2", 0.5f, -2.8f, 0.8f, 0.6f), spot(s1, "Leaf3", 2, -2.4f, 0.8f, 0.6f),
        };
        besomTool.onHover.AddListener(view.OnBesomHover);

        // Each drop spot is big enough to hold the pointer after the tool's zoom, and holds what the tool shows.
        BoxCollider2D blanket = spot(s2, "Blanket", -0.3f, -1.3f, 3, 2.4f);
        view.m_Blanket = blanket.transform;
        SceneKit.Sprite(view.m_Blanket, "Image", 0, 0);
        BoxCollider2D lightSpot = spot(s2, "LightSpot", 0.85f, 1.3f, 2, 2.4f);
        // Each decoration is a child of its drop spot, so it appears at the spot when shown.
        view.m_DecorateLight = Path(lightSpot.transform, "DecorateLight").transform;
        Add<Animator>(view.m_DecorateLight.gameObject);
        BoxCollider2D basketSpot = spot(s2, "BasketSpot", -2.8f, -2.6f, 1.2f, 1.2f);
        view.m_Basket = Path(basketSpot.transform, "Basket").transform;
        // The flowers sit in the basket; each style places them itself, high above this point.
        Transform[] decorates = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            decorates[i] = Path(view.m_Basket, "Decorate" + (i + 1)).transform;
            decorates[i].localPosition = new Vector3(0, -4, 0);
            SceneKit.Sprite(decorates[i], "Flower", 0, 0);
            particle(decorates[i], "Flower/Shine");
        }
        view.m_Decorate1 = decorates[0];
        view.m_Decorate2 = decorates[1];
        view.m_Decorate3 = decorates[2];
        // This particle is on the recorder spot itself, not on the recorder.
        BoxCollider2D musicSpot = spot(s2, "RecorderSpot", 0.8f, -1.3f, 1.6f, 2.4f);
        Add<ParticleSystem>(musicSpot.gameObject);
        view.m_Recorder = Path(musicSpot.transform, "Recorder").transform;
        BoxCollider2D skySpot = spot(s2, "TelescopeSpot", 2.5f, 2, 1.6f, 1.2f);
        view.m_Telescope = Path(skySpot.transform, "Telescope").transform;
        view.m_Star = Path(skySpot.transform, "Star").transform;
        // The star sits one unit above the telescope spot.
        view.m_Star.localPosition = new Vector3(0, 1, 0);
        Add<ParticleSystem>(view.m_Star.gameObject);
        view.anim = Add<SkeletonAnimation>(Path(s2, "Kids/Anim"));
        // All five start hidden; Find still reaches them because it searches inactive objects.
        foreach (Transform t in new[] { view.m_DecorateLight, view.m_Basket, view.m_Recorder, view.m_Telescope, view.m_Star })
        {
            t.gameObject.SetActive(false);
        }

        // The story view of the ending: the necklace goes onto the girl.
        PartyDecoaStoryController story = Add<PartyDecoaStoryController>(Path(root, "Story"));
        story.preloadTextures.AddRange(new[] { "Level_Party/endanim1.png", "Level_Party/endanim2.png" });
        story.m_Container = Path(story.transform, "Container").transform;
        story.m_StoryAnimator = Add<Animator>(Path(story.m_Container, "StoryAnim"));
        story.m_EndAnimMat1 = material();
        story.m_EndAnimMat2 = material();
        // The girl is the necklace's only target.
        BoxCollider2D girl = spot(story.m_Container, "Girl", 1, -0.5f, 1.5f, 3);
        BoxCollider2D necklaceBox = spot(story.m_Container, "Necklace", -2.5f, -2, 0.8f, 0.8f);
        SpriteCollisionTriggerTool necklace = Add<SpriteCollisionTriggerTool>(necklaceBox.gameObject);
        necklace.m_drag = Add<SpriteDrag>(necklaceBox.gameObject);
        necklace.colliders = new Collider2D[] { girl };
        necklace.onHover.AddListener(story.OnNecklaceHover);
        story.m_Necklace = necklaceBox.transform;
        // The necklace and the whole story view start inactive.
        necklaceBox.gameObject.SetActive(false);
        story.gameObject.SetActive(false);

        // The UI: the bars on the left edge, buttons along the top and right edges.
        Transform canvas = Canvas(root);
        // The UI controller sits on the canvas object itself.
        PartyDecoaUIController ui = Add<PartyDecoaUIController>(canvas.gameObject);
        page.uiController = ui;
        page.viewController = view;
        page.storyController = story;
        // -568, 384 and 568 are the half width and half height of the 1136 × 768 screen, so these
        // groups hang from the left, top and right edges.
        RectTransform left = Ui(canvas, "Left", -568, 0), top = Ui(canvas, "Top", 0, 384), right = Ui(canvas, "Right", 568, 0);
        ui.btnHome = img(top, "BtnHome", -480, 100).rectTransform;
        ui.btnStore = img(top, "BtnStore", 480, 100).rectTransform;
        ui.btnMoregame = img(top, "BtnMoregame", 480, 100).rectTransform;
        ToolIconButton progress = icon(right, "BtnProgress", 100, 200);
        ui.btnProgress = progress.GetComponent<RectTransform>();
        // The checklist opens from the transform of the button that was clicked.
        progress.onClick.AddListener(go => ui.ShowChecklistPopup(go.transform));

        ui.firstBar = Ui(left, "FirstBar", -90, 0);
        img(ui.firstBar, "Bg", 0, 0);
        // Ordered so that Tool n targets entry n - 1: Tool1 the blanket, Tool2 the light, Tool3
        // the basket, Tool4 the recorder, Tool5 the telescope.
        Collider2D[] targets = { blanket, lightSpot, basketSpot, musicSpot, skySpot };
        CollisionTriggerTool[] tools = new CollisionTriggerTool[5];
        for (int n = 1; n <= 5; n++)
        {
            // Tools sit at y 200, 100, 0, -100 and -200 in the first bar.
            RectTransform t = Ui(ui.firstBar, "Tool" + n, 0, 300 - 100 * n);
            tools[n - 1] = Add<CollisionTriggerTool>(t.gameObject);
            tools[n - 1].drager = Add<UGUIDrag>(t.gameObject);
            tools[n - 1].colliders = new[] { targets[n - 1] };
            // Tool5 gets no Image of its own; its picture is the Icon child added below.
            if (n < 5)
            {
                Add<Image>(t.gameObject);
            }
        }
        // Tool3 gets only a hover callback, no start or end drag callbacks.
        tools[0].onStartDrag.AddListener(view.OnTool1StartDrag);
        // The end callbacks receive the tool's UGUIDrag rather than the tool.
        tools[0].onEndDrag.AddListener(t => view.OnTool1EndDrag(t.drager));
        tools[0].onHover.AddListener(view.OnTool1HoverBlanket);
        tools[1].onStartDrag.AddListener(view.OnTool2StartDrag);
        tools[1].onEndDrag.AddListener(t => view.OnTool2EndDrag(t.drager));
        tools[1].onHover.AddListener(view.OnTool2Hover);
        tools[2].onHover.AddListener(view.OnTool3Hover);
        tools[3].onStartDrag.AddListener(view.OnTool4StartDrag);
        tools[3].onEndDrag.AddListener(t => view.OnTool4EndDrag(t.drager));
        tools[3].onHover.AddListener(view.OnTool4Hover);
        tools[4].onStartDrag.AddListener(view.OnTool5StartDrag);
        tools[4].onEndDrag.AddListener(t => view.OnTool5EndDrag(t.drager));
        tools[4].onHover.AddListener(view.OnTool5Hover);
        // The telescope: the icon shows in the bar, the drag target carries the telescope.
        img(tools[4].transform, "Icon", 0, 0);
        // With dragTarget set, the host's drag watches DragTarget rather than Tool5 to tell when
        // the drag has settled.
        tools[4].drager.dragTarget = Ui(tools[4].transform, "DragTarget");
        Ui(tools[4].drager.dragTarget, "Telescope").gameObject.SetActive(false);

        ui.secondBar = Ui(left, "SecondBar", -120, 0);
        Ui(ui.secondBar, "ScrollBar/Viewport/Content");
        icon(ui.secondBar, "BtnCloseBar", 0, -320).onClick.AddListener(go => ui.HideSecondBar(true));
        ui.m_BlanketIcons = Ui(canvas, "BlanketIcons");
        // The blanket icon group is 150 × 500 UI units.
        ui.m_BlanketIcons.sizeDelta = new Vector2(150, 500);
        for (int i = 1; i <= 3; i++)
        {
            int n = i;
            // n is copied for each pass so each button changes to its own blanket, 1 to 3, at y
            // 120, 0 and -120.
            icon(ui.m_BlanketIcons, "Blanket_" + n, 0, 240 - 120 * n).onClick.AddListener(go => view.ChangeBlanket(n));
        }
        Locked(ui.m_BlanketIcons.Find("Blanket_3"));
        ui.lightColorIcons = Ui(canvas, "LightColorIcons");

        // One skip button outside both views: the play view is off while the ending plays.
        Image skip = img(canvas, "BtnSkip", 480, 320);
        // Scale zero hides it on screen, but the host's click still reaches it while it is active:
        // Send checks only active and enabled state and the Graphic's raycastTarget.
        skip.transform.localScale = Vector3.zero;
        view.btnSkip = story.btnSkip = skip.transform;
        Add<ToolIconButton>(skip.gameObject).onClick.AddListener(go => view.OnClickSkip());
        ui.m_WhiteMask = img(canvas, "WhiteMask", 0, 0);
        ui.m_WhiteMask.gameObject.SetActive(false);

        // Store runs once, before the first Prefab call.
        Store();

        // String lights: five parts fly to BottomPart, each is dragged onto its outline in TopPartPoints.
        Transform lp = Prefab("DecoaLightPopup");
        DecoaLightPopup light = Add<DecoaLightPopup>(lp.gameObject);
        Transform lc = Ui(lp, "Container"), game = Ui(lc, "GameRoot");
        img(game, "Top", 0, 150).gameObject.SetActive(false);
        // FlashTips starts fully transparent.
        img(game, "FlashTips", 0, 150).color = new Color(1, 1, 1, 0);
        for (int i = 1; i <= 5; i++)
        {
            // Slots are at x -200, -100, 0, 100 and 200: 100 × i - 300 for i = 1 to 5.
            Ui(game, "BottomPart/Part" + i, 100 * i - 300, -200);
            // Each outline gets an 80 × 80 box at the same x as its slot, and only Part i targets
            // outline i.
            BoxCollider2D outline = Box(img(game, "TopPartPoints/Part" + i, 100 * i - 300, 150).gameObject, 80, 80);
            // All five parts start stacked at (0, -300).
            GameObject part = img(game, "Parts/Part" + i, 0, -300).gameObject;
            CollisionTriggerTool partTool = Add<CollisionTriggerTool>(part);
            partTool.drager = Add<UGUIDrag>(part);
            partTool.colliders = new Collider2D[] { outline };
            partTool.onHover.AddListener(light.OnPartHover);
            // The popup is looked up from the dragged tool with PopupOf, then shows the flash tips
            // on drag start and hides them on drag end.
            partTool.onStartDrag.AddListener(t => PopupOf<DecoaLightPopup>(t).ShowFlashTips());
            partTool.onEndDrag.AddListener(t => PopupOf<DecoaLightPopup>(t).HideFlashTips());
        }
        // The game root starts hidden with all five parts inside it.
        game.gameObject.SetActive(false);
        light.handTip = Ui(lc, "HandTip");
        light.handTip.gameObject.SetActive(false);
        light.m_Progress = Add<Text>(Ui(lc, "Progress", 0, 300).gameObject);
        // Closes through ClosePopup on the DecoaLightPopup above the clicked button.
        icon(lc, "BtnClose", 400, 250).onClick.AddListener(go => go.GetComponentInParent<DecoaLightPopup>().ClosePopup());

        Transform bp = Prefab("BasketPopup");
        BasketPopup basket = Add<BasketPopup>(bp.gameObject);
        Transform bc = Ui(bp, "Container");
        basket.flowerIcons = Ui(bc, "FlowerIcons");
        for (int i = 1; i <= 9; i++)
        {
            // Nine icons from x -320 to 320, 80 apart. ChangeFlower is added as the listener
            // directly, so it receives the clicked icon's object.
            icon(basket.flowerIcons, "Flower_" + i, 80 * i - 400, 0).onClick.AddListener(basket.ChangeFlower);
        }
        Locked(basket.flowerIcons.Find("Flower_9"));
        icon(bc, "BtnClose", 400, 250).onClick.AddListener(go => go.GetComponentInParent<BasePopUp>().Close());

        Transform sp = Prefab("StarGamePopup");
        StarGamePopup starGame = Add<StarGamePopup>(sp.gameObject);
        starGame.preloadSprites.AddRange(new[] { "Level_Party/StarGamePopup/bg.png", "Level_Party/StarGamePopup/Stars.png", "Level_Party/StarGamePopup/StarsBright.png" });
        Transform sg = Ui(Ui(sp, "Container"), "GameRoot");
        starGame.m_Bg = img(sg, "Bg", 0, 0);
        starGame.m_Star = img(sg, "Stars", 0, 0);
        starGame.m_StarBright = img(sg, "StarsBright", 0, 0);
        starGame.m_Title = img(sg, "Title", 0, 300).transform;
        starGame.m_StarImage = img(sg, "StarImage", 0, 50).transform;
        starGame.m_StarLineRoot = Ui(sg, "StarLineRoot");
        starGame.handTip = Ui(sg, "HandTip");
        // Title, star image, line root and hand tip all start hidden.
        foreach (Transform t in new[] { starGame.m_Title, starGame.m_StarImage, starGame.m_StarLineRoot, starGame.handTip })
        {
            t.gameObject.SetActive(false);
        }
        // sg.parent is the popup's Container, so the close button sits beside GameRoot rather than
        // inside it.
        icon(sg.parent, "BtnClose", 400, 300).onClick.AddListener(go => go.GetComponentInParent<StarGamePopup>().ClosePopup());

        // The star to trace: five points, each linked to the two across from it.
        Transform path = Prefab("StarPath");
        PathPointManager points = Add<PathPointManager>(path.gameObject);
        // -1 has every bit set, so every layer is included in the mask.
        points.m_DragRayMask = -1;
        points.m_LineMat = material();
        points.m_PathPointList = new PathPoint[5];
        for (int i = 0; i < 5; i++)
        {
            // Points lie on a circle of radius 1.5 centred at (0, 0.5), 72 degrees apart from the
            // top. Point1 is at (0, 2.0) and Point2 at about (-1.43, 0.96).
            float a = (90 + 72 * i) * Mathf.Deg2Rad;
            BoxCollider2D p = spot(path, "Point" + (i + 1), 1.5f * Mathf.Cos(a), 0.5f + 1.5f * Mathf.Sin(a), 0.5f, 0.5f);
            points.m_PathPointList[i] = Add<PathPoint>(p.gameObject);
            points.m_PathPointList[i].m_Link = new List<PathPoint>();
        }
        for (int i = 0; i < 5; i++)
        {
            // Point i links to points i + 2 and i + 3 (mod 5), its two non-neighbours: Point1
            // links Point3 and Point4. Each link is added from both ends, which gives the five
            // lines of a star.
            points.m_PathPointList[i].m_Link.Add(points.m_PathPointList[(i + 2) % 5]);
            points.m_PathPointList[i].m_Link.Add(points.m_PathPointList[(i + 3) % 5]);
        }

        Transform cp = Prefab("PartyDecCheckListPopup");
        Add<CheckListPopup>(cp.gameObject);
        Transform cc = Ui(cp, "Container");
        for (int i = 1; i <= 5; i++)
        {
            // Step i's tick sits at y 300 - 100 × i: 200 down to -200.
            img(cc, "Step" + i + "/Tick", 0, 300 - 100 * i);
        }
        icon(cc, "BtnClose", 300, 250).onClick.AddListener(go => go.GetComponentInParent<BasePopUp>().Close());

        Transform pp = Prefab("PresentPopup");
        Add<PresentPopupController>(pp.gameObject);
        // The present popup gets only an empty Container.
        Ui(pp, "Container");
    }
}
