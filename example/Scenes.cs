// Unity's part of the game's scene, which the engine stand-in cannot load: the objects, names and
// inspector values the scripts look up, and the wiring the inspector would do. Art is blank.
using System;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects the game's scripts look for, with their names, child paths and
/// inspector values; the small helpers below are shared by every builder, and the scene builders do
/// their work inside Host.Load.
/// </summary>
public static class Scenes
{
    public static Sprite Art(string name, int width = 100, int height = 100)
    {
        // The sprite covers the whole blank texture with its pivot at the centre; only its name
        // tells one such sprite from another.
        var s = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }
    public static Sprite[] Arts(string name, int count)
    {
        var list = new Sprite[count];
        // Names are the base plus the index: Arts("buy_a", 2) gives buy_a0 and buy_a1; a count of
        // 0 gives an empty array.
        for (int i = 0; i < count; i++) list[i] = Art(name + i);
        return list;
    }
    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        // Passing false keeps the new object's local position, rotation and scale at their
        // defaults under the parent, so callers set local values afterwards.
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var c in components) go.AddComponent(c);
        return go;
    }
    /// <summary>
    /// On a fresh object the only T is the one just added, so GetComponent returns it.
    /// </summary>
    public static T Make<T>(string name, Transform parent = null) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();
    public static Button Button(string name, Transform parent, UnityAction onClick = null)
    {
        var b = Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        // An action is wired only when given; buttons made without one, such as MoreAppButton and
        // CloseBtn, get no listener here.
        if (onClick != null) Host.Wire(b.onClick, onClick);
        return b;
    }

    /// <summary>The start screen: title, buttons, recommended apps, the buy panel, the intro and the ads manager.</summary>
    public static StartGame StartScreen()
    {
        // Filled by the builder below; the caller gets null if Host.Load has not run the builder
        // by the time it returns.
        StartGame start = null;
        Host.Load(() =>
        {
            var canvas = Make("Canvas", null, typeof(RectTransform)).transform;
            // The buy panel comes first; BuyPanel also puts its buyBtn on this canvas.
            var buy = BuyPanel(canvas);
            var estimate = Make<Estimate>("Estimate", canvas);
            // RateBtn sits on the canvas outside StartGame, so it is not hidden along with the
            // start screen.
            Button("RateBtn", canvas, estimate.OnClick);

            start = Make<StartGame>("StartGame", canvas);
            // Stays hidden until the intro's animFinished activates it, which is what Launch waits
            // for.
            start.gameObject.SetActive(false);
            // Launch finds the start button by the path "Panel/StartBtn" under StartGame, so this
            // child's name and parent matter.
            var panel = Make("Panel", start.transform, typeof(RectTransform)).transform;
            Button("MoreAppButton", panel);
            // "Map" is the name Launch registers the map scene builder under, so this click leads
            // to MapScene.
            Button("StartBtn", panel, () => Util.CommonUtil.ToScene("Map"));
            Make("Title", panel, typeof(Image)).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 600);
            Button("privacypolicybtn", panel);
            start.sprite = Art("title_en");
            start.sprite_pri = Art("privacy_en");
            // buyContrl is set by field name, and gets the panel built above for this scene.
            Host.Set(start, "buyContrl", buy);
            // Apps has four slots and App_pad five: the loop runs i from 0 to 4, filling App0 to
            // App3 and AppPad0 to AppPad4, all under Panel.
            start.Apps = new recommendApp[4];
            start.App_pad = new recommendApp[5];
            for (int i = 0; i < 5; i++)
            {
                if (i < 4) start.Apps[i] = RecommendApp("App" + i, panel);
                start.App_pad[i] = RecommendApp("AppPad" + i, panel);
            }

            // The intro is a root object outside the canvas, with its AudioSource disabled.
            var intro = Make("GameStartAnim", null, typeof(GameStartAnim), typeof(AudioSource));
            intro.GetComponent<AudioSource>().enabled = false;
            var anim = intro.GetComponent<GameStartAnim>();
            anim.UAC_paopaoqiu = Make<UnityArmatureComponent>("paopaoqiu", intro.transform);
            anim.UAC_qiu = Make<UnityArmatureComponent>("qiu", intro.transform);
            anim.UAC_paopaotu = Make<UnityArmatureComponent>("paopaotu", intro.transform);
            anim.UAC_papoword = Make<UnityArmatureComponent>("papoword", intro.transform);
            // Of the four armatures only paopaoqiu starts inactive.
            anim.UAC_paopaoqiu.gameObject.SetActive(false);
            // The start screen shows once the intro has played.
            var startGo = start.gameObject;
            Host.Wire(anim.animFinished, () => startGo.SetActive(true));

            // AdManager is a root object built along with the start screen.
            Make<AdMagr>("AdManager");
        });
        return start;
    }

    /// <summary>The full-version panel, closed, with its "buyBtn" that opens it.</summary>
    static BuyContrl BuyPanel(Transform canvas)
    {
        // Both StartScreen and MapScene call this, so each scene gets its own panel and its own
        // buyBtn.
        var buy = Make("BuyPanel", canvas, typeof(BuyContrl)).GetComponent<BuyContrl>();
        var bg = Make("Bg", buy.transform, typeof(Image)).transform;
        Button("CloseBtn", bg);
        buy.image = Make<Image>("Image1", bg);
        buy.image2 = Make<Image>("Image2", bg);
        buy.image3 = Make<Image>("Image3", bg);
        // Each of the three images has a two-sprite array: buy_a0 and buy_a1, buy_b0 and buy_b1,
        // buy_c0 and buy_c1.
        buy.sprites = Arts("buy_a", 2);
        buy.sprites2 = Arts("buy_b", 2);
        buy.sprites3 = Arts("buy_c", 2);
        buy.Pricetext = Make<Text>("Price", bg);
        // PayBtn hands this product id to BuyContrl.Pay.
        Button("PayBtn", bg, () => buy.Pay("com.example.app.fullversion"));
        // buyBtn is the panel's sibling on the canvas rather than its child, so deactivating the
        // panel below does not hide it.
        buy.ShopBtn = Button("buyBtn", canvas, buy.Open).gameObject;
        buy.gameObject.SetActive(false);

        return buy;
    }

    static recommendApp RecommendApp(string name, Transform parent)
    {
        // Each slot is an Image with a recommendApp and a child "more" that starts hidden.
        var app = Make(name, parent, typeof(Image), typeof(recommendApp)).GetComponent<recommendApp>();
        Make("more", app.transform, typeof(Image)).SetActive(false);
        return app;
    }

    /// <summary>A launch as the player sees it: the start screen and intro, then the start button loads the map scene.</summary>
    public static Town Launch(params string[] rooms)
    {
        // map stays null until the Map builder runs, which happens only after the start button is
        // clicked.
        Town map = null;
        // Prefabs are registered before either scene is built.
        Prefabs();
        // Extra room names pass through to MapScene, which always puts Bedroom first.
        Host.RegisterScene("Map", () => map = MapScene(rooms));
        var start = StartScreen();
        // Runs frames until the intro's animFinished has activated StartGame, with 10 as the
        // limit.
        Host.RunUntil(() => start.isActiveAndEnabled, 10);
        // The click goes through the Button, so its onClick runs Util.CommonUtil.ToScene("Map").
        Host.Click(start.transform.Find("Panel/StartBtn").GetComponent<Button>());
        // Two steps follow the click; if the map builder has not run by then, null is returned.
        Host.Step();
        Host.Step();
        return map;
    }

    /// <summary>The prefabs the scripts load from Resources, as Unity's asset database would give them.</summary>
    public static void Prefabs()
    {
        // eat and smoke are bare particle-system prefabs.
        Host.Prefab("eat", p => p.AddComponent<ParticleSystem>());
        Host.Prefab("smoke", p => p.AddComponent<ParticleSystem>());
        // The generic food prefab gets FoodId -1; the four dishes get 19 to 22.
        FoodPrefab("Prefabs/food", -1);
        FoodPrefab("Prefabs/Yinliao_1", 19);
        FoodPrefab("Prefabs/pisa", 20);
        FoodPrefab("Prefabs/Hanbao1_1", 21);
        FoodPrefab("Prefabs/Yimian1_1", 22);
    }

    /// <summary>A dish: its plate sprite and box, with two child sprites (Food draws ids 19 and 21 on the first, 20 and 22 on the second).</summary>
    static void FoodPrefab(string path, int id)
    {
        Host.Prefab(path, p =>
        {
            // Each dish's sprite is 80 by 80 and named after the prefab object.
            p.AddComponent<SpriteRenderer>().sprite = Art(p.name, 80, 80);
            p.AddComponent<BoxCollider>();
            // Marked as food, one of the types Contaniner_Hand accepts.
            p.AddComponent<OrderContrl>().type = ObjType.food;
            p.AddComponent<ModelDrag>();
            p.AddComponent<Food>().FoodId = id;
            Make("Layer0", p.transform, typeof(SpriteRenderer));
            Make("Layer1", p.transform, typeof(SpriteRenderer));
        });
    }

    /// <summary>What the map scene's builder hands back.</summary>
    public class Town
    {
        public SceneContrl SceneContrl;
        public Camera Camera;
        public GameObject Choice, Room;
        /// <summary>
        /// Door, Back and Room refer to the first room, Bedroom, only; other rooms are reached
        /// through SceneContrl.sceneNames.
        /// </summary>
        public GoSceneButton Door, Back, OpenTray, CloseTray;
        public ScrollAnimation Tray;
        public Transform Grid;
        public OrderContrl Character, Character2;
        public global::Map Background;
        public MapOnClick Sign;
    }

    /// <summary>
    /// The map scene: SceneContrl with its cameras and panels, "Choice" with a door into one room,
    /// the room "Bedroom" (and any other rooms named) with its Ground and a back button, and the tray
    /// holding two characters.
    /// </summary>
    public static Town MapScene(params string[] rooms)
    {
        // Bedroom is always prepended: MapScene("Kitchen") builds Bedroom then Kitchen; names are
        // not deduplicated, so passing "Bedroom" builds two rooms of that name.
        rooms = new[] { "Bedroom" }.Concat(rooms).ToArray();
        var map = new Town();
        Host.Load(() =>
        {
            // Root objects named eat, Cloth and ChangeClothes, each carrying the component given.
            Make("eat", null, typeof(ParticleSystem));
            Make("Cloth", null, typeof(Cloth));
            Make("ChangeClothes", null, typeof(ParticleSystem));
            // UICamera and Main Camera both start at (0, 0, -10).
            var ui = Make("UICamera", null, typeof(Camera));
            ui.transform.position = new Vector3(0, 0, -10);

            var sc = Make<SceneContrl>("SceneContrl");
            map.SceneContrl = sc;
            var cam = Make("Main Camera", null, typeof(Camera), typeof(MoveCamera), typeof(DayandNight));
            // The MainCamera tag lets Camera.main find this camera.
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            map.Camera = cam.GetComponent<Camera>();
            var move = cam.GetComponent<MoveCamera>();
            move.sensitivityAmt = 1;
            // UseSpring is set by field name.
            Host.Set(move, "UseSpring", true);
            // On the map the view stays put and the map itself scrolls; ToScene turns this on in a room.
            move.enabled = false;
            sc.MainCamera = cam;
            // Thirty-two clips, sound0 to sound31, in list order, so clip i is named sound i.
            for (int i = 0; i < 32; i++) sc.clips.Add(Host.Clip("sound" + i, 1));

            var canvas = Make("Canvas", null, typeof(RectTransform)).transform;
            // The loading, count and timer panels and the Mask all start inactive.
            sc.LoadingPanel = LoadingPanel(canvas);
            sc.CountPanel = CountPanel(canvas);
            sc.TimerPanel = TimerPanel(canvas);
            sc.gb = Make("Mask", canvas);
            sc.gb.SetActive(false);
            // A second buy panel with its own buyBtn, this time on the map's canvas.
            Host.Set(sc, "buyContrl", BuyPanel(canvas));

            map.Choice = Make("Choice", null, typeof(Choice));
            var cloud = Make("Cloud", map.Choice.transform, typeof(SpriteRenderer));
            // Cloud sits at (0, 3, 1) under Choice; DayAndNightArt later finds it by the name
            // "Cloud".
            cloud.transform.localPosition = new Vector3(0, 3, 1);
            map.Background = Make("map", map.Choice.transform, typeof(BoxCollider), typeof(global::Map)).GetComponent<global::Map>();
            map.Background.transform.localPosition = new Vector3(0, 0, 20);
            // The background's collider is 48 by 10; Half2 is placed 24 units right of Half1.
            map.Background.GetComponent<BoxCollider>().size = new Vector3(48, 10, 1);
            Make("Half1", map.Background.transform);
            Make("Half2", map.Background.transform).transform.localPosition = new Vector3(24, 0, 0);
            map.Sign = Make("Sign", map.Choice.transform, typeof(BoxCollider), typeof(MapOnClick)).GetComponent<MapOnClick>();
            map.Sign.transform.localPosition = new Vector3(-4, 1, 1);
            var board = Make("Board", map.Sign.transform);
            Make("Text", board.transform, typeof(SpriteRenderer));
            // Sign gets its Android and AppName fields set by name, and two sprites, sign_cn and
            // sign_en.
            Host.Set(map.Sign, "Android", "https://www.example.com/sign");
            Host.Set(map.Sign, "AppName", "sign");
            map.Sign.sprite1 = Art("sign_cn");
            map.Sign.sprite2 = Art("sign_en");
            // Choice is entry 0, so sceneNames lists the map first and then each room in the order
            // built.
            var names = new System.Collections.Generic.List<SceneName> { new SceneName { Name = "Choice", Scene = map.Choice } };
            for (int i = 0; i < rooms.Length; i++)
            {
                string name = rooms[i];
                var room = Make(name);
                var ground = Make("Ground", room.transform, typeof(LinearEquation));
                ground.tag = "Ground";
                // Each room's Ground, tagged Ground, has three Points at x -30, 0 and 30, all at y
                // -3.
                foreach (var x in new[] { -30f, 0f, 30f }) Make("Point", ground.transform).transform.localPosition = new Vector3(x, -3, 0);
                // Doors step left by 2 from x 3: Bedroom's at 3, a second room's at 1, a third's
                // at -1. name is declared inside the loop, so each door and back button captures
                // its own room's name.
                var door = Clickable(name + "Door", map.Choice.transform, new Vector3(3 - 2 * i, 0, 1), () => sc.ToScene(name));
                // The back button sits inside the room at (-7, 4, 1) and is hidden along with it.
                var back = Clickable("BackBtn", room.transform, new Vector3(-7, 4, 1), () => sc.BackScene(name));
                // Every room starts inactive while Choice stays active, so Program's report names
                // Choice as the active room at first.
                room.SetActive(false);
                names.Add(new SceneName { Name = name, Scene = room });
                // Only the first room, Bedroom, is kept on Town.
                if (i == 0) { map.Room = room; map.Door = door; map.Back = back; }
            }
            sc.sceneNames = names.ToArray();

            // Must follow the loop: DayAndNightArt parents backgrounds under map.Room and finds
            // Cloud under Choice.
            DayAndNightArt(cam.GetComponent<DayandNight>(), map);
            // Tray needs map.SceneContrl, which was set at the start of this builder.
            Tray(map, cam.transform);
        });
        return map;
    }

    /// <summary>A world-space button: a collider whose tap raises GoSceneButton.OnClick.</summary>
    public static GoSceneButton Clickable(string name, Transform parent, Vector3 localPosition, UnityAction onClick)
    {
        // A world-space button is a SpriteRenderer, a BoxCollider for taps to hit, and a
        // GoSceneButton whose OnClick gets the action.
        var go = Make(name, parent, typeof(SpriteRenderer), typeof(BoxCollider), typeof(GoSceneButton));
        go.transform.localPosition = localPosition;
        var button = go.GetComponent<GoSceneButton>();
        Host.Wire(button.OnClick, onClick);
        return button;
    }

    static GameObject LoadingPanel(Transform canvas)
    {
        var panel = Make("LoadingPanel", canvas, typeof(LoadingAnimation));
        // Five images, Image0 to Image4, and sprite lists of 3, 2 and 2 sprites set by field name.
        for (int i = 0; i < 5; i++) Make("Image" + i, panel.transform, typeof(Image));
        var loading = panel.GetComponent<LoadingAnimation>();
        Host.Set(loading, "sprites1", new System.Collections.Generic.List<Sprite>(Arts("loading_a", 3)));
        Host.Set(loading, "sprites2", new System.Collections.Generic.List<Sprite>(Arts("loading_b", 2)));
        Host.Set(loading, "sprites3", new System.Collections.Generic.List<Sprite>(Arts("loading_c", 2)));
        panel.SetActive(false);
        return panel;
    }

    static GameObject CountPanel(Transform canvas)
    {
        var go = Make("CountPanel", canvas, typeof(CountPanel));
        var panel = go.GetComponent<CountPanel>();
        // Four count sprites and three number sprites, two Image slots of each kind, and two tips
        // objects, Tips_cn and Tips_en.
        panel.sprites = Arts("count", 4);
        panel.sprites_num = Arts("num", 3);
        panel.Srs = new[] { Make<Image>("Sr0", go.transform), Make<Image>("Sr1", go.transform) };
        panel.Srs_num = new[] { Make<Image>("Num0", go.transform), Make<Image>("Num1", go.transform) };
        panel.Tips = new[] { Make("Tips_cn", go.transform), Make("Tips_en", go.transform) };
        go.SetActive(false);
        return go;
    }

    static GameObject TimerPanel(Transform canvas)
    {
        var go = Make("TimerPanel", canvas, typeof(TimePanel));
        var panel = go.GetComponent<TimePanel>();
        panel.Tips = Make<Image>("Tips", go.transform);
        // The English tips sprite goes on TimePanel next to its Tips image and Time text.
        panel.Tips_en = Art("timer_en");
        panel.TimeText = Make<Text>("Time", go.transform);
        go.SetActive(false);
        return go;
    }

    /// <summary>The backgrounds DayandNight fades: the map's here, the other rooms' in a holder of their own.</summary>
    static void DayAndNightArt(DayandNight dn, Town map)
    {
        // Light is a child of the camera, coloured clear.
        Make("Light", dn.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().color = Color.clear;
        var choice = map.Choice.transform;
        // OtherRooms is a root holder for the art of rooms this builder does not make.
        var rooms = Make("OtherRooms").transform;
        SpriteRenderer Sr(string name, Transform parent) => Make<SpriteRenderer>(name, parent);
        // Pair makes an object with Sun and Moon children.
        Transform Pair(string name, Transform parent)
        {
            var t = Make(name, parent).transform;
            Make("Sun", t); Make("Moon", t);
            return t;
        }
        Host.Set(dn, "BG_Choice_Day", Sr("BG_Day", choice));
        Host.Set(dn, "BG_Choice_Night", Sr("BG_Night", choice));
        Host.Set(dn, "SunAndMoon_Choice", Pair("SunAndMoon", choice));
        Host.Set(dn, "Lights", new[] { Sr("Light1", choice), Sr("Light2", choice) });
        // Cloud must exist under Choice with that name; Find returns null otherwise.
        Host.Set(dn, "MoveCloud", choice.Find("Cloud").GetComponent<SpriteRenderer>());
        Host.Set(dn, "MoveCloud_Day", Art("cloud_day"));
        Host.Set(dn, "MoveCloud_Night", Art("cloud_night"));
        // These four backgrounds go under the first room only.
        foreach (var f in new[] { "BG_Day", "BG_Day2", "BG_Night", "BG_Night2" }) Host.Set(dn, f, Sr(f, map.Room.transform));
        foreach (var f in new[] { "night_bg_hall", "day_bg_hall", "Cloud_day_1", "Cloud_day_2", "Cloud_night_1", "Cloud_night_2" }) Host.Set(dn, f, Sr(f, rooms));
        Host.Set(dn, "SunAndMoon_Hall", Pair("SunAndMoon_Hall", rooms));
        // These four are plain objects with no renderer.
        foreach (var f in new[] { "Sun_HawkerStalls", "Moon_HawkerStalls", "Sun_lt", "Moon_lt" }) Host.Set(dn, f, Make(f, rooms));
    }

    /// <summary>
    /// The tray, on a canvas that moves with the main camera: "Scroll View" (ScrollRect and
    /// ScrollAnimation) holding "Grid" (FitScroll) and "Banshi_4", the drop area; closed, with its
    /// open and close buttons, and one character in the grid.
    /// </summary>
    static void Tray(Town map, Transform cam)
    {
        // As a child of the camera the tray canvas follows every camera move; its 0.01 scale makes
        // 100 canvas units one world unit across, while depth stays unscaled.
        var canvas = Make("TrayCanvas", cam, typeof(RectTransform)).transform;
        canvas.localPosition = new Vector3(0, -3.8f, 10);
        canvas.localScale = new Vector3(0.01f, 0.01f, 1);
        var view = Make("Scroll View", canvas, typeof(RectTransform), typeof(ScrollRect), typeof(ScrollAnimation));
        var tray = view.GetComponent<ScrollAnimation>();
        // Anchored 700 units down, the tray starts closed.
        tray.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -700);
        map.Tray = tray;
        // SceneContrl and Town share this one ScrollAnimation.
        map.SceneContrl.scrollAnimation = tray;
        var grid = Make("Grid", view.transform, typeof(RectTransform), typeof(FitScroll));
        grid.transform.localPosition = new Vector3(0, 150, 0);
        // Grid's scale of 100 undoes the canvas's 0.01 in x and y, so characters under Grid use
        // world units: x of 1 or -1 puts them one world unit either side.
        grid.transform.localScale = new Vector3(100, 100, 1);
        map.Grid = grid.transform;
        var banshi = Make("Banshi_4", view.transform, typeof(BoxCollider));
        // Just behind the characters in depth, so a touch reaches them first and a drop overlaps it.
        banshi.transform.localPosition = new Vector3(0, 0, 100);
        // Scaled by the canvas, this box is 18 by 2.5 world units across; its depth keeps 200,
        // spanning local z 0 to 200.
        banshi.GetComponent<BoxCollider>().size = new Vector3(1800, 250, 200);

        // Both buttons are direct children of the camera, not the canvas, so their positions are
        // camera-local world units: open at (8, -4.3, 9), close at (8, -1, 9).
        tray.OpenBtn = Clickable("OpenBtn", cam, new Vector3(8, -4.3f, 9), tray.OpenScroll).gameObject;
        // Town keeps OpenBtn's GoSceneButton; tray.OpenBtn holds only its GameObject.
        map.OpenTray = tray.OpenBtn.GetComponent<GoSceneButton>();
        map.CloseTray = Clickable("CloseBtn", cam, new Vector3(8, -1, 9), tray.Close);
        // Only the close button gets a sprite, 50 by 50.
        map.CloseTray.GetComponent<SpriteRenderer>().sprite = Art("close", 50, 50);

        // Two characters, Houzi and Gou, sit side by side in the grid with Canmove off.
        map.Character = Character("Houzi", grid.transform);
        map.Character.transform.localPosition = new Vector3(-1, -1, 0);
        map.Character.drag.Canmove = false;
        map.Character2 = Character("Gou", grid.transform);
        map.Character2.transform.localPosition = new Vector3(1, -1, 0);
        map.Character2.drag.Canmove = false;
    }

    /// <summary>
    /// A character as the prefab has it: Head (with its face armature, GlassesPos), Body, arms with
    /// their hand points, legs, Mouth, "tips", "box" and the tray chair "yizi".
    /// </summary>
    public static OrderContrl Character(string name, Transform parent)
    {
        var go = Make(name, parent, typeof(RectTransform), typeof(BoxCollider), typeof(AudioSource));
        // The rect is 2 by 3 and the 3D collider 1.6 by 2.4, thin in depth.
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 3);
        go.GetComponent<BoxCollider>().size = new Vector3(1.6f, 2.4f, 0.2f);
        go.AddComponent<ModelDrag>();
        go.AddComponent<ScrollItem>();
        var order = go.AddComponent<OrderContrl>();
        order.type = ObjType.human;
        go.AddComponent<character>();
        // order.drag is the ModelDrag added above; Tray turns its Canmove off.
        order.drag = go.GetComponent<ModelDrag>();
        var t = go.transform;
        // Head has a 2D collider 1.2 by 0.8, centred 0.8 above the character's origin.
        var head = Make("Head", t, typeof(BoxCollider2D));
        head.transform.localPosition = new Vector3(0, 0.8f, 0);
        head.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.8f);
        Make("Armature", head.transform, typeof(DragonBones.UnityArmatureComponent));
        Make("GlassesPos", head.transform).transform.localPosition = new Vector3(0, 0.1f, 0);
        var body = Make("Body", t);
        Make<SpriteRenderer>("Cloth", body.transform).sprite = Art("body", 80, 80);
        // Arms sit at x -0.6 and 0.6, legs at x -0.3 and 0.3 with y -0.8; each gets a Skin sprite
        // named after the limb in lower case (larm, rarm, lleg, rleg) and an empty Cloth.
        foreach (var (limb, x, y) in new[] { ("LArm", -0.6f, 0f), ("RArm", 0.6f, 0f), ("LLeg", -0.3f, -0.8f), ("RLeg", 0.3f, -0.8f) })
        {
            var l = Make(limb, t);
            l.transform.localPosition = new Vector3(x, y, 0);
            Make<SpriteRenderer>("Skin", l.transform).sprite = Art(limb.ToLower(), 30, 60);
            Make<SpriteRenderer>("Cloth", l.transform);
            // Only arms get a child named C plus the limb: CLArm and CRArm.
            if (limb.EndsWith("Arm")) Make("C" + limb, l.transform);
        }
        Make("Mouth", t).transform.localPosition = new Vector3(0, 0.6f, 0);
        var tips = Make("tips", t);
        tips.transform.localPosition = new Vector3(0.8f, 1.6f, 0);
        Make<SpriteRenderer>("Wish", tips.transform);
        // tips, with its Wish sprite, starts hidden.
        tips.SetActive(false);
        // box has a 2D collider the same 1.6 by 2.4 as the root's 3D collider.
        Make("box", t, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(1.6f, 2.4f);
        Make("yizi", t);
        return order;
    }
}
