/*
 * Prepares localized text for a rate-this-game dialog, opens it on click and sends the player to
 * the matching store review page. It also hides the buy button once a purchase exists, either now
 * or when BoughtAction later fires.
 */
using UnityEngine;
using Util;

public class Estimate : MonoBehaviour
{
    static int appID = 0;//appid
    static string googlePlayId = "com.example.app";//包名
    /// <summary>
    /// Holds the title, message, later button and rate button in that order, as passed to the
    /// alert.
    /// </summary>
    private string[] str_arr = new string[4];
    void Start()
    {
        if (CommonUtil.IsChinese())
        {
            str_arr[0] = "请给个好评吧";
            str_arr[1] = "有了大家的支持我们会更加努力的做出更多的精品游戏，动动小手给个好评吧，谢谢!";
            str_arr[2] = "稍后提醒";
            str_arr[3] = "给好评";
        }
        else
        {
            str_arr[0] = "Rate this game";
            str_arr[1] = "Rate this game please! We appreciate your comments as they means a lot to us!";
            str_arr[2] = "Remind Me Later";
            str_arr[3] = "Rate it Now";
        }

        if (Buy.GetInstance().Payed)
        {
            OnPayed();
        }
        else
        {
            // Subscribing covers a purchase made after Start.
            Buy.GetInstance().BoughtAction += OnPayed;
        }


    }

    void OnPayed()
    {
        GameObject gameObject = GameObject.Find("buyBtn");
        if (gameObject)
        {
            gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// 点击评价
    /// </summary>
    public void OnClick()
    {
        MyFlurry.LogEvent("去评价");
        MyAlert.CallBack = OnRateDialogButton;
        MyAlert.GetInstance().ShowAlertDialog(str_arr);
    }

    public static void OnRateDialogButton(int index)
    {
        string url = "";
        // Index 1 opens the App Store review page for appID; -2 opens the Google Play page for
        // this app's identifier.
        if (index == 1)
        {
            url = "itms-apps://itunes.apple.com/us/app/id" + appID +
            "?mt=8&action=write-review";

        }
        else if (index == -2)
        {
            url = "market://details?id=" + Application.identifier + "&showAllReviews=true";
        }

        // Any other index (remind me later) only closes the dialog.
        if (url == "") return;
        Debug.LogError(url);
        Application.OpenURL(url);
    }
}
