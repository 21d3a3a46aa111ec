/*
 * Checks the tap-driven events of several rooms and the day-and-night switch. Each class passes
 * its room's name to RoomTest, which launches the game and walks into that room. Its constructor
 * then uses Build to add the named objects the room's event script looks up, attaches that script,
 * fills its private fields through Host.Set and steps once. The tests tap world points, let time
 * pass with Host.Run, and assert positions, angles, sprite and animation names, and AudionManager
 * sources. GameTest restores the game's static fields before each test and fails one that logged
 * exceptions, so a change such as DayandNight.SkyState does not carry over.
 */
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;
using static Rooms;

public class BarTests : RoomTest
{
    /// <summary>
    /// Kept as fields so the tests can reach the script and the pot the constructor built.
    /// </summary>
    BarEvents bar;
    Container pot;
    public BarTests() : base("Bar")
    {
        Build(() =>
        {
            Button3D("door", room, new Vector3(-6, 0, 1));
            Button3D("door2", room, new Vector3(-4.5f, 0, 1));
            // The eyes sprite Ba_wu_4 and the YinFu3 particle system are made as children of the
            // cash register.
            var cashier = Button3D("mushroom/cash_register", room, new Vector3(-2, 1, 1)).transform;
            Sprite("Ba_wu_4", cashier, new Vector3(0, 0.3f, 0));
            Scenes.Make("YinFu3", cashier, typeof(ParticleSystem));
            // Made by path, then placed one unit below its parent in local space. The drawer check
            // measures from that local y -1.
            Button3D("mushroom/cash_register/Ba_wu_7", room, new Vector3(-2, 0.2f, 1)).transform.localPosition = new Vector3(0, -1, 0);
            var chair = Button3D("rocking_chair", room, new Vector3(1, -1, 1)).transform;
            // The seat container is a child of the rocking chair.
            Vessel<Container>("seat", chair, new Vector3(1, -1.5f, 1), 150, 50);
            Tappable("Vessels/bar/Armature", room, new Vector3(3, 2, 1));
            Tappable("Vessels/bar/Armature (1)", room, new Vector3(4, 2, 1));
            Tappable("Vessels/bar/Armature (2)", room, new Vector3(5, 2, 1));
            Button3D("Batai3_12/Batai3_13", room, new Vector3(6, -2, 1));
            Sprite("Passage", room, new Vector3(-7, 2, 1)).gameObject.AddComponent<ModelButton>();
            Sprite("BigDoor", room, new Vector3(7, 2, 1)).gameObject.AddComponent<ModelButton>();
            bar = room.gameObject.AddComponent<BarEvents>();
            bar.Hearth1 = Scenes.Make("Hearth1", room).transform;
            bar.Hearth2 = Scenes.Make("Hearth2", room).transform;
            bar.Fire1 = Scenes.Make("Fire1", room);
            bar.Fire2 = Scenes.Make("Fire2", room);
            // Only Fire1 starts active, and the pot sits under Hearth1, so a smoking pot needs
            // Fire1.
            bar.Fire2.SetActive(false);
            pot = Vessel<Container>("pot", bar.Hearth1, new Vector3(-6, -2, 0.5f), 150, 60);
            // Smoke is looked for under this rim child.
            Scenes.Make("rim", pot.transform);
            bar.Pots = new List<Container> { pot };
            // The sprites are set by field name. Their art names are what the sprite-name asserts
            // compare against.
            Host.Set(bar, "eyes_sprite", Scenes.Art("laughing"));
            Host.Set(bar, "Passage_sprite", Scenes.Art("passage_open"));
            Host.Set(bar, "Passage_sprite2", Scenes.Art("passage_shut"));
            Host.Set(bar, "Big_Door_Spr", Scenes.Art("big_open"));
            Host.Set(bar, "Big_Door_Spr2", Scenes.Art("big_shut"));
            var mushroom = Sprite("Mushroom", room, new Vector3(0, 2.5f, 1));
            mushroom.gameObject.AddComponent<ModelButton>();
            mushroom.gameObject.AddComponent<Mushrooms>();
        });
        Host.Step();
    }

