using UnityEngine;

// Small helpers for the level scenes.
// World: the camera sits at (0, 0), orthographic size 3.84, screen 1136 x 768, so 1 world unit = 100 pixels.
// UI: UI objects live under the child "Canvas" of the level root (Canvas(root)), scaled 0.01, so a UI unit
// is a screen pixel and anchoredPosition (0, 0) is the screen centre. Popup prefabs are opened under the
// host's "PopupRoot", scaled the same way.
public static class SceneKit
{
    // Makes or finds each child of "a/b/c" under parent (a new root object when parent is null); returns the last.
    public static GameObject Path(Transform parent, string path)
    {
        Transform t = parent;
        foreach (string part in path.Split('/'))
        {
            Transform child = null;
            for (int i = 0; t != null && i < t.childCount; i++)
            {
                if (t.GetChild(i).name == part)
                {
                    child = t.GetChild(i);
                    break;
                }
            }
            if (child == null)
            {
                child = new GameObject(part).transform;
                if (t != null)
                {
                    child.SetParent(t, false);
                }
            }
            t = child;
        }
        return t.gameObject;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    public static BoxCollider2D Box(GameObject go, float w = 1, float h = 1)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        return box;
    }

    // The level's UI root: "Canvas" under the level root, scaled 0.01.
    public static Transform Canvas(Transform root)
    {
        Transform canvas = Path(root, "Canvas").transform;
        canvas.localScale = new Vector3(0.01f, 0.01f, 1);
        return canvas;
    }

    // A UI object at path under parent (a Canvas or a UI object), placed in pixels.
    public static RectTransform Ui(Transform parent, string path, float x = 0, float y = 0)
    {
        GameObject go = Path(parent, path);
        RectTransform rt = go.AddComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(x, y);
        return rt;
    }

    // A world sprite at path under parent, at local x, y.
    public static SpriteRenderer Sprite(Transform parent, string path, float x, float y)
    {
        GameObject go = Path(parent, path);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go.AddComponent<SpriteRenderer>();
    }

    // Marks an icon as full-version content: locked, with its "Lock" badge, until the purchase.
    public static void Locked(Transform icon)
    {
        icon.GetComponent<BaseTool>().iapShopType = IapPopUp.IapShopType.Full_Level;
        Ui(icon, "Lock");
    }

    // The open popup a popup's tool belongs to: the drag lifts the tool out of the popup, so it is
    // found from the parent the tool goes back to.
    public static T PopupOf<T>(CollisionTriggerTool tool) where T : BasePopUp
    {
        return tool.drager.prevParent.gameObject.GetComponentInParent<T>();
    }

    // The store popup that a locked icon opens: a buy button and a close button.
    public static void Store()
    {
        Transform store = Prefab("IapPopUp");
        store.gameObject.AddComponent<IapPopUp>();
        Ui(store, "BtnBuy", 0, -150).gameObject.AddComponent<ToolIconButton>().onClick.AddListener(go => go.GetComponentInParent<IapPopUp>().Buy());
        Ui(store, "BtnClose", 300, 250).gameObject.AddComponent<ToolIconButton>().onClick.AddListener(go => go.GetComponentInParent<BasePopUp>().Close());
    }

    // A prefab asset registered as the resource resourceName (named after its last part); build its
    // hierarchy under the returned transform. It never wakes; Instantiate gives live copies.
    public static Transform Prefab(string resourceName)
    {
        GameObject go = new GameObject(resourceName.Substring(resourceName.LastIndexOf('/') + 1));
        StandIn.AddResource(resourceName, go);
        return go.transform;
    }
}
