/*
 * Tests that build the start screen with Scenes.StartScreen and then drive it through Host, which
 * advances simulated time (Run, Step, RunUntil), taps buttons, and records PlayerPrefs, Android
 * calls, opened URLs and logs. Each test builds its scene first and advances at least one frame
 * before it asserts, because the screen's timers, downloads and callbacks act only once frames
 * run. Ads, the store and payment are checked through their shared instances: GarteviaAds.Instance
 * records every ad shown, and AdMagr, Buy and HuaweiIAHelper hold the ad flags, the paid flag and
 * the buy requests.
 */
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
        // The start screen becomes active only once the intro has finished, so the timings below
        // are measured from that moment, with up to 5 simulated seconds allowed for it.
        Assert.True(Host.RunUntil(() => start.isActiveAndEnabled, 5));
        // After 1.3 s the title has slid to y = 127 and the start button is partway through its
        // scale, at 0.8. After another 1.1 s the button has reached about 1, within 0.02.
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
        start = Scenes.StartScreen();
        Assert.True(Host.RunUntil(() => start.isActiveAndEnabled, 5));
        Host.Step();
        Assert.Equal(2, PlayerPrefs.GetInt("Count"));
        var dialog = Host.AndroidCalls.Single(c => c.Method == "showAlertView");
        // The dialog's first argument is a string array whose first entry is the title.
        Assert.Equal("Rate this game", ((string[])dialog.Args[0])[0]);
    }
}

public class RecommendedAppTests : GameTest
{
    [Fact]
    public void AppsComeFromTheServerAndOpenTheirStorePage()
    {
        var start = Scenes.StartScreen();
        // The recommended apps load asynchronously, so the test waits until every phone item has
        // an icon.
        Assert.True(Host.RunUntil(() => start.Apps.All(a => a.GetComponent<Image>().sprite != null), 10));
        var app = start.Apps[1];
        Assert.Equal(new Vector2(120, 120), app.GetComponent<RectTransform>().sizeDelta);
        Assert.True(app.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(new Vector2(64, 32), app.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta);
        // On a phone screen the pad items stay empty.
        Assert.Null(start.App_pad[0].sprite);

        Host.Click(app.GetComponent<Button>());
        var calls = Host.AndroidCalls.Select(c => c.ToString()).ToList();
        // Each Android call is recorded as "class.method(args)". A tap opens the store page in
        // three calls: parse the URI, set the package, then start the activity.
        Assert.Contains("android.net.Uri.parse(market://details?id=com.example.farm)", calls);
        Assert.Contains("android.content.Intent.setPackage(com.huawei.appmarket)", calls);
        Assert.Contains(calls, c => c.StartsWith("com.unity3d.player.UnityPlayer.currentActivity.startActivity"));
    }

    [Fact]
    public void APadGetsFiveAppsAndAnUnknownAppGetsNone()
    {
        // At 1024×768 the pad items are filled and every phone item is left without a sprite.
        Host.SetScreen(1024, 768);
        var start = Scenes.StartScreen();
        Assert.True(Host.RunUntil(() => start.App_pad.All(a => a.sprite != null && a.moreApp != null), 10));
        Assert.All(start.Apps, a => Assert.Null(a.sprite));

        Host.Reset();
        Host.SetIdentifier("com.example.unknown");
        start = Scenes.StartScreen();
        Host.Step();
        // The check below reads Host.Logs, so the logger is switched on before waiting for the
        // HTTP error that an unknown identifier produces.
        Debug.unityLogger.logEnabled = true;
        Assert.True(Host.RunUntil(() => Host.Logs.Any(l => l.message.Contains("isHttpErrorTrue")), 10));
        // A tap on an empty item opens nothing.
        Host.Click(start.Apps[0].GetComponent<Button>());
        Assert.Empty(Host.AndroidCalls);

        // A list shorter than the phone's four items fills what it has.
        Host.Reset();
        Host.SetIdentifier("com.example.few");
        start = Scenes.StartScreen();
        // This identifier yields three apps. Items 0 to 2 get icons and item 3 stays null.
        Assert.True(Host.RunUntil(() => start.Apps.Take(3).All(a => a.sprite != null), 10));
        Assert.Null(start.Apps[3].sprite);
    }
}

public class IntroTests : GameTest
{
    [Fact]
    public void SplashCompletePlaysTheArmaturesInTurnThenShowsTheStartScreen()
    {
        var start = Scenes.StartScreen();
        var intro = Object.FindObjectOfType<GameStartAnim>();
        bool finished = false;
        // The listener records when animFinished fires, so the test can check that it fires only
        // after the word armature's final second.
        intro.animFinished.AddListener(() => finished = true);
        Host.Step();
        // Timeline from the first frame: "hd_1" plays at once, at 1.1 s the next armature takes
        // over, at 1.2 s "qiu" plays "hd", at 2.2 s the word armature and the audio start, and at
        // 3.2 s the intro ends.
        Assert.True(intro.UAC_paopaoqiu.gameObject.activeSelf);
        Assert.Equal("hd_1", intro.UAC_paopaoqiu.animation.lastAnimationName);
        Assert.False(intro.UAC_qiu.gameObject.activeSelf);

        Host.Run(1.1f);
        Assert.False(intro.UAC_paopaoqiu.gameObject.activeSelf);
        Assert.True(intro.UAC_paopaotu.gameObject.activeSelf);
        Host.Run(0.1f);
        Assert.True(intro.UAC_qiu.gameObject.activeSelf);
        Assert.Equal("hd", intro.UAC_qiu.animation.lastAnimationName);
        Host.Run(1f);
        Assert.False(intro.UAC_qiu.gameObject.activeSelf);
        Assert.True(intro.UAC_papoword.gameObject.activeSelf);
        Assert.True(intro.GetComponent<AudioSource>().enabled);
        Assert.False(finished);

        Host.Run(1f);
        Assert.True(finished);
        Assert.False(intro.gameObject.activeSelf);
        Assert.True(start.gameObject.activeSelf);
        // The privacy prompt appears only when the intro hands over to the start screen.
        Assert.Contains("privacy", GarteviaAds.Instance.Shown);
    }

