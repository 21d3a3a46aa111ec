/*
 * Tests the mask maker. The constructor builds a small GameCamera with face parts and a MaskUI
 * with three pages of choice buttons (3, 2 and 3) and four tab buttons. It fills MakeMask's
 * private sprite lists and prefab through Host.Set, then activates the UI. The test clicks choices
 * and tabs in turn and checks face sprites, button tints, page switching, and the mask dropped
 * into the room.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Rooms;

public class MaskTests : RoomTest
{
    /// <summary>
    /// Both are assigned inside the Build lambda.
    /// </summary>
    MakeMask mask;
    Transform parts;
    public MaskTests()
    {
        Build(() =>
        {
            var cam = town.Camera.transform;
            var games = Scenes.Make("GameCamera", cam).transform;
            games.localPosition = new Vector3(0, 0, 5);
            Scenes.Make("bulingbuling", games, typeof(ParticleSystem));
            parts = Scenes.Make("GameObject", games).transform;
            var face = Sprite("Mian_w_2", parts, Vector3.zero);
            // The three shape children start fully transparent under the face.
            for (int i = 0; i < 3; i++) Sprite("shape" + i, face.transform, Vector3.zero).color = new Color(1, 1, 1, 0);
            Sprite("Mian_w_6", parts, Vector3.zero);
            Scenes.Make("box", cam).SetActive(false);

            mask = Scenes.Make("MaskUI", cam, typeof(MakeMask)).GetComponent<MakeMask>();
            var view = Scenes.Make("Scroll View", mask.transform, typeof(ScrollRect)).transform;
            var viewport = Scenes.Make("Viewport", view).transform;
            int[] buttons = { 3, 2, 3 };
            for (int p = 0; p < 3; p++)
            {
                var page = Scenes.Make("page" + p, viewport, typeof(RectTransform)).transform;
                for (int b = 0; b < buttons[p]; b++) Scenes.Button("choice" + b, page);
                page.gameObject.SetActive(p == 0);
            }
            foreach (var tab in new[] { "btn3", "btn2", "btn1", "Image" }) Scenes.Button(tab, mask.transform);
            // Private fields set by name. The assertions below read sprite names such as part2 and
            // mask4.
            Host.Set(mask, "sprites1", new List<Sprite>(Scenes.Arts("part", 6)));
            Host.Set(mask, "sprites_mask1", new List<Sprite>(Scenes.Arts("mask", 6)));
            // The prefab has three hidden shape children and a layer2 renderer. The made mask's
            // child 1 is shape1 and child 3 is layer2.
            Host.Set(mask, "prefab", Host.Prefab("Prefabs/mask", p =>
            {
                p.AddComponent<SpriteRenderer>().sprite = Scenes.Art("mask_face", 60, 60);
                p.AddComponent<BoxCollider>();
                p.AddComponent<OrderContrl>().type = ObjType.mask;
                p.AddComponent<ModelDrag>();
                for (int i = 0; i < 3; i++) Scenes.Make("shape" + i, p.transform).SetActive(false);
                Scenes.Make("layer2", p.transform, typeof(SpriteRenderer));
            }));
            // The UI stays inactive until its fields are set, and is activated and stepped
            // afterwards.
            mask.gameObject.SetActive(false);
        });
        mask.gameObject.SetActive(true);
        Host.Step();
    }

    Button Choice(int page, int index) => mask.transform.Find("Scroll View/Viewport/page" + page).GetChild(index).GetComponent<Button>();
    Button Tab(string name) => mask.transform.Find(name).GetComponent<Button>();

    [Fact]
    public void ThreePartPagesThenFinishDropsTheMaskIntoTheRoom()
    {
        // After 0.7 s the face shows part2; the chosen button turns white and the others are
        // tinted to 0.8.
        Host.Click(Choice(0, 2));
        Host.Run(0.7f);
        Assert.Equal("part2", parts.Find("Mian_w_2").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(Color.white, Choice(0, 2).image.color);
        Assert.Equal(0.8f, Choice(0, 0).image.color.r, 3);

        // btn1 dims btn3 at once. After 0.45 s page 2 replaces page 0 and becomes the scroll
        // content.
        Host.Click(Tab("btn1"));
        Assert.Equal(0.8f, Tab("btn3").image.color.r, 3);
        Host.Run(0.45f);
        var viewport = mask.transform.Find("Scroll View/Viewport");
        Assert.False(viewport.GetChild(0).gameObject.activeSelf);
        Assert.True(viewport.GetChild(2).gameObject.activeSelf);
        Assert.Same(viewport.GetChild(2), mask.GetComponentInChildren<ScrollRect>().content);
        // Choice 1 on page 2 activates only shape1 on the face.
        Host.Click(Choice(2, 1));
        var shapes = parts.Find("Mian_w_2");
        Assert.Equal(new[] { false, true, false }, shapes.Cast<Transform>().Select(t => t.gameObject.activeSelf));

        Host.Click(Tab("btn2"));
        Host.Run(0.45f);
        // Choice 0 on page 1 turns white and puts part4 on Mian_w_6.
        Host.Click(Choice(1, 0));
        Host.Run(0.7f);
        Assert.Equal(Color.white, Choice(1, 0).image.color);
        Assert.Equal("part4", parts.Find("Mian_w_6").GetComponent<SpriteRenderer>().sprite.name);

        // The Image tab makes the mask at once: sprite mask2, layer2 set to mask4, shape1 active,
        // face parts hidden and an interstitial shown.
        Host.Click(Tab("Image"));
        var made = Object.FindObjectsOfType<OrderContrl>().Single(o => o.name == "mask(Clone)");
        Assert.Equal("mask2", made.Sr.sprite.name);
        Assert.Equal("mask4", made.transform.GetChild(3).GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(made.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(parts.gameObject.activeSelf);
        Assert.Contains("interstitial", GarteviaAds.Instance.Shown);
        // After 2 s the UI is closed, the mask is under the ground and Mian_w_6 has no sprite.
        Host.Run(2);
        Assert.False(mask.gameObject.activeSelf);
        Assert.Same(ground, made.transform.parent);
        Assert.Null(parts.Find("Mian_w_6").GetComponent<SpriteRenderer>().sprite);
    }
}
