using System.Collections.Generic;
using System.Reflection;
using RayFire;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level scene, as the engine would load it from the scene file: one layout for every build
/// index 0 to 24, with the scripts' serialized fields set as the scene sets them. Blank textures
/// and sprites stand in for the art; each board's picture is a pattern.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// The boards' pictures and painted textures share this size; the tests take the pixel total
    /// from it, 400 × 300 = 120000.
    /// </summary>
    public const int PictureWidth = 400, PictureHeight = 300;

    /// <summary>
    /// The scene's UI buttons, by the UiManager method each is wired to.
    /// </summary>
    public static readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();
    public static readonly Dictionary<string, GameObject> Panels = new Dictionary<string, GameObject>();
    public static readonly List<GameObject> Boards = new List<GameObject>();
    public static GameObject Crate, Rock;
    public static Text LevelText, Title;
    public static Image Fill, Logo;

    public static void Build(int buildIndex)
    {
        // Build runs on every scene load. The static lookups are emptied first, or buttons, panels
        // and boards from the previous load would stay in them.
        Buttons.Clear();
        Panels.Clear();
        Boards.Clear();
        new GameObject("GameManager").AddComponent<GameManager>();

        // Camera.main finds the camera by its MainCamera tag, and the tests find the end target,
        // box and effects by tag, so these tags must stay as set.
        GameObject cam = Place(new GameObject("Main Camera") { tag = "MainCamera" }, null, 0, 4, -8);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraController>();
        Place(new GameObject("EndCamTarget") { tag = "EndCamTarget" }, null, 0, 3, 42);

        GameObject player = Place(new GameObject("Player") { tag = "Player" }, null, 0, 0.5f, 0);
        player.AddComponent<Rigidbody>();
        // The player carries a Rigidbody with its trigger collider so that trigger events fire
        // against the trigger boxes, which have no Rigidbody.
        player.AddComponent<BoxCollider>().isTrigger = true;
        Set(player.AddComponent<PencilController>(), "forwardSpeed", 4f, "borders", new Vector2(-2.5f, 2.5f));
        GameObject group = Place(new GameObject("Pencils"), player.transform, 0, 0, 0);
        Set(group.AddComponent<PencilsManager>(), "pencilsOffset", new Vector2(0.3f, -0.4f));
        GameObject detector = Place(new GameObject("ObstaclesDetector"), player.transform, 0, 0, 3);
        detector.AddComponent<Rigidbody>();
        detector.AddComponent<BoxCollider>().isTrigger = true;
        Set(detector.AddComponent<ObstaclesDetector>(), "parent", player.transform);

        GameObject[] effects = { Effect("Spark"), Effect("Splash") };
        // Holder height for each grouped pen, with the pens placed 0.3 apart in x. The tests
        // expect the short third pen to wear out and leave the group during the run.
        float[] holders = { 1f, 1f, 0.3f };
        for (int i = 0; i < holders.Length; i++)
        {
            Place(Pen(effects, Vector3.zero, holders[i], true), group.transform, 0.3f * i, 0, 0);
        }
        // Free pens on the track. The one at z 6 lies straight ahead of the start, so an unsteered
        // run picks it up.
        foreach (Vector3 at in new[] { new Vector3(0, 0.5f, 6), new Vector3(1.5f, 0.5f, 10), new Vector3(0, 0.5f, 28), new Vector3(0.3f, 0.5f, 30) })
        {
            Pen(effects, at, 1, false);
        }

        // Spans x -3 to -1, so only a run steered left meets it.
        Trigger("Obstacle", new Vector3(-2, 0.5f, 16), new Vector3(2, 2, 1));
        GameObject boxHolder = Place(new GameObject("BoxHolder"), null, 0, 0.5f, 24);
        GameObject box = Place(new GameObject("Box") { tag = "Box" }, boxHolder.transform, 0, 0, 0);
        // Spans x -1.1 to 1.1, so a run steered right passes beside the box.
        box.AddComponent<BoxCollider>().size = new Vector3(2.2f, 1, 1);
        box.AddComponent<TransparentBoxController>();
        // At the pencil's speed of 4, a straight run reaches z 36 after about 9 s.
        Trigger("Finish", new Vector3(0, 0.5f, 36), new Vector3(10, 4, 1));

        GameObject boards = Place(new GameObject("ArtBoards"), null, 0, 3, 52);
        var boardsController = boards.AddComponent<ArtBoardsController>();
        for (int i = 0; i < 2; i++)
        {
            // Both boards share one place. Layer 8 matches mask 1 << 8 = 256, so the raycast hits
            // only the boards.
            GameObject board = Place(new GameObject("ArtBoard" + i) { layer = 8 }, boards.transform, 0, 0, 0);
            // The material's texture starts blank and is the canvas being painted. currentTexture
            // is the picture the painted pixels must match.
            board.AddComponent<Renderer>().material = new Material { mainTexture = new Texture2D(PictureWidth, PictureHeight) };
            // 6 by 4.5 keeps the picture's 4:3 ratio (400:300).
            board.AddComponent<BoxCollider>().size = new Vector3(6, 4.5f, 0.1f);
            var target = board.AddComponent<RaycastTarget>();
            target.currentTexture = Picture(i);
            target.mask = 1 << 8;
            Boards.Add(board);
        }
        Set(boardsController, "artBoards", Boards.ToArray(), "finishPlace", Place(new GameObject("FinishPlace"), null, 20, 3, 52).transform);

        GameObject canvas = new GameObject("Canvas");
        var ui = canvas.AddComponent<UiManager>();
        GameObject popUp = Engine.Prefab(new GameObject("PopUpText"));
        popUp.AddComponent<FloatUp>();
        LevelText = Place(new GameObject("LevelText"), canvas.transform, 0, 0, 0).AddComponent<Text>();
        Set(ui, "playPanel", Panel("play", canvas, "startPlay", ui.startPlay), "inGamePanel", Panel("in-game", canvas, null, null),
            "winPanel", Panel("win", canvas, "nextLevel", ui.nextLevel), "loosePanel", Panel("lose", canvas, "retryLevel", ui.retryLevel),
            "levelText", LevelText, "popUpText", popUp);
        // Panel leaves every panel inactive, so only the play panel shows at the start.
        Panels["play"].SetActive(true);

        GameObject progress = Place(new GameObject("Progress"), canvas.transform, 0, 0, 0);
        Fill = Place(new GameObject("Fill"), progress.transform, 0, 0, 0).AddComponent<Image>();
        Set(progress.AddComponent<ArtPaintProgressController>(), "fillImg", Fill);
        GameObject guide = Place(new GameObject("HandGuide"), canvas.transform, 0, 0, 0);
        var guider = guide.AddComponent<HanderGuider>();
        guider.handFinger = Place(new GameObject("HandFinger"), guide.transform, 0, 0, 0);
        guider.greenGrid = Place(new GameObject("GreenGrid"), guide.transform, 0, 0, 0);
        // Stored with the panels so it can be looked up by name in the same way.
        Panels["hand guide"] = guide;
        GameObject title = Place(new GameObject("Title"), canvas.transform, 0, 0, 0);
        Title = title.AddComponent<Text>();
        var titleSwitch = title.AddComponent<TextComponentSwitch>();
        titleSwitch.enText = "Paint the picture";
        titleSwitch.cnText = "画出这幅画";
        GameObject logo = Place(new GameObject("Logo"), canvas.transform, 0, 0, 0);
        Logo = logo.AddComponent<Image>();
        var logoSwitch = logo.AddComponent<PicComponentSwitch>();
        logoSwitch.enSprite = new Sprite { name = "logo_en" };
        logoSwitch.cnSprite = new Sprite { name = "logo_cn" };

        GameObject crate = Crate = Place(new GameObject("Crate"), null, 6, 0.5f, 2);
        var damage = crate.AddComponent<ApplyDamageScript>();
        damage.rigid = crate.AddComponent<RayfireRigid>();
        // Half a unit from the crate, which the tests expect to be within the damage's reach.
        damage.damagePoint = Place(new GameObject("DamagePoint"), null, 5.5f, 0.5f, 2).transform;
        GameObject rock = Rock = Place(new GameObject("Rock"), null, -6, 0.5f, 2);
        // A single triangle with its normals facing -z is enough mesh for the rock to be made
        // breakable.
        rock.AddComponent<MeshFilter>().sharedMesh = new Mesh
        {
            vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0) },
            triangles = new[] { 0, 2, 1 },
            normals = new[] { new Vector3(0, 0, -1), new Vector3(0, 0, -1), new Vector3(0, 0, -1) }
        };
        new GameObject("RigidAdder").AddComponent<AddRigidComponent>().targetObject = rock;
    }

    /// <summary>
    /// A pen, made the way its prefab is: first child the animated model, then its items holder
    /// (holder tall), stroke and ink.
    /// </summary>
    private static GameObject Pen(GameObject[] effects, Vector3 at, float holder, bool inGroup)
    {
        GameObject pen = Place(new GameObject("Pen") { tag = "Pen" }, null, at.x, at.y, at.z);
        Place(new GameObject("Model"), pen.transform, 0, 0, 0).AddComponent<Animator>().enabled = false;
        GameObject items = Place(new GameObject("PenItems"), pen.transform, 0, 0, 0);
        items.transform.localScale = new Vector3(1, holder, 1);
        GameObject stroke = Place(new GameObject("Stroke"), pen.transform, 0, 0, 0);
        stroke.SetActive(false);
        var collider = pen.AddComponent<CapsuleCollider>();
        collider.radius = 0.1f;
        collider.height = 1;
        var manager = pen.AddComponent<PenManager>();
        manager.penInk = Place(new GameObject("Ink"), pen.transform, 0, 0, 0);
        manager.isachild = inGroup;
        return Set(manager, "stroke", stroke, "penItemsHolder", items.transform, "artEffects", effects).gameObject;
    }

    private static GameObject Effect(string name)
    {
        GameObject effect = Engine.Prefab(new GameObject(name) { tag = "Effect" });
        effect.AddComponent<SpriteRenderer>();
        effect.AddComponent<EffectManager>();
        return effect;
    }

    private static void Trigger(string tag, Vector3 at, Vector3 size)
    {
        GameObject go = Place(new GameObject(tag) { tag = tag }, null, at.x, at.y, at.z);
        var collider = go.AddComponent<BoxCollider>();
        collider.isTrigger = true;
        collider.size = size;
    }

    private static GameObject Panel(string name, GameObject canvas, string method, UnityEngine.Events.UnityAction click)
    {
        GameObject panel = Place(new GameObject(name + " panel"), canvas.transform, 0, 0, 0);
        panel.SetActive(false);
        Panels[name] = panel;
        if (method != null)
        {
            Buttons[method] = Place(new GameObject(method), panel.transform, 0, 0, 0).AddComponent<Button>();
            Buttons[method].onClick.AddListener(click);
        }
        return panel;
    }

    /// <summary>
    /// Stripes and a diagonal, all opaque, different for each board.
    /// </summary>
    private static Texture2D Picture(int index)
    {
        var picture = new Texture2D(PictureWidth, PictureHeight);
        var pixels = new Color[PictureWidth * PictureHeight];
        for (int i = 0; i < pixels.Length; i++)
        {
            // Example: pixel 425 gives x 25, y 1. For board 0, x / 20 = 1 is odd and x ≠ y, so the
            // pixel is blue. Adding the index flips the stripes between boards.
            int x = i % PictureWidth, y = i / PictureWidth;
            pixels[i] = (x / 20 + index) % 2 == 0 || x == y ? new Color(0.9f, 0.2f, 0.2f * index) : new Color(0.2f, 0.3f, 0.9f);
        }
        picture.SetPixels(0, 0, PictureWidth, PictureHeight, pixels);
        return picture;
    }

    private static GameObject Place(GameObject go, Transform parent, float x, float y, float z)
    {
        // The parent is set before the position so that the position is taken in the parent's
        // space. Setting the parent afterwards keeps the world position and changes the local one.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Sets serialized fields by name, as the engine fills them from the scene: name, value, ...
    /// </summary>
    private static T Set<T>(T script, params object[] fieldsAndValues)
    {
        // Arguments come in name/value pairs. An odd count throws IndexOutOfRangeException, and an
        // unknown name makes GetField return null, so SetValue throws. Fields are looked up on T,
        // the argument's static type.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
        {
            typeof(T).GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .SetValue(script, fieldsAndValues[i + 1]);
        }
        return script;
    }
}