    [Fact]
    public void NoPrivacyPromptOnceTheGameHasBeenStarted()
    {
        PlayerPrefs.SetInt("Count", 1);
        Scenes.StartScreen();
        Host.Run(3.5f);
        // With Count already at 1, no active intro is found after 3.5 s, and no privacy prompt has
        // been shown.
        Assert.False(Object.FindObjectOfType<GameStartAnim>());
        Assert.DoesNotContain("privacy", GarteviaAds.Instance.Shown);
    }
}

public class AdsTests : GameTest
{
    [Fact]
    public void AnInterstitialOnReturnToTheAppAndAfterEightIdleSeconds()
    {
        Scenes.StartScreen();
        var ads = GarteviaAds.Instance;
        Host.Step();
        Host.Focus(false);
        Host.Focus(true);
        // Losing and then regaining focus shows one interstitial. AdMagr.isClose stays false until
        // the interstitial is closed.
        Assert.Single(ads.Shown, "interstitial");
        Assert.False(AdMagr.isClose);
        ads.CloseInterstitial();
        Assert.True(AdMagr.isClose);
        // The refocus the interstitial itself causes shows nothing.
        Host.Focus(false);
        Host.Focus(true);
        Assert.Single(ads.Shown, "interstitial");

        // The idle timer is 8 s and a tap restarts it. 7.5 s after the tap nothing has shown, and
        // 0.6 s later, at 8.1 s, the second interstitial shows.
        Host.Run(7.5f);
        Host.Tap(new Vector2(10, 10));
        Host.Run(7.5f);
        Assert.Single(ads.Shown, "interstitial");
        Host.Run(0.6f);
        Assert.Equal(2, ads.Shown.Count(s => s == "interstitial"));
        Host.Run(9);
        // While that interstitial is still open, another 9 s of idle time shows no third one.
        Assert.Equal(2, ads.Shown.Count(s => s == "interstitial"));
        // An error from the ad network in its place leaves the next one free to show.
        ads.onErrorCallback("no fill");
        // After the error, 8.1 idle seconds are enough for a third interstitial.
        Host.Run(8.1f);
        Assert.Equal(3, ads.Shown.Count(s => s == "interstitial"));
    }