    [Fact]
    public void DoorsCashierChairLampsDrawerCellarPassageBigDoorAndMushrooms()
    {
        var door = room.Find("door");
        // Tapping door moves it from (-6,0) to (-7,1.6) and door2 from (-4.5,0) to (-3.5,-1.6).
        // Tapping door2 then brings door back.
        Host.TapWorld(door.position);
        Host.Run(0.4f);
        AssertNear(new Vector3(-7, 1.6f, 1), door.position);
        AssertNear(new Vector3(-3.5f, -1.6f, 1), room.Find("door2").position);
        Host.TapWorld(room.Find("door2").position);
        Host.Run(0.4f);
        AssertNear(new Vector3(-6, 0, 1), door.position);

        var eyes = room.Find("mushroom/cash_register/Ba_wu_4").GetComponent<SpriteRenderer>();
        // The tap is 0.3 right of and above the register. The eyes switch to laughing at once and
        // back to their own Ba_wu_4 sprite after 1.1 s.
        Host.TapWorld(room.Find("mushroom/cash_register").position + new Vector3(0.3f, 0.3f, 0));
        Assert.Equal("laughing", eyes.sprite.name);
        Host.Run(1.1f);
        Assert.Equal("Ba_wu_4", eyes.sprite.name);

        var chair = room.Find("rocking_chair");
        // AudionManager source 7 starts with the tap. The chair leans to 15 degrees after 0.5 s
        // and is back at 0 after 8 more seconds.
        Host.TapWorld(chair.position + new Vector3(0, 0.4f, 0));
        Assert.True(AudionManager.GetInstance().GetComponents<AudioSource>()[7].isPlaying);
        Host.Run(0.5f);
        Assert.Equal(15, chair.eulerAngles.z, 1);
        Host.Run(8);
        Assert.Equal(0, chair.eulerAngles.z, 1);

        var lamp = room.Find("Vessels/bar/Armature").GetComponent<UnityArmatureComponent>();
        // Successive taps on a lamp switch between mo and hd.
        Host.TapWorld(lamp.transform.position);
        Assert.Equal("mo", lamp.animation.lastAnimationName);
        Host.TapWorld(lamp.transform.position);
        Assert.Equal("hd", lamp.animation.lastAnimationName);

        var drawer = room.Find("mushroom/cash_register/Ba_wu_7");
        Host.TapWorld(drawer.position);
        Host.Run(0.4f);
        // The drawer moves from local y -1 to -0.7, compared to three decimals.
        Assert.Equal(-0.7f, drawer.localPosition.y, 3);
        var cellar = room.Find("Batai3_12/Batai3_13");
        Host.TapWorld(cellar.position);
        Host.Run(0.4f);
        AssertNear(new Vector3(0.6f, 1.06f, 0), cellar.localPosition);

        var passage = room.Find("Passage").GetComponent<SpriteRenderer>();
        // The passage sprite switches between open and shut on each tap. The big door is checked
        // for one tap only.
        Host.TapWorld(passage.transform.position);
        Assert.Equal("passage_open", passage.sprite.name);
        Host.TapWorld(passage.transform.position);
        Assert.Equal("passage_shut", passage.sprite.name);
        var big = room.Find("BigDoor").GetComponent<SpriteRenderer>();
        Host.TapWorld(big.transform.position);
        Assert.Equal("big_open", big.sprite.name);

        var mushroom = room.Find("Mushroom");
        // The mushroom squashes to a y scale of 0.95, the notes play at its position, and the
        // scale is back to 1 after another 0.6 s.
        Host.TapWorld(mushroom.position);
        Host.Run(0.2f);
        Assert.Equal(0.95f, mushroom.localScale.y, 2);
        var notes = room.Find("mushroom/cash_register/YinFu3");
        Assert.True(notes.GetComponent<ParticleSystem>().isPlaying);
        AssertNear(mushroom.position, notes.position);
        Host.Run(0.6f);
        Assert.Equal(1, mushroom.localScale.y, 2);

        GameObject sign = new GameObject("sign");
        // SetAcitve, called directly, leaves the given object inactive.
        bar.SetAcitve(sign);
        Assert.False(sign.activeSelf);
    }

