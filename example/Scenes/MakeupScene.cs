/*
 * Builds the Makeup level's objects under the root the host passes in: a page manager with its
 * particles, a view controller, the character Bella with her face parts and drop zones, a canvas
 * with two tool bars, and finally the popup prefabs. Each first-bar tool is a draggable UI item
 * whose CollisionTriggerTool targets one zone collider and calls a view method on hover. The
 * second bar's icon buttons call view methods with their index. Host finds all of these by the
 * names given here, so renaming an object changes the names that commands must use.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The Makeup level's objects as its scene would hold them; built under an inactive root the host activates.
public static class MakeupScene
{
    public static void Build(Transform root)
    {
        // Page, view and the particles the page plays.
        MakeupPageManager page = SceneKit.Add<MakeupPageManager>(SceneKit.Path(root, "Page"));
        page.preloadSprites.Add("Level_Makeup/bg.jpg");
        // Each particle is a named child of the page object, so it can be found as "Page/<name>"
        // too.
        Func<string, ParticleSystem> particle = name => SceneKit.Add<ParticleSystem>(SceneKit.Path(page.transform, name));
        page.quanpingParticle = particle("Quanping");
        page.quanpingsmallParticle = particle("QuanpingSmall");
        page.togetherParticle = particle("Together");
        page.levelfinishParticle = particle("LevelFinish");

        MakeupGameViewController view = SceneKit.Add<MakeupGameViewController>(SceneKit.Path(root, "View"));
        view.preloadTextures.Add("Level_FacialCare/Girl.png");
        page.viewController = view;
        view.m_Bg = SceneKit.Sprite(root, "Bg", 0, 0);
        view.m_GirlAnimMat = new Material(Shader.Find("Spine/Skeleton")) { name = "GirlAnim" };
        // Blusher icon n selects entry n - 1, so the three colours line up with icons 1 to 3.
        view.m_SmokeColor = new Color[] { new Color(1, 0.6f, 0.7f, 1), new Color(1, 0.4f, 0.4f, 1), new Color(0.9f, 0.5f, 1, 1) };

        // Bella starts off the right edge; Showbella slides her to x 0.9.
        Transform bella = SceneKit.Path(root, "Bella").transform;
        // The camera's half width is 5.68 units, so x = 8 places her past the right edge.
        bella.localPosition = new Vector3(8, -0.3f, 0);
        SceneKit.Add<Animator>(bella.gameObject);
        view.bella = bella;
        // The hair styles ShowHair switches, style 1 shown.
        foreach (string hair in new[] { "backhair1/backhair1", "backhair1/backhair2", "backhair1/backhair3", "zafa1/hair2",
            "zafa1/zafa3", "hair/hair/hairfront_1", "hair/hair/hairfront_2", "hair/hair/hairfront_3", "hair/zafa2/zafa2/zafa2" })
        {
            // Only entries ending in "1" start active: backhair1/backhair1 and hairfront_1.
            // "zafa1/hair2" and "hair/zafa2/zafa2/zafa2" end in 2 and start hidden. Path also
            // creates the in-between objects, such as backhair1.
            SceneKit.Path(bella, "root/body/face/" + hair).SetActive(hair.EndsWith("1"));
        }

        // Face parts are sprites placed at the given local x and y under Bella, so they move when
        // Showbella slides her.
        Func<string, float, float, SpriteRenderer> part = (name, x, y) => SceneKit.Sprite(bella, name, x, y);
        view.leftEyeShadow = SceneKit.Add<RenderTexturePainter>(part("LeftEyeShadow", -0.4f, 1.5f).gameObject);
        view.rightEyeshadow = SceneKit.Add<RenderTexturePainter>(part("RightEyeShadow", 0.4f, 1.5f).gameObject);
        view.m_OldLeftEyelash = part("OldLeftEyelash", -0.4f, 1.4f);
        view.m_OldRightEyelash = part("OldRightEyelash", 0.4f, 1.4f);
        view.leftEyelash = part("LeftEyelash", -0.4f, 1.4f);
        view.rightEyelash = part("RightEyelash", 0.4f, 1.4f);
        view.leftSticker = part("LeftSticker", -0.6f, 1.3f);
        view.rightSticker = part("RightSticker", 0.6f, 1.3f);
        view.m_Hairpin = part("Hairpin", 0.8f, 2.4f);
        // Only the renderer is turned off; the object stays active, so show still reports it with
        // its alpha.
        view.m_Hairpin.enabled = false;
        view.m_Mouth = part("Mouth", 0, 0.6f);
        view.eyeContainer = SceneKit.Path(bella, "EyeContainer").transform;
        view.mouthContainer = SceneKit.Path(bella, "MouthContainer").transform;

        // The cheek: the full blusher box is dragged onto it and dabs P1-P8.
        view.m_Blusher = part("Blusher", -0.5f, 1);
        // This 0.8 × 0.5 box is the collider Tool6 takes as its target further down, so it must
        // exist before that tool is made.
        SceneKit.Box(view.m_Blusher.gameObject, 0.8f, 0.5f);
        for (int i = 1; i <= 8; i++)
        {
            // Odd points sit at x -0.2 and even points at x 0.2, stepping down 0.07 each: P1
            // (-0.2, 0.23) to P8 (0.2, -0.26), a zigzag down the cheek.
            SceneKit.Path(view.m_Blusher.transform, "P" + i).transform.localPosition = new Vector3(i % 2 == 0 ? 0.2f : -0.2f, 0.3f - i * 0.07f, 0);
        }

        // Zones the tools are dragged onto; the path zones hold their points in order.
        Func<string, float, float, int, Collider2D> zone = (name, x, y, points) =>
        {
            GameObject go = SceneKit.Path(bella, name);
            go.transform.localPosition = new Vector3(x, y, 0);
            for (int i = 0; i < points; i++)
            {
                // Points spread evenly from x -0.4 to 0.4; with 4 points they land at -0.4, -0.13,
                // 0.13 and 0.4. A count of 0 adds none.
                SceneKit.Path(go.transform, "P" + (i + 1)).transform.localPosition = new Vector3(-0.4f + 0.8f * i / (points - 1), 0, 0);
            }
            // The zone's 1 × 0.5 box is what a tool's CollisionTriggerTool tests against.
            return SceneKit.Box(go, 1, 0.5f);
        };

        // UI: the first bar and second bar hang from the left edge, the buttons from the top corners.
        Transform canvas = SceneKit.Canvas(root);
        MakeupPageUIController ui = SceneKit.Add<MakeupPageUIController>(SceneKit.Path(canvas, "UI"));
        page.uiController = ui;
        ui.btnHome = SceneKit.Ui(canvas, "TopLeft/BtnHome", 80, 100);
        ui.btnStore = SceneKit.Ui(canvas, "TopLeft/BtnStore", 190, 100);
        ui.btnMoregame = SceneKit.Ui(canvas, "TopLeft/BtnMoregame", 80, 100);
        ui.btnProgress = SceneKit.Ui(canvas, "TopRight/BtnProgress", 100, -60);
        // (-568, 384) is half of the 1136 × 768 screen, so the TopLeft and TopRight groups sit on
        // the top corners and their buttons are offset from those corners.
        SceneKit.Path(canvas, "TopLeft").transform.localPosition = new Vector3(-568, 384, 0);
        SceneKit.Path(canvas, "TopRight").transform.localPosition = new Vector3(568, 384, 0);
        SceneKit.Ui(canvas, "UI/Left", -568, 0);
        ui.firstBar = SceneKit.Ui(ui.transform, "Left/FirstBar", -90, 0);
        ui.secondBar = SceneKit.Ui(ui.transform, "Left/SecondBar", -120, 0);
        SceneKit.Ui(ui.secondBar, "ScrollBar/Viewport/Content");
        ui.handTip = SceneKit.Add<Image>(SceneKit.Path(ui.transform, "HandTip")).transform;

        // The first bar's tools: child 0 is its background, Tool6 (the full blusher box) starts hidden.
        SceneKit.Add<Image>(SceneKit.Path(ui.firstBar, "Bg"));
        // Each tool is a UI child of the first bar, with an Image, a UGUIDrag the host's drag
        // finds as its handler, and a CollisionTriggerTool holding one target collider and one
        // hover callback.
        Func<string, float, Collider2D, UnityAction<CollisionTriggerTool>, CollisionTriggerTool> tool = (name, y, target, hover) =>
        {
            GameObject go = SceneKit.Ui(ui.firstBar, name, 0, y).gameObject;
            SceneKit.Add<Image>(go);
            SceneKit.Add<UGUIDrag>(go);
            CollisionTriggerTool t = SceneKit.Add<CollisionTriggerTool>(go);
            t.colliders = new Collider2D[] { target };
            t.onHover.AddListener(hover);
            return t;
        };
        // The tools step down by 80 from y 300 to y -180. Hair, hairpin and bag zones take no path
        // points.
        tool("Tool1", 300, zone("HairZone", 0, 2.6f, 0), view.OnTool1Hover);
        tool("Eyeshadow", 220, zone("EyeZone", -0.4f, 1.6f, 4), view.OnHoverEyeshadowZone);
        tool("Eyelash", 140, zone("EyelashZone", 0.4f, 1.6f, 8), view.OnHoverEyelashZone);
        tool("Lipstick", 60, zone("MouthZone", 0, 0.6f, 4), view.OnHoverMouthZone);
        view.m_BlusherBoxEmptyTool = tool("BlusherBox", -20, zone("FaceZone", 0, 1.1f, 4), view.OnHoverFaceshadowZone).gameObject;
        // Shares its slot with BlusherBox but starts inactive. While both exist, Find returns the
        // active one first.
        view.m_BlusherBoxFullTool = tool("Tool6", -20, view.m_Blusher.GetComponent<Collider2D>(), view.OnTool6Hover).gameObject;
        view.m_BlusherBoxFullTool.SetActive(false);
        SceneKit.Add<ParticleSystem>(SceneKit.Path(view.m_BlusherBoxFullTool.transform, "Smoke"));
        tool("Tool5", -100, zone("HairpinZone", 0.8f, 2.4f, 0), view.OnTool5Hover);
        tool("Bag", -180, zone("BagZone", 1.2f, -1.5f, 0), view.OnHoverBagZone);

        // The second bar's icon groups (the third icon of each is full-version content) and its close button.
        Func<string, RectTransform> icons = name => SceneKit.Ui(ui.transform, name);
        ui.eyelashIcons = icons("EyelashIcons");
        ui.colorMouthIcons = icons("ColorMouthIcons");
        ui.blusherIcons = icons("BlusherIcons");
        for (int i = 1; i <= 3; i++)
        {
            // A fresh copy for each pass: the lambdas would otherwise share the loop variable and
            // all see its final value, 4.
            int n = i;
            Func<RectTransform, string, ToolIconButton> icon = (bar, name) =>
                SceneKit.Add<ToolIconButton>(SceneKit.Ui(bar, name + "_" + n, 0, 100 - 100 * n).gameObject);
            icon(ui.eyelashIcons, "Eyelash").onClick.AddListener(g => view.ChangeEyelash(n));
            icon(ui.colorMouthIcons, "Mouth").onClick.AddListener(g => view.ChangeMouthColor(n));
            icon(ui.blusherIcons, "Blusher").onClick.AddListener(g =>
            {
                view.ChangeBlusher(n);
                view.SetCurrentSmokeColorIndex(n - 1);
                view.SetBlusherBoxFull();
                view.ShowBlusherTips();
            });
        }
        foreach (RectTransform bar in new[] { ui.eyelashIcons, ui.colorMouthIcons, ui.blusherIcons })
        {
            // Child 2 is the "_3" icon, because each group gets only its three icons, in order.
            SceneKit.Locked(bar.GetChild(2));
        }
        SceneKit.Add<ToolIconButton>(SceneKit.Ui(ui.secondBar, "BtnCloseBar", 0, -300).gameObject).onClick.AddListener(g => ui.HideSecondBar(true));

        // Popups. Their close buttons find the open copy from the button clicked.
        SceneKit.Store();
        Transform eye = SceneKit.Prefab("MakeupEyePopup");
        MakeupEyePopupController eyePopup = SceneKit.Add<MakeupEyePopupController>(eye.gameObject);
        eyePopup.eyeshadowPaint = SceneKit.Add<RenderTexturePainter>(SceneKit.Path(eye, "EyeshadowPaint"));
        eyePopup.stick = SceneKit.Sprite(eye, "Stick", 0, 0);
        // A 4 × 4 texture with a centred pivot, named "Sticker" so that show prints sprite=Sticker
        // for this object.
        eyePopup.stick.sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.one * 0.5f);
        eyePopup.stick.sprite.name = "Sticker";
        eyePopup.eyeContainer = SceneKit.Path(eye, "EyeContainer").transform;
        for (int i = 1; i <= 2; i++)
        {
            // Diamonds sit at x 0.3 and 0.6, each with a 0.2 box and a SpriteDrag.
            SpriteRenderer diamond = SceneKit.Sprite(eyePopup.eyeContainer, "Diamods/Diamond" + i, i * 0.3f, 0);
            SceneKit.Box(diamond.gameObject, 0.2f, 0.2f);
            SceneKit.Add<SpriteDrag>(diamond.gameObject);
        }
        SceneKit.Add<ToolIconButton>(SceneKit.Path(eye, "BtnClose")).onClick.AddListener(g => g.GetComponentInParent<BasePopUp>().Close());

        Transform bag = SceneKit.Prefab("BagPopup");
        SceneKit.Add<BagPopup>(bag.gameObject);
        SceneKit.Add<ToolIconButton>(SceneKit.Path(bag, "BtnClose")).onClick.AddListener(g => g.GetComponentInParent<BasePopUp>().Close());

        // The present popup gets its controller only, with no children or buttons.
        SceneKit.Add<PresentPopupController>(SceneKit.Prefab("PresentPopup").gameObject);
    }
}
