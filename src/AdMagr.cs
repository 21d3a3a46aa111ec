/*
 * Keeps one persistent ad controller that shows interstitial ads through GarteviaAds. Awake
 * registers the SDK callbacks, starts the SDK and adds one to a launch counter saved in
 * PlayerPrefs. Update counts down an 8-second timer that any mouse input resets, and calls Show
 * when it runs out. Regaining focus after a pause also calls Show. The shared haveAds flag is set
 * when an ad starts and cleared when it closes or fails, so only one ad is requested at a time.
 */
using System;
using UnityEngine;

public class AdMagr : MonoBehaviour
{

  static AdMagr _instance;
  public bool PlayAds;
  public static bool isClose=true;
  public static bool isFailed;
  public float Timer;
  bool haveAds;
  bool isPaused;
  int limits;
  int limits_GDT;
  DateTime CloseTime;
  DateTime BackTime;
  bool banner_init;
  /// <summary>
  /// Uses the AdMagr already in the scene, or creates an "AdManager" object and adds one; Awake
  /// then runs and keeps it across scenes.
  /// </summary>
  public static AdMagr GetInstance()
  {
    if (_instance == null)
    {
      _instance = FindObjectOfType<AdMagr>();
      if (_instance == null)
      {
        var ads = new GameObject("AdManager");
        _instance = ads.AddComponent<AdMagr>();
      }
    }
    return _instance;
  }
  //初始化
  void Awake()
  {
    DontDestroyOnLoad(gameObject);
    GarteviaAds.Instance.onSplashCompleteCallback += () =>
    {
      FindObjectOfType<GameStartAnim>().StartAni();
      Debug.LogError(123456);
    };
    Debug.LogError(name);
    GarteviaAds.Instance.onErrorCallback += (string error) =>
    {
      Debug.LogError(error);
      isFailed = true;
      haveAds = false;
    };
    GarteviaAds.Instance.onInterstitialShowCallback += () =>
    {
      Debug.Log("插屏广告开始播放");

      haveAds = true;
    };
    // CloseTime is read by OnApplicationFocus, so a quick return right after closing an ad does
    // not show another.
    GarteviaAds.Instance.onInterstitialClosedCallback += () =>
    {
      Debug.Log("插屏结束");
      isClose = true;
      haveAds = false;
      CloseTime = DateTime.Now;
      Timer = 8;
    };
    GarteviaAds.Instance.onRewardCallback += () =>
    {
      Debug.Log("视频可以给奖励");
    };
    GarteviaAds.Instance.onVideoClosedCallback += () =>
    {
      Debug.Log("视频广告关闭了");
      haveAds = false;
    };
    GarteviaAds.Instance.onVideoShowCallback += () =>
    {
      Debug.Log("视频广告开始了 ");
      haveAds = true;
    };
    GarteviaAds.Instance.adLoadedCallback += (string message) =>
    {
      Debug.Log(message);
    };
    GarteviaAds.Instance.Init();
    Application.runInBackground = true;
    // Counts launches: a stored 4 becomes 5 and is saved again.
    limits = PlayerPrefs.GetInt("limits", 0);
    limits++;
    PlayerPrefs.SetInt("limits", limits);
    Timer = 8;
  }

  // Update is called once per frame
  void Update()
  {
    // Pressing, holding or releasing the mouse restarts the countdown, so ads come only after 8
    // seconds without input.
    if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
    {
      Timer = 8;
    }
    Timer -= Time.deltaTime;
    if (Timer <= 0)
    {
      if (!haveAds && !Jing.ULiteWebView.ULiteWebView.Ins.IsShow)
      {
        print(11111111111L);
        Show();
      }
      // Resets even when no ad was shown, so the check repeats every 8 seconds.
      Timer = 8;
    }
  }
  //挂起
  private void OnApplicationFocus(bool hasFocus)
  {
    if (!hasFocus)
    {
      isPaused = true;
    }
    if (hasFocus && isPaused)
    {
      BackTime = DateTime.Now;
      // Example: ad closed at t, focus back at t+1.5 gives no Show and isPaused stays true. If no
      // ad has closed yet, CloseTime keeps its default value and the gap is large.
      if ((BackTime - CloseTime).TotalSeconds > 2)
      {
        Show();
        isPaused = false;
      }
    }
  }

  // Start is called before the first frame update
  void Start()
  {
  }

  public void Show()
  {
    print("^^^^^^^^^^^^");
    // Paid users get no ads; isFailed reports a blocked or unready ad.
    if (!haveAds && !Buy.GetInstance().Payed)
    {
      isFailed = false;
      if (GarteviaAds.Instance.IsIntersititalReady())
      {
        isClose = false;
        // Set before the SDK callback fires, so Update cannot request a second ad meanwhile.
        haveAds = true;
        GarteviaAds.Instance.ShowInterstitial();

      }
      else
      {
        isFailed = true;
      }
    }
    else
    { 
      isFailed = true;
    }
  }
  public void Show_Banner()
  {
    // The banner is created once at the bottom; later calls only unhide it.
    if (!banner_init)
    {
      GarteviaAds.Instance.ShowBanner(GarteviaAds.BannerPosition.BOTTOM, 0.5f);
      banner_init = true;
    }
    GarteviaAds.Instance.HideBanner(false);
  }
  public void Hide_Banner()
  {
    GarteviaAds.Instance.HideBanner(true);
  }

}
