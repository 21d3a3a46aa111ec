/*
 * A map button that bobs its first child up and down forever and picks a sprite by device
 * language. On click it opens a configured link unless IsSelf is set, then logs an analytics
 * event, with a suffix added when under the root named map. RateToOther opens a store listing
 * through an Android intent.
 */
using Util;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using UnityEngine.UI;

[RequireComponent(typeof(GoSceneButton))]
public class MapOnClick : MonoBehaviour
{
    private GoSceneButton button;
    [SerializeField]
    private string Android;
    [SerializeField]
    private string IOS;
    [SerializeField]
    private bool IsSelf;

    [SerializeField]
    private string AppName;

    public string AppID;
    public Sprite sprite1;
    public Sprite sprite2;
    SpriteRenderer Sr;
    void Start()
    {
        button = GetComponent<GoSceneButton>();
        button.OnClick.AddListener(OnClick);

        Transform child = transform.GetChild(0);

        // The language sprite goes on the grandchild, so it is set only when the first child has a
        // child of its own.
        if (child != null && child.childCount >= 1)
        {
            Sr = child.GetChild(0).GetComponent<SpriteRenderer>();
        }

        if (Sr != null)
        {
            if (CommonUtil.IsChinese())
            {
                Sr.sprite = sprite1;
            }
            else Sr.sprite = sprite2;
        }

        // The random height and start delay make each button bob out of step with the others.
        child.DOLocalMoveY(transform.GetChild(0).localPosition.y + UnityEngine.Random.Range(0.4f, 0.69f), 1.5f, false).SetLoops(-1, LoopType.Yoyo).SetDelay(UnityEngine.Random.Range(0, 0.79f));
    }


    private void OnClick()
    {
        string url = "";

        // The url is always the Android field; the IOS field is not read here.
        url = Android;

        if (!IsSelf && url != "")
            Application.OpenURL(url);
        string eventName = AppName;
        // The same AppName logs a separate event name when clicked inside the root named map.
        if (transform.root.name == "map")
            eventName += "地图";
        MyFlurry.LogEvent(eventName);
    }

    /// <summary>
    /// 跳转华为市场
    /// </summary>
    public void OnRateToHuawei()
    {
        RateToOther(AppID, "com.huawei.appmarket");
    }

    public static void RateToOther(string appPkg, string marketPkg)
    {
        // In the editor nothing happens, since the Android Java bridge is not there.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObj = new AndroidJavaObject("android.content.Intent");

            intentObj.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObj = uriClass.CallStatic<AndroidJavaObject>("parse", "market://details?id=" + appPkg);
            intentObj.Call<AndroidJavaObject>("setData", uriObj);
            intentObj.Call<AndroidJavaObject>("setPackage", marketPkg);

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            currentActivity.Call("startActivity", intentObj);
        }
    }
}
