using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System.IO;
using Jing.ULiteWebView;
using Newtonsoft.Json;

public class StartGame : MonoBehaviour
{
    RectTransform StartBtn;
    RectTransform Title;
    SeverData data;
    public recommendApp[] Apps;
    public recommendApp[] App_pad;

    bool IsPad;
    bool isShowApps = false;
    public string  CACHE;
    public string PLATFORM;
    string Json;

    [SerializeField]
    BuyContrl buyContrl;

    [Header("泡泡兔英文题目")]
    public Sprite sprite;
    public Sprite sprite_pri;

    void Start()
    {
        float width = Screen.width;
        float height = Screen.height;
       string deviceModel = SystemInfo.deviceModel.ToLower().Trim();

        if (deviceModel.StartsWith("pad")||width / height < 1.5f)
        {
            print("屏幕比"+ Screen.width / Screen.height+ Screen.width+"$$$" + Screen.height + deviceModel.StartsWith("pad")+IsPad+((width/height)==1).ToString() );
            IsPad = true;
            print(IsPad);
        }
        var nowTime = System.DateTime.UtcNow;
        string hour = nowTime.Hour.ToString().PadLeft(1, '0');
        string minute = nowTime.Minute.ToString().PadLeft(1, '0');
        string second = nowTime.Second.ToString().PadLeft(1, '0');

       CACHE = hour + minute + second;
#if UNITY_ANDROID

        PLATFORM = "android";
        PLATFORM = "huawei";
#endif
        StartCoroutine(enumeratorWWW());

        buyContrl.payed();
        transform.Find("Panel/MoreAppButton").GetComponent<Button>().onClick.AddListener(MoreAppsBtn);
        StartBtn = transform.Find("Panel/StartBtn").GetComponent<RectTransform>();
        Title = transform.Find("Panel/Title").GetComponent<RectTransform>();
        Button privacypolicy = transform.Find("Panel/privacypolicybtn").GetComponent<Button>();

        if (!Util.CommonUtil.IsChinese())
        {
            Image titleImage = Title.GetComponent<Image>();
            titleImage.sprite = sprite;
            titleImage.SetNativeSize();
            privacypolicy.image.sprite = sprite_pri;
            privacypolicy.image.SetNativeSize();
        }
            Title.DOAnchorPosY(127, 0.6f).SetEase(Ease.OutBack);
        StartBtn.DOScale (Vector3.one * 0.8f, 1.2f).SetLoops(-1, LoopType.Yoyo);
        ULiteWebView.Ins.onLoadingUrl += (str) =>
        {
            if (str.EndsWith("about:blank"))
            {
                ULiteWebView.Ins.Close();
            }

        };
        privacypolicy.onClick.AddListener(() =>
        {
            GarteviaAds.Instance.ShowPrivacy();

        });
        Count();
    }

