/*
 * Room tests, each built by a RoomTest constructor that lays out sprites, buttons, containers and
 * items. The constructor wires the room's event component through Host.Set and runs one frame. The
 * tests then act through taps, drops and timed runs and check sprites, animations, colliders,
 * positions and AudioSource state. xUnit makes a new class instance for every test, so each one
 * starts from a freshly built room. Dining tests cover balloons, fountains and the rainbow, rising
 * steps, the desk, the pizza and the teapot; hall tests cover chairs, vines, the tree door, the
 * stage switch, candles, fountains, the piano and the blender.
 */
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Rooms;

public class DiningroomTests : RoomTest
{
    /// <summary>
    /// The fountain list is handed to DiningroomEvents and kept here so the tests can tap each
    /// fountain in turn.
    /// </summary>
    List<ModelButton> fountains = new List<ModelButton>();
    Container steps, teapot;
    Transform pizza;
    public DiningroomTests() : base("Diningroom")
    {
        Build(() =>
        {
            string[] balloons = { "Lutian2_11", "Lutian2_12", "Lutian2_13", "Lutian2_12 (1)", "Lutian2_12 (2)", "Lutian2_12 (3)" };
            for (int i = 0; i < balloons.Length; i++)
            {
                // Balloons stand one unit apart from x = -7, so Lutian2_13, at index 2, sits at x
                // = -5.
                var b = Sprite(balloons[i], room, new Vector3(-7 + i, 3.5f, 1), 60, 80);
                b.gameObject.AddComponent<BoxCollider>();
                b.gameObject.AddComponent<ModelButton>();
                Scenes.Make("burst", b.transform, typeof(ParticleSystem));
            }
            Sprite("Lutian2_9", room, new Vector3(0, 3, 3)).color = new Color(1, 1, 1, 0);
            var stairs = Sprite("Lutian2_7", room, new Vector3(5, -2, 3));
            // The stairs' collider starts disabled. The step sequence enables it once the box has
            // been dropped.
            stairs.gameObject.AddComponent<PolygonCollider2D>().enabled = false;
            Scenes.Make<UnityArmatureComponent>("rainbow", room).gameObject.SetActive(false);
            steps = Vessel<Container>("Lutian_13", Scenes.Make("Lutian_29", room).transform, new Vector3(-4, -2, 1), 200, 80);
            for (int i = 0; i < 4; i++)
            {
                var f = Button3D("fountain" + i, room, new Vector3(-2 + i, 1, 1));
                Scenes.Make<UnityArmatureComponent>("spray", f.transform).gameObject.SetActive(false);
                fountains.Add(f);
            }
            var table = Scenes.Make("Lutian2_10", Scenes.Make("Vessels", room).transform).transform;
            // The table starts far below at local y -10. After the steps it sits near -2.555.
            table.localPosition = new Vector3(3, -10, 1);
            Button3D("deskbtn", Sprite("Lutian2_21", table, Vector3.zero).transform, new Vector3(3, -10, 1));
            Scenes.Make("dogpos", table);
            teapot = Vessel<Container>("Lutian_28", Scenes.Make("Lutian_1", room.Find("Vessels")).transform, new Vector3(-1, -2, 1), 200, 80);
            pizza = Button3D("Vessels/Lutian3_11/Lut3_5", room, new Vector3(6, 2, 1)).transform;
            // Five slots are spaced 0.5 apart, from local x -1 to 1, matching the five slice
            // sprites.
            for (int i = 0; i < 5; i++) Scenes.Make("slot" + i, pizza).transform.localPosition = new Vector3(-1 + 0.5f * i, 0, 0);
            var events = room.gameObject.AddComponent<DiningroomEvents>();
            Host.Set(events, "steps", Scenes.Arts("step", 3));
            Host.Set(events, "deskspr", Scenes.Art("desk_a"));
            Host.Set(events, "deskspr2", Scenes.Art("desk_b"));
            Host.Set(events, "sprites_pizza", new List<Sprite>(Scenes.Arts("slice", 5)));
            Host.Set(events, "fountain", fountains);
            events.teaprefab = Host.Prefab("Prefabs/tea", p =>
            {
                p.AddComponent<SpriteRenderer>().sprite = Scenes.Art("tea", 30, 30);
                p.AddComponent<BoxCollider>();
                p.AddComponent<OrderContrl>().type = ObjType.food;
            });
        });
        // One frame runs after the build, so every test starts with the room's components already
        // started.
        Host.Step();
    }

