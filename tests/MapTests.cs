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
        Host.TapWorld(town.Door.transform.position);
        Assert.True(sc.LoadingPanel.activeSelf);
        Assert.True(SceneContrl.LoadingScene);
        Assert.Equal(town.Room.transform, cam.parent);
        Assert.Equal(-19f, sc.moveCamera.Left);
        Assert.Equal(19.4f, sc.moveCamera.Right);
        Assert.Equal(1f, SceneContrl.NowLuminance);
        Assert.False(town.Choice.activeSelf);
        Host.Run(6.5f);
        Assert.False(town.Room.activeSelf);
        Host.Run(1f);
        Assert.False(sc.LoadingPanel.activeSelf);
        Assert.True(town.Room.activeSelf);
        Host.Run(0.5f);
        Assert.False(SceneContrl.LoadingScene);

        // Drag the view 1.5 units right, then go back to the map.
        var center = new Vector2(960, 540);
        Host.Drag(center, center - new Vector2(162, 0));
        Assert.True(Near(1.5f, cam.position.x, 0.05f));
        Host.TapWorld(town.Back.transform.position);
        Assert.Equal(town.Choice.transform, cam.parent);
        Assert.Equal(-34f, sc.moveCamera.Left);
        Assert.Equal(0.9f, SceneContrl.NowLuminance);
        Assert.True(Host.RunUntil(() => town.Choice.activeSelf, 10));
        Assert.False(town.Room.activeSelf);

        Host.TapWorld(town.Door.transform.position);
        Assert.True(Near(1.5f, cam.position.x, 0.05f));
    }

    [Fact]
    public void AnUnknownRoomThrows()
    {
        var town = Scenes.Launch();
        Assert.Throws<KeyNotFoundException>(() => town.SceneContrl.ToScene("Attic"));
    }
}

public class FreePlayTests : GameTest
{
    static void Enter(Scenes.Town town)
    {
        Host.TapWorld(town.Door.transform.position);
        Assert.True(Host.RunUntil(() => !SceneContrl.LoadingScene, 10));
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
        Assert.Equal(3, TimeManager.GetInstance().GetCount());
        for (int left = 2; left >= 0; left--)
        {
            Enter(town);
            Assert.Equal(left, TimeManager.GetInstance().GetCount());
            Assert.False(TouchItem.CantClick);
            Leave(town);
            Assert.True(sc.CountPanel.activeSelf);
            Host.Run(0.1f);
            Assert.Equal(panel.sprites_num[2 - left], panel.Srs_num[0].sprite);
            sc.CountPanel.SetActive(false);
        }

        Host.TapWorld(town.Door.transform.position);
        Assert.True(TouchItem.CantClick);
        Assert.True(sc.TimerPanel.activeSelf);
        Assert.Equal(-1, TimeManager.GetInstance().GetCount());
        Host.Run(1.5f);
        Assert.StartsWith("3:59:", sc.TimerPanel.GetComponent<TimePanel>().TimeText.text);
        Assert.False(sc.CountPanel.activeSelf);
        Assert.True(Host.RunUntil(() => !SceneContrl.LoadingScene, 10));
        Leave(town);
        Assert.False(TouchItem.CantClick);
        Assert.False(sc.TimerPanel.activeSelf);
        Assert.False(sc.CountPanel.activeSelf);
    }

    [Fact]
    public void PlaysRefillOnceTheRefreshTimeHasPassed()
    {
        PlayerPrefs.SetInt("count", -1);
        PlayerPrefs.SetString("RefreshTime", Newtonsoft.Json.JsonConvert.SerializeObject(System.DateTime.Now.AddMinutes(-1)));
        TouchItem.CantClick = true;
        Scenes.StartScreen();
        Host.Run(0.5f);
        Assert.Equal(-1, TimeManager.GetInstance().GetCount());
        Host.Run(1);
        Assert.Equal(3, TimeManager.GetInstance().GetCount());
        Assert.False(TouchItem.CantClick);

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
        Host.Drag(center, center + new Vector2(108 * 2, 0));
        Assert.True(Near(2, half1.localPosition.x, 0.05f));
        Assert.True(Near(-22, half2.localPosition.x, 0.05f));

        var board = town.Sign.transform.GetChild(0);
        Assert.Equal("sign_en", board.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        var heights = new List<float>();
        for (int i = 0; i < 40; i++) { Host.Run(0.1f); heights.Add(board.localPosition.y); }
        Assert.True(heights.Max() - heights.Min() > 0.35f && heights.Max() <= 0.7f && heights.Min() >= -0.01f);
        Host.TapWorld(town.Sign.transform.position);
        Assert.Equal("https://www.example.com/sign", Host.OpenedUrls.Last());

        var cloud = town.Choice.transform.Find("Cloud");
        float x = cloud.localPosition.x;
        Host.Run(6);
        Assert.True(Near(x - 6, cloud.localPosition.x, 0.1f));
    }
}