    public void playAds()
    {
        AdMagr.GetInstance().Show();
    }
    private void Update()
    {
        if (isShowApps == true && data!=null)
        {
            StartCoroutine(moreapp());
      
            print(data.apps.Length);
            if (IsPad)
            {
                for (int i = 0; i < 5 && i < data.apps.Length; i++)
                {
                    StartCoroutine(enumeratorSprite(data.baseUrl + data.apps[i].icon, i));
                    App_pad[i].Link = data.apps[i].link;
                }
            }
            else
            {
                for (int i = 0; i < 4 && i < data.apps.Length; i++)
                {
                    StartCoroutine(enumeratorSprite(data.baseUrl + data.apps[i].icon, i));
                    Apps[i].Link = data.apps[i].link;
                }
            }
            isShowApps = false;
        }
    }
    IEnumerator enumeratorWWW()
    {
     
        string urlApp ="https://www.apps-info.example/appinfo/getUnityInfo/?app_id=" + Application.identifier + "&platform=" + PLATFORM + "&_cache=" + CACHE;
        print(urlApp);
        using UnityWebRequest unityWeb = UnityWebRequest.Get(urlApp);
        yield return unityWeb.SendWebRequest();

        if (unityWeb.isHttpError || unityWeb.isNetworkError)
        {
           Debug.LogError("moreappp请求出错！" + "isHttpError" + unityWeb.isHttpError + "isNetworkError" + unityWeb.isNetworkError + unityWeb.error);

        }
        else if (unityWeb.isDone)
        {
            //获取文本内容

           Json=unityWeb.downloadHandler.text;

            data = JsonUtility.FromJson<SeverData>(Json);
                isShowApps = true;
            

        }
    }
    IEnumerator moreapp()
    {
        string url = data.baseUrl + data.more;
        using (UnityWebRequest www = UnityWebRequestTexture.GetTexture(url))
        {
            yield return www.SendWebRequest();

            if (www.isHttpError || www.isNetworkError)
            {
                Debug.LogError("moreappp请求出错！" + "isHttpError" + www.isHttpError + "isNetworkError" + www.isNetworkError + www.error);
                yield break;
            }

            if (www.isDone)
            {
                Texture myTexture = DownloadHandlerTexture.GetContent(www);
                if (IsPad)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        App_pad[i].moreApp = Sprite.Create((Texture2D)myTexture, new Rect(0.0f, 0.0f, myTexture.width, myTexture.height), Vector2.zero);
                    }
                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        Apps[i].moreApp = Sprite.Create((Texture2D)myTexture, new Rect(0.0f, 0.0f, myTexture.width, myTexture.height), Vector2.zero);
                    }
                }

            }

        }
    }
    IEnumerator enumeratorSprite(string url, int index)
    {

        using (UnityWebRequest www = UnityWebRequestTexture.GetTexture(url))
        {
            yield return www.SendWebRequest();

            if (www.isHttpError || www.isNetworkError)
            {
     
                Debug.LogError("icon请求出错！" + "isHttpError" + www.isHttpError + "isNetworkError" + www.isNetworkError + www.error);
                yield break;
            }

            if (www.isDone)
            {
                Texture myTexture = DownloadHandlerTexture.GetContent(www);

                if (IsPad)
                {
                    App_pad[index].sprite = Sprite.Create((Texture2D)myTexture, new Rect(0.0f, 0.0f, myTexture.width, myTexture.height), Vector2.zero);
                }
                else
                {
                    Apps[index].sprite = Sprite.Create((Texture2D)myTexture, new Rect(0.0f, 0.0f, myTexture.width, myTexture.height), Vector2.zero);
                }

            }

        }
    }

    public void MoreAppsBtn()
    {
        Application.OpenURL("https://appgallery.cloud.huawei.com/uowap/index.html#/classifyDetail/appdetailCommon%7CC101102993%7C8f5dd1eae5aa48858c7cc491741a848e");
    }

    public void Count()
    {
        string[] str = new string[4];
        if (Util.CommonUtil.IsChinese())
        {
            str[0] = "请给个好评吧";
            str[1] = "有了大家的支持我们会更加努力的做出更多的精品游戏，动动小手给个好评吧，谢谢!";
            str[2] = "稍后提醒";
            str[3] = "给好评";
        }
        else
        {
            str[0] = "Rate this game";
            str[1] = "Rate this game please! We appreciate your comments as they means a lot to us!";
            str[2] = "Remind Me Later";
            str[3] = "Rate it Now";
        }


        int count = PlayerPrefs.GetInt("Count", 0);
        count++;
        PlayerPrefs.SetInt("Count", count);
        if (count == 2)
        {
            MyAlert.CallBack = Estimate.OnRateDialogButton;
            MyAlert.GetInstance().ShowAlertDialog(str);
            MyFlurry.LogEvent("第二次打开游戏");
        }
    }

}

[System.Serializable]
public class SeverData
{
    public string baseUrl;
    public app[] apps;
    public string  more;
}

[System.Serializable]
public class app
{
    public string icon;
    public string link;
}
