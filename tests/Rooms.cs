// The rooms' own children, as the scene has them: what each room's script and the minigames look up by
// name, and the inspector values they read. Art is blank.
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

public static class Rooms
{
    /// <summary>An armature that is tapped through its ModelButton.</summary>
    public static UnityArmatureComponent Tappable(string path, Transform parent, Vector3 position) =>
        Button3D(path, parent, position).gameObject.AddComponent<UnityArmatureComponent>();

    /// <summary>A ModelButton at the end of a path of children, made as needed.</summary>
    public static ModelButton Button3D(string path, Transform parent, Vector3 position)
    {
        Transform t = parent;
        foreach (var part in path.Split('/')) t = t.Find(part) ?? Make(part, t).transform;
        t.position = position;
        return t.gameObject.AddComponent<ModelButton>();
    }

    public static SpriteRenderer Sprite(string name, Transform parent, Vector3 localPosition, int w = 100, int h = 100)
    {
        var sr = Make<SpriteRenderer>(name, parent);
        sr.sprite = Art(name, w, h);
        sr.transform.localPosition = localPosition;
        return sr;
    }

    /// <summary>
    /// The hawker stalls: four stalls and the tree, and under the main camera "GameCamera" with the four
    /// cooking minigames in the order the stalls open them (burger, cake, noodles, sushi), its two
    /// particle effects, and the "box" that covers the room while a minigame is open.
    /// </summary>
    public static void HawkerStalls(Transform room, Camera camera, Transform dishes)
    {
        var games = Make("GameCamera", camera.transform).transform;
        games.localPosition = new Vector3(0, 0, 5);
        var box = Make("box", camera.transform, typeof(BoxCollider));
        box.transform.localPosition = new Vector3(0, 0, 5.5f);
        box.GetComponent<BoxCollider>().size = new Vector3(20, 12, 0.1f);
        box.SetActive(false);
        var panel = Make("Panel", camera.transform);
        panel.SetActive(false);
        Burger(games, dishes, panel);
        Cake(games, dishes, panel);
        Noodles(games, dishes, panel);
        Sushi(games, dishes, panel);
        Make("bulingbuling", games, typeof(ParticleSystem));
        Make("chenggong", games, typeof(ParticleSystem));

        var stalls = room.gameObject.AddComponent<HawkerStallsEvents>();
        Host.Set(stalls, "sprites", new List<Sprite>(Arts("need", 6)));
        Tappable("ss/Pai2_21/shousi", room, new Vector3(-6, 1, 2));
        Tappable("ship/desk/zhongcan", room, new Vector3(-3, 1, 2));
        Tappable("hb/Pai3_1/hanbao", room, new Vector3(0, 1, 2));
        Tappable("td/Pai4_2/bingqilin", room, new Vector3(3, 1, 2));
        Tappable("da_you_shu", room, new Vector3(6, 1, 2));
    }

    static Transform Game<T>(string name, Transform games) where T : Component
    {
        var game = Make(name, games, typeof(T)).transform;
        game.gameObject.SetActive(false);
        return game;
    }

    static T Draggable<T>(string name, Transform parent, Vector3 localPosition) where T : Component
    {
        var sr = Sprite(name, parent, localPosition, 80, 80);
        sr.gameObject.AddComponent<BoxCollider>();
        return sr.gameObject.AddComponent<T>();
    }

    /// <summary>MakeHamburg: the plate "Hanbao_1" with the layers and the top bun, and "btn" with the layer to drag.</summary>
    static void Burger(Transform games, Transform dishes, GameObject panel)
    {
        var game = Game<MakeHamburg>("hamburger", games);
        var make = game.GetComponent<MakeHamburg>();
        var plate = Make("Hanbao_1", game).transform;
        plate.localPosition = new Vector3(-4.76f, -1.91f, 0);
        var layers = Make("Layers", plate).transform;
        for (int i = 0; i < 4; i++) Sprite("layer" + i, layers, new Vector3(0, 0.5f * i, 0)).color = new Color(1, 1, 1, 0);
        Sprite("bun", plate, new Vector3(-0.1740801f, 1.84f, 0));
        var btn = Make("btn", game).transform;
        btn.localPosition = new Vector3(5, -1.54f, 0);
        var buttons = Arts("burger_btn", 3);
        Draggable<HamburgItem>("layer", btn, Vector3.zero).GetComponent<SpriteRenderer>().sprite = buttons[0];
        Host.Set(make, "sprites", new List<Sprite>(buttons));
        Host.Set(make, "parent", dishes);
        make.sprite = Art("burger", 90, 90);
        make.panel = panel;
    }

