/*
 * Drives drag-and-drop through simulated touches and checks where a released item ends up: on the
 * room's ground, in a container, on a cliff line or point, or destroyed or sent back by a special
 * container. Each test adds its objects through Build inside the room that RoomTest has already
 * entered, steps once, then moves items with Drop, which drags from the item's position to a
 * finger point one unit below the target. Host.Run lets time pass so falling and settling finish
 * before the asserts. The first test's asserts place the ground line at y -3.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlacingTests : RoomTest
{
    [Fact]
    public void ADroppedItemFallsOntoTheGroundOrIntoTheContainerThatTakesIt()
    {
        // Filled inside the Build lambda and only read after Build returns.
        OrderContrl cup = null;
        Container chair = null;
        Build(() =>
        {
            cup = Item("cup", room, ObjType.other, new Vector3(-4, -2.75f, 0));
            chair = Vessel<Container>("chair", room, new Vector3(3, -2, 0));
        });
        // One step before the first touch, so the objects built above have had an update.
        Host.Step();

        // Picked up, it follows the finger.
        Host.SetTouches((0, TouchPhase.Began, Host.ScreenOf(cup.position))); Host.Step();
        Host.SetTouches((0, TouchPhase.Moved, Host.ScreenOf(new Vector3(-2, 1, 0)))); Host.Step();
        // The finger is at y 1 and the cup at y 2, so a held item sits one unit above the finger;
        // this is why Drop aims the finger at its target minus Vector3.up. The z is left out
        // because sorting sets it.
        AssertNear(new Vector3(-2, 2, 0), new Vector3(cup.position.x, cup.position.y, 0), 0.02f);
        Host.SetTouches((0, TouchPhase.Ended, Host.ScreenOf(new Vector3(-2, 1, 0)))); Host.Step();
        // With no container under x -2, the cup falls to Ground within two seconds. Its bottom
        // rests on the line y -3, and its z comes from SortingOrder for a point on that line.
        Host.Run(2);
        Assert.Same(ground, cup.transform.parent);
        Assert.True(Near(-3, cup.bounds().min.y));
        Assert.True(Near(cup.SortingOrder(new Vector2(0, -3)), cup.position.z));

        // The target (3,-1) is above the chair at (3,-2).
        Drop(cup, new Vector3(3, -1, 0));
        Host.Run(2);
        Assert.Same(chair.transform, cup.transform.parent);
        // The bottom rests at -2.5, which is 0.5 below the chair's y. The container tests below
        // assert the same gap: light at -1.5 gives -2, and tub at -2.7 gives -3.2.
        Assert.True(Near(-2.5f, cup.bounds().min.y));
    }
}

public class ContainerRuleTests : RoomTest
{
    [Fact]
    public void TheHeaviestContainerWinsAFullOneLetsItsItemGoAndChildrenAtLoadSettle()
    {
        OrderContrl a = null, b = null, settled = null;
        Container light = null, heavy = null;
        Build(() =>
        {
            // Both containers sit at x 3 with the same 300 x 100 sprite. Light is higher and so
            // nearer below a drop at y -0.75, while heavy outweighs it 20 to 5.
            light = Vessel<Container>("light", room, new Vector3(3, -1.5f, 0), 300, 100);
            light.weight = 5;
            heavy = Vessel<Container>("heavy", room, new Vector3(3, -2, 0), 300, 100);
            heavy.weight = 20;
            a = Item("a", room, ObjType.food, new Vector3(-4, -2, 0));
            // The Topping child renderer is checked at the end for its mask setting, after heavy
            // gives a up.
            Scenes.Make<SpriteRenderer>("Topping", a.transform);
            b = Item("b", room, ObjType.food, new Vector3(-6, -2, 0));
            // settled starts as a child of light and above it, to check that an item placed inside
            // a container at load settles there instead of falling to the ground.
            settled = Item("settled", light.transform, ObjType.other, new Vector3(3, -0.5f, 0));
        });
        // After 1.5 s settled is still with light, its bottom at -2.
        Host.Run(1.5f);
        Assert.Same(light.transform, settled.transform.parent);
        Assert.True(Near(-2, settled.bounds().min.y));

        // Light is nearer below the item, heavy is heavier.
        Drop(a, new Vector3(3, -0.75f, 0));
        Host.Run(2);
        // heavy takes a even though light is nearer.
        Assert.Same(heavy.transform, a.transform.parent);
        Assert.True(Near(-2.5f, a.bounds().min.y));
        // b goes to heavy as well, which then lets a go. a ends on Ground, and its Topping
        // renderer's maskInteraction is back at None.
        Drop(b, new Vector3(3, -0.75f, 0));
        Host.Run(2);
        Assert.Same(heavy.transform, b.transform.parent);
        Assert.Same(ground, a.transform.parent);
        Assert.Equal(SpriteMaskInteraction.None, a.transform.Find("Topping").GetComponent<SpriteRenderer>().maskInteraction);
    }

    [Fact]
    public void AHeavyContainerKeepsAnItemThatIsNearerTheGround()
    {
        OrderContrl toy = null;
        Container tub = null;
        Build(() =>
        {
            // Its bottom is under the ground line, so a drop over it is nearer the ground.
            tub = Vessel<Container>("tub", room, new Vector3(3, -2.7f, 0), 300, 100);
            tub.weight = 20;
            toy = Item("toy", room, ObjType.other, new Vector3(-4, -2.75f, 0));
        });
        Host.Step();
        // The finger at y -2.25 puts the toy at -1.25, over the tub.
        Drop(toy, new Vector3(3, -1.25f, 0));
        Host.Run(2);
        Assert.Same(tub.transform, toy.transform.parent);
        // Bottom -3.2, under the ground line at -3 and 0.5 below the tub's y.
        Assert.True(Near(-3.2f, toy.bounds().min.y));
    }

    [Fact]
    public void AnItemDroppedBelowTheViewComesBackInside()
    {
        OrderContrl cup = null;
        Build(() => cup = Item("cup", room, ObjType.other, new Vector3(-4, -2.75f, 0)));
        Host.Step();
        Host.SetTouches((0, TouchPhase.Began, Host.ScreenOf(cup.position))); Host.Step();
        // While the cup is held, its position is set straight to y -6 rather than reached by a
        // Moved touch, and the release happens there.
        cup.position = new Vector3(-4, -6, cup.position.z);
        Host.SetTouches((0, TouchPhase.Ended, Host.ScreenOf(cup.position))); Host.Step();
        // Right after release the bottom is still below -5.2, so the return is not instant. A
        // second later it rests at -5 and is still parented to Ground.
        Assert.True(cup.bounds().min.y < -5.2f);
        Host.Run(1);
        Assert.True(Near(-5, cup.bounds().min.y));
        Assert.Same(ground, cup.transform.parent);
    }

    [Fact]
    public void HumansSitOrSleepWhereTheContainerSays()
    {
        OrderContrl kid = null, kid2 = null;
        Container bed = null;
        Build(() =>
        {
            // The character is made first, so its Start has run when the chair's Start lets it in.
            kid = Scenes.Character("Xiaoji", room);
            var chair = Vessel<Container>("chair", room, new Vector3(4, -2, 0), 250, 100);
            // Host.Set writes the chair's HumanSitDown member by name inside Build, before Awake,
            // as an inspector value would be.
            Host.Set(chair, "HumanSitDown", true);
            // Parented into the chair at load and placed above it, like settled in the previous
            // test.
            kid.transform.SetParent(chair.transform);
            kid.transform.position = new Vector3(4, -1, 0);
            bed = Vessel<Container>("bed", room, new Vector3(-4, -2, 0), 250, 100);
            Host.Set(bed, "HumanSleep", true);
            kid2 = Scenes.Character("Xiaoya", room);
            // kid2 stays in the room, near the bed at x -4 but not over it, until it is dropped
            // there.
            kid2.transform.position = new Vector3(-1.8f, -1.8f, 0);
            // One without its "box" wakes without an exception (checked at the end of every test).
            Object.DestroyImmediate(Scenes.Character("Xiaomao", room).transform.Find("box").gameObject);
        });
        Host.Run(1);
        // Seated, the character's Sr is expected to be the left leg's Skin renderer, with the legs
        // spread to 330 and 30 degrees, that is -30 and +30.
        Assert.Same(kid.transform.Find("LLeg/Skin").GetComponent<SpriteRenderer>(), kid.Sr);
        Assert.Equal(330, kid.transform.Find("LLeg").eulerAngles.z, 1);
        Assert.Equal(30, kid.transform.Find("RLeg").eulerAngles.z, 1);
        // Dragged out and back in, it sits again once the finger is up.
        Drop(kid, new Vector3(0, 0, 0));
        Host.Run(1);
        Drop(kid, new Vector3(4, 0, 0));
        Host.Run(1);
        Assert.Equal(330, kid.transform.Find("LLeg").eulerAngles.z, 1);
        Drop(kid2, new Vector3(-4, 0, 0));
        Host.Run(0.5f);
        Assert.Same(bed.transform, kid2.transform.parent);
        // The sleeping case is checked through the last animation name of the head's armature.
        Assert.Equal("shuijiao", kid2.transform.Find("Head/Armature").GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationName);
    }
}

public class CliffAndSpecialContainerTests : RoomTest
{
    [Fact]
    public void ACliffLineSlidesTheItemAndACliffPointSnapsIt()
    {
        OrderContrl box = null, ball = null, top = null;
        Cliff_Line line = null;
        Cliff_Point point = null;
        Build(() =>
        {
            // A container-typed slope with a Cliff_Line. With the x offset of 1 set below, its
            // local points (1,-2) and (3,2) become world (2,-2) and (4,2).
            line = Scenes.Make("slope", room, typeof(EdgeCollider2D)).AddComponent<OrderContrl>().gameObject.AddComponent<Cliff_Line>();
            line.GetComponent<OrderContrl>().type = ObjType.container;
            line.transform.position = new Vector3(1, 0, 0);
            line.GetComponent<EdgeCollider2D>().points = new[] { new Vector2(1, -2), new Vector2(3, 2) };
            box = Item("box", room, ObjType.other, new Vector3(-1, -2.75f, 0));
            top = Item("top", room, ObjType.other, new Vector3(-2, -2.75f, 0));
            // The rock is a 2 x 2 square at (-3,0) with an edge along its top from world (-4,1) to
            // (-2,1), and it carries a Cliff_Point.
            var cliff = Scenes.Make("rock", room, typeof(PolygonCollider2D), typeof(EdgeCollider2D));
            cliff.transform.position = new Vector3(-3, 0, 0);
            cliff.GetComponent<PolygonCollider2D>().points = new[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 1), new Vector2(-1, 1) };
            cliff.GetComponent<EdgeCollider2D>().points = new[] { new Vector2(-1, 1), new Vector2(1, 1) };
            cliff.AddComponent<OrderContrl>().type = ObjType.container;
            point = cliff.AddComponent<Cliff_Point>();
            ball = Item("ball", room, ObjType.other, new Vector3(0, -2.75f, 0));
        });
        Host.Step();
        // The line from (2,-2) to (4,2) crosses y -0.5 at x 2.75.
        Drop(box, new Vector3(3.6f, -0.5f, 0));
        Host.Run(0.5f);
        Assert.True(Near(2.75f, box.position.x));
        // Above the line's top point, an item keeps its x.
        Drop(top, new Vector3(3.9f, 2.1f, 0));
        Host.Run(0.6f);
        Assert.True(Near(3.9f, top.position.x));

        // Dropped at x -2.6 over the rock's top edge, the ball ends at (-2,1), the edge's right
        // end, and records the rock as its LastParent.
        Drop(ball, new Vector3(-2.6f, 0.5f, 0));
        Host.Run(0.6f);
        AssertNear(new Vector3(-2, 1, 0), new Vector3(ball.position.x, ball.position.y, 0), 0.02f);
        Assert.Same(point.transform, ball.LastParent);
    }

    [Fact]
    public void AnItemDroppedInACliffAreaMovesStraightToItsNearestPoint()
    {
        OrderContrl cup = null;
        Build(() =>
        {
            // A cliff-typed 2 x 2 box at (0,-2) spans x -1..1 and y -3..-1. Its Top child is at
            // world (0.5,-0.7).
            var step = Scenes.Make("step", room, typeof(BoxCollider2D));
            step.transform.position = new Vector3(0, -2, 0);
            step.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
            step.AddComponent<OrderContrl>().type = ObjType.cliff;
            Scenes.Make("Top", step.transform).transform.localPosition = new Vector3(0.5f, 1.3f, 0);
            cup = Item("cup", room, ObjType.other, new Vector3(-4, -2.75f, 0));
        });
        Host.Step();
        Drop(cup, new Vector3(0, -2, 0));
        // Only 0.15 s pass, so the assert checks that the cup has started toward Top, right of and
        // above its drop at (0,-2), not that it has arrived.
        Host.Run(0.15f);
        Assert.True(cup.position.x > 0.1f && cup.position.y > -1.7f, $"got {cup.position}");
    }

    [Fact]
    public void TheBinDestroysFoodAndReturnsTheRestAndTheScalePlaysByItsCount()
    {
        OrderContrl apple = null, toy = null, w1 = null, w2 = null, w3 = null;
        Container_Ash_bin bin = null;
        Container_Balance scale = null;
        Build(() =>
        {
            bin = Vessel<Container_Ash_bin>("bin", room, new Vector3(-4, -2, 0));
            // This AudioSource is the one checked after the apple goes in; ComeIntypes gives the
            // bin food as its kind.
            bin.gameObject.AddComponent<AudioSource>();
            bin.ComeIntypes.Add(ObjType.food);
            apple = Item("apple", room, ObjType.food, new Vector3(-1.5f, -2.75f, 0));
            toy = Item("toy", room, ObjType.other, new Vector3(-0.5f, -2.75f, 0));
            scale = Vessel<Container_Balance>("scale", room, new Vector3(5, -2, 0), 300, 100);
            scale.armatureComponent = scale.gameObject.AddComponent<DragonBones.UnityArmatureComponent>();
            Host.Set(scale, "IsInfinite", true);
            scale.Lose_sight_of_Width = true;
            w1 = Item("w1", room, ObjType.other, new Vector3(0.5f, -2.75f, 0));
            w2 = Item("w2", room, ObjType.other, new Vector3(1.5f, -2.75f, 0));
            w3 = Item("w3", room, ObjType.other, new Vector3(2.5f, -2.75f, 0));
        });
        Host.Step();
        // StartPos is read after one step and before any drag. The toy that the bin does not keep
        // must come back to it.
        var start = toy.StartPos;
        Drop(apple, new Vector3(-4, 0, 0));
        Host.Run(1);
        // A destroyed Unity object compares false, so this checks that the apple is gone.
        Assert.False(apple);
        Assert.True(bin.GetComponent<AudioSource>().isPlaying);
        Drop(toy, new Vector3(-4, 0, 0));
        Host.Run(1);
        AssertNear(start, toy.position);
        Assert.True(toy.enabled);

        var sound = AudionManager.GetInstance();
        var ani = scale.armatureComponent.animation;
        // Weights go in one at a time at x 4.2, 5 and 5.8. The animation name follows the count,
        // dj1 to dj3, and AudionManager's sources at index 16, 17 and 18 are checked along the
        // way.
        Drop(w1, new Vector3(4.2f, 0, 0));
        Host.Run(0.5f);
        Assert.Equal("dj1", ani.lastAnimationName);
        Assert.True(sound.GetComponents<AudioSource>()[16].isPlaying);
        Host.Run(1);
        Drop(w2, new Vector3(5, 0, 0));
        Host.Run(1.5f);
        Assert.Equal("dj2", ani.lastAnimationName);
        Drop(w3, new Vector3(5.8f, 0, 0));
        Host.Run(0.5f);
        Assert.True(sound.GetComponents<AudioSource>()[18].isPlaying);
        Assert.False(sound.GetComponents<AudioSource>()[17].isPlaying);
        Host.Run(1);
        Assert.Equal("dj3", ani.lastAnimationName);
        Assert.False(ani.lastAnimationState.isPlaying);
        // Taking w3 out to (0,0) brings the count back to two, and dj2 with it.
        Drop(w3, new Vector3(0, 0, 0));
        Host.Run(1.5f);
        Assert.Equal("dj2", ani.lastAnimationName);
        // Emptied, the scale idles and its sound stops.
        Drop(w2, new Vector3(1, 0, 0));
        // Checked with no Host.Run after the drop. With one weight left, source 16 plays. Once the
        // scale is empty it is at hd and that source has stopped.
        Assert.True(sound.GetComponents<AudioSource>()[16].isPlaying);
        Drop(w1, new Vector3(2, 0, 0));
        Assert.Equal("hd", ani.lastAnimationName);
        Assert.False(sound.GetComponents<AudioSource>()[16].isPlaying);
    }
}
