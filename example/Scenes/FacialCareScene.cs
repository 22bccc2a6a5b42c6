using UnityEngine;
using UnityEngine.UI;

// The FacialCare level's objects as its scene would hold them; built under an inactive root the host activates.
// Bella ends at x 0.95 and the bar at x -4.83 (world), so each tool's straight drag crosses its targets:
// the eyebrows lie on the line from Tool2 to the plate's slot (PlateRoot), the check points on the line
// from Tool1 to the face.
public static class FacialCareScene
{
    public static void Build(Transform root)
    {
        // Page: the manager, its preload lists and particles.
        FacialCarePageManager page = SceneKit.Add<FacialCarePageManager>(SceneKit.Path(root, "Page"));
        page.preloadSprites.Add("Level_FacialCare/bg.jpg");
        page.preloadSprites.Add("Level_FacialCare/facedirty.png");
        page.preloadTextures.Add("Level_FacialCare/Girl.png");
        ParticleSystem Particle(string name) => SceneKit.Add<ParticleSystem>(SceneKit.Path(root, "Particles/" + name));
        page.quanpingParticle = Particle("Quanping");
        page.quanpingsmallParticle = Particle("QuanpingSmall");
        page.togetherParticle = Particle("Together");
        page.levelfinishParticle = Particle("LevelFinish");

        // View: Bella in the zoom container, the face parts on her.
        FacialCarePageViewController view = SceneKit.Add<FacialCarePageViewController>(SceneKit.Path(root, "View"));
        page.viewController = view;
        view.bg = SceneKit.Sprite(view.transform, "Bg", 0, 0);
        view.m_GirlMat = new Material((Shader)null);
        view.m_Container = SceneKit.Path(view.transform, "Container").transform;
        Transform bella = view.bella = SceneKit.Path(view.m_Container, "Bella").transform;
        bella.localPosition = new Vector3(-8, 0, 0);
        SceneKit.Add<Animator>(SceneKit.Path(bella, "AnimationRoot"));
        GameObject Part(string path, float x, float y, float w, float h)
        {
            GameObject go = SceneKit.Sprite(bella, path, x, y).gameObject;
            SceneKit.Box(go, w, h);
            return go;
        }

        GameObject face = Part("Face", 0, 0.5f, 3, 4);
        ScribbleCheckData check = SceneKit.Add<ScribbleCheckData>(face);
        check.points = new Vector3[6];
        for (int i = 0; i < 6; i++)
        {
            check.points[i] = new Vector3(-1.45f, 0.5f, 0) * (i / 5f);
        }
        view.faceDiry = SceneKit.Sprite(bella, "FaceDirty", 0, 0.5f);
        view.m_Freckle = SceneKit.Sprite(bella, "Freckle", 0, 0).transform;
        view.m_Eyelash = SceneKit.Sprite(bella, "Eyelash", -0.5f, 1).transform;
        view.m_Eyelash.gameObject.SetActive(false);
        view.m_CreamTips = SceneKit.Path(view.transform, "CreamTips").transform;
        SceneKit.Add<Animator>(view.m_CreamTips.gameObject);
        view.m_CreamTips.gameObject.SetActive(false);

        Collider2D[] beans = new Collider2D[3];
        Vector2[] beanAt = { new Vector2(-0.9f, 0.3f), new Vector2(0.8f, 0.2f), new Vector2(0, -0.6f) };
        for (int i = 0; i < 3; i++)
        {
            beans[i] = Part("Bean" + (i + 1), beanAt[i].x, beanAt[i].y, 0.4f, 0.4f).GetComponent<Collider2D>();
        }

        // Each cream spot names the cream blob it shows (a separate object: the spot is destroyed).
        Collider2D[] creams = new Collider2D[2];
        for (int i = 0; i < 2; i++)
        {
            float x = i == 0 ? -1 : 1;
            creams[i] = Part("Cream" + (i + 1), x, -0.4f, 0.5f, 0.5f).GetComponent<Collider2D>();
            Transform blob = SceneKit.Sprite(bella, "CreamBlob" + (i + 1), x, -0.4f).transform;
            blob.localScale = Vector3.zero;
            blob.gameObject.SetActive(false);
            SceneKit.Add<ColliderLink>(creams[i].gameObject).m_LinkObject = blob;
        }

        GameObject lashLine = Part("LashLine", -0.5f, 1, 1.4f, 0.3f);
        for (int i = 1; i <= 7; i++)
        {
            SceneKit.Path(lashLine.transform, "Point" + i).transform.localPosition = new Vector3(-0.8f + i * 0.2f, 0, 0);
        }

        // The peel-off mask: shown by the mask button, dragged onto the plate.
        view.m_MaskeRoot = SceneKit.Path(bella, "MaskRoot").transform;
        GameObject mask = Part("MaskRoot/Mask", 0, 0.5f, 2, 2);
        SceneKit.Add<SpriteDrag>(mask);
        SpriteCollisionTriggerTool maskTool = SceneKit.Add<SpriteCollisionTriggerTool>(mask);
        view.m_MaskeRoot.gameObject.SetActive(false);

        // UI: the controller on the canvas; anchors for the left, top and right edges.
        Transform canvas = SceneKit.Canvas(root);
        FacialCarePageUIController ui = SceneKit.Add<FacialCarePageUIController>(canvas.gameObject);
        page.uiController = ui;
        RectTransform left = SceneKit.Ui(canvas, "Left", -568, 0), top = SceneKit.Ui(canvas, "Top", 0, 384);
        RectTransform right = SceneKit.Ui(canvas, "Right", 568, 0);
        ui.btnHome = SceneKit.Ui(top, "BtnHome", -480, 100);
        ui.btnStore = SceneKit.Ui(top, "BtnStore", 480, 100);
        ui.btnMoregame = SceneKit.Ui(top, "BtnMoregame", 480, 100);
        ui.btnProgress = SceneKit.Ui(right, "BtnProgress", 100, 250);
        ui.handTip = SceneKit.Ui(canvas, "HandTip");
        SceneKit.Add<Image>(ui.handTip.gameObject);

        // The plate slides from x 715 to 0 in its slot on the right; eyebrows and the mask are dropped on it.
        RectTransform plate = SceneKit.Ui(SceneKit.Ui(canvas, "Right/PlateRoot", -250, 150), "Plate", 715, 0);
        SceneKit.Box(plate.gameObject, 200, 200);
        Plate plateView = SceneKit.Add<Plate>(plate.gameObject);
        view.m_EyebrowPlate = plate;
        view.m_TornMaskTips = SceneKit.Ui(canvas, "TornMaskTips", 200, 150);
        view.m_TornMaskTips.gameObject.SetActive(false);
        maskTool.colliders = new Collider2D[] { plate.GetComponent<Collider2D>() };
        maskTool.onHover.AddListener(t => plateView.OnMaskHover(t.gameObject));

        // Eyebrows on Tool2's line (world y 1.5), each with a hidden UI copy the tweezers carry.
        Collider2D[] tweezersTargets = new Collider2D[4];
        for (int i = 0; i < 3; i++)
        {
            Eyebrow eyebrow = SceneKit.Add<Eyebrow>(Part("Eyebrow" + (i + 1), -0.95f + i * 0.8f, 1.5f, 0.7f, 0.3f));
            eyebrow.m_UIDragEyebrow = SceneKit.Ui(canvas, "EyebrowUI" + (i + 1));
            SceneKit.Add<Image>(eyebrow.m_UIDragEyebrow.gameObject);
            eyebrow.m_UIDragEyebrow.gameObject.SetActive(false);
            tweezersTargets[i] = eyebrow.GetComponent<Collider2D>();
        }
        tweezersTargets[3] = plate.GetComponent<Collider2D>();

        // First bar: a background, Tool1..Tool5 top to bottom, Tool6 in Tool1's place until the foam is done.
        RectTransform firstBar = ui.firstBar = SceneKit.Ui(left, "FirstBar", -90, 0);
        SceneKit.Ui(firstBar, "Bg");
        RectTransform Tool(string name, float y)
        {
            RectTransform t = SceneKit.Ui(firstBar, name, 0, y);
            SceneKit.Add<Image>(t.gameObject);
            SceneKit.Add<UGUIDrag>(t.gameObject);
            return t;
        }
        CollisionTriggerTool Trigger(RectTransform t, Collider2D[] targets)
        {
            CollisionTriggerTool tool = SceneKit.Add<CollisionTriggerTool>(t.gameObject);
            tool.colliders = targets;
            return tool;
        }

        FoamTool foam = view.foamTool = SceneKit.Add<FoamTool>(Tool("Tool1", 250).gameObject);
        foam.checkData = check;
        foam.onComplete.AddListener(view.OnTool1Complete);

        RectTransform tool2 = Tool("Tool2", 150);
        SceneKit.Add<Animator>(tool2.gameObject);
        CollisionTriggerTool tweezers = Trigger(tool2, tweezersTargets);
        tweezers.onStartDrag.AddListener(view.OnTool2StartDrag);
        tweezers.onHover.AddListener(view.OnTool2Hover);

        Trigger(Tool("Tool3", 50), beans).onHover.AddListener(view.OnTool3Hover);

        CollisionTriggerTool cream = Trigger(Tool("Tool4", -50), creams);
        cream.onStartDrag.AddListener(t => view.OnTool4StartDrag());
        cream.onEndDrag.AddListener(t => view.ShowCreamTips());
        cream.onHover.AddListener(view.OnTool4Hover);
        cream.onHover.AddListener(t => view.Tool4CheckComplete());

        Trigger(Tool("Tool5", -150), new Collider2D[] { lashLine.GetComponent<Collider2D>() }).onHover.AddListener(view.OnTool5Hover);

        RectTransform tool6 = Tool("Tool6", 250);
        FoamCleanTool rinse = SceneKit.Add<FoamCleanTool>(tool6.gameObject);
        rinse.checkData = check;
        rinse.onComplete.AddListener(view.OnTool6Complete);
        tool6.gameObject.SetActive(false);

        // The mask button (one mask) puts the mask on, hides the bar and starts the peel-off (tips, plate).
        ToolIconButton btnMask = SceneKit.Add<ToolIconButton>(SceneKit.Ui(right, "BtnMask", -100, -300).gameObject);
        btnMask.onClick.AddListener(go =>
        {
            go.SetActive(false);
            ui.HideFirstBar();
            view.m_MaskeRoot.gameObject.SetActive(true);
            view.StartCoroutine(view.StartTornMask());
        });

        // Popups. The bean popup: a click on the bean squeezes it.
        Transform beanPrefab = SceneKit.Prefab("BeanPopup");
        BeanPopup beanPopup = SceneKit.Add<BeanPopup>(beanPrefab.gameObject);
        GameObject bean = SceneKit.Ui(beanPrefab, "Container/Bean").gameObject;
        SceneKit.Add<Image>(bean);
        SceneKit.Add<ToolIconButton>(bean).onClick.AddListener(beanPopup.SqueezeBean);

        // The eyelash popup: its tool slides in below four slots (a collider each under the slot's image).
        Transform lashPrefab = SceneKit.Prefab("MakeEyelashPopup");
        MakeEyelashPopup lashPopup = SceneKit.Add<MakeEyelashPopup>(lashPrefab.gameObject);
        lashPopup.preloadSprites.Add("Level_FacialCare/MakeEyelashPopup/head.png");
        lashPopup.head = SceneKit.Add<Image>(SceneKit.Ui(lashPrefab, "Container/Head").gameObject);
        lashPopup.eyelash = SceneKit.Sprite(lashPrefab, "Container/LashPicture", 0, 0);
        Collider2D[] slots = new Collider2D[4];
        for (int i = 0; i < 4; i++)
        {
            RectTransform slot = SceneKit.Ui(lashPrefab, "Container/Slot" + (i + 1), 8, 200 - i * 100);
            SceneKit.Add<Image>(slot.gameObject).color = new Color(1, 1, 1, 0);
            slots[i] = SceneKit.Box(SceneKit.Ui(slot, "Lash" + (i + 1)).gameObject, 80, 80);
        }
        for (int i = 1; i <= 3; i++)
        {
            GameObject icon = SceneKit.Ui(lashPrefab, "Container/Icons/Eyelash_" + i, -400, 240 - i * 120).gameObject;
            SceneKit.Add<ToolIconButton>(icon).onClick.AddListener(lashPopup.ChangeEyelash);
        }
        RectTransform lashTool = lashPopup.m_EyelashTool = SceneKit.Ui(lashPrefab, "Container/EyelashTool", -700, -300);
        SceneKit.Add<Image>(lashTool.gameObject);
        SceneKit.Add<UGUIDrag>(lashTool.gameObject);
        SceneKit.Add<CollisionTriggerTool>(lashTool.gameObject).colliders = slots;
        lashTool.GetComponent<CollisionTriggerTool>().onHover.AddListener(lashPopup.OnToolHover);
        lashTool.GetComponent<CollisionTriggerTool>().onStartDrag.AddListener(t => SceneKit.PopupOf<MakeEyelashPopup>(t).OnToolStartDrag());
        lashPopup.handTip = SceneKit.Ui(lashPrefab, "Container/HandTip");
        SceneKit.Add<Image>(lashPopup.handTip.gameObject);
        lashPopup.handTip.gameObject.SetActive(false);

        SceneKit.Add<PresentPopupController>(SceneKit.Prefab("PresentPopup").gameObject);
    }
}
