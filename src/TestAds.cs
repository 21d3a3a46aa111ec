/*
 * Test panel for the ads singleton. Start subscribes logging handlers to each ad callback, then
 * calls Init, then wires the four buttons. The banner button creates the banner on its first click
 * and toggles its visibility on later clicks. The interstitial and video buttons only show an ad
 * that reports itself ready. On losing focus, the singleton's background flag is recorded.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TestAds : MonoBehaviour
{
    [SerializeField] private Button btnInterstitial;
    [SerializeField] private Button btnRewardedVideo;
    [SerializeField] private Button btnBanner;
    [SerializeField] private Button btnPrivacy;

    /// <summary>
    /// The value passed to HideBanner; true means the banner should be hidden.
    /// </summary>
    private bool bannerHidden;
    /// <summary>
    /// Set by the first banner click, which creates the banner instead of toggling it.
    /// </summary>
    private bool bannerInited;

    // Start is called before the first frame update
    void Start()
    {
        bannerHidden = false;
        bannerInited = false;
        // The handlers are subscribed before Init is called, so callbacks raised during or after
        // initialization are logged.
        GarteviaAds.Instance.adLoadedCallback += (string adType) =>
        {
            Debug.Log("ad loaded" + adType);
        };
        GarteviaAds.Instance.onSplashCompleteCallback += () =>
        {
            Debug.Log("SplashComplete");
        };
        
        GarteviaAds.Instance.onVideoShowCallback += () =>
        {
            Debug.Log("Video start");
        };

        GarteviaAds.Instance.onVideoClosedCallback += () =>
        {
            Debug.Log("video closed");
        };
        GarteviaAds.Instance.onRewardCallback += () =>
        {
            Debug.Log("video rewarded");
        };

        GarteviaAds.Instance.onInterstitialShowCallback += () =>
        {
            Debug.Log("interstitial show");
        };

        GarteviaAds.Instance.onInterstitialClosedCallback += () =>
        {
            Debug.Log("interstitial closed");
        };
        
        GarteviaAds.Instance.Init();

        btnBanner.onClick.AddListener(() =>
        {
            // Trace: on the first click the flag flips to true, but the banner is then created at
            // the top and the flag is reset to false. The second click flips it to true and hides
            // the banner. The third click flips it to false and shows the banner again.
            bannerHidden = !bannerHidden;
            Debug.Log("banner clicked");
            if (!bannerInited)
            {
                bannerInited = true;
                GarteviaAds.Instance.ShowBanner(GarteviaAds.BannerPosition.TOP,0.5f);
                bannerHidden = false;
            }
            else
            {
                GarteviaAds.Instance.HideBanner(bannerHidden);
            }

            // The label names the action that the next click will perform.
            btnBanner.GetComponentInChildren<Text>().text = bannerHidden ? "显示Banner" : "隐藏Banner";
        });
        btnInterstitial.onClick.AddListener(() =>
        {
            // When no interstitial is ready, the click does nothing.
            if (GarteviaAds.Instance.IsIntersititalReady())
            {
                GarteviaAds.Instance.ShowInterstitial();
            }
        });
        
        btnRewardedVideo.onClick.AddListener(() =>
        {
            if (GarteviaAds.Instance.IsVideoReady())
            {
                GarteviaAds.Instance.ShowVideo();
            }
        });
        btnPrivacy.onClick.AddListener(() =>
        {
            GarteviaAds.Instance.ShowPrivacy();
        });
    }

    private bool inBackground;

    private void OnApplicationFocus(bool focus)
    {
        Debug.Log("focus "+focus+" background ?"+GarteviaAds.Instance.IsInBackground());
        if (!focus)
        {
            // This is only updated when focus is lost; regaining focus leaves the last value in
            // place.
            inBackground = GarteviaAds.Instance.IsInBackground();
        }

    }
}
