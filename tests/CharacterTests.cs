/*
 * Scenario tests for a dress-up play room, run on the stubbed engine. Each test builds its objects
 * inside Build, advances the host by single steps or by seconds of game time, moves items with
 * touch phases or with Drop, and asserts on parents, active flags, sprite names, layers, particle
 * playback and arm angles. Sprites made by Scenes.Art carry the name they are given, so most
 * checks read sprite names that the game code composed from item names and ids. Objects built in
 * Build are held in locals assigned inside the lambda and are read only after Build returns. The
 * shared room and ground transforms come from RoomTest: items start under room and are expected to
 * settle under ground.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

public class DressingTests : RoomTest
{
    /// <summary>
    /// Builds a 60 by 60 clothes-type item with two sprites, name_laid first and name_held second;
    /// the dressing test expects the laid one once a garment lies on the ground again.
    /// </summary>
    static OrderContrl Garment(string name, Transform parent, Vector3 position)
    {
        var g = Item(name, parent, ObjType.clothes, position, 60, 60);
        g.sprites = new[] { Scenes.Art(name + "_laid"), Scenes.Art(name + "_held") };
        return g;
    }

    [Fact]
    public void AGarmentDroppedAtTheBodyDressesTheCharacterAndTheOneWornBeforeDrops()
    {
        OrderContrl kid = null, yi3 = null, yi5 = null;
        Build(() =>
        {
            kid = Scenes.Character("Mao", room);
            kid.transform.position = new Vector3(0, -1.8f, 0);
            yi3 = Garment("yi3", room, new Vector3(-3, -2.7f, 0));
            yi5 = Garment("yi5", room, new Vector3(3, -2.7f, 0));
        });
        // Steps one frame before any drop, so the character and garments have had their first
        // frame.
        Host.Step();
        var body = kid.transform.Find("Body");
        // The drop point is 0.2 units up and right of the body's centre, so the drop need not land
        // exactly on it to count as the body.
        Drop(yi3, body.position + new Vector3(0.2f, 0.2f, 0));
        // A worn garment is kept as a hidden child of the character rather than destroyed, which
        // is why it can be shown and let go again later in this test.
        Assert.Same(kid.transform, yi3.transform.parent);
        Assert.False(yi3.gameObject.activeSelf);
        // Body and limbs each hold sprite children whose names are the garment's name plus a part
        // number: 0 on Body's first child, 1 on LArm's second, 4 on RLeg's second.
        Assert.Equal("yi3_0", body.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("yi3_1", kid.transform.Find("LArm").GetChild(1).GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("yi3_4", kid.transform.Find("RLeg").GetChild(1).GetComponent<SpriteRenderer>().sprite.name);
        // ChangeClothes is found right after a garment goes on; the check after Host.Run(2.5f)
        // expects it gone even though yi5 is still worn, so it does not last as long as the
        // garment.
        Assert.True(GameObject.Find("ChangeClothes"));

        // A second garment dropped at the body swaps in: yi5's part sprites replace yi3's, and yi3
        // becomes active again and leaves the character.
        Drop(yi5, body.position);
        Assert.Equal("yi5_0", body.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(yi3.gameObject.activeSelf);
        Assert.NotSame(kid.transform, yi3.transform.parent);
        // Within 2.5 seconds the released garment ends up under ground showing yi3_laid, the first
        // of the two sprites Garment set.
        Host.Run(2.5f);
        Assert.Same(ground, yi3.transform.parent);
        Assert.Equal("yi3_laid", yi3.Sr.sprite.name);
        Assert.False(GameObject.Find("ChangeClothes"));

        // Dropped away from any body, a garment just lands.
        Drop(yi3, new Vector3(4, 0, 0));
        // Two seconds are enough for a garment dropped in open space to settle under ground, the
        // same end as one taken off the body.
        Host.Run(2);
        Assert.Same(ground, yi3.transform.parent);
    }

    [Fact]
    public void TheHangerHandsOutItsGarmentsOneAtATime()
    {
        GameObject hanger = null;
        OrderContrl yi7 = null, yi8 = null;
        Build(() =>
        {
            // The hanger gets a collider so a touch can pick it, and a Head/GlassesPos/Glasses
            // chain whose colour the test checks after the first touch.
            hanger = Scenes.Make("hanger", room, typeof(SpriteRenderer), typeof(BoxCollider), typeof(HangerOrModel));
            hanger.GetComponent<SpriteRenderer>().sprite = Scenes.Art("hanger", 200, 300);
            hanger.transform.position = new Vector3(-3, 0, 0.5f);
            Scenes.Make("Glasses", Scenes.Make("GlassesPos", Scenes.Make("Head", hanger.transform).transform).transform, typeof(SpriteRenderer));
            // Both garments start as inactive children of the hanger; the test expects them handed
            // out in the order yi7, then yi8.
            yi7 = Garment("yi7", hanger.transform, new Vector3(-3, 0, 0.5f));
            yi8 = Garment("yi8", hanger.transform, new Vector3(-3, 0, 0.5f));
            yi7.gameObject.SetActive(false);
            yi8.gameObject.SetActive(false);
        });
        Host.Step();
        var at = Host.ScreenOf(hanger.transform.position);
        // A single Began touch on the hanger activates yi7, takes it off the hanger and shows its
        // held sprite, while the hanger's own sprite turns clear and the Glasses child stays
        // white.
        Host.SetTouches((0, TouchPhase.Began, at)); Host.Step();
        Assert.True(yi7.gameObject.activeSelf);
        Assert.NotSame(hanger.transform, yi7.transform.parent);
        Assert.Equal("yi7_held", yi7.Sr.sprite.name);
        Assert.Equal(Color.clear, hanger.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.white, hanger.transform.Find("Head/GlassesPos/Glasses").GetComponent<SpriteRenderer>().color);
        // Moving the same touch to (2, 1) carries yi7 along, so its x ends within Near's tolerance
        // of 2.
        Host.SetTouches((0, TouchPhase.Moved, Host.ScreenOf(new Vector3(2, 1, 0)))); Host.Step();
        Assert.True(Near(2, yi7.position.x));
        Host.SetTouches((0, TouchPhase.Ended, Host.ScreenOf(new Vector3(2, 1, 0)))); Host.Step();
        // After yi7 is let go yi8 is still hidden; only the next Tap on the hanger activates it,
        // one garment per touch.
        Assert.False(yi8.gameObject.activeSelf);
        Host.Tap(at);
        Assert.True(yi8.gameObject.activeSelf);
    }
}

public class EatingTests : RoomTest
{
    [Fact]
    public void FoodLetGoAtTheMouthIsEaten()
    {
        OrderContrl kid = null, cake = null, toy = null;
        Build(() =>
        {
            kid = Scenes.Character("Tuzi", room);
            kid.transform.position = new Vector3(0, -1.8f, 0);
            cake = Item("cake", room, ObjType.food, new Vector3(-3, -2.75f, 0), 40, 40);
            toy = Item("toy", room, ObjType.other, new Vector3(3, -2.75f, 0), 40, 40);
        });
        Host.Step();
        // The mouth's world position is read once, after the first frame, and both drops are aimed
        // relative to it.
        var mouth = kid.transform.Find("Mouth").position;
        var eat = GameObject.Find("eat").GetComponent<ParticleSystem>();
        Drop(toy, mouth);
        // Assert.True on an item relies on Unity's bool conversion of Object, which is false once
        // the object is destroyed; the non-food toy survives the drop and starts no eat particles.
        Assert.True(toy);
        Assert.False(eat.isPlaying);
        // Food 0.2 units off the mouth still counts: it is destroyed, the eat particles play at
        // the head's position and the face armature's last animation is chi.
        Drop(cake, mouth + new Vector3(0.2f, 0, 0));
        Assert.False(cake);
        Assert.True(eat.isPlaying);
        AssertNear(kid.transform.Find("Head").position, eat.transform.position);
        var face = kid.transform.Find("Head/Armature").GetComponent<UnityArmatureComponent>().animation;
        Assert.Equal("chi", face.lastAnimationName);
        // After 1.1 seconds the face is expected back on moren, so chi must end within that time.
        Host.Run(1.1f);
        Assert.Equal("moren", face.lastAnimationName);
    }
}

public class FoodCombiningTests : RoomTest
{
    /// <summary>
    /// Makes a 60 by 60 food item, adds a Food with the given FoodId and a name_topping sprite, and
    /// gives it a Plate child with a SpriteRenderer.
    /// </summary>
    static OrderContrl Food(string name, Transform parent, int id, Vector3 position)
    {
        var order = Item(name, parent, ObjType.food, position, 60, 60);
        var food = order.gameObject.AddComponent<Food>();
        food.FoodId = id;
        food.sprite = Scenes.Art(name + "_topping");
        Scenes.Make("Plate", order.transform, typeof(SpriteRenderer));
        return order;
    }

    [Fact]
    public void TwoFoodsCloseTogetherBecomeTheDishFoodDataNames()
    {
        OrderContrl rice = null, egg = null, milk = null, soy = null, bread = null, nothing = null;
        Build(() =>
        {
            rice = Food("rice", room, 0, new Vector3(-1, -2.7f, 0));
            egg = Food("egg", room, 1, new Vector3(2, -2.7f, 0));
            soy = Food("soy", room, 13, new Vector3(-4, -2.7f, 0));
            milk = Food("milk", room, 5, new Vector3(4, -2.7f, 0));
            bread = Food("bread", room, 11, new Vector3(-6, -2.7f, 0));
            nothing = Food("nothing", room, 4, new Vector3(6, -2.7f, 0));
        });
        Host.Run(0.5f);
        // Egg (id 1) dropped half a unit up and right of rice (id 0) removes both and leaves
        // exactly one Food with FoodId -1, drawn as caiyao_0_1 with both ids in its name.
        Drop(egg, rice.position + new Vector3(0.5f, 0.5f, 0));
        Assert.False(egg);
        Assert.False(rice);
        var dish = Object.FindObjectsOfType<Food>().Single(f => f.FoodId == -1);
        Assert.Equal("caiyao_0_1", dish.SR.sprite.name);

        // 13 with 4, 5 or 6 makes soy milk on the Yinliao_1 prefab, drawn on its first child.
        Drop(milk, soy.position + new Vector3(0, 0.5f, 0));
        // Single also asserts there is only one Food with id 19; its name shows it was
        // instantiated from the Yinliao_1 prefab, and doujiang_5 carries milk's id 5.
        var drink = Object.FindObjectsOfType<Food>().Single(f => f.FoodId == 19);
        Assert.Equal("doujiang_5", drink.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Yinliao_1(Clone)", drink.name);

        // 11 with one of its list makes dish 20 (pisa, drawn on the second child); then a topping stacks on it.
        Drop(nothing, bread.position + new Vector3(0, 0.5f, 0));
        // Id 4 is no partner for 11, so both foods are still there after the drop.
        Assert.True(nothing && bread);
        Host.Run(1);
        OrderContrl topping = null, pie = null;
        // Two more foods, both with id 3, are built after a second has passed and get one frame
        // before use.
        Build(() =>
        {
            topping = Food("topping", room, 3, new Vector3(1, -2.7f, 0));
            pie = Food("pie", room, 3, new Vector3(5, -2.7f, 0));
        });
        Host.Step();
        // Pie (3) dropped on bread (11) gives dish 20, drawn on its second child as hecheng_11_3,
        // bread's id then pie's.
        Drop(pie, bread.position + new Vector3(0, 0.5f, 0));
        var pisa = Object.FindObjectsOfType<Food>().Single(f => f.FoodId == 20);
        Assert.Equal("hecheng_11_3", pisa.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite.name);
        Host.Run(2);
        // The child count is taken after two seconds and before the topping drop, so the new child
        // is expected at exactly that index, appended last.
        int children = pisa.transform.childCount;
        // Dropping a food on the finished dish destroys it and adds one child showing the dropped
        // food's topping sprite, topping_topping.
        Drop(topping, pisa.GetComponent<OrderContrl>().position + new Vector3(0, 0.5f, 0));
        Assert.False(topping);
        Assert.Equal(children + 1, pisa.transform.childCount);
        Assert.Equal("topping_topping", pisa.transform.GetChild(children).GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void CandyFlossChangesAtTheChocolates()
    {
        OrderContrl floss = null;
        Build(() =>
        {
            // Chocolates gets only a name and a position, (3, 0, 0), with no components.
            Scenes.Make("Chocolates", room).transform.position = new Vector3(3, 0, 0);
            floss = Item("floss", room, ObjType.food, new Vector3(-2, -2.7f, 0));
            floss.gameObject.AddComponent<Spun_Sugar>();
        });
        Host.Step();
        Host.SetTouches((0, TouchPhase.Began, Host.ScreenOf(floss.position))); Host.Step();
        // Dragged to (0, -1), away from Chocolates, the floss keeps its own sprite.
        Host.SetTouches((0, TouchPhase.Moved, Host.ScreenOf(new Vector3(0, -1, 0)))); Host.Step();
        Assert.Equal("floss", floss.Sr.sprite.name);
        Host.SetTouches((0, TouchPhase.Moved, Host.ScreenOf(new Vector3(3, -0.5f, 0)))); Host.Step();
        // Moved to (3, -0.5), half a unit below Chocolates, and held for one Stationary frame, the
        // floss switches to mianhuatang1; the Ended touch that follows only releases it.
        Host.SetTouches((0, TouchPhase.Stationary, Host.ScreenOf(new Vector3(3, -0.5f, 0)))); Host.Step();
        Assert.Equal("mianhuatang1", floss.Sr.sprite.name);
        Host.SetTouches((0, TouchPhase.Ended, Host.ScreenOf(new Vector3(3, -0.5f, 0)))); Host.Step();
    }
}

public class HoldingTests : RoomTest
{
    [Fact]
    public void TheHeadPosesCapsAndMasksAndCarriesFoodAndAHandHoldsAnItem()
    {
        OrderContrl kid = null, cap = null, mask = null, bun = null, cup = null;
        Build(() =>
        {
            kid = Scenes.Character("Gou", room);
            kid.transform.position = new Vector3(0, -1.8f, 0);
            cap = Item("cap", room, ObjType.cap, new Vector3(-5, -2.75f, 0));
            // cap_ID 0 selects the row of CapData read below for the pose check.
            cap.cap_ID = 0;
            mask = Item("mask", room, ObjType.mask, new Vector3(-4, -2.75f, 0));
            bun = Item("bun", room, ObjType.food, new Vector3(4, -2.75f, 0), 40, 40);
            cup = Item("cup", room, ObjType.other, new Vector3(5, -2.75f, 0), 40, 40);
        });
        Host.Run(0.5f);
        var head = kid.transform.Find("Head");
        // top is 0.9 above the head's position, written as 0.4 + 0.5; every head drop in this test
        // aims there.
        Vector3 top = head.position + new Vector3(0, 0.4f + 0.5f, 0);

        Drop(cap, top);
        Host.Run(0.5f);
        Assert.Same(head, cap.transform.parent);
        // The cap's local position and scale under Head must match CapData's entry for cap 0 and
        // the character Gou.
        var pose = CapData.GetInstance().AllTransData[0]["Gou"];
        AssertNear(pose.pos, cap.transform.localPosition);
        AssertNear(pose.Scale, cap.transform.localScale);
        Assert.True(GameObject.Find("ChangeClothes"));

        // The mask takes the cap's place, which is let go.
        Drop(mask, top);
        Host.Run(0.5f);
        Assert.Same(head, mask.transform.parent);
        // The mask takes the local position of the head's GlassesPos child, and the cap is no
        // longer a child of Head.
        AssertNear(head.Find("GlassesPos").localPosition, mask.transform.localPosition);
        Assert.NotSame(head, cap.transform.parent);

        var left = kid.transform.Find("LArm/CLArm");
        var hand = kid.GetLeftHand();
        // The cup dropped at the point GetLeftHand gives is parented to LArm/CLArm with its x and
        // y near that point.
        Drop(cup, hand);
        Host.Run(0.5f);
        Assert.Same(left, cup.transform.parent);
        Assert.True(Near(hand.x, cup.position.x) && Near(hand.y, cup.position.y));

        Drop(bun, top);
        Host.Run(0.5f);
        Assert.Same(head, bun.transform.parent);
        // Food dropped above the head is carried on it, the bottom of its bounds level with the
        // top of the head's 2D collider.
        Assert.True(Near(head.GetComponent<Collider2D>().bounds.max.y, bun.bounds().min.y));
    }

    [Fact]
    public void TheNearHandReachesForADraggedItem()
    {
        OrderContrl kid = null, bun = null;
        Build(() =>
        {
            kid = Scenes.Character("Zhu", room);
            kid.transform.position = new Vector3(0, -1.8f, 0);
            bun = Item("bun", room, ObjType.food, new Vector3(4, -2.75f, 0), 40, 40);
        });
        Host.Run(0.5f);
        var rightArm = kid.transform.Find("RArm");
        // The right hand's point is read once, and every later touch is placed relative to it.
        Vector2 hand = kid.GetRightHand();
        Host.SetTouches((0, TouchPhase.Began, Host.ScreenOf(bun.position))); Host.Step();
        Host.SetTouches((0, TouchPhase.Moved, Host.ScreenOf(new Vector3(hand.x + 1.5f, hand.y - 1, 0)))); Host.Step();
        Host.SetTouches((0, TouchPhase.Stationary, Host.ScreenOf(new Vector3(hand.x + 1.5f, hand.y - 1, 0)))); Host.Step();
        // Held 1.5 units right of and 1 below the hand, the item is out of reach and RArm stays at
        // 0 degrees to three decimals.
        Assert.Equal(0, rightArm.eulerAngles.z, 3);
        Host.SetTouches((0, TouchPhase.Moved, Host.ScreenOf(new Vector3(hand.x + 0.3f, hand.y - 1, 0)))); Host.Step();
        // Eight Stationary frames at 0.3 units right give the arm time to turn.
        for (int i = 0; i < 8; i++) { Host.SetTouches((0, TouchPhase.Stationary, Host.ScreenOf(new Vector3(hand.x + 0.3f, hand.y - 1, 0)))); Host.Step(); }
        // The right arm must have turned more than 5 and at most 15.01 degrees, while LArm stays
        // at 0.
        Assert.True(rightArm.eulerAngles.z > 5 && rightArm.eulerAngles.z <= 15.01f);
        Assert.Equal(0, kid.transform.Find("LArm").eulerAngles.z, 3);
        Host.SetTouches((0, TouchPhase.Ended, Host.ScreenOf(new Vector3(hand.x + 0.3f, hand.y - 1, 0)))); Host.Step();
    }
}

public class SpawnerTests : RoomTest
{
    [Fact]
    public void AHolderKeepsOneCloneAndRespawnsItOnceTaken()
    {
        ObjController holder = null;
        Build(() =>
        {
            holder = Scenes.Make("Pingguo", room).AddComponent<ObjController>();
            holder.transform.position = new Vector3(-3, -1, 0);
            holder.FoodID = 7;
            holder.Sorting = false;
            // The holder's Prefabs, sprite and LargePattern are set through Host.Set rather than
            // by plain member access.
            Host.Set(holder, "Prefabs", Resources.Load<GameObject>("Prefabs/food"));
            Host.Set(holder, "sprite", Scenes.Art("apple", 40, 40));
            Host.Set(holder, "LargePattern", true);
        });
        Host.Step();
        // After one frame holder.clone is a child of the holder named pingguo, carrying FoodId 7
        // on its Food and the apple sprite.
        var first = holder.clone;
        Assert.Same(holder.transform, first.transform.parent);
        Assert.Equal("pingguo", first.name);
        Assert.Equal(7, first.GetComponent<Food>().FoodId);
        Assert.Equal("apple", first.GetComponent<SpriteRenderer>().sprite.name);
        var eat = GameObject.Find("eat").GetComponent<ParticleSystem>();

        // Dragging the first clone off to (2, 0) yields a different clone under the holder one
        // frame later, with no eat particles.
        Drop(first.GetComponent<OrderContrl>(), new Vector3(2, 0, 0));
        Host.Step();
        var second = holder.clone;
        Assert.NotSame(first, second);
        Assert.Same(holder.transform, second.transform.parent);
        Assert.False(eat.isPlaying);

        Drop(second.GetComponent<OrderContrl>(), new Vector3(4, 0, 0));
        // The second take leaves holder.clone null after 0.5 seconds; 0.6 seconds later a new
        // clone is there and eat plays at its position.
        Host.Run(0.5f);
        Assert.Null(holder.clone);
        Host.Run(0.6f);
        Assert.NotNull(holder.clone);
        Assert.True(eat.isPlaying);
        AssertNear(holder.clone.transform.position, eat.transform.position);
    }

    [Fact]
    public void ATouchOnAFoodMakerSpawnsAnItemThatIsDraggedAtOnce()
    {
        MakeFood maker = null;
        Build(() =>
        {
            // The maker has a sprite and a collider so a touch at its position can pick it.
            maker = Scenes.Make("Maker", room, typeof(SpriteRenderer), typeof(BoxCollider)).AddComponent<MakeFood>();
            maker.GetComponent<SpriteRenderer>().sprite = Scenes.Art("maker", 100, 100);
            maker.transform.position = new Vector3(-2, 0, 0.5f);
            maker.Prefab = Resources.Load<GameObject>("Prefabs/food");
            maker.sprite = Scenes.Art("noodle", 60, 60);
            Host.Set(maker, "Foodname", "noodle");
        });
        Host.Step();
        // The Began touch alone makes exactly one OrderContrl named noodle, showing the noodle
        // sprite and on layer 9.
        Host.SetTouches((0, TouchPhase.Began, Host.ScreenOf(maker.transform.position))); Host.Step();
        var made = Object.FindObjectsOfType<OrderContrl>().Single(o => o.name == "noodle");
        Assert.Equal("noodle", made.Sr.sprite.name);
        Assert.Equal(9, made.gameObject.layer);
        // The same touch drags the new item without a second press: moving to (2, 1) carries it
        // there.
        Host.SetTouches((0, TouchPhase.Moved, Host.ScreenOf(new Vector3(2, 1, 0)))); Host.Step();
        Assert.True(Near(2, made.position.x) && Near(2, made.position.y));
        Host.SetTouches((0, TouchPhase.Ended, Host.ScreenOf(new Vector3(2, 1, 0)))); Host.Step();
        // Two seconds after release the item rests under ground and is back on layer 0.
        Host.Run(2);
        Assert.Same(ground, made.transform.parent);
        Assert.Equal(0, made.gameObject.layer);
    }
}
