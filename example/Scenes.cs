// Unity's part of the game's scene, which the engine stand-in cannot load: the objects, names and
// inspector values the scripts look up, and the wiring the inspector would do. Art is blank.
using System;
using DragonBones;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    public static Sprite Art(string name, int width = 100, int height = 100)
    {
        var s = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }
    public static Sprite[] Arts(string name, int count)
    {
        var list = new Sprite[count];
        for (int i = 0; i < count; i++) list[i] = Art(name + i);
        return list;
    }
    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var c in components) go.AddComponent(c);
        return go;
    }
    public static T Make<T>(string name, Transform parent = null) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();
    public static Button Button(string name, Transform parent, UnityAction onClick = null)
    {
        var b = Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (onClick != null) Host.Wire(b.onClick, onClick);
        return b;
    }

    /// <summary>The start screen: title, buttons, recommended apps, the buy panel, the intro and the ads manager.</summary>
    public static StartGame StartScreen()
    {
        StartGame start = null;
        Host.Load(() =>
        {
            var canvas = Make("Canvas", null, typeof(RectTransform)).transform;
            var buy = Make("BuyPanel", canvas, typeof(BuyContrl)).GetComponent<BuyContrl>();
            var bg = Make("Bg", buy.transform, typeof(Image)).transform;
            Button("CloseBtn", bg);
            buy.image = Make<Image>("Image1", bg);
            buy.image2 = Make<Image>("Image2", bg);
            buy.image3 = Make<Image>("Image3", bg);
            buy.sprites = Arts("buy_a", 2);
            buy.sprites2 = Arts("buy_b", 2);
            buy.sprites3 = Arts("buy_c", 2);
            buy.Pricetext = Make<Text>("Price", bg);
            Button("PayBtn", bg, () => buy.Pay("com.example.app.fullversion"));
            buy.ShopBtn = Button("buyBtn", canvas, buy.Open).gameObject;
            buy.gameObject.SetActive(false);

            var estimate = Make<Estimate>("Estimate", canvas);
            Button("RateBtn", canvas, estimate.OnClick);

            start = Make<StartGame>("StartGame", canvas);
            var panel = Make("Panel", start.transform, typeof(RectTransform)).transform;
            Button("MoreAppButton", panel);
            Make("StartBtn", panel, typeof(Image));
            Make("Title", panel, typeof(Image)).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 600);
            Button("privacypolicybtn", panel);
            start.sprite = Art("title_en");
            start.sprite_pri = Art("privacy_en");
            Host.Set(start, "buyContrl", buy);
            start.Apps = new recommendApp[4];
            start.App_pad = new recommendApp[5];
            for (int i = 0; i < 5; i++)
            {
                if (i < 4) start.Apps[i] = RecommendApp("App" + i, panel);
                start.App_pad[i] = RecommendApp("AppPad" + i, panel);
            }

            var intro = Make("GameStartAnim", null, typeof(GameStartAnim), typeof(AudioSource));
            intro.GetComponent<AudioSource>().enabled = false;
            var anim = intro.GetComponent<GameStartAnim>();
            anim.UAC_paopaoqiu = Make<UnityArmatureComponent>("paopaoqiu", intro.transform);
            anim.UAC_qiu = Make<UnityArmatureComponent>("qiu", intro.transform);
            anim.UAC_paopaotu = Make<UnityArmatureComponent>("paopaotu", intro.transform);
            anim.UAC_papoword = Make<UnityArmatureComponent>("papoword", intro.transform);
            anim.UAC_paopaoqiu.gameObject.SetActive(false);

            Make<AdMagr>("AdManager");
        });
        return start;
    }

    static recommendApp RecommendApp(string name, Transform parent)
    {
        var app = Make(name, parent, typeof(Image), typeof(recommendApp)).GetComponent<recommendApp>();
        Make("more", app.transform, typeof(Image)).SetActive(false);
        return app;
    }
}
