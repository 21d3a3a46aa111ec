// Stand-in for the GarteviaAds ads SDK: it shows nothing, raises the SDK's callbacks as the SDK
// would, and records what it was asked to show (Shown) for the host part to read. Init completes
// the splash at once; an interstitial stays open until the host part closes it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GarteviaAds
{
    public enum BannerPosition { TOP, BOTTOM }

    static GarteviaAds instance;
    static GarteviaAds() { Host.WorldReset += () => instance = null; }
    public static GarteviaAds Instance => instance ?? (instance = new GarteviaAds());

    public Action<string> adLoadedCallback, onErrorCallback;
    public Action onSplashCompleteCallback, onVideoShowCallback, onVideoClosedCallback, onRewardCallback,
        onInterstitialShowCallback, onInterstitialClosedCallback;

    /// <summary>What was shown, in order: "interstitial", "video", "banner TOP 0.5", "banner hidden True", "privacy".</summary>
    public readonly List<string> Shown = new List<string>();
    /// <summary>Set by the host part: whether an ad has loaded.</summary>
    public bool InterstitialReady = true, VideoReady = true;

    public void Init() => onSplashCompleteCallback?.Invoke();
    public bool IsIntersititalReady() => InterstitialReady;
    public void ShowInterstitial()
    {
        Shown.Add("interstitial");
        onInterstitialShowCallback?.Invoke();
    }
    public bool IsVideoReady() => VideoReady;
    public void ShowVideo()
    {
        Shown.Add("video");
        onVideoShowCallback?.Invoke();
    }
    public void ShowBanner(BannerPosition position, float scale) => Shown.Add($"banner {position} {scale}");
    public void HideBanner(bool hide) => Shown.Add("banner hidden " + hide);
    public void ShowPrivacy() => Shown.Add("privacy");
    public bool IsInBackground() => false;

    /// <summary>The host part: the player closes the interstitial.</summary>
    public void CloseInterstitial() => onInterstitialClosedCallback?.Invoke();
}
