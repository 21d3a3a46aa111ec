/*
 * Tests for the hawker stalls room, which is entered from the map. A shared base class builds the
 * room with a dishes holder, finds the minigame container under the town camera and steps one
 * frame. Each test then taps a stall to open its minigame and plays it with taps and mouse drags
 * through Host. Minigames are children of GameCamera, read by child index. A finished dish is
 * found among all OrderContrl objects in the scene. Time moves only through Host.Run and
 * Host.Step, so every asserted value depends on the seconds elapsed before it.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

/// <summary>The hawker stalls room with its minigames, entered from the map.</summary>
public abstract class HawkerStallsTest : RoomTest
{
    /// <summary>
    /// games is the GameCamera transform whose children are the minigames; dishes is the holder
    /// created inside Build and handed to the room builder.
    /// </summary>
    protected Transform games, dishes;

    protected HawkerStallsTest() : base("HawkerStalls")
    {
        Build(() =>
        {
            // The holder is made before Rooms.HawkerStalls runs, because the builder takes it as
            // an argument.
            dishes = Scenes.Make("dishes", room).transform;
            Rooms.HawkerStalls(room, town.Camera, dishes);
        });
        // Looked up after Build returns, so it sees what Build put under the camera; Game(index)
        // fails if this Find returned null.
        games = town.Camera.transform.Find("GameCamera");
        // One frame passes before any test acts, so the built objects have run an update.
        Host.Step();
    }

    /// <summary>
    /// Finds a stall's armature under the room; the tests read its animation.lastAnimationName to
    /// see which animation played last.
    /// </summary>
    protected UnityArmatureComponent Stall(string path) => room.Find(path).GetComponent<UnityArmatureComponent>();
    /// <summary>
    /// The tests use child 0 for the burger, 1 for the cake, 2 for the noodles and 3 for the sushi.
    /// </summary>
    protected Transform Game(int index) => games.GetChild(index);
    /// <summary>
    /// Found again on each read, so it reflects the current active state.
    /// </summary>
    protected GameObject Box => town.Camera.transform.Find("box").gameObject;
    /// <summary>The dish a minigame placed in the room.</summary>
    protected static OrderContrl Dish(System.Func<OrderContrl, bool> which) => Object.FindObjectsOfType<OrderContrl>().Single(which);

    /// <summary>Drags with the mouse (OnMouse* messages) from an object's place to a world point.</summary>
    protected static void MouseDrag(Transform item, Vector3 to)
    {
        // Both world points are converted to screen points, and the drag takes 8 steps.
        Host.Drag(Host.ScreenOf(item.position), Host.ScreenOf(to), 8);
    }
}

public class HawkerStallsTests : HawkerStallsTest
{
    [Fact]
    public void EachStallOpensItsMinigameThePotsAnimateInTurnAndTheTreeShakes()
    {
        // The pots are listed in the order they start animating: pot 0 first, then pot 1 about 1.5
        // s later.
        var pots = new[] { "ss/Pai2_21/shousi", "ship/desk/zhongcan", "hb/Pai3_1/hanbao", "td/Pai4_2/bingqilin" }.Select(Stall).ToArray();
        // At 0.1 s pot 0 plays "dj" and pot 1 has played nothing yet. By 1.6 s pot 1 plays "dj"
        // and pot 0 has moved on to "hd". By 4.6 s pot 3 plays "dj".
        Host.Run(0.1f);
        Assert.Equal("dj", pots[0].animation.lastAnimationName);
        Assert.Empty(pots[1].animation.lastAnimationName);
        Host.Run(1.5f);
        Assert.Equal("dj", pots[1].animation.lastAnimationName);
        Assert.Equal("hd", pots[0].animation.lastAnimationName);
        Host.Run(3);
        Assert.Equal("dj", pots[3].animation.lastAnimationName);

        // order maps each pot index to the minigame child it opens: pot 0 opens child 3, pot 1
        // opens 2, pot 2 opens 0 and pot 3 opens 1.
        int[] order = { 3, 2, 0, 1 };
        for (int i = 0; i < 4; i++)
        {
            Host.TapWorld(pots[i].transform.position);
            Assert.True(Game(order[i]).gameObject.activeSelf);
            Assert.True(Box.activeSelf);
            Assert.Equal("dj", pots[i].animation.lastAnimationName);
            // The game and the box are hidden by hand, so each tap starts from a closed state.
            Game(order[i]).gameObject.SetActive(false);
            Box.SetActive(false);
        }
        var tree = Stall("da_you_shu");
        Host.TapWorld(tree.transform.position);
        Assert.Equal("dj_y", tree.animation.lastAnimationName);
    }
}

public class WishTests : HawkerStallsTest
{
    [Fact]
    public void ASeatedCharacterWishesAndThreeMetWishesHideTheTipFor40Seconds()
    {
        OrderContrl kid = null;
        Container bench = null;
        Build(() =>
        {
            kid = Scenes.Character("Niu", room);
            kid.transform.position = new Vector3(-1, -1.8f, 0);
            bench = Vessel<Container>("bench", room, new Vector3(4, -2, 0), 250, 100);
            // The bench offers food ids 1 and 4, and the wish picked below must be one of them.
            bench.foodids.AddRange(new[] { 1, 4 });
        });
        Host.Step();
        // Dropping the character over the bench seats it. The wish sound is checked as the
        // AudioSource at index 19, so the order of components on the audio manager matters.
        Drop(kid, new Vector3(4, 0, 0));
        var wish = AudionManager.GetInstance().GetComponents<AudioSource>()[19];
        Assert.True(wish.isPlaying);
        Host.Run(1);
        var tip = kid.transform.Find("tips");
        Assert.True(tip.gameObject.activeSelf);
        Assert.Contains(kid.needid, new[] { 1, 4 });
        // The tip shows the needsprites entry indexed by the chosen needid.
        Assert.Same(HawkerStallsEvents.needsprites[kid.needid], tip.GetChild(0).GetComponent<SpriteRenderer>().sprite);

        // Each pass builds a food whose Food.needid matches the wish and drops it on the Mouth
        // child, after which FinishNeedCount equals the pass number.
        for (int met = 1; met <= 3; met++)
        {
            Assert.True(tip.gameObject.activeSelf);
            OrderContrl bun = null;
            Build(() =>
            {
                bun = Item("bun" + met, room, ObjType.food, new Vector3(-3, -2.75f, 0), 40, 40);
                bun.gameObject.AddComponent<Food>().needid = kid.needid;
            });
            Host.Step();
            Drop(bun, kid.transform.Find("Mouth").position);
            // Unity's bool conversion is false for a destroyed object, so this checks that the
            // food was consumed.
            Assert.False(bun);
            Assert.Equal(met, kid.FinishNeedCount);
        }
        // The tip hides after the third met wish. It is still hidden at 39 s and back by 40.5 s,
        // with the count reset to 0.
        Assert.False(tip.gameObject.activeSelf);
        Host.Run(39);
        Assert.False(tip.gameObject.activeSelf);
        Host.Run(1.5f);
        Assert.True(tip.gameObject.activeSelf);
        Assert.Equal(0, kid.FinishNeedCount);
    }
}

public class CakeTests : HawkerStallsTest
{
    [Fact]
    public void ABaseThenAToppingOnThePlateMakesTheNamedCakeInTheRoom()
    {
        // This stall opens minigame child 1.
        Host.TapWorld(Stall("td/Pai4_2/bingqilin").transform.position);
        var game = Game(1);
        Assert.True(game.gameObject.activeSelf);
        var plate = game.Find("Dangao_2");
        var choco = game.Find("action1/Choco").GetChild(0);
        // A drop at (3, 3, 0), away from the plate, leaves the base choice in place and the base
        // sprite fully transparent.
        MouseDrag(choco, new Vector3(3, 3, 0));
        Host.Run(0.5f);
        Assert.True(choco.gameObject.activeSelf);
        Assert.Equal(0, plate.Find("Dangao_10").GetComponent<SpriteRenderer>().color.a, 3);

        // A drop one unit above the plate centre is accepted; after 5 s the base sprite is
        // cake_base1 and the topping panel sits at local x 4.468181.
        MouseDrag(choco, plate.position + Vector3.up);
        Host.Run(5);
        Assert.Equal("cake_base1", plate.Find("Dangao_10").GetComponent<SpriteRenderer>().sprite.name);
        var star = game.Find("action2/Star");
        Assert.Equal(4.468181f, star.localPosition.x, 3);

        MouseDrag(star.GetChild(0), plate.position + Vector3.up * 3);
        // The cake object exists right after the topping drop and is found by its sprite name
        // "ChocoStar".
        var cake = Dish(o => o.Sr && o.Sr.sprite && o.Sr.sprite.name == "ChocoStar");
        Assert.Equal("ChocoStar", cake.Sr.sprite.name);
        Host.Run(0.6f);
        Assert.Equal(1, plate.Find("Dangao_10").GetChild(2).GetComponent<SpriteRenderer>().color.a, 3);
        // After 3 more seconds the game and box close, camera dragging works again, and the cake
        // has been moved under the room's ground.
        Host.Run(3);
        Assert.False(game.gameObject.activeSelf);
        Assert.False(Box.activeSelf);
        Assert.True(town.SceneContrl.moveCamera.enabled);
        Assert.Same(ground, cake.transform.parent);
    }
}

public class BurgerTests : HawkerStallsTest
{
    [Fact]
    public void EachLayerStacksAndTheLastSpawnsTheBurger()
    {
        Host.TapWorld(Stall("hb/Pai3_1/hanbao").transform.position);
        var game = Game(0);
        // An extra frame passes after opening, before the parts are read.
        Host.Step();
        var layers = game.Find("Hanbao_1/Layers");
        var bun = game.Find("Hanbao_1/bun");
        var item = game.Find("btn/layer").GetComponent<HamburgItem>();
        // Each of the three layers: the button shows burger_btn{i}, dropping it on the bun reveals
        // layer i, and the bun rises 0.5 per layer, from 1.84 to 2.34, 2.84 and 3.34.
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal("burger_btn" + i, item.sr.sprite.name);
            MouseDrag(item.transform, bun.position);
            Host.Run(1.5f);
            Assert.Equal(1, layers.GetChild(i).GetComponent<SpriteRenderer>().color.a, 3);
            Assert.Equal(1.84f + 0.5f * (i + 1), bun.localPosition.y, 3);
        }
        // After the last layer the button stays away until the game closes.
        MouseDrag(item.transform, bun.position);
        // The button's parent is pushed out to local x 14 after the fourth drop, and the burger
        // dish exists at once.
        Assert.Equal(14, item.transform.parent.localPosition.x, 3);
        var burger = Dish(o => o.Sr && o.Sr.sprite && o.Sr.sprite.name == "burger");
        // 2.5 s later the game has closed and reset: layer 0 is transparent again and the button
        // is back to burger_btn0.
        Host.Run(2.5f);
        Assert.False(game.gameObject.activeSelf);
        Assert.Equal(0, layers.GetChild(0).GetComponent<SpriteRenderer>().color.a, 3);
        Assert.Equal("burger_btn0", item.sr.sprite.name);

        // A layer let go away from the bun goes back.
        Host.TapWorld(Stall("hb/Pai3_1/hanbao").transform.position);
        var home = item.transform.localPosition;
        // A drop 4 units right of the bun returns the button to its start within 0.5 s and reveals
        // no layer.
        MouseDrag(item.transform, bun.position + new Vector3(4, 0, 0));
        Host.Run(0.5f);
        AssertNear(home, item.transform.localPosition);
        Assert.Equal(0, layers.GetChild(0).GetComponent<SpriteRenderer>().color.a, 3);
    }
}

public class SushiTests : HawkerStallsTest
{
    [Fact]
    public void TwoTapsOnThePlateThenAToppingMakesTheSushiWithItsWish()
    {
        Host.TapWorld(Stall("ss/Pai2_21/shousi").transform.position);
        var game = Game(3);
        Host.Step();
        // On a first open the tutorial hand shou1 is visible.
        var hand = game.Find("shou1");
        Assert.True(hand.gameObject.activeSelf);
        var board = game.Find("Shousi_2/board");
        // The first tap on the board moves btns out to x -14; the second tap plus 1.1 s brings
        // them back to 0 and shows the rice.
        Host.TapWorld(board.position);
        Assert.Equal(-14, game.Find("btns").localPosition.x, 3);
        Host.TapWorld(board.position);
        Host.Run(1.1f);
        Assert.Equal(0, game.Find("btns").localPosition.x, 3);
        Assert.Equal(1, game.Find("Shousi_2/rice").GetComponent<SpriteRenderer>().color.a, 3);

        var second = game.Find("btns/2").GetChild(0);
        MouseDrag(second, board.position);
        // Dropping button "2" onto the board makes the sushi at once, with Food.needid 2 and the
        // sushi_dish2 sprite on child 1.
        var sushi = Dish(o => o.name == "sushi(Clone)");
        Assert.Equal(2, sushi.GetComponent<Food>().needid);
        Assert.Equal("sushi_dish2", sushi.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(hand.gameObject.activeSelf);
        // Making a sushi hides the hand and stores SushiTeach = 1, and the hand then stays hidden
        // on the next open.
        Assert.Equal(1, PlayerPrefs.GetInt("SushiTeach"));
        Host.Run(3.6f);
        Assert.False(game.gameObject.activeSelf);
        // After 3.6 s the game has closed and the dragged button is shown again.
        Assert.True(second.gameObject.activeSelf);

        // The tutorial hand stays away once a sushi has been made.
        Host.TapWorld(Stall("ss/Pai2_21/shousi").transform.position);
        Assert.False(hand.gameObject.activeSelf);
    }
}

public class NoodleTests : HawkerStallsTest
{
    [Fact]
    public void BeefDaikonCorianderAndSoupFillTheBowlThenMakeTheDish()
    {
        Host.TapWorld(Stall("ship/desk/zhongcan").transform.position);
        var game = Game(2);
        // After 1.1 s the beef group has reached local x 5 on the plate.
        Host.Run(1.1f);
        var slots = game.Find("Bowl/Slots");
        Assert.Equal(5, game.Find("Plate/beef").localPosition.x, 3);
        // slot runs across all seven pieces: beef fills slots 0–2, daikon 3–5 and coriander 6.
        int slot = 0;
        foreach (var (name, count) in new[] { ("beef", 3), ("daikon", 3), ("coriander", 1) })
        {
            for (int i = 0; i < count; i++)
            {
                var piece = game.Find("Plate/" + name + "/" + name + i);
                // A drop one unit below a slot still lands in it. The piece is reparented into
                // that slot and its collider is turned off.
                MouseDrag(piece, slots.GetChild(slot).position - Vector3.up);
                Assert.Same(slots.GetChild(slot++), piece.parent);
                Assert.False(piece.GetComponent<BoxCollider>().enabled);
            }
            // 1.3 s between groups lets the next group come onto the plate.
            Host.Run(1.3f);
        }
        var soup = game.Find("Plate/soup");
        // After the last group the soup has moved to local x 4.
        Assert.Equal(4, soup.localPosition.x, 3);
        MouseDrag(soup, game.Find("Bowl").position);
        Host.Run(1);
        Assert.Equal(Vector3.one, game.Find("Bowl/Soup").localScale);
        Host.Run(3.5f);
        Assert.False(game.gameObject.activeSelf);
        // After 4.5 s the game has closed, the dish is under the ground, beefstate is back to 0
        // and beef0 is back under Plate/beef, ready for the next open.
        Assert.Same(ground, Dish(o => o.name == "food(Clone)").transform.parent);
        Assert.Equal(0, game.GetComponent<MakeBeef_Noodle>().beefstate);
        Assert.Same(game.Find("Plate/beef"), game.Find("Plate/beef/beef0").parent);
    }
}
