/*
 * Loads a level by name, feeds it text commands as if a finger were touching the screen, and
 * prints what the game shows in reply. Run parses each line and dispatches it. Drag, Click and
 * Trace find objects by name, convert them to screen points through the main camera, and move
 * StandIn's pointer while sending the matching event-system handlers. Every simulated frame goes
 * through Frame, which advances StandIn and compares the open popups and dialog text with the last
 * frame. That comparison lives in m_popups and m_dialog, which Load resets, so a level must be
 * loaded before any command that touches objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Does what the player and a level's scene would: sets up the engine stand-in, builds the level and
// plays typed commands as a finger would, printing what the game shows.
public class Host
{
    /// <summary>
    /// Maps each level name to the method that builds its objects. HasLevel checks names against
    /// this table, and Load calls the entry with the new root, so a level is playable only once it
    /// has an entry here.
    /// </summary>
    static readonly Dictionary<string, Action<Transform>> s_scenes = new Dictionary<string, Action<Transform>>
    {
        ["RoomClean"] = RoomCleanScene.Build,
        ["PartyDecoa"] = PartyDecoaScene.Build,
        ["FacialCare"] = FacialCareScene.Build,
        ["Makeup"] = MakeupScene.Build,
        ["Spa"] = SpaScene.Build,
    };

    /// <summary>
    /// Each Frame advances StandIn by 1/30 s. Command times in seconds become frame counts by
    /// rounding: wait 0.5 gives 15 frames.
    /// </summary>
    public const float FramesPerSecond = 30;

    readonly TextWriter m_out;
    /// <summary>
    /// Holds the popups seen at the last Frame, which are diffed against the current set. m_dialog
    /// holds the last dialog text, so each change is printed once.
    /// </summary>
    List<BasePopUp> m_popups = new List<BasePopUp>();
    string m_dialog;

    public Host(TextWriter output)
    {
        m_out = output;
    }

    public static bool HasLevel(string name) => name != null && s_scenes.ContainsKey(name);

    /// <summary>
    /// Resets StandIn and hides every dialog before the first load. The level command only unloads
    /// the current scene before loading the next one.
    /// </summary>
    public void Start(string level)
    {
        StandIn.Reset();
        DialogManager.GetInstance().HideAll();
        Load(level);
    }

    public void RunAll(string text)
    {
        // Splits on '\n' only; a trailing '\r' from CRLF text is removed by the Trim in Run.
        foreach (string line in text.Split('\n'))
        {
            Run(line);
        }
    }

    // One command line; blank lines and lines starting with # are skipped.
    public void Run(string commandLine)
    {
        string line = commandLine.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        m_out.WriteLine("> " + line);
        // A null separator splits on any whitespace, and RemoveEmptyEntries merges runs of spaces.
        // The line is non-empty after Trim, so a[0] always exists.
        string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Default hold time for drag. The wait case always overwrites it through Num.
        float s = 2;
        switch (a[0])
        {
            case "wait" when a.Length == 2 && Num(a[1], out s):
                Frames(s);
                break;
            // && binds tighter than ||: three parts hold for the default 2 s, while four parts
            // need a non-negative fourth number. Anything else falls to the usage line.
            case "drag" when a.Length == 3 || a.Length == 4 && Num(a[3], out s):
                Drag(a[1], a[2], s);
                break;
            case "click" when a.Length == 2:
                Click(a[1]);
                break;
            case "trace" when a.Length >= 2:
                Trace(a.Skip(1).ToArray());
                break;
            case "level" when a.Length == 2:
                if (!HasLevel(a[1]))
                {
                    m_out.WriteLine("unknown level: " + a[1]);
                    break;
                }
                // The old scene is unloaded before Load builds a fresh camera and root, so objects
                // from two levels never mix.
                StandIn.UnloadScene();
                Load(a[1]);
                break;
            case "show" when a.Length == 2:
                Show(a[1]);
                break;
            case "state" when a.Length == 1:
                State();
                break;
            default:
                m_out.WriteLine("usage: wait S | drag TOOL TARGET [S] | click NAME | trace A B ... | level NAME | show NAME | state");
                break;
        }
    }

    // Anywhere in the live hierarchy, first match, active first; a clone also answers to its prefab's name.
    // "a/b" names a b whose parent is an a (for children of the same name under different parents).
    public GameObject Find(string name)
    {
        // Searches every transform under every root, inactive ones included, so hidden objects can
        // still be shown or waited for. An active match wins over an inactive one.
        List<GameObject> hits = StandIn.RootObjects.SelectMany(g => g.GetComponentsInChildren<Transform>(true))
            .Where(t => Named(t, name)).Select(t => t.gameObject).ToList();
        return hits.FirstOrDefault(g => g.activeInHierarchy) ?? hits.FirstOrDefault();
    }

    static bool Named(Transform t, string name)
    {
        // For "a/b/c": cut is 3, last is "c", and the recursion checks that the direct parent
        // matches "a/b". A missing parent fails the `t &&` test, so a root object never matches a
        // path with a slash.
        int cut = name.LastIndexOf('/');
        string last = name.Substring(cut + 1);
        return t && (t.name == last || t.name == last + "(Clone)") && (cut < 0 || Named(t.parent, name.Substring(0, cut)));
    }

    void Load(string level)
    {
        if (!HasLevel(level))
        {
            throw new ArgumentException("unknown level: " + level);
        }
        // An orthographic size of 3.84 is half the view height, so 768 pixels span 7.68 world
        // units: 100 pixels per unit. The half width is then 5.68 units.
        StandIn.SetScreen(1136, 768);
        StandIn.StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        StandIn.SceneLoadRequested = name => m_out.WriteLine("scene requested: " + name);
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>().orthographicSize = 3.84f;
        cam.transform.position = new Vector3(0, 0, -10);
        // A scale of 0.01 turns 100 pixel-sized units into one world unit, matching the camera
        // above.
        new GameObject("PopupRoot").transform.localScale = new Vector3(0.01f, 0.01f, 1);
        m_popups.Clear();
        m_dialog = null;
        GameObject root = new GameObject(level);
        // The root stays inactive while the builder wires fields, so components under it wake only
        // at SetActive(true), with their references already set.
        root.SetActive(false);
        s_scenes[level](root.transform);
        root.SetActive(true);
        // One frame lets the level run once, and reports any popup or dialog it opens at the
        // start.
        Frame();
    }

    /// <summary>
    /// Popups present now but not before are printed as opened; those gone since the last frame are
    /// printed as closed. m_dialog also tracks null, so the same text printed again after being
    /// hidden shows up once more.
    /// </summary>
    void Frame()
    {
        StandIn.Frame(1f / FramesPerSecond);
        List<BasePopUp> now = Popups();
        foreach (BasePopUp p in now.Where(p => !m_popups.Contains(p)))
        {
            m_out.WriteLine("popup opened: " + Name(p));
        }
        foreach (BasePopUp p in m_popups.Where(p => !now.Contains(p)))
        {
            m_out.WriteLine("popup closed: " + Name(p));
        }
        m_popups = now;
        string text = DialogManager.GetInstance().CurrentText;
        if (text != null && text != m_dialog)
        {
            m_out.WriteLine("dialog: " + text);
        }
        m_dialog = text;
    }

    void Frames(float seconds)
    {
        // Very short waits round to zero frames: wait 0.01 gives 0.3, which rounds to 0, so
        // nothing runs.
        for (int i = Mathf.RoundToInt(seconds * FramesPerSecond); i > 0; i--)
        {
            Frame();
        }
    }

    // A touch cannot pass a block layer: wait while one is up (before drag, click, trace).
    void WaitBlock()
    {
        // Gives up after 1800 frames (60 s at 30 fps) and prints a note. The calling command then
        // goes on anyway.
        for (int i = 0; BlockLayer.Count > 0; i++)
        {
            if (i >= 60 * FramesPerSecond)
            {
                m_out.WriteLine("block layer still up after 60 s");
                return;
            }
            Frame();
        }
    }

    void Drag(string toolName, string targetName, float hold)
    {
        // Both names are looked up before the check, so each missing one gets its own "not found"
        // line.
        GameObject tool = Need(toolName), target = Need(targetName);
        if (!tool || !target)
        {
            return;
        }
        WaitBlock();
        // The drag events go to the first begin-drag handler anywhere under the tool, inactive
        // children included, not necessarily to the named object itself.
        Component handler = tool.GetComponentsInChildren<IBeginDragHandler>(true).FirstOrDefault() as Component;
        if (!handler)
        {
            m_out.WriteLine("not draggable: " + toolName);
            return;
        }
        GameObject go = handler.gameObject;
        // The transform watched for settling: the drag script's dragTarget when set, otherwise the
        // handler's own object.
        Transform moved = (handler as UGUIDrag)?.dragTarget ?? (handler as SpriteDrag)?.dragTarget;
        moved = moved ? moved : go.transform;
        Vector2 from = ScreenAt(go), to = ScreenAt(target), at = from;
        Pointer(from, true);
        Send<IBeginDragHandler>(go, h => h.OnBeginDrag(Ptr(at)));
        Frame();
        // The first 10 frames move from the start to the target; the rest hold still on it. With
        // the default hold of 2 s that is 10 + 60 = 70 drag frames, because the Lerp factor is
        // clamped at 1 after step 10.
        int steps = 10, holdFrames = Mathf.RoundToInt(hold * FramesPerSecond);
        for (int i = 1; i <= steps + holdFrames; i++)
        {
            at = Vector2.Lerp(from, to, Mathf.Min(1f, (float)i / steps));
            Pointer(at, true);
            // The lambda reads `at` when Send runs, so each OnDrag gets the position just
            // computed.
            Send<IDragHandler>(go, h => h.OnDrag(Ptr(at)));
            Frame();
        }
        Send<IEndDragHandler>(go, h => h.OnEndDrag(Ptr(at)));
        Pointer(at, false);
        Vector3 last = moved ? moved.position : Vector3.zero;
        // After release, waits until the watched transform has moved less than 1e-4 for three
        // frames in a row. It stops after 300 frames (10 s), or at once if that transform is
        // destroyed.
        for (int i = 0, still = 0; still < 3; i++)
        {
            if (i >= 10 * FramesPerSecond)
            {
                m_out.WriteLine("still moving after 10 s: " + toolName);
                return;
            }
            Frame();
            if (!moved)
            {
                return;
            }
            still = Vector3.Distance(moved.position, last) < 1e-4f ? still + 1 : 0;
            last = moved.position;
        }
    }

    void Click(string name)
    {
        GameObject go = Need(name);
        if (!go)
        {
            return;
        }
        WaitBlock();
        Vector2 at = ScreenAt(go);
        // Unity's raycaster passes over a Graphic whose raycastTarget is off.
        Graphic graphic = go.GetComponent<Graphic>();
        if (!graphic || graphic.raycastTarget)
        {
            // The click reaches handlers on go itself only, never its parents. The frame below
            // runs either way.
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(Ptr(at)));
        }
        Frame();
    }

    // Press on the first point, move through the others (a few frames each), release.
    void Trace(string[] names)
    {
        // Every name is resolved first, so each missing point is reported before the command is
        // dropped.
        GameObject[] points = names.Select(Need).ToArray();
        if (points.Any(p => !p))
        {
            return;
        }
        WaitBlock();
        Vector2 at = ScreenAt(points[0]);
        // Only StandIn's pointer state moves here; no drag events are sent. For "trace A B C" that
        // is 1 press frame, 5 frames per segment and 1 release frame: 12 frames.
        Pointer(at, true);
        Frame();
        foreach (GameObject p in points.Skip(1))
        {
            Vector2 from = at, to = ScreenAt(p);
            for (int i = 1; i <= 5; i++)
            {
                at = Vector2.Lerp(from, to, i / 5f);
                Pointer(at, true);
                Frame();
            }
        }
        Pointer(at, false);
        Frame();
    }

    void Show(string name)
    {
        GameObject go = Need(name);
        if (!go)
        {
            return;
        }
        Vector3 p = go.transform.position;
        string line = $"{go.name} active={go.activeInHierarchy} pos=({F(p.x)}, {F(p.y)}, {F(p.z)})";
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        Graphic graphic = go.GetComponent<Graphic>();
        // A SpriteRenderer takes precedence over a Graphic. The sprite is listed only for a
        // SpriteRenderer or an Image, while alpha is listed for any Graphic.
        Sprite sprite = sr ? sr.sprite : (graphic as Image)?.sprite;
        if (sr || graphic is Image)
        {
            line += " sprite=" + (sprite ? sprite.name : "none");
        }
        if (sr || graphic)
        {
            line += " alpha=" + F(sr ? sr.color.a : graphic.color.a);
        }
        Animator anim = go.GetComponent<Animator>();
        if (anim)
        {
            line += " anim=" + (anim.CurrentState ?? "none");
        }
        m_out.WriteLine(line);
    }

    void State()
    {
        GamePageManager page = GamePageManager.gamePageInstance;
        // Prints "no page" when there is no live page instance.
        m_out.WriteLine(page
            ? $"STEP_1={page.STEP_1} STEP_2={page.STEP_2} STEP_3={page.STEP_3} STEP_4={page.STEP_4} STEP_5={page.STEP_5}"
            : "no page");
        List<BasePopUp> popups = Popups();
        m_out.WriteLine("popups: " + (popups.Count > 0 ? string.Join(" ", popups.Select(Name)) : "none"));
        m_out.WriteLine("block layers: " + BlockLayer.Count);
        m_out.WriteLine("map level: " + UnlockManager.instance.GetUnlockMapLevel());
        m_out.WriteLine("last scene: " + (StandIn.LastSceneRequested ?? "none"));
    }

    GameObject Need(string name)
    {
        GameObject go = Find(name);
        if (!go)
        {
            m_out.WriteLine("not found: " + name);
        }
        return go;
    }

    // Calls f on each active and enabled handler of T on go itself.
    static void Send<T>(GameObject go, Action<T> f)
    {
        // Components that are not Behaviours always receive the call; Behaviours are skipped when
        // disabled or on an inactive object.
        foreach (T h in go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled))
        {
            f(h);
        }
    }

    static List<BasePopUp> Popups() => UnityEngine.Object.FindObjectsOfType<BasePopUp>().ToList();

    /// <summary>
    /// Instantiated popups print under their prefab name, matching the names given to Find.
    /// </summary>
    static string Name(BasePopUp p) => p.name.Replace("(Clone)", "");

    // The middle of go's collider, else its position, in screen pixels.
    static Vector2 ScreenAt(GameObject go)
    {
        Collider2D col = go.GetComponent<Collider2D>();
        // Depth is dropped; only the pixel x and y are used as the pointer position.
        Vector3 p = Camera.main.WorldToScreenPoint(col ? col.bounds.center : go.transform.position);
        return new Vector2(p.x, p.y);
    }

    static void Pointer(Vector2 at, bool down) => StandIn.SetMouse(new Vector3(at.x, at.y, 0), down);

    static PointerEventData Ptr(Vector2 at) => new PointerEventData { position = at };

    /// <summary>
    /// The invariant culture makes "0.5" parse the same in every locale. Negative numbers fail the
    /// check, so the command prints its usage line.
    /// </summary>
    static bool Num(string s, out float v) =>
        float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) && v >= 0;

    /// <summary>
    /// Always two decimals with a dot: 0.9 prints as "0.90".
    /// </summary>
    static string F(float v) => v.ToString("0.00", CultureInfo.InvariantCulture);
}