    [Fact]
    public void BalloonsPopAndReturnFountainsMakeTheRainbowStepsRiseTheDeskToggles()
    {
        var balloon = room.Find("Lutian2_13").GetComponent<SpriteRenderer>();
        Host.TapWorld(balloon.transform.position);
        // A tapped balloon turns clear, loses its collider and starts its burst particles. About
        // two seconds later it is white and tappable again.
        Assert.Equal(Color.clear, balloon.color);
        Assert.False(balloon.GetComponent<BoxCollider>().enabled);
        Assert.True(balloon.transform.GetChild(0).GetComponent<ParticleSystem>().isPlaying);
        Host.Run(2.1f);
        Assert.Equal(Color.white, balloon.color);
        Assert.True(balloon.GetComponent<BoxCollider>().enabled);

        var rainbow = room.Find("rainbow").gameObject;
        foreach (var f in fountains)
        {
            Assert.False(rainbow.activeSelf);
            Host.TapWorld(f.transform.position);
            Assert.Equal("dj", f.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
            Host.Run(1.1f);
        }
        // 1.5 s after the fourth tap, the rainbow is shown, Lutian2_9 is fully opaque and sound 1
        // is playing.
        Host.Run(0.4f);
        Assert.True(rainbow.activeSelf);
        Assert.Equal(1, room.Find("Lutian2_9").GetComponent<SpriteRenderer>().color.a, 3);
        Assert.True(AudionManager.GetInstance().GetComponents<AudioSource>()[1].isPlaying);
        Host.TapWorld(fountains[0].transform.position);
        Host.Run(1.1f);
        // Tapping a lit fountain again hides its spray and the rainbow.
        Assert.False(fountains[0].transform.GetChild(0).gameObject.activeSelf);
        Assert.False(rainbow.activeSelf);
        // Three fountains are still on, so their sound goes on.
        Assert.True(AudionManager.GetInstance().GetComponents<AudioSource>()[1].isPlaying);

        OrderContrl box = null;
        Build(() => box = Item("box", room, ObjType.other, new Vector3(-6, -2.75f, 0)));
        Host.Step();
        // The box is dropped one unit above the steps container.
        Drop(box, steps.transform.position + new Vector3(0, 1, 0));
        Host.Run(0.3f);
        // 0.3 s after the drop the stairs show step1. After 1.5 s more, their collider is on and
        // the table has risen to y -2.555.
        Assert.Equal("step1", room.Find("Lutian2_7").GetComponent<SpriteRenderer>().sprite.name);
        Host.Run(1.5f);
        Assert.True(room.Find("Lutian2_7").GetComponent<PolygonCollider2D>().enabled);
        Assert.Equal(-2.555307f, room.Find("Vessels/Lutian2_10").localPosition.y, 3);

        var desk = room.Find("Vessels/Lutian2_10/Lutian2_21");
        float z = room.Find("Vessels/Lutian2_10/dogpos").localPosition.z;
        // Each desk tap swaps the desk sprite, desk_a then desk_b. The first tap also raises
        // dogpos's local z by 1.
        Host.TapWorld(desk.Find("deskbtn").position);
        Assert.Equal("desk_a", desk.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(z + 1, room.Find("Vessels/Lutian2_10/dogpos").localPosition.z, 3);
        Host.TapWorld(desk.Find("deskbtn").position);
        Assert.Equal("desk_b", desk.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void ThePizzaFallsApartIntoSlicesAndComesBackOnceAllAreGoneAndTheTeapotFillsACup()
    {
        Host.TapWorld(pizza.position);
        Assert.False(pizza.gameObject.activeSelf);
        // The slices are found by sprite name, because they only exist once the pizza has been
        // tapped.
        var slices = Object.FindObjectsOfType<OrderContrl>().Where(o => o.Sr && o.Sr.sprite && o.Sr.sprite.name.StartsWith("slice")).ToList();
        Assert.Equal(5, slices.Count);
        Host.Run(3);
        // After three seconds, every slice's bottom edge has settled at y -3.
        Assert.All(slices, s => Assert.True(Near(-3, s.bounds().min.y)));
        // With one slice left, the pizza stays hidden. It returns 0.6 s after the last slice is
        // destroyed.
        foreach (var s in slices.Take(4)) s._destroy();
        Host.Run(0.6f);
        Assert.False(pizza.gameObject.activeSelf);
        slices[4]._destroy();
        Host.Run(0.6f);
        Assert.True(pizza.gameObject.activeSelf);

        OrderContrl cup = null;
        Build(() => cup = Item("cup", room, ObjType.other, new Vector3(-6, -2.75f, 0)));
        Host.Step();
        Drop(cup, teapot.transform.position + new Vector3(0, 1, 0));
        // A cup dropped on the teapot becomes the teapot's child and gets a tea clone as its first
        // child.
        Assert.Same(teapot.transform, cup.transform.parent);
        Assert.Equal("tea(Clone)", cup.transform.GetChild(0).name);
    }
}

public class HallTests : RoomTest
{
    List<UnityArmatureComponent> chairs, candles;
    SpriteRenderer drinkSign;
    public HallTests() : base("Hall")
    {
        Build(() =>
        {
            // The room's own AudioSource is the background music, which the stage switch stops.
            room.gameObject.AddComponent<AudioSource>();
            chairs = new List<UnityArmatureComponent> { Tappable("chair1", room, new Vector3(-7, -1, 1)), Tappable("chair2", room, new Vector3(-6, -1, 1)) };
            candles = new List<UnityArmatureComponent> { Tappable("candle1", room, new Vector3(-7, 3, 1)) };
            Button3D("Dating1_7", room, new Vector3(-5, 2, 1));
            Scenes.Make("btn", Button3D("Dating1_5", room, new Vector3(-4, 2, 1)).transform);
            var vines = Scenes.Make("vines", room).transform;
            Scenes.Make("vine", vines).transform.localPosition = new Vector3(0, 4, 0);
            var treeDoor = Sprite("tree_door", room, new Vector3(-2, 0, 1));
            treeDoor.gameObject.AddComponent<BoxCollider>();
            treeDoor.gameObject.AddComponent<ModelButton>();
            // The switch sits inside the tree door and starts inactive.
            var sw = Button3D("switch", treeDoor.transform, new Vector3(-2, 1.5f, 0.5f));
            Scenes.Make("knob", sw.transform);
            sw.gameObject.SetActive(false);
            var stage = Scenes.Make("stage", room).transform;
            stage.localPosition = new Vector3(2, -3, 2);
            Sprite("piano", stage, Vector3.zero).gameObject.AddComponent<ModelButton>();
            // ygd starts hidden and zcd shown. The switch turns ygd on, turns zcd off and starts
            // ygd2's yaogun animation.
            Scenes.Make("ygd", room).SetActive(false);
            Scenes.Make<UnityArmatureComponent>("ygd2", room).transform.position = new Vector3(4, 4, 1);
            Scenes.Make("zcd", room);
            foreach (var name in new[] { "musical_instrument_a", "musical_instrument_b" })
                Item(name, room, ObjType.other, new Vector3(name.EndsWith("a") ? 5 : 6, -2.75f, 0)).sprites = Scenes.Arts(name, 2);
            // The panel starts fully clear. After the switch its alpha is 0.2.
            Scenes.Make("Panel", Scenes.Make("Canvas", room).transform, typeof(Image)).GetComponent<Image>().color = Color.clear;
            Scenes.Make("YinFu3", room, typeof(ParticleSystem));
            drinkSign = Sprite("Dating_yinliao_7", Scenes.Make("Dating_yinliao_1", Scenes.Make("Vessels", room).transform).transform, Vector3.zero);
            Scenes.Make("blender", room.Find("Vessels")).transform.position = new Vector3(0, -2, 0);
            Tappable("penquan1", room, new Vector3(7, 1, 1));
            Tappable("penquan2", room, new Vector3(7, 3, 1));
            var hall = room.gameObject.AddComponent<HallEvents>();
            Host.Set(hall, "unityArmatureComponents", chairs);
            Host.Set(hall, "UACs", candles);
            Host.Set(hall, "Door_Open_Spr", Scenes.Art("tree_door_open"));
            Host.Set(hall, "pianos", new List<Sprite>(Scenes.Arts("piano", 2)));
            Host.Set(hall, "Prefabs", new List<GameObject> { Host.Prefab("Prefabs/drink", p =>
            {
                p.AddComponent<SpriteRenderer>().sprite = Scenes.Art("glass", 40, 60);
                p.AddComponent<BoxCollider>();
                p.AddComponent<OrderContrl>().type = ObjType.food;
                Scenes.Make("juice", p.transform, typeof(SpriteRenderer));
            }) });
            // The five Sprites_ lists each hold three sprites, named like drink1_0 to drink1_2.
            for (int i = 1; i <= 5; i++) Host.Set(hall, "Sprites_" + i, new List<Sprite>(Scenes.Arts("drink" + i + "_", 3)));
        });
        Host.Step();
    }

    [Fact]
    public void ChairsPhotoVinesTreeDoorAndTheStageSwapWithItsMusicCandlesFountainsAndPiano()
    {
        var chair = chairs[0];
        // A chair idles in hd. A tap plays dj, which is followed by suo, and a second tap returns
        // it to hd.
        Assert.Equal("hd", chair.animation.lastAnimationName);
        Host.TapWorld(chair.transform.position);
        Assert.Equal("dj", chair.animation.lastAnimationName);
        Host.Run(1.1f);
        Assert.Equal("suo", chair.animation.lastAnimationName);
        Host.TapWorld(chair.transform.position);
        Host.Run(1.1f);
        Assert.Equal("hd", chair.animation.lastAnimationName);

        Host.TapWorld(room.Find("Dating1_7").position);
        Host.Run(0.6f);
        // Dating1_7 rises from y 2 to y 6 within 0.6 s of its tap.
        Assert.Equal(6, room.Find("Dating1_7").position.y, 3);
        Host.TapWorld(room.Find("Dating1_5").position);
        Host.Run(1.1f);
        // The Dating1_5 button lowers the vine from local y 4 to 0.5 within 1.1 s.
        Assert.Equal(0.5f, room.Find("vines/vine").localPosition.y, 3);

        var sounds = AudionManager.GetInstance().GetComponents<AudioSource>();
        var background = room.GetComponent<AudioSource>();
        Assert.True(background.isPlaying);
        var door = room.Find("tree_door");
        Host.TapWorld(door.position);
        Assert.Equal("tree_door_open", door.GetComponent<SpriteRenderer>().sprite.name);
        // The opened door shows its open sprite and its collider is turned off.
        Assert.False(door.GetComponent<BoxCollider>().enabled);
        var sw = door.Find("switch");
        // The switch starts sound 9 and stops the room's background music.
        Host.TapWorld(sw.position);
        Assert.True(sounds[9].isPlaying);
        Assert.False(background.isPlaying);
        Assert.True(room.Find("ygd").gameObject.activeSelf);
        Assert.False(room.Find("zcd").gameObject.activeSelf);
        Assert.Equal("yaogun", room.Find("ygd2").GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
        Assert.Equal("musical_instrument_a0", GameObject.Find("musical_instrument_a").transform.GetComponent<SpriteRenderer>().sprite.name);
        Host.Run(1.1f);
        // 1.1 s after the switch, the piano shows piano1, the stage is at its set local y of -3
        // and the panel alpha is 0.2.
        Assert.Equal("piano1", room.Find("stage/piano").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(-3, room.Find("stage").localPosition.y, 3);
        Assert.Equal(0.2f, room.Find("Canvas/Panel").GetComponent<Image>().color.a, 3);
        Host.Run(2);
        Assert.True(sounds[9].isPlaying);
        var a = GameObject.Find("musical_instrument_a").transform;
        Host.TapWorld(a.position);
        // Sound 9 is still playing two seconds later. Tapping instrument a starts sound 14.
        Assert.True(sounds[14].isPlaying);

        var candle = candles[0];
        Host.TapWorld(candle.transform.position);
        // Candle taps alternate between mo and hd.
        Assert.Equal("mo", candle.animation.lastAnimationName);
        Host.TapWorld(candle.transform.position);
        Assert.Equal("hd", candle.animation.lastAnimationName);

        var pen = room.Find("penquan1").GetComponent<UnityArmatureComponent>();
        Host.TapWorld(pen.transform.position);
        // The first fountain tap plays dj2 and returns to hd after 1.1 s. The next tap plays dj1.
        Assert.Equal("dj2", pen.animation.lastAnimationName);
        Host.Run(1.1f);
        Assert.Equal("hd", pen.animation.lastAnimationName);
        Host.TapWorld(pen.transform.position);
        Assert.Equal("dj1", pen.animation.lastAnimationName);

        Host.TapWorld(room.Find("stage/piano").position);
        // The piano plays sound 10 while sound 9 is stopped. When sound 10 ends, sound 9 plays
        // again at volume 0.5.
        Assert.True(sounds[10].isPlaying);
        Assert.False(sounds[9].isPlaying);
        Host.Run(1.1f);
        Assert.False(sounds[10].isPlaying);
        Assert.True(sounds[9].isPlaying);
        Assert.Equal(0.5f, sounds[9].volume);
    }

    [Fact]
    public void MilkAtTheBlenderBecomesADrink()
    {
        OrderContrl milk = null, milk2 = null, milk3 = null;
        Build(() =>
        {
            milk = Item("milk", room, ObjType.food, new Vector3(-4, -2.75f, 0));
            // All three milks carry FoodId 5.
            milk.gameObject.AddComponent<Food>().FoodId = 5;
            milk2 = Item("milk2", room, ObjType.food, new Vector3(-5, -2.75f, 0));
            milk2.gameObject.AddComponent<Food>().FoodId = 5;
            milk3 = Item("milk3", room, ObjType.food, new Vector3(-6, -2.75f, 0));
            milk3.gameObject.AddComponent<Food>().FoodId = 5;
        });
        Host.Step();
        Drop(milk, room.Find("Vessels/blender").position + new Vector3(0.3f, 0.3f, 0));
        // Unity's bool conversion is false for a destroyed object, so this shows the dropped milk
        // has been used up.
        Assert.False(milk);
        Host.Run(0.6f);
        // The drink sign is fully shown 0.6 s after the drop.
        Assert.Equal(1, drinkSign.color.a, 3);
        Host.Run(1.1f);
        // 1.7 s after the drop, one drink clone exists. Its juice child shows drink1_1, the sign
        // shows drink5_1, and the drink sits near x -13.62.
        var drink = Object.FindObjectsOfType<OrderContrl>().Single(o => o.name == "drink(Clone)");
        Assert.Equal("drink1_1", drink.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("drink5_1", drinkSign.sprite.name);
        Assert.True(Near(-13.62f, drink.position.x));

        // Two more milks, the second while the drink of the first is still pending, make one drink.
        Drop(milk2, room.Find("Vessels/blender").position + new Vector3(0.3f, 0.3f, 0));
        Host.Run(0.8f);
        Drop(milk3, room.Find("Vessels/blender").position + new Vector3(0.3f, 0.3f, 0));
        Host.Run(3);
        // With the first drink still in the scene, the second and third milks add only one drink,
        // for a total of two clones.
        Assert.Equal(2, Object.FindObjectsOfType<OrderContrl>().Count(o => o.name == "drink(Clone)"));
    }
}
