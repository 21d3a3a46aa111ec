/*
 * Tests that drive game components through the Host harness, checking what they do from outside.
 * Each test launches or builds a scene with Scenes and adds components inside Host.Load. It then
 * moves simulated time with Host.Step and Host.Run, feeds touches, and asserts on transforms,
 * sprites, AudioSource state and captured log messages. The sound test reaches the audio manager's
 * sources by index. The other tests each build their own objects and only share the launched scene
 * and the harness.
 */
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Util;
using Xunit;

public class SoundTests : GameTest
{
    [Fact]
    public void ClipsByIndexPlayLoopPauseStopChangeVolumeAndCallBackWhenDone()
    {
        Scenes.Launch();
        var sound = AudionManager.GetInstance();
        var sources = sound.GetComponents<AudioSource>();
        // The manager holds one AudioSource per clip index, and the later asserts read sources[i]
        // as the source that PlaySound(i) drives.
        Assert.Equal(32, sources.Length);
        Assert.Equal("sound3", sources[3].clip.name);

        sound.PlaySound(3);
        // The two flags make index 4 loop. After 1.5 seconds the one-shot on index 3 has ended
        // while index 4 is still playing.
        sound.PlaySound(4, true, true);
        Assert.True(sources[3].isPlaying && sources[4].isPlaying);
        Host.Run(1.5f);
        Assert.False(sources[3].isPlaying);
        Assert.True(sources[4].isPlaying);
        sound.StopSound(4);
        Assert.False(sources[4].isPlaying);

        // Paused, a clip does not call back; played again it resumes and calls back once it ends.
        int done = 0;
        // Index 6 gets a completion callback, counted in done.
        sound.PlaySound(6, () => done++, true);
        Host.Run(0.5f);
        sound.PauseSound(6);
        Host.Run(2);
        Assert.Equal(0, done);
        // After 0.5 s before the pause and 0.4 s after it, the clip has played 0.9 s and done is
        // still 0. Another 0.3 s brings it to 1.2 s, and done becomes 1. The clip therefore ends
        // between those two times, and the 2 s spent paused do not count.
        sound.PlaySound(6, false);
        Host.Run(0.4f);
        Assert.Equal(0, done);
        Host.Run(0.3f);
        Assert.Equal(1, done);
        // A further second leaves done at 1, so the callback runs once per play.
        Host.Run(1);
        Assert.Equal(1, done);

        // SetVolume writes straight to the indexed source's volume.
        sound.SetVolume(9, 0.3f);
        Assert.Equal(0.3f, sources[9].volume);
        sound.PlaySound(7, () => done++, true);
        sound.PlaySound(8, true, true);
        // StopAllSound ends index 7 before its clip finishes. done stays 1, so stopping does not
        // run the pending callback.
        sound.StopAllSound(true);
        Host.Run(1.5f);
        Assert.Equal(1, done);
        // The check covers all 32 sources, including the looping one on index 8.
        Assert.All(sources, s => Assert.False(s.isPlaying));
        // An index with no clip plays nothing and breaks nothing.
        sound.PlaySound(99);
    }
}