    /// <summary>MakeCakes: the plate "Dangao_2" with the cake "Dangao_10" and its topping layers, three bases in "action1" and three toppings in "action2".</summary>
    static void Cake(Transform games, Transform dishes, GameObject panel)
    {
        var game = Game<MakeCakes>("cake", games);
        var make = game.GetComponent<MakeCakes>();
        var plate = Make("Dangao_2", game).transform;
        plate.localPosition = new Vector3(-2, -1, 0);
        var cake = Sprite("Dangao_10", plate, Vector3.zero);
        cake.color = new Color(1, 1, 1, 0);
        for (int i = 0; i < 3; i++) Sprite("topping" + i, cake.transform, new Vector3(0, 0.3f * i, 0)).color = new Color(1, 1, 1, 0);
        var bases = Make("action1", game).transform;
        var toppings = Make("action2", game).transform;
        string[] baseNames = { "Cream", "Choco", "Berry" }, topNames = { "Cherry", "Nuts", "Star" };
        Vector3[] at = { new Vector3(4.250001f, -1.4f, 0), new Vector3(5.05f, -4.07f, 0), new Vector3(7.78f, -2.29f, 0) };
        for (int i = 0; i < 3; i++)
        {
            var b = Make(baseNames[i], bases).transform;
            b.localPosition = at[i];
            Draggable<CakeItem>("base", b, Vector3.zero);
            var t = Make(topNames[i], toppings).transform;
            t.localPosition = new Vector3(14, 2 - 2 * i, 0);
            Draggable<CakeItem>("top", t, Vector3.zero);
        }
        var cakes = new List<Sprite>();
        foreach (var b in baseNames) foreach (var t in topNames) cakes.Add(Art(b + t));
        Host.Set(make, "sprites1", new List<Sprite>(Arts("cake_base", 3)));
        Host.Set(make, "sprites", cakes);
        Host.Set(make, "prefab", Resources.Load<GameObject>("Prefabs/food"));
        Host.Set(make, "parent", dishes);
        make.Panel = panel;
    }

    /// <summary>MakeBeef_Noodle: "Bowl" with its soup and slots, and on "Plate" the beef, daikon and coriander pieces and the soup.</summary>
    static void Noodles(Transform games, Transform dishes, GameObject panel)
    {
        var game = Game<MakeBeef_Noodle>("noodles", games);
        var make = game.GetComponent<MakeBeef_Noodle>();
        var bowl = Make("Bowl", game).transform;
        bowl.localPosition = new Vector3(-17, -0.49f, 0);
        Sprite("Soup", bowl, Vector3.zero).transform.localScale = Vector3.zero;
        var slots = Make("Slots", bowl).transform;
        for (int i = 0; i < 7; i++) Make("slot" + i, slots).transform.localPosition = new Vector3(-1.5f + 0.5f * i, 0.3f, 0);
        var plate = Make("Plate", game).transform;
        var pieces = new (string name, sidedish dish, int count)[] { ("beef", sidedish.beef, 3), ("daikon", sidedish.daikon, 3), ("coriander", sidedish.coriander, 1) };
        foreach (var (name, dish, count) in pieces)
        {
            var holder = Make(name, plate).transform;
            holder.localPosition = new Vector3(15, 0, 0);
            for (int i = 0; i < count; i++) Piece(Draggable<NoodlesItem>(name + i, holder, new Vector3(-1 + i, 0, 0)), dish, slots, make);
        }
        // The soup is its own plate item.
        Piece(Draggable<NoodlesItem>("soup", plate, new Vector3(15, 0, 0)), sidedish.soup, slots, make);
        Host.Set(make, "parent", dishes);
        Host.Set(make, "prefab", Resources.Load<GameObject>("Prefabs/food"));
        make.Panel = panel;
    }
    static void Piece(NoodlesItem item, sidedish dish, Transform slots, MakeBeef_Noodle make)
    {
        item.Target = slots;
        item.Make_Noodle = make;
        item.Sidedish = dish;
    }

    /// <summary>MakeSushi: the plate "Shousi_2" (tap target, rice, topping), the buttons "btns" named by wish id, and the hand "shou1".</summary>
    static void Sushi(Transform games, Transform dishes, GameObject panel)
    {
        var game = Game<MakeSushi>("sushi", games);
        var make = game.GetComponent<MakeSushi>();
        Sprite("shou1", game, Vector3.zero);
        var plate = Make("Shousi_2", game).transform;
        plate.localPosition = new Vector3(2.57f, 0, 0);
        var tap = Sprite("board", plate, Vector3.zero, 200, 120);
        tap.gameObject.AddComponent<BoxCollider>();
        tap.gameObject.AddComponent<GoSceneButton>();
        Sprite("rice", plate, Vector3.zero).color = new Color(1, 1, 1, 0);
        Sprite("topping", plate, Vector3.zero).color = new Color(1, 1, 1, 0);
        var btns = Make("btns", game).transform;
        btns.localPosition = new Vector3(-14, 0, 0);
        for (int i = 0; i < 3; i++)
        {
            var b = Make(i.ToString(), btns).transform;
            b.localPosition = new Vector3(-5, 2 - 2 * i, 0);
            Draggable<SushiItem>("sushi" + i, b, Vector3.zero);
        }
        Host.Set(make, "sprites", new List<Sprite>(Arts("sushi_top", 3)));
        Host.Set(make, "sprites2", new List<Sprite>(Arts("sushi_dish", 3)));
        Host.Set(make, "Prefab", SushiPrefab());
        Host.Set(make, "parent", dishes);
        make.Panel = panel;
    }

    /// <summary>The sushi dish: a food whose second child shows the topping.</summary>
    static GameObject SushiPrefab() => Host.Prefab("Prefabs/sushi", p =>
    {
        p.AddComponent<SpriteRenderer>().sprite = Art("sushi_plate", 80, 60);
        p.AddComponent<BoxCollider>();
        p.AddComponent<OrderContrl>().type = ObjType.food;
        p.AddComponent<ModelDrag>();
        p.AddComponent<Food>();
        Make("rice", p.transform, typeof(SpriteRenderer));
        Make("topping", p.transform, typeof(SpriteRenderer));
    });
}