    [Fact]
    public void BannerShowsOnceAndHidesAndNothingShowsWhilePaidOrNotReady()
    {
        Scenes.StartScreen();
        var ads = GarteviaAds.Instance;
        AdMagr.GetInstance().Show_Banner();
        AdMagr.GetInstance().Show_Banner();
        AdMagr.GetInstance().Hide_Banner();
        // The first Show_Banner creates the banner at the bottom and shows it, the second call
        // only unhides it, and Hide_Banner hides it.
        Assert.Equal(new[] { "banner BOTTOM 0.5", "banner hidden False", "banner hidden False", "banner hidden True" }, ads.Shown);

        ads.InterstitialReady = false;
        new GameObject("Tools").AddComponent<CommonTools>().PlayAd();
        // When no interstitial is ready, PlayAd sets isFailed instead of showing anything.
        Assert.True(AdMagr.isFailed);
        ads.InterstitialReady = true;
        Buy.GetInstance().Payed = true;
        // Once the player has paid, even 20 idle seconds show no interstitial, and PlayAd still
        // fails.
        Host.Run(20);
        Object.FindObjectOfType<CommonTools>().PlayAd();
        Assert.True(AdMagr.isFailed);
        Assert.DoesNotContain("interstitial", ads.Shown);
    }

    [Fact]
    public void TheTestScreenButtonsDriveEachAdType()
    {
        Button btnInterstitial = null, btnVideo = null, btnBanner = null, btnPrivacy = null;
        // The test screen is built inside Host.Load, and its serialized button fields are filled
        // by name through Host.Set.
        Host.Load(() =>
        {
            var screen = new GameObject("TestAds").AddComponent<TestAds>();
            btnInterstitial = Scenes.Button("Interstitial", screen.transform);
            btnVideo = Scenes.Button("Video", screen.transform);
            btnBanner = Scenes.Button("Banner", screen.transform);
            Scenes.Make<Text>("Label", btnBanner.transform);
            btnPrivacy = Scenes.Button("Privacy", screen.transform);
            Host.Set(screen, "btnInterstitial", btnInterstitial);
            Host.Set(screen, "btnRewardedVideo", btnVideo);
            Host.Set(screen, "btnBanner", btnBanner);
            Host.Set(screen, "btnPrivacy", btnPrivacy);
        });
        Host.Step();
        Assert.Contains(Host.Logs, l => l.message == "SplashComplete");
        // Banner is tapped three times: the first tap shows the banner at the top, the second
        // hides it, and the third shows it again. Its label is checked afterwards.
        foreach (var b in new[] { btnInterstitial, btnVideo, btnBanner, btnBanner, btnBanner, btnPrivacy }) Host.Click(b);
        Assert.Equal(new[] { "interstitial", "video", "banner TOP 0.5", "banner hidden True", "banner hidden False", "privacy" }, GarteviaAds.Instance.Shown);
        Assert.Equal("隐藏Banner", btnBanner.GetComponentInChildren<Text>().text);
        Assert.Contains(Host.Logs, l => l.message == "interstitial show");
        Assert.Contains(Host.Logs, l => l.message == "Video start");
    }
}

public class FullVersionTests : GameTest
{
    [Fact]
    public void PayAsksTheStoreAndOnlyACompletedPurchaseUnlocks()
    {
        Scenes.StartScreen();
        // 3.5 s is past the intro's roughly 3.2 s, so the start screen and its buy button exist.
        Host.Run(3.5f);
        var shop = GameObject.Find("buyBtn").GetComponent<Button>();
        Host.Click(shop);
        var panel = Object.FindObjectOfType<BuyContrl>();
        Host.Step();
        // The price text is filled one frame after the panel opens.
        Assert.Equal("0.99", panel.Pricetext.text);

        Host.Click(panel.transform.Find("Bg/PayBtn").GetComponent<Button>());
        Host.Run(1);
        // Pressing pay only sends a buy request for the product. Nothing unlocks and the panel
        // stays open until the purchase completes.
        Assert.Equal(new[] { "com.example.app.fullversion" }, HuaweiIAHelper.GetInstance().BuyRequests);
        Assert.False(Buy.GetInstance().Payed);
        Assert.True(panel.gameObject.activeSelf);

        // Completing the purchase, followed by one frame, sets Payed, closes the panel, hides the
        // buy button and stops Show from displaying an interstitial.
        HuaweiIAHelper.GetInstance().CompletePurchase("com.example.app.fullversion");
        Host.Step();
        Assert.True(Buy.GetInstance().Payed);
        Assert.False(panel.gameObject.activeSelf);
        Assert.False(shop.gameObject.activeSelf);
        AdMagr.GetInstance().Show();
        Assert.DoesNotContain("interstitial", GarteviaAds.Instance.Shown);
    }