public class DecorTests : GameTest
{
    [Fact]
    public void MarqueesTipsScaleTranslateAndTheLoadingImagesAnimate()
    {
        var town = Scenes.Launch();
        Marquees lights = null;
        TipsAnimation tip = null;
        Host.Load(() =>
        {
            lights = Scenes.Make<Marquees>("Marquee", town.Choice.transform);
            for (int i = 0; i < 3; i++) Scenes.Make("bulb" + i, lights.transform, typeof(SpriteRenderer));
            // The three bulb sprites are named bulb0, bulb1 and bulb2, in list order.
            Host.Set(lights, "sprites", new List<Sprite>(Scenes.Arts("bulb", 3)));
            tip = Scenes.Make<TipsAnimation>("Tip", town.Choice.transform);
            tip.gameObject.AddComponent<SpriteRenderer>();
        });
        var pulse = Scenes.Make<scale>("Pulse");
        var mover = Scenes.Make<Translate>("Mover");
        Host.Set(mover, "Direction", new Vector3(0.1f, 0, 0));

        Host.Run(1.05f);
        var bulbs = lights.GetComponentsInChildren<SpriteRenderer>();
        // After just over a second, each bulb shows the next sprite in the list, wrapping round:
        // bulb0 shows bulb1, and bulb2 shows bulb0.
        Assert.Equal(new[] { "bulb1", "bulb2", "bulb0" }, bulbs.Select(b => b.sprite.name));
        // The pulse is still at full scale here. Half a second later it has shrunk into the range
        // 0.85 up to but not including 1.
        Assert.Equal(1, pulse.transform.localScale.x);
        float x = mover.transform.position.x;
        // Direction is 0.1 on x and ten frames move the object by 1. The step is applied per frame
        // rather than per second: 10 × 0.1 = 1.
        for (int i = 0; i < 10; i++) Host.Step();
        Assert.Equal(x + 1, mover.transform.position.x, 3);
        Host.Run(1);
        // One more second shifts every bulb on by another place in the list.
        Assert.Equal(new[] { "bulb2", "bulb0", "bulb1" }, bulbs.Select(b => b.sprite.name));
        Host.Run(0.5f);
        Assert.True(pulse.transform.localScale.x < 1 && pulse.transform.localScale.x >= 0.85f);

        // The tip starts enlarged above scale 1. After 6.6 seconds it has faded to zero alpha, and
        // after 8 more its alpha has come back above zero but is still below 1.
        Assert.True(tip.transform.localScale.x > 1);
        Host.Run(3);
        Host.Run(3.6f);
        Assert.Equal(0, tip.GetComponent<SpriteRenderer>().color.a, 3);
        Host.Run(8);
        Assert.True(tip.GetComponent<SpriteRenderer>().color.a < 1);

        var loading = town.SceneContrl.LoadingPanel.transform;
        // Activating the panel starts its animation. One frame later, children 0 and 2 show the
        // first frames of their a and b sequences.
        loading.gameObject.SetActive(true);
        Host.Step();
        Assert.Equal("loading_a1", loading.GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal("loading_b1", loading.GetChild(2).GetComponent<Image>().sprite.name);
        Host.Run(0.6f);
        // After 0.6 s, child 0 is fully opaque and child 4 fully transparent. By 2.7 s, child 0
        // has moved on to its second frame.
        Assert.Equal(1, loading.GetChild(0).GetComponent<Image>().color.a, 2);
        Assert.Equal(0, loading.GetChild(4).GetComponent<Image>().color.a, 2);
        Host.Run(2.1f);
        Assert.Equal("loading_a2", loading.GetChild(0).GetComponent<Image>().sprite.name);
    }
}

public class SceneHelperTests : GameTest
{
    [Fact]
    public void StartSurePosToolsNotPlayToolsTheClothDumpTheLineAndTheChildCheck()
    {
        Scenes.Launch();
        // The intro turned the log off; the dump and the child check are read from it.
        Debug.unityLogger.logEnabled = true;
        GameObject sure = null, tools = null, dump = null, line = null, check = null;
        OrderContrl last = null;
        Transform a = null, b = null;
        Host.Load(() =>
        {
            sure = Scenes.Make("Crate", null, typeof(SpriteRenderer));
            sure.GetComponent<SpriteRenderer>().sprite = Scenes.Art("crate", 100, 200);
            sure.transform.position = new Vector3(0, -2, 7);
            // StartSurePos is added last, after the sprite and position are set.
            sure.AddComponent<StartSurePos>();

            tools = Scenes.Make("Tools", null);
            Scenes.Make("Child", Scenes.Make("Top", tools.transform, typeof(SpriteRenderer)).transform, typeof(SpriteRenderer));
            tools.AddComponent<Tools>();

            var shelf = Scenes.Make("Shelf");
            // The shelf is inactive when NotPlayTools is added, so its effect on the coat is
            // checked only after the shelf is activated.
            shelf.SetActive(false);
            last = Scenes.Make("Coat", shelf.transform, typeof(SpriteRenderer)).AddComponent<OrderContrl>();
            last.type = ObjType.other;
            last.GetComponent<SpriteRenderer>().sprite = Scenes.Art("coat_now");
            last.sprites = new[] { Scenes.Art("coat_old"), Scenes.Art("coat_spare") };
            shelf.AddComponent<NotPlayTools>();

            var model = Scenes.Make("Model");
            // Body holds yi2_0 at local x 0 and LArm holds yi2_1 at local x 1, each at local y
            // 0.5.
            foreach (var (part, j) in new[] { ("Body", 0), ("LArm", 1) }) Scenes.Make("yi2_" + j, Scenes.Make(part, model.transform).transform).transform.localPosition = new Vector3(j, 0.5f, 0);
            dump = Scenes.Make("Dump", null, typeof(Test));

            a = Scenes.Make("A").transform;
            b = Scenes.Make("B", a).transform;
            line = Scenes.Make("Line", null, typeof(test));
            line.GetComponent<test>().tf1 = a;
            line.GetComponent<test>().tf2 = b;
            check = Scenes.Make("Check", a, typeof(test2));
            check.GetComponent<test2>().tf = b;
        });
        Host.Step();

        // The crate's bottom is at -3 and the top of the view at 5: z 1 - 8/10.
        Assert.Equal(0.2f, sure.transform.position.z, 4);
        // StartSurePos removes itself after setting the depth, so it acts once.
        Assert.Null(sure.GetComponent<StartSurePos>());
        // Tools gives the top sprite sorting order 1 and its child order 2, then removes itself.
        Assert.Equal(1, tools.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(2, tools.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Null(tools.GetComponent<Tools>());
        last.transform.parent.gameObject.SetActive(true);
        // The coat's current sprite moves to the front and the array keeps its length of two.
        // coat_old shifts to the second slot and coat_spare is gone.
        Assert.Equal(new[] { "coat_now", "coat_old" }, last.sprites.Select(s => s.name));

        // The dump is the one log message starting with {"Dic"}. Under yi2 its clothDataDic is
        // keyed by part name, so LArm records yi2_1 with Pos.x 1. yi1 has no entries because no
        // yi1_ object exists.
        var json = JObject.Parse(Host.Logs.Single(l => l.message.StartsWith("{\"Dic\"")).message);
        Assert.Equal("yi2_1", (string)json["Dic"]["yi2"]["clothDataDic"]["LArm"]["name"]);
        Assert.Equal(1f, (float)json["Dic"]["yi2"]["clothDataDic"]["LArm"]["Pos"]["x"]);
        Assert.Empty(json["Dic"]["yi1"]["clothDataDic"]);

        var lr = line.GetComponent<LineRenderer>();
        // With A and B both at the origin, the line has two points.
        Assert.Equal(2, lr.positionCount);
        b.position = new Vector3(4, 3, 0);
        Host.Step();
        // With A at the origin and B moved to (4, 3, 0), the line grows to four points. The third
        // point is (2, 3, 0): half of B's x at B's height.
        Assert.Equal(4, lr.positionCount);
        Assert.Equal(new Vector3(2, 3, 0), lr.GetPosition(2));
        Assert.Equal(Color.green, lr.startColor);
        // The child check writes its result to the log as text, and here that text is "False".
        Assert.Contains(Host.Logs, l => l.message == "False");
    }
}

public class SmallControlTests : GameTest
{
    [Fact]
    public void SpriteButtonMyButtonDragonResetSpriteDragLanguageAndUiHelpers()
    {
        var town = Scenes.Launch();
        SpriteButton button = null;
        MyButton door = null;
        PlayerDragonRese dancer = null;
        SpriteDrag drag = null;
        GameObject english = null, chinese = null;
        ModelButton flat = null;
        ModelDrag pebble = null;
        Host.Load(() =>
        {
            // A button and a dragged item in 2D space, with 2D colliders only.
            flat = Scenes.Make("Flat", town.Choice.transform, typeof(BoxCollider2D)).AddComponent<ModelButton>();
            flat._space = _Space._2D;
            flat.transform.position = new Vector3(5, -2, 0);
            pebble = Scenes.Make("Pebble", town.Choice.transform, typeof(BoxCollider2D)).AddComponent<ModelDrag>();
            Host.Set(pebble, "dimensionality", Dimensionality._2D);
            pebble.transform.position = new Vector3(2, -3, 0);
            button = Scenes.Make("Star", town.Choice.transform, typeof(SpriteRenderer)).AddComponent<SpriteButton>();
            button.GetComponent<SpriteRenderer>().sprite = Scenes.Art("star", 100, 100);
            button.transform.position = new Vector3(-5, 3, 0);
            door = Scenes.Make("Gate", town.Choice.transform, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(UnityArmatureComponent)).AddComponent<MyButton>();
            door.GetComponent<SpriteRenderer>().sprite = Scenes.Art("gate", 100, 100);
            door.transform.position = new Vector3(-5, -2, 0);
            dancer = Scenes.Make("Dancer", town.Choice.transform, typeof(UnityArmatureComponent)).AddComponent<PlayerDragonRese>();
            Host.Set(dancer, "DefaulStateName", "idle");
            drag = Scenes.Make("Leaf", town.Choice.transform, typeof(SpriteRenderer)).AddComponent<SpriteDrag>();
            drag.GetComponent<SpriteRenderer>().sprite = Scenes.Art("leaf", 100, 100);
            drag.transform.position = new Vector3(5, 3, 0);
            // The offset is added to the dragged leaf's position, as the drag check further down
            // shows.
            drag.offset = new Vector2(0, 0.5f);
            var language = Scenes.Make<LocalLanguage>("Language", town.Choice.transform);
            english = Scenes.Make("English", language.transform);
            chinese = Scenes.Make("Chinese", language.transform);
            Host.Set(language, "EnglishGb", english);
            Host.Set(language, "ChineseGb", chinese);
        });
        Host.Step();
        // Under the harness's default language, the English object is shown and the Chinese one
        // hidden.
        Assert.True(english.activeSelf);
        Assert.False(chinese.activeSelf);

        int clicks = 0;
        button.MyOnClick.AddListener(() => clicks++);
        // A press held and released 0.3 units from the star's centre counts as one click. A tap
        // two units away adds none, so clicks ends at 1.
        Host.SetTouches((0, TouchPhase.Began, Host.ScreenOf(new Vector3(-5.3f, 3.3f, 0)))); Host.Step();
        Host.SetTouches((0, TouchPhase.Stationary, Host.ScreenOf(new Vector3(-5.3f, 3.3f, 0)))); Host.Step();
        Host.SetTouches((0, TouchPhase.Ended, Host.ScreenOf(new Vector3(-5.3f, 3.3f, 0)))); Host.Step();
        Host.TapWorld(new Vector3(-3, 3, 0));
        Assert.Equal(1, clicks);
        int flats = 0;
        flat.MyOnClick.AddListener(() => flats++);
        Host.TapWorld(flat.transform.position);
        Assert.Equal(1, flats);
        // The pebble is released at (0, -3) but ends at (0, -2), one unit above the release point.
        Host.DragWorld(pebble.transform.position, new Vector3(0, -3, 0));
        AssertNear(new Vector3(0, -2, 0), pebble.transform.position);

        int ups = 0;
        door.MouseUp.AddListener(() => ups++);
        var gate = door.GetComponent<UnityArmatureComponent>().animation;
        // The first tap plays kaimen once and starts sound 23. The second tap switches the
        // animation to mo. Across both taps, MouseUp fires once.
        Host.TapWorld(door.transform.position);
        Assert.Equal("kaimen", gate.lastAnimationName);
        Assert.Equal(1, gate.lastAnimationState.playTimes);
        Assert.True(AudionManager.GetInstance().GetComponents<AudioSource>()[23].isPlaying);
        Host.TapWorld(door.transform.position);
        Assert.Equal("mo", gate.lastAnimationName);
        Assert.Equal(1, ups);

        int over = 0;
        dancer.OverEvent.AddListener(() => over++);
        // A name that is only a space plays nothing, so the armature's last animation name stays
        // empty.
        dancer.Play(" ");
        Assert.Equal("", dancer.GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
        dancer.Play("wave");
        // OverEvent fires once, between 0.5 and 1.1 seconds after wave starts. The dancer then
        // falls back to the idle state set in DefaulStateName, and no second event follows.
        Host.Run(0.5f);
        Assert.Equal(0, over);
        Host.Run(0.6f);
        Assert.Equal(1, over);
        Assert.Equal("idle", dancer.GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
        Host.Run(1);
        Assert.Equal(1, over);

        Host.SetTouches((0, TouchPhase.Began, Host.ScreenOf(new Vector3(5, 3, 0)))); Host.Step();
        Host.SetTouches((0, TouchPhase.Moved, Host.ScreenOf(new Vector3(3, 0, 0)))); Host.Step();
        // The leaf follows the touch from (5, 3) to (3, 0), and the 0.5 y offset places it at (3,
        // 0.5).
        Assert.True(Near(3, drag.transform.position.x) && Near(0.5f, drag.transform.position.y));
        Host.SetTouches((0, TouchPhase.Ended, Host.ScreenOf(new Vector3(3, 0, 0)))); Host.Step();
        // A tap elsewhere after the release does not move the leaf.
        Host.Tap(Host.ScreenOf(new Vector3(-6, -4, 0)));
        Assert.True(Near(3, drag.transform.position.x));

        var mover = new GameObject("Mover").transform;
        UI_Util.Move(mover, 5, Direction.left);
        // One Move call shifts the transform by speed × Time.deltaTime in the given direction: 5
        // units per second to the left.
        Assert.Equal(-5 * Time.deltaTime, mover.position.x, 5);
        UI_Util.MoveToPoint(mover, new Vector3(0, 10, 0), 2);
        // MoveToPoint moves at most the given 2 units toward (0, 10, 0), so y goes from 0 to 2.
        Assert.Equal(2, mover.position.y, 2);
        // With no UI_Util in the scene, ImageChange makes the one that runs the fade.
        var image = Scenes.Make<Image>("Fade");
        UI_Util.ImageChange(image, 2);
        // The fade starts at alpha 0 and rises by about 2 per second over two quarter-second
        // steps: 0.25 × 2 = 0.5 at the first check, and at least 1 by 0.75 s.
        Assert.Equal(0, image.color.a);
        Host.Run(0.25f);
        Assert.Equal(0.5f, image.color.a, 1);
        Host.Run(0.5f);
        Assert.True(image.color.a >= 1);

        // Red (1, 0, 0, 1) becomes the RGBA hex FF0000FF inside a rich-text color tag, and the
        // text is passed through unchanged.
        Assert.Equal("<color=#FF0000FF>{\"a\":1}</color>", CommonUtil.ColorFormat(new Color(1, 0, 0, 1), "{\"a\":1}"));

        var tools = Scenes.Make<CommonTools>("Tools");
        // Active flips activeSelf each time it is called.
        tools.Active(english);
        Assert.False(english.activeSelf);
        tools.Active(english);
        Assert.True(english.activeSelf);
    }

    [Fact]
    public void ASpriteButtonWithoutItsSpriteReportsAnErrorAndChineseShowsTheChineseObject()
    {
        // The language is set before any object is made, so LocalLanguage sees Chinese when it
        // first runs.
        Host.SetLanguage(SystemLanguage.ChineseTraditional);
        // This test does not launch the town, so it supplies its own camera tagged MainCamera.
        var camera = Scenes.Make("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        var language = Scenes.Make("Language");
        var en = Scenes.Make("en", language.transform);
        var cn = Scenes.Make("cn", language.transform);
        // cn starts hidden, so seeing it active later shows that LocalLanguage made the switch.
        cn.SetActive(false);
        Host.Load(() =>
        {
            var l = language.AddComponent<LocalLanguage>();
            Host.Set(l, "EnglishGb", en);
            Host.Set(l, "ChineseGb", cn);
            // The SpriteButton has no SpriteRenderer sprite, which is the error case checked
            // below.
            Scenes.Make<SpriteButton>("Broken");
        });
        Host.Step();
        Assert.True(cn.activeSelf && !en.activeSelf);
        Assert.Contains(Host.Logs, l => l.type == LogType.Error && l.message.StartsWith("精灵参数为空!!!"));
    }
}
