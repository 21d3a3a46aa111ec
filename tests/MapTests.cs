/*
 * Tests for the town map and the room flow: loading a room from its door, the free-play count and
 * its four-hour timer in PlayerPrefs, the map's scrolling halves, the sign and the cloud, the
 * character tray, and the camera behaviours. Input goes through Host as taps, drags and raw touch
 * phases, and time moves with Host.Run or RunUntil. Many steps wait on SceneContrl.LoadingScene, a
 * static flag, before acting again, because taps during a transition are not what the tests check.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoomTests : GameTest
{
    [Fact]
    public void ADoorTapLoadsTheRoomAndBackKeepsItsCameraPlace()
    {
        var town = Scenes.Launch();
        var sc = town.SceneContrl;
        var cam = town.Camera.transform;
        // A door tap sets the loading panel and the static LoadingScene flag at once. It also
        // reparents the camera to the room, sets its clamp to -19..19.4 and brightness to 1, and
        // hides the map.
        Host.TapWorld(town.Door.transform.position);
        Assert.True(sc.LoadingPanel.activeSelf);
        Assert.True(SceneContrl.LoadingScene);
        Assert.Same(town.Room.transform, cam.parent);
        Assert.Equal(-19f, sc.moveCamera.Left);
        Assert.Equal(19.4f, sc.moveCamera.Right);
        Assert.Equal(1f, SceneContrl.NowLuminance);
        Assert.False(town.Choice.activeSelf);
        // The room is still inactive at 6.5 s. At 7.5 s the panel is gone and the room is active,
        // and LoadingScene clears by 8 s.
        Host.Run(6.5f);
        Assert.False(town.Room.activeSelf);
        Host.Run(1f);
        Assert.False(sc.LoadingPanel.activeSelf);
        Assert.True(town.Room.activeSelf);
        Host.Run(0.5f);
        Assert.False(SceneContrl.LoadingScene);

        // Drag the view 1.5 units right, then go back to the map.
        var center = new Vector2(960, 540);
        // 162 px of drag moves the camera 1.5 units, which is 108 px per unit.
        Host.Drag(center, center - new Vector2(162, 0));
        Assert.True(Near(1.5f, cam.position.x, 0.05f));
        Host.TapWorld(town.Back.transform.position);
        Assert.Same(town.Choice.transform, cam.parent);
        // On the map the left clamp is -34 and brightness is 0.9.
        Assert.Equal(-34f, sc.moveCamera.Left);
        Assert.Equal(0.9f, SceneContrl.NowLuminance);
        Assert.True(Host.RunUntil(() => town.Choice.activeSelf, 10));
        Assert.False(town.Room.activeSelf);

        // Entering again restores camera x to 1.5, so the room view is kept between visits.
        Host.TapWorld(town.Door.transform.position);
        Assert.True(Near(1.5f, cam.position.x, 0.05f));
    }

    [Fact]
    public void AnUnknownRoomThrows()
    {
        var town = Scenes.Launch();
        // An unknown room name surfaces as KeyNotFoundException from ToScene.
        Assert.Throws<KeyNotFoundException>(() => town.SceneContrl.ToScene("Attic"));
    }
}

public class FreePlayTests : GameTest
{
    /// <summary>
    /// Enter waits up to 10 s for the loading flag to clear.
    /// </summary>
    static void Enter(Scenes.Town town)
    {
        Host.TapWorld(town.Door.transform.position);
        Assert.True(Host.RunUntil(() => !SceneContrl.LoadingScene, 10));
        // The player closes the interstitial the idle timer has put up meanwhile.
        GarteviaAds.Instance.CloseInterstitial();
    }
    static void Leave(Scenes.Town town)
    {
        Host.TapWorld(town.Back.transform.position);
        Assert.True(Host.RunUntil(() => !SceneContrl.LoadingScene, 10));
    }

    [Fact]
    public void ThreePlaysThenTouchesBlockAndTheTimerCountsDownFourHours()
    {
        var town = Scenes.Launch();
        var sc = town.SceneContrl;
        var panel = sc.CountPanel.GetComponent<CountPanel>();
        // A fresh launch starts with 3 plays.
        Assert.Equal(3, TimeManager.GetInstance().GetCount());
        // Each entry uses one play (2, 1, 0 left) and touches stay allowed. One second after
        // tapping back, the count panel shows sprites_num[2 - left] as its first digit, so 0, 1
        // and 2 in turn. Closing the interstitial hides the panel within 0.1 s.
        for (int left = 2; left >= 0; left--)
        {
            Enter(town);
            Assert.Equal(left, TimeManager.GetInstance().GetCount());
            Assert.False(TouchItem.CantClick);
            Host.TapWorld(town.Back.transform.position);
            Host.Run(1);
            Assert.True(sc.CountPanel.activeSelf);
            Assert.Equal(panel.sprites_num[2 - left], panel.Srs_num[0].sprite);
            GarteviaAds.Instance.CloseInterstitial();
            Host.Run(0.1f);
            Assert.False(sc.CountPanel.activeSelf);
            Assert.True(Host.RunUntil(() => !SceneContrl.LoadingScene, 10));
        }

        // With no plays left the door tap blocks touches, shows the timer panel and sets the count
        // to -1.
        Host.TapWorld(town.Door.transform.position);
        Assert.True(TouchItem.CantClick);
        Assert.True(sc.TimerPanel.activeSelf);
        Assert.Equal(-1, TimeManager.GetInstance().GetCount());
        Host.Run(1.5f);
        // 1.5 s later the timer text starts with 3:59:, so the countdown is from four hours.
        Assert.StartsWith("3:59:", sc.TimerPanel.GetComponent<TimePanel>().TimeText.text);
        Assert.False(sc.CountPanel.activeSelf);
        Assert.True(Host.RunUntil(() => !SceneContrl.LoadingScene, 10));
        // Leaving the room unblocks touches and hides both panels.
        Leave(town);
        Assert.False(TouchItem.CantClick);
        Assert.False(sc.TimerPanel.activeSelf);
        Assert.False(sc.CountPanel.activeSelf);
    }

    [Fact]
    public void PlaysRefillOnceTheRefreshTimeHasPassed()
    {
        // A count of -1 with a refresh time a minute in the past, and touches blocked, sets up a
        // due refill.
        PlayerPrefs.SetInt("count", -1);
        PlayerPrefs.SetString("RefreshTime", Newtonsoft.Json.JsonConvert.SerializeObject(System.DateTime.Now.AddMinutes(-1)));
        TouchItem.CantClick = true;
        Scenes.StartScreen();
        Host.Run(0.5f);
        // The count is still -1 at 0.5 s; by 1.5 s it is 3 and touches are unblocked.
        Assert.Equal(-1, TimeManager.GetInstance().GetCount());
        Host.Run(1);
        Assert.Equal(3, TimeManager.GetInstance().GetCount());
        Assert.False(TouchItem.CantClick);

        // With the refresh time four hours ahead and the host reset, a count of 0 stays 0 after 2
        // s.
        PlayerPrefs.SetInt("count", 0);
        PlayerPrefs.SetString("RefreshTime", Newtonsoft.Json.JsonConvert.SerializeObject(System.DateTime.Now.AddHours(4)));
        Host.Reset(System.IO.Path.GetDirectoryName(Host.PrefsFile));
        Scenes.StartScreen();
        Host.Run(2);
        Assert.Equal(0, TimeManager.GetInstance().GetCount());
    }
}

public class MapOfRoomsTests : GameTest
{
    [Fact]
    public void DraggingScrollsAndWrapsTheHalvesSignsBobAndOpenTheirLinkAndTheCloudDrifts()
    {
        var town = Scenes.Launch();
        var half1 = town.Background.transform.GetChild(0);
        var half2 = town.Background.transform.GetChild(1);
        var center = new Vector2(960, 540);
        // 216 px right is 2 units: half1 moves to x 2 and half2 to x -22, 24 units apart.
        Host.Drag(center, center + new Vector2(108 * 2, 0));
        Assert.True(Near(2, half1.localPosition.x, 0.05f));
        Assert.True(Near(-22, half2.localPosition.x, 0.05f));

        var board = town.Sign.transform.GetChild(0);
        Assert.Equal("sign_en", board.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        var heights = new List<float>();
        // Forty samples over 4 s must span more than 0.35 and stay within about 0 to 0.7 in
        // height.
        for (int i = 0; i < 40; i++) { Host.Run(0.1f); heights.Add(board.localPosition.y); }
        Assert.True(heights.Max() - heights.Min() > 0.35f && heights.Max() <= 0.7f && heights.Min() >= -0.01f);
        Host.TapWorld(town.Sign.transform.position);
        // Tapping the sign records the opened link in Host.OpenedUrls.
        Assert.Equal("https://www.example.com/sign", Host.OpenedUrls.Last());

        var cloud = town.Choice.transform.Find("Cloud");
        float x = cloud.localPosition.x;
        Host.Run(6);
        // The cloud drifts left about one unit per second: x falls by 6 over 6 s.
        Assert.True(Near(x - 6, cloud.localPosition.x, 0.1f));
    }
}

public class TrayTests : GameTest
{
    static Scenes.Town InRoom()
    {
        var town = Scenes.Launch();
        Host.TapWorld(town.Door.transform.position);
        Assert.True(Host.RunUntil(() => !SceneContrl.LoadingScene, 10));
        return town;
    }

    [Fact]
    public void ACharacterLeavesTheTrayForTheRoomComesBackAndStaysInTheRoomOnReturn()
    {
        var town = InRoom();
        var cam = town.Camera.transform;
        var tray = town.Tray.GetComponent<RectTransform>();
        // By 0.45 s the tray is at anchored y 0 and the open button is hidden; by 1.05 s the
        // camera has lowered to y -0.7.
        Host.TapWorld(town.OpenTray.transform.position);
        Host.Run(0.45f);
        Assert.Equal(0, tray.anchoredPosition.y, 3);
        Assert.False(town.OpenTray.gameObject.activeSelf);
        Host.Run(0.6f);
        Assert.True(Near(-0.7f, cam.position.y));

        var houzi = town.Character.transform;
        var gou = town.Character2.GetComponent<ScrollItem>();
        var ground = town.Room.transform.Find("Ground");
        // A small drag stays in the tray, even one begun higher up than the drag before; one that
        // rises over a unit takes the character out.
        Host.DragWorld(houzi.position + new Vector3(0, -1, 0), houzi.position + new Vector3(0.3f, -1, 0), 3);
        // A raw touch begun half a unit above the character and moved 40 px sideways leaves it in
        // the grid.
        Vector2 from = Host.ScreenOf(houzi.position + new Vector3(0, 0.5f, 0));
        Host.SetTouches((0, TouchPhase.Began, from)); Host.Step();
        Host.SetTouches((0, TouchPhase.Moved, from + new Vector2(40, 0))); Host.Step();
        Assert.Same(town.Grid, houzi.parent);
        Host.SetTouches((0, TouchPhase.Ended, from + new Vector2(40, 0))); Host.Step();
        // A rise of 0.6 stays in the tray. The 4-unit rise takes it out, and gou's endPos.x
        // becomes 0.
        Host.DragWorld(houzi.position, houzi.position + new Vector3(0, 0.6f, 0), 3);
        Assert.Same(town.Grid, houzi.parent);
        Host.DragWorld(houzi.position, houzi.position + new Vector3(0, 4, 0));
        Assert.NotSame(town.Grid, houzi.parent);
        Assert.Equal(0, gou.endPos.x, 3);
        // After 2 s it is under the room's Ground, with the bottom of its bounds near y -3.
        Host.Run(2);
        Assert.Same(ground, houzi.parent);
        Assert.True(Near(-3, houzi.GetComponent<OrderContrl>().bounds().min.y));

        // Dropped over the tray, it goes back in at the left and the gap opens again.
        var banshi = town.Grid.parent.Find("Banshi_4").GetComponent<BoxCollider>().bounds;
        // The drop height is Banshi_4's top plus 0.2, less 1. The character returns as sibling 0
        // with endPos x -1, gou moves to endPos x 1, and after 1 s it sits at local (-1, -1, 0).
        Host.DragWorld(houzi.position, new Vector3(houzi.position.x, banshi.max.y + 0.2f - 1, 0));
        Assert.Same(town.Grid, houzi.parent);
        Assert.Equal(0, houzi.GetSiblingIndex());
        Assert.Equal(-1, houzi.GetComponent<ScrollItem>().endPos.x, 3);
        Assert.Equal(1, gou.endPos.x, 3);
        Host.Run(1);
        AssertNear(new Vector3(-1, -1, 0), houzi.localPosition);

        // Left in the room, it is there again when the room is entered again.
        Host.DragWorld(houzi.position, houzi.position + new Vector3(2, 4, 0));
        Host.Run(2);
        var place = houzi.position;
        // On the map it is back in the grid; re-entering puts it under Ground at the same world
        // place.
        Host.TapWorld(town.Back.transform.position);
        Assert.True(Host.RunUntil(() => !SceneContrl.LoadingScene, 10));
        Assert.Same(town.Grid, houzi.parent);
        Host.TapWorld(town.Door.transform.position);
        Assert.True(Host.RunUntil(() => !SceneContrl.LoadingScene, 10));
        Assert.Same(ground, houzi.parent);
        AssertNear(place, houzi.position);
    }

    [Fact]
    public void ClosingMovesTheCameraBackThenTheTrayAndEveryFourthOpenOrCloseShowsAnAd()
    {
        var town = InRoom();
        var cam = town.Camera.transform;
        var tray = town.Tray.GetComponent<RectTransform>();
        // Two open-close cycles make four taps. No interstitial appears before any tap, and one
        // has appeared after the fourth.
        for (int i = 0; i < 2; i++)
        {
            Assert.DoesNotContain("interstitial", GarteviaAds.Instance.Shown);
            Host.TapWorld(town.OpenTray.transform.position);
            Host.Run(1.1f);
            Host.TapWorld(town.CloseTray.transform.position);
            // 0.3 s after closing, the camera is still lowered and the tray still up. After 0.95 s
            // more the camera is at 0 and the tray at -700, so the camera returns first.
            Host.Run(0.3f);
            Assert.True(cam.position.y < -0.05f);
            Assert.Equal(0, tray.anchoredPosition.y, 3);
            Host.Run(0.95f);
            Assert.True(Near(0, cam.position.y));
            Assert.Equal(-700, tray.anchoredPosition.y, 3);
            Assert.True(town.OpenTray.gameObject.activeSelf);
        }
        Assert.Contains("interstitial", GarteviaAds.Instance.Shown);
        // Closed before it has opened, the tray leaves the camera where it was.
        Host.TapWorld(town.OpenTray.transform.position);
        Host.Run(0.2f);
        Host.TapWorld(town.CloseTray.transform.position);
        Host.Run(1.5f);
        Assert.True(Near(0, cam.position.y));
        Assert.Equal(-700, tray.anchoredPosition.y, 3);
    }
}

public class CameraTests : GameTest
{
    [Fact]
    public void TheViewDragsWithinTheRoomSpringsBackAndPansWhileAnItemIsHeldAtTheEdge()
    {
        var town = Scenes.Launch();
        Host.TapWorld(town.Door.transform.position);
        Assert.True(Host.RunUntil(() => !SceneContrl.LoadingScene, 10));
        var cam = town.Camera.transform;
        // The right bound 19.4 less 16/9·5 ≈ 8.889 gives max ≈ 10.511.
        float max = 19.4f - 16 / 9f * 5;

        var center = new Vector2(960, 540);
        // A 1500 px left drag overshoots max by 0.1 to 1, then springs back to max within 0.5 s.
        Host.Drag(center, center - new Vector2(1500, 0), 30);
        Assert.True(cam.position.x > max + 0.1f && cam.position.x < max + 1);
        Host.Run(0.5f);
        Assert.True(Near(max, cam.position.x));

        // A 1000 px drag right moves the view more than 5 units back.
        Host.Drag(center, center + new Vector2(1000, 0), 30);
        float x = cam.position.x;
        Assert.True(x < max - 5);

        // Holding the character at the right edge pans the view right.
        Host.TapWorld(town.OpenTray.transform.position);
        Host.Run(1.1f);
        var houzi = town.Character.transform;
        Host.DragWorld(houzi.position, houzi.position + new Vector3(0, 4, 0));
        Host.Run(2);
        Vector2 from = Host.ScreenOf(houzi.position);
        Host.SetTouches((0, TouchPhase.Began, from)); Host.Step();
        // The finger is held at x 1900 px; ten stationary frames pan the camera more than a unit
        // right.
        Host.SetTouches((0, TouchPhase.Moved, new Vector2(1900, from.y))); Host.Step();
        x = cam.position.x;
        for (int i = 0; i < 10; i++) { Host.SetTouches((0, TouchPhase.Stationary, new Vector2(1900, from.y))); Host.Step(); }
        Assert.True(cam.position.x > x + 1);
        Host.SetTouches((0, TouchPhase.Ended, new Vector2(1900, from.y))); Host.Step();
    }

    [Fact]
    public void FollowersTrackTheirTargetAndTheShakeEnds()
    {
        var town = Scenes.Launch();
        var cam = town.Camera.transform;
        var target = new GameObject("Target").transform;
        var follower = new GameObject("Follower").AddComponent<CamTarget>();
        follower.Target = target;
        follower.offset = new Vector3(1, 0, 0);
        follower.transform.position = new Vector3(0, 0, 5);
        target.position = new Vector3(3, 2, 0);
        Host.Step();
        // Target (3, 2, 0) plus offset (1, 0, 0) gives (4, 2), and the follower keeps its own z of
        // 5.
        AssertNear(new Vector3(4, 2, 5), follower.transform.position);
        target.gameObject.SetActive(false);
        target.position = Vector3.zero;
        Host.Step();
        // While the target is inactive, its move is not followed.
        AssertNear(new Vector3(4, 2, 5), follower.transform.position);

        var window = new GameObject("Window").AddComponent<Windows>();
        window.Offset = 0.5f;
        cam.position = new Vector3(10, 0, -10);
        // With offset 0.5, camera x 10 gives 10.5, 30 gives 21.5 and -3 gives 6.5, so the window's
        // x is held between 6.5 and 21.5.
        Host.Step();
        Assert.Equal(10.5f, window.transform.position.x, 3);
        cam.position = new Vector3(30, 0, -10);
        Host.Step();
        Assert.Equal(21.5f, window.transform.position.x, 3);
        cam.position = new Vector3(-3, 0, -10);
        Host.Step();
        Assert.Equal(6.5f, window.transform.position.x, 3);

        cam.position = new Vector3(0, 0, -10);
        var shake = ShakeCamera.GetInstance();
        shake.isShake = true;
        float furthest = 0;
        // Over 30 frames the shake moves the camera a little but never more than a third of a unit
        // from its start.
        for (int i = 0; i < 30; i++) { Host.Step(); furthest = System.Math.Max(furthest, Vector3.Distance(cam.position, new Vector3(0, 0, -10))); }
        Assert.True(furthest > 0 && furthest <= 1 / 3f + 1e-4f);
        Host.Run(1);
        // After 1 s the ShakeCamera component is gone from the camera and the camera is back at
        // its start.
        Assert.Null(town.Camera.GetComponent<ShakeCamera>());
        AssertNear(new Vector3(0, 0, -10), cam.position, 1e-4f);
    }

    [Fact]
    public void OneFingerPansTheFreeCameraWithinItsClamp()
    {
        // A bare camera with Move_Scal and no parent, moved only by touches.
        var camera = Scenes.Make("Camera", null, typeof(Camera), typeof(Move_Scal)).transform;
        Host.Step();
        Host.SetTouches((0, TouchPhase.Began, new Vector2(500, 500))); Host.Step();
        Host.SetTouches((0, TouchPhase.Moved, new Vector2(560, 500))); Host.Step();
        // 60 px right moves the camera 1 unit left, at z -14.79633.
        AssertNear(new Vector3(-60 / 60f, 0, -14.79633f), camera.position);
        // 100 more moves of 600 px each drive it to the clamp at x -15.3.
        for (int i = 0; i < 100; i++) { Host.SetTouches((0, TouchPhase.Moved, new Vector2(560 + 600 * (i + 1), 500))); Host.Step(); }
        AssertNear(new Vector3(-15.3f, 0, -14.79633f), camera.position);
        // Two touches together leave the camera where it was.
        Host.SetTouches((0, TouchPhase.Moved, new Vector2(0, 0)), (1, TouchPhase.Moved, new Vector2(0, 900))); Host.Step();
        AssertNear(new Vector3(-15.3f, 0, -14.79633f), camera.position);
    }
}