    [Fact]
    public void APotOnALitHearthSmokesAndStopsOnceEmptied()
    {
        OrderContrl soup = null;
        Build(() => soup = Item("soup", room, ObjType.food, new Vector3(-1, -2.75f, 0)));
        Host.Step();
        // Dropped 0.8 above the pot's centre. A smoke clone is under rim straight after the drop,
        // with no Host.Run.
        Drop(soup, pot.transform.position + new Vector3(0, 0.8f, 0));
        var rim = pot.transform.Find("rim");
        Assert.Equal("smoke(Clone)", rim.GetChild(0).name);
        // Taken out to (2,0), the smoke is still there after 1.5 s and gone 0.6 s later.
        Drop(soup, new Vector3(2, 0, 0));
        Host.Run(1.5f);
        Assert.Equal(1, rim.childCount);
        Host.Run(0.6f);
        Assert.Equal(0, rim.childCount);

        // With Fire1 off, the same drop makes no smoke.
        bar.Fire1.SetActive(false);
        Drop(soup, pot.transform.position + new Vector3(0, 0.8f, 0));
        Assert.Equal(0, rim.childCount);
    }
}

public class BedroomTests : RoomTest
{
    UnityArmatureComponent curtains, phone, seal1, seal2;
    Transform crab;
    public BedroomTests()
    {
        Build(() =>
        {
            curtains = Tappable("Curtains", room, new Vector3(-6, 2, 1));
            phone = Tappable("Tel", room, new Vector3(-4, 0, 1));
            seal1 = Scenes.Make<UnityArmatureComponent>("Seal1", room);
            seal2 = Scenes.Make<UnityArmatureComponent>("Seal2", room);
            crab = Tappable("Crab", room, new Vector3(2, -2.5f, 1)).transform;
            Button3D("Hammock", room, new Vector3(-2, 1, 1));
            Button3D("door", room, new Vector3(6, 0, 1));
            // The bed starts at y 2.85 and holds frame, pillow and quilt. Tapping the crab later
            // lifts it to y 14.
            var bed = Scenes.Make("bed", room).transform;
            bed.position = new Vector3(0, 2.85f, 2);
            var frame = Scenes.Make("frame", bed).transform;
            Scenes.Make("pillow", frame);
            Button3D("quilt", frame, new Vector3(0, 2, 1.5f));
            var events = room.gameObject.AddComponent<BedRoomEvents>();
            // The armatures and the crab go into BedRoomEvents' fields by name.
            Host.Set(events, "UAC_curtains", curtains);
            Host.Set(events, "UAC_Tel", phone);
            Host.Set(events, "UAC_Seals_1", seal1);
            Host.Set(events, "UAC_Seals_2", seal2);
            Host.Set(events, "Crab", crab);
        });
        Host.Step();
    }