    [Fact]
    public void APurchaseHidesTheBuyButtonThroughBoughtActionWhileThePanelIsClosed()
    {
        Scenes.StartScreen();
        Host.Run(3.5f);
        var shop = GameObject.Find("buyBtn");
        HuaweiIAHelper.GetInstance().CompletePurchase("com.example.app.fullversion");
        // The buy button hides at once, without a frame step, even though the panel was never
        // opened.
        Assert.False(shop.activeSelf);
    }
}

public class RatingTests : GameTest
{
    [Fact]
    public void TheTappedButtonOpensTheReviewPage()
    {
        Scenes.StartScreen();
        Host.Step();
        Host.Click(GameObject.Find("RateBtn").GetComponent<Button>());
        var dialog = Host.AndroidCalls.Last(c => c.Method == "showAlertView");
        // The four strings are the title, the message, the "later" button and the "rate now"
        // button.
        Assert.Equal(new[] { "Rate this game", "Rate this game please! We appreciate your comments as they means a lot to us!", "Remind Me Later", "Rate it Now" }, (string[])dialog.Args[0]);
        var proxy = (AndroidJavaProxy)dialog.Args[1];
        // Button index 1 opens the App Store review address and -2 opens the market review page.
        // Index 0, "later", opens nothing, so the URL count is unchanged.
        proxy.Invoke("onButtonTapped", new object[] { 1 });
        Assert.Equal("itms-apps://itunes.apple.com/us/app/id0?mt=8&action=write-review", Host.OpenedUrls.Last());
        proxy.Invoke("onButtonTapped", new object[] { -2 });
        Assert.Equal("market://details?id=com.example.app&showAllReviews=true", Host.OpenedUrls.Last());
        int opened = Host.OpenedUrls.Count;
        proxy.Invoke("onButtonTapped", new object[] { 0 });
        Assert.Equal(opened, Host.OpenedUrls.Count);
    }

    [Fact]
    public void AChineseSystemGetsTheChineseDialogAndTooFewStringsAreRefused()
    {
        Host.SetLanguage(SystemLanguage.ChineseSimplified);
        Scenes.StartScreen();
        Host.Step();
        Host.Click(GameObject.Find("RateBtn").GetComponent<Button>());
        // On a Chinese system the dialog's title comes from the Chinese strings.
        Assert.Equal("请给个好评吧", ((string[])Host.AndroidCalls.Last(c => c.Method == "showAlertView").Args[0])[0]);
        int calls = Host.AndroidCalls.Count;
        // Two strings are fewer than the dialog needs, so no Android call is made.
        MyAlert.GetInstance().ShowAlertDialog(new[] { "a", "b" });
        Assert.Equal(calls, Host.AndroidCalls.Count);
    }
}
