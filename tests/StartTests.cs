using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartScreenAnimatesCountsLaunchesAndOpensItsLinks()
    {
        var start = Scenes.StartScreen();
        Host.Run(1.3f);
        var title = start.transform.Find("Panel/Title").GetComponent<RectTransform>();
        Assert.Equal(127, title.anchoredPosition.y, 3);
        Assert.Equal(0.8f, start.transform.Find("Panel/StartBtn").localScale.x, 2);
        Host.Run(1.1f);
        Assert.True(Near(1f, start.transform.Find("Panel/StartBtn").localScale.x, 0.02f));
        Assert.Equal(1, PlayerPrefs.GetInt("Count"));

        Host.Click(start.transform.Find("Panel/privacypolicybtn").GetComponent<Button>());
        Assert.Contains("privacy", GarteviaAds.Instance.Shown);
        Host.Click(start.transform.Find("Panel/MoreAppButton").GetComponent<Button>());
        Assert.StartsWith("https://appgallery.cloud.huawei.com/", Host.OpenedUrls.Last());
        Assert.DoesNotContain(Host.AndroidCalls, c => c.Method == "showAlertView");

        // The second launch asks for a rating.
        Host.Reset(System.IO.Path.GetDirectoryName(Host.PrefsFile));
        Scenes.StartScreen();
        Host.Step();
        Assert.Equal(2, PlayerPrefs.GetInt("Count"));
        var dialog = Host.AndroidCalls.Single(c => c.Method == "showAlertView");
        Assert.Equal("Rate this game", ((string[])dialog.Args[0])[0]);
    }
}