    [Fact]
    public void CurtainsPhoneHammockDoorAndCrabBedAndQuilt()
    {
        Host.TapWorld(curtains.transform.position);
        Assert.Equal("dj", curtains.animation.lastAnimationName);
        // A second tap while dj is still playing changes nothing. After 1.1 s the curtains are at
        // lakai, and the next tap leads to hd.
        Host.TapWorld(curtains.transform.position);
        Assert.Equal("dj", curtains.animation.lastAnimationName);
        Host.Run(1.1f);
        Assert.Equal("lakai", curtains.animation.lastAnimationName);
        Host.TapWorld(curtains.transform.position);
        Host.Run(1.1f);
        Assert.Equal("hd", curtains.animation.lastAnimationName);

        Host.TapWorld(phone.transform.position);
        Assert.Equal("dj", phone.animation.lastAnimationName);
        Host.Run(1.1f);
        Assert.Equal("hd", phone.animation.lastAnimationName);

        // AudionManager source 7, the same index the bar's chair test checks.
        var hammock = AudionManager.GetInstance().GetComponents<AudioSource>()[7];
        Host.TapWorld(room.Find("Hammock").position);
        // The hammock swings to 10 degrees by 0.6 s. Its sound is playing at 4.6 s and has stopped
        // by 5.8 s.
        Host.Run(0.6f);
        Assert.Equal(10, room.Find("Hammock").eulerAngles.z, 1);
        Host.Run(4);
        Assert.True(hammock.isPlaying);
        Host.Run(1.2f);
        Assert.False(hammock.isPlaying);

        var door = room.Find("door");
        // The door turns to 160 degrees around y while the crab starts zou. After 2.6 more seconds
        // the crab stands at (8.04,-2.46,0.234) at hd, and another tap turns the door back to 0.
        Host.TapWorld(door.position);
        Host.Run(0.6f);
        Assert.Equal(160, door.eulerAngles.y, 1);
        Assert.Equal("zou", crab.GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
        Host.Run(2.6f);
        AssertNear(new Vector3(8.04f, -2.46f, 0.234f), crab.position);
        Assert.Equal("hd", crab.GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
        Host.TapWorld(door.position);
        Host.Run(0.6f);
        Assert.Equal(0, door.eulerAngles.y, 1);

        // The crab tap raises the bed and plays dj and dj_1 on the two seals. A quilt tap then
        // squashes its y scale to 0.893.
        Host.TapWorld(crab.position);
        Host.Run(0.8f);
        Assert.Equal(14, room.Find("bed").position.y, 2);
        Assert.Equal("dj", seal1.animation.lastAnimationName);
        Assert.Equal("dj_1", seal2.animation.lastAnimationName);
        var quilt = room.Find("bed/frame/quilt");
        Host.TapWorld(quilt.position);
        Host.Run(0.4f);
        Assert.Equal(0.893f, quilt.localScale.y, 3);
    }
}

public class WarehouseTests : RoomTest
{
    Transform car;
    public WarehouseTests() : base("Warehouse")
    {
        Build(() =>
        {
            // The pipes parent keeps the name "-1" that the lookups below use. Water starts at y
            // scale 0 and WaterInPool at zero scale.
            var pipes = Scenes.Make("-1", room).transform;
            Button3D("Hot_Switch", pipes, new Vector3(-6, 2, 1));
            Button3D("Cold_Switch", pipes, new Vector3(-5, 2, 1));
            Scenes.Make("Water", pipes).transform.localScale = new Vector3(1, 0, 1);
            Scenes.Make("WaterInPool", pipes).transform.localScale = Vector3.zero;
            Button3D("door", room, new Vector3(-2, 0, 1));
            Button3D("door1", room, new Vector3(-1.8f, 2, 1));
            Button3D("door2", room, new Vector3(1.57f, 4, 1));
            car = Scenes.Make("cang_wu3_3", room).transform;
            car.position = new Vector3(3, -2, 1);
            Vessel<Container>("box", car, new Vector3(3, -2, 1), 200, 80);
            room.gameObject.AddComponent<WarehouseEvents>();
        });
        Host.Step();
    }

    [Fact]
    public void WaterRunsFromEitherSwitchDoorsSlideOneAtATimeAndTheCarRides()
    {
        var hot = room.Find("-1/Hot_Switch");
        // The hot switch turns to 181 degrees. About 1.8 s after the tap the water is at full
        // height and the pool at scale one. The cold switch empties both again.
        Host.TapWorld(hot.position);
        Host.Run(0.4f);
        Assert.Equal(181, hot.eulerAngles.z, 1);
        Host.Run(1.4f);
        Assert.Equal(1, room.Find("-1/Water").localScale.y, 3);
        Assert.Equal(Vector3.one, room.Find("-1/WaterInPool").localScale);
        Host.TapWorld(room.Find("-1/Cold_Switch").position);
        Host.Run(1.6f);
        Assert.Equal(0, room.Find("-1/Water").localScale.y, 3);
        Assert.Equal(Vector3.zero, room.Find("-1/WaterInPool").localScale);

        var door = room.Find("door");
        // door slides to (0.25,2.25,1).
        Host.TapWorld(door.position);
        Host.Run(0.4f);
        AssertNear(new Vector3(0.25f, 2.25f, 1), door.position);
        var door1 = room.Find("door1");
        var door2 = room.Find("door2");
        // door1 slides from x -1.8 to 1.31. While it is there, door2 does not move from 1.57. Once
        // door1 is tapped back, door2 slides to -1.3.
        Host.TapWorld(door1.position);
        Host.Run(0.4f);
        Assert.Equal(1.31f, door1.position.x, 3);
        Host.TapWorld(door2.position);
        Host.Run(0.4f);
        Assert.Equal(1.57f, door2.position.x, 3);
        Host.TapWorld(door1.position);
        Host.Run(0.4f);
        Host.TapWorld(door2.position);
        Host.Run(0.4f);
        Assert.Equal(-1.3f, door2.position.x, 3);

        OrderContrl crate = null;
        Build(() => crate = Item("crate", room, ObjType.other, new Vector3(-3, -2.75f, 0)));
        Host.Step();
        // The crate is dropped one unit above the car. A second later the box collider is off and
        // the car is right of local x 3.5. Within 3 s the collider is back on and the car is at x
        // 3 again.
        Drop(crate, car.position + new Vector3(0, 1, 0));
        Host.Run(1);
        var rail = car.Find("box").GetComponent<BoxCollider2D>();
        Assert.False(rail.enabled);
        Assert.True(car.localPosition.x > 3.5f);
        Assert.True(Host.RunUntil(() => rail.enabled, 3));
        Assert.Equal(3, car.localPosition.x, 2);
    }
}

public class SunshineRestaurantTests : RoomTest
{
    UnityArmatureComponent door;
    SpriteRenderer windows, shadow;
    public SunshineRestaurantTests() : base("SunshineRestaurant")
    {
        Build(() =>
        {
            door = Tappable("door2", room, new Vector3(6, 0, 1));
            Button3D("Yang_wu_49", room, new Vector3(-6, 2, 1));
            windows = Sprite("Yang_wu_46", room.Find("Yang_wu_49"), Vector3.zero);
            shadow = Sprite("Yang_wu_31", Scenes.Make("Yang_wu_30", room).transform, Vector3.zero);
            Scenes.Make("YinFu3", room, typeof(ParticleSystem));
            var fountains = Scenes.Make("fountain", room).transform;
            for (int i = 0; i < 3; i++)
            {
                // Three tappable fountains, f0 to f2, each with a spray particle child;
                // fountains.GetChild(2) below is f2.
                var f = Tappable("f" + i, fountains, new Vector3(-3 + i, -1, 1));
                Scenes.Make("spray", f.transform, typeof(ParticleSystem));
            }
            // OpenDoor is built inactive. The door tap is what shows it.
            Button3D("OpenDoor", room, new Vector3(4, 0, 1)).gameObject.SetActive(false);
            Tappable("Lighta", room, new Vector3(-6, 4, 1));
            Tappable("Lighta2", room, new Vector3(-4, 4, 1));
            Tappable("Lightb", room, new Vector3(-2, 4, 1));
            Tappable("Lightb2", room, new Vector3(0, 4, 1));
            Tappable("Vessels/Yang_wu_8 (2)/3gezhutai (1)", room, new Vector3(2, 4, 1));
            Tappable("Vessels/Yang_wu_8/3gezhutai (1)", room, new Vector3(3, 4, 1));
            Tappable("Vessels/Yang_wu_8 (1)/3gezhutai", room, new Vector3(4, 4, 1));
            var events = room.gameObject.AddComponent<SunshineRestaurantEvents>();
            // Three window sprites and four shadow sprites, made by Scenes.Arts; the sprite-name
            // asserts use their names.
            Host.Set(events, "Windows", new List<Sprite>(Scenes.Arts("window", 3)));
            Host.Set(events, "WindowsShadow", new List<Sprite>(Scenes.Arts("shadow", 4)));
        });
        Host.Step();
    }

    [Fact]
    public void TheDoorSendsTheFountainsAwayWindowsCycleAndBringThemBackAndLampsDimTheRoom()
    {
        var fountains = room.Find("fountain");
        // After the door tap and 1.1 s, the door is hidden and OpenDoor shown. Tapping OpenDoor
        // shows the door at once. After 1.1 s OpenDoor is hidden, the shadow is shadow3 and the
        // door plays hd. After a further 1.1 s every fountain is inactive.
        Host.TapWorld(door.transform.position);
        Host.Run(1.1f);
        Assert.False(door.gameObject.activeSelf);
        var open = room.Find("OpenDoor");
        Assert.True(open.gameObject.activeSelf);
        Host.TapWorld(open.position);
        Assert.True(door.gameObject.activeSelf);
        Host.Run(1.1f);
        Assert.False(open.gameObject.activeSelf);
        Assert.Equal("shadow3", shadow.sprite.name);
        Assert.Equal("hd", door.animation.lastAnimationName);
        Host.Run(1.1f);
        Assert.All(fountains.Cast<Transform>(), f => Assert.False(f.gameObject.activeSelf));

        var window = room.Find("Yang_wu_49").position;
        // The first window tap gives window1 and shadow1. A second tap a moment later gives
        // window2, shows the fountains again, starts f2's spray and source 1, and f0 plays dj_hd
        // 1.2 s later.
        Host.TapWorld(window);
        Host.Run(0.35f);
        Assert.Equal("window1", windows.sprite.name);
        Assert.Equal("shadow1", shadow.sprite.name);
        Host.TapWorld(window);
        Host.Run(1);
        Assert.Equal("window2", windows.sprite.name);
        Assert.All(fountains.Cast<Transform>(), f => Assert.True(f.gameObject.activeSelf));
        Assert.True(fountains.GetChild(2).GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.True(AudionManager.GetInstance().GetComponents<AudioSource>()[1].isPlaying);
        Host.Run(1.2f);
        Assert.Equal("dj_hd", fountains.GetChild(0).GetComponent<UnityArmatureComponent>().animation.lastAnimationName);

        // Set directly. GameTest's constructor restores this static before the next test.
        DayandNight.SkyState = 1;
        var lamp = room.Find("Lighta").GetComponent<UnityArmatureComponent>();
        float before = SceneContrl.NowLuminance;
        // At night a lamp tap lowers NowLuminance by 0.1 and plays ximo. After 0.6 s the camera's
        // Light overlay alpha equals 1 - NowLuminance. A second tap restores the value and plays
        // dj.
        Host.TapWorld(lamp.transform.position);
        Assert.Equal(before - 0.1f, SceneContrl.NowLuminance, 4);
        Assert.Equal("ximo", lamp.animation.lastAnimationName);
        Host.Run(0.6f);
        Assert.Equal(1 - SceneContrl.NowLuminance, town.Camera.transform.Find("Light").GetComponent<SpriteRenderer>().color.a, 3);
        Host.Run(0.6f);
        Host.TapWorld(lamp.transform.position);
        Assert.Equal(before, SceneContrl.NowLuminance, 4);
        Assert.Equal("dj", lamp.animation.lastAnimationName);

        var candles = room.Find("Vessels/Yang_wu_8/3gezhutai (1)").GetComponent<UnityArmatureComponent>();
        // The candle holder switches between mo and hd, each tap followed by 1.1 s.
        Host.TapWorld(candles.transform.position);
        Host.Run(1.1f);
        Assert.Equal("mo", candles.animation.lastAnimationName);
        Host.TapWorld(candles.transform.position);
        Host.Run(1.1f);
        Assert.Equal("hd", candles.animation.lastAnimationName);
    }
}

public class DayAndNightTests : GameTest
{
    [Fact]
    public void SwitchesFlipDayAndNightAndTheOverlayFollowsTheLuminance()
    {
        // This class uses GameTest alone, so it launches on the Choice screen, before any room.
        var town = Scenes.Launch();
        var dn = town.Camera.GetComponent<DayandNight>();
        var dark = town.Camera.transform.Find("Light").GetComponent<SpriteRenderer>();
        var choice = town.Choice.transform;
        // The sky switch is a clickable wired to LightSwitch_Choice on the camera's DayandNight.
        var sky = Scenes.Clickable("SkySwitch", choice, new Vector3(-2, 3, 1), dn.LightSwitch_Choice);
        Host.TapWorld(sky.transform.position);
        Assert.Equal(1, DayandNight.SkyState);
        Assert.False(choice.Find("SunAndMoon/Sun").gameObject.activeSelf);
        Assert.True(choice.Find("SunAndMoon/Moon").gameObject.activeSelf);
        Assert.Equal("cloud_night", choice.Find("Cloud").GetComponent<SpriteRenderer>().sprite.name);
        Host.Run(0.6f);
        Assert.Equal(0, choice.Find("BG_Day").GetComponent<SpriteRenderer>().color.a, 3);
        Assert.Equal(1, choice.Find("Light1").GetComponent<SpriteRenderer>().color.a, 3);
        // Night on the Choice screen: the day background fades to 0, Light1 to 1, and the overlay
        // to 0.1.
        Assert.Equal(0.1f, dark.color.a, 3);

        // Night carries into the room; its lamps change the luminance.
        Host.TapWorld(town.Door.transform.position);
        Assert.True(Host.RunUntil(() => !SceneContrl.LoadingScene, 10));
        Host.Run(0.2f);
        var room = town.Room.transform;
        Assert.Equal(0, room.Find("BG_Day").GetComponent<SpriteRenderer>().color.a, 3);
        Assert.Equal(1, room.Find("BG_Night2").GetComponent<SpriteRenderer>().color.a, 3);
        // Inside the room at night the overlay starts at 0.
        Assert.Equal(0, dark.color.a, 3);
        var lamp = new GameObject("Lamp");
        // LightSwitch_2 sets NowLuminance to 0.75, and the overlay follows at 1 - 0.75 = 0.25, the
        // same relation the restaurant test checks.
        dn.LightSwitch_2(lamp);
        Host.Run(0.6f);
        Assert.Equal(0.75f, SceneContrl.NowLuminance, 4);
        Assert.Equal(0.25f, dark.color.a, 3);
        // Switches 5 and 7 together bring NowLuminance to 0.778 with no time passing.
        dn.LightSwitch_5(lamp);
        dn.LightSwitch_7(lamp);
        Assert.Equal(0.778f, SceneContrl.NowLuminance, 4);
        // SkySwitch_BedRoom returns to day: the overlay goes to 0, BG_Day2 to 1, and AudionManager
        // source 29 plays.
        dn.SkySwitch_BedRoom();
        Host.Run(0.6f);
        Assert.Equal(0, dark.color.a, 3);
        Assert.Equal(1, room.Find("BG_Day2").GetComponent<SpriteRenderer>().color.a, 3);
        Assert.True(AudionManager.GetInstance().GetComponents<AudioSource>()[29].isPlaying);
    }
}
