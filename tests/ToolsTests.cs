/*
 * Exercises the drag components directly on the StandIn engine, without a level. Each test calls
 * Fresh to reset the engine and the store and add a main camera, then builds its objects by hand.
 * At turns world points into pointer events through that camera. Frames advances time in 1/30 s
 * steps, so per-frame hover checks and return tweens run. The tests count UnityEvent listeners and
 * action calls to show exactly when hover, start, end and tween events fire.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The drag tools on the stand-in engine: hover, return, scribble completion, locks.
public class ToolsTests
{
    static void Fresh()
    {
        StandIn.Reset();
        AppStore.Reset();
        // The camera is made after StandIn.Reset so it belongs to the fresh scene. At relies on
        // Camera.main finding it by its MainCamera tag.
        GameObject cam = new GameObject("Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            StandIn.Frame(1 / 30f);
        }
    }

    static PointerEventData At(float x, float y)
    {
        // The world point lies at z 0, and only the screen x and y are kept for the event
        // position.
        Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        return new PointerEventData { position = new Vector2(s.x, s.y) };
    }

    static GameObject Child(string name, Transform parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    // A bar tool at (-3, -2) whose drag target is its child, and a target box at (2, 1).
    static CollisionTriggerTool Tool(out BoxCollider2D target)
    {
        // Built inactive, as a scene is, so the fields are set before Awake.
        GameObject root = new GameObject("Root");
        root.SetActive(false);
        // The layout is Root, then Bar at the origin, then Tool at (-3, -2) with a DragTarget
        // child at the same point. The Target box is parentless at (2, 1), outside Root.
        Transform bar = Child("Bar", root.transform, 0, 0).transform;
        GameObject go = Child("Tool", bar, -3, -2);
        Child("DragTarget", go.transform, -3, -2);
        // The child is the drag target, so the Tool object itself stays put while the child is
        // moved.
        go.AddComponent<UGUIDrag>().dragTarget = go.transform.Find("DragTarget");
        CollisionTriggerTool tool = go.AddComponent<CollisionTriggerTool>();
        target = Child("Target", null, 2, 1).AddComponent<BoxCollider2D>();
        tool.colliders = new Collider2D[] { target };
        root.SetActive(true);
        return tool;
    }

    [Fact]
    public void HoverEachFrameOnlyOverAnEnabledCollider()
    {
        Fresh();
        CollisionTriggerTool tool = Tool(out BoxCollider2D target);
        UGUIDrag drag = tool.drager;
        int hovers = 0, starts = 0;
        tool.onHover.AddListener(t => hovers++);
        tool.onStartDrag.AddListener(t => starts++);

        drag.OnBeginDrag(At(-3, -2));
        Frames(2);
        Assert.Equal(1, starts);
        // Two frames at the start point, away from the box, raise the start event once and no
        // hovers.
        Assert.Equal(0, hovers);
        // While dragged, the target is lifted from Tool up to Root, and prevParent keeps Tool so
        // the target can go back later.
        Assert.Equal("Root", drag.dragTarget.parent.name);
        Assert.Equal("Tool", drag.prevParent.name);

        drag.OnDrag(At(2, 1));
        Assert.Equal(2f, drag.triggerPos.position.x, 3);
        Frames(3);
        // Over the box, hover fires on every frame, so 3 frames give 3 hovers, and currentCollider
        // is the box.
        Assert.Equal(3, hovers);
        Assert.Same(target, tool.currentCollider);

        // A disabled collider gets no hovers: the count stays 3 for two frames and rises to 4 on
        // the first frame after re-enabling.
        target.enabled = false;
        Frames(2);
        Assert.Equal(3, hovers);

        target.enabled = true;
        Frames(1);
        Assert.Equal(4, hovers);
    }

    [Fact]
    public void ReleaseGoesBackAndRaisesTweenOverWhenHome()
    {
        Fresh();
        CollisionTriggerTool tool = Tool(out BoxCollider2D target);
        UGUIDrag drag = tool.drager;
        int ends = 0, overs = 0;
        drag.OnEndDragAction += (d, e) => ends++;
        drag.OnTweenOverAction += d => overs++;

        drag.OnBeginDrag(At(-3, -2));
        drag.OnDrag(At(2, 1));
        Frames(1);
        drag.OnEndDrag(At(2, 1));
        Assert.Equal(1, ends);
        Assert.False(drag.isDragging);
        // After 4 frames, or 0.13 s, the return tween is still under way. By 14 frames it has
        // reached (-3, -2), gone back under Tool and fired TweenOver once.
        Frames(4);
        Assert.Equal(0, overs);
        Assert.NotEqual(-3f, drag.dragTarget.position.x, 3);

        Frames(10);
        Assert.Equal(1, overs);
        Assert.Equal(new Vector3(-3, -2, 0), drag.dragTarget.position);
        Assert.Equal("Tool", drag.dragTarget.parent.name);

        // BackPosition(0) puts it home at once and ends the drag.
        drag.OnBeginDrag(At(2, 1));
        Frames(1);
        drag.BackPosition(0);
        Assert.Equal(2, overs);
        Assert.False(drag.isDragging);
        Assert.Equal(new Vector3(-3, -2, 0), drag.dragTarget.position);
        // The OnEndDrag after BackPosition(0) starts no second return: 15 frames later overs is
        // still 2.
        drag.OnEndDrag(At(2, 1));
        Frames(15);
        Assert.Equal(2, overs);

        // A disabled drag does not move.
        tool.SetDragEnable(false);
        drag.OnBeginDrag(At(2, 1));
        Assert.False(drag.isDragging);
        Assert.Equal(new Vector3(-3, -2, 0), drag.dragTarget.position);
    }

    [Fact]
    public void ScribbleCompletesAtItsThresholdOnceUntilReset()
    {
        Fresh();
        ScribbleCheckData data = new GameObject("Face").AddComponent<ScribbleCheckData>();
        // Four points one unit from the origin, on each axis. With threshold 0.5, two of the four
        // must be covered.
        data.points = new[] { new Vector3(-1, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, -1, 0) };
        data.threshold = 0.5f;
        data.radius = 0.2f;
        GameObject go = new GameObject("Foam");
        UGUIDrag drag = go.AddComponent<UGUIDrag>();
        FoamTool foam = go.AddComponent<FoamTool>();
        foam.ResetCheckData(data);
        int done = 0;
        foam.onComplete.AddListener(f => done++);

        // Beginning at (-1, 0) and holding for two frames does not complete.
        drag.OnBeginDrag(At(-1, 0));
        Frames(2);
        Assert.Equal(0, done);

        // The stroke from (-1, 0) to (1, 0) covers the second point: half of them.
        drag.OnDrag(At(1, 0));
        Frames(1);
        Assert.Equal(1, done);
        // A further stroke up to (0, 1) raises nothing, since completion fires once until reset.
        drag.OnDrag(At(0, 1));
        Frames(2);
        Assert.Equal(1, done);

        // ResetStatus clears the progress. The move to (0, 0.5) is not enough, and only the next
        // one, to (0, -1), raises the second completion.
        foam.ResetStatus();
        drag.OnDrag(At(0, 0.5f));
        Frames(1);
        Assert.Equal(1, done);
        drag.OnDrag(At(0, -1));
        Frames(1);
        Assert.Equal(2, done);
    }

    [Fact]
    public void SpriteToolHoversAndGoesBackWhileABareSpriteDragStaysWhereDropped()
    {
        Fresh();
        GameObject besom = Child("Besom", null, -2, 0);
        besom.AddComponent<BoxCollider2D>();
        SpriteDrag drag = besom.AddComponent<SpriteDrag>();
        SpriteCollisionTriggerTool tool = besom.AddComponent<SpriteCollisionTriggerTool>();
        BoxCollider2D leaf = Child("Leaf", null, 2, 0).AddComponent<BoxCollider2D>();
        tool.colliders = new Collider2D[] { leaf };
        int hovers = 0, backs = 0;
        tool.onHover.AddListener(t => hovers++);
        drag.OnTweenBackAction += d => backs++;

        // SpriteDrag moves the Besom object itself. Over the leaf it hovers on the first frame,
        // and after release it tweens back to (-2, 0) within 15 frames, raising OnTweenBackAction
        // once.
        drag.OnBeginDrag(At(-2, 0));
        drag.OnDrag(At(2, 0));
        Frames(1);
        Assert.Equal(1, hovers);
        Assert.Same(leaf, tool.hoverCollider2D);
        drag.OnEndDrag(At(2, 0));
        Frames(15);
        Assert.Equal(1, backs);
        Assert.Equal(new Vector3(-2, 0, 0), besom.transform.position);

        // A sticker: its origin sits at the pointer plus dragOffset, in front while dragged.
        SpriteDrag sticker = Child("Sticker", null, 0, 0).AddComponent<SpriteDrag>();
        sticker.isDragOriginPoint = true;
        sticker.dragOffset = new Vector2(-0.25f, 0.25f);
        sticker.dragOffsetZ = -1;
        sticker.OnBeginDrag(At(0, 0));
        sticker.OnDrag(At(1, 1));
        Assert.Equal(-1f, sticker.transform.position.z, 3);
        sticker.OnEndDrag(At(1, 1));
        Frames(15);
        // Released with the pointer at (1, 1), the offset (-0.25, 0.25) puts the origin at (0.75,
        // 1.25). It stays there, and z returns to 0 from the -1 used while dragging.
        Assert.Equal(0.75f, sticker.transform.position.x, 3);
        Assert.Equal(1.25f, sticker.transform.position.y, 3);
        Assert.Equal(0f, sticker.transform.position.z, 3);
    }

    [Fact]
    public void LockedToolDoesNotDragAndOpensTheStoreUntilUnlocked()
    {
        Fresh();
        GameObject store = new GameObject("IapPopUp");
        // The popup object is registered as the IapPopUp resource before the tool is built.
        // Finding exactly one IapPopUp afterwards shows that the drag attempt opened it.
        StandIn.AddResource("IapPopUp", store);
        store.AddComponent<IapPopUp>();
        CollisionTriggerTool tool = Tool(out BoxCollider2D target);
        tool.iapShopType = IapPopUp.IapShopType.Full_Level;
        int hovers = 0;
        tool.onHover.AddListener(t => hovers++);

        tool.drager.OnBeginDrag(At(2, 1));
        tool.drager.OnDrag(At(2, 1));
        // The locked tool ignores the drag: it is not dragging, the target stays at home, and two
        // frames bring no hover.
        Assert.False(tool.drager.isDragging);
        Assert.Equal(new Vector3(-3, -2, 0), tool.drager.dragTarget.position);
        Assert.Single(Object.FindObjectsOfType<IapPopUp>());
        Frames(2);
        Assert.Equal(0, hovers);

        // After Unlock, beginning a drag at the box position hovers on the very first frame.
        tool.Unlock();
        tool.drager.OnBeginDrag(At(2, 1));
        Frames(1);
        Assert.Equal(1, hovers);
    }
}
