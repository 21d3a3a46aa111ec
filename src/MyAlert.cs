/*
 * Shows a native Android alert dialog through a Java plugin and sends the tapped button index back
 * into Unity. The plugin class is created lazily and handed the current Unity activity as a static
 * field, and only then is it asked for its instance. ShowAlertDialog passes the strings together
 * with a proxy that implements the plugin's nested callback interface. The proxy stores the value
 * CallBack has when the dialog opens, so assigning CallBack later does not change a dialog that is
 * already showing.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;//引用
using Newtonsoft.Json;

public class MyAlert : MonoBehaviour
{

    public static Action<int> CallBack;   //回调
    private static MyAlert _Instamce;
    private const string pluginName = "com.cwgtech.unity.MyPlugin"; //Java类
    private static AndroidJavaClass _pluginClass;                   //声明原生Android对象
    private static AndroidJavaObject _pluginInstance;               //声明原生Android对象

    /// <summary> 获得本类  </summary>
    public static MyAlert GetInstance()
    {
        // Unity's null check also treats a destroyed component as null, so a new GameObject is
        // created after the old one is gone.
        if (_Instamce == null)
        {
            GameObject Go = new GameObject();
            _Instamce = Go.AddComponent<MyAlert>();
        }
        return _Instamce;
    }

    /// <summary> Android自定义插件包名 </summary>
    public static AndroidJavaClass PluginClass
    {
        get
        {
            if (_pluginClass == null)
            {
                // The activity is stored on the Java class before any instance is fetched, because
                // PluginInstance always goes through this getter.
                _pluginClass = new AndroidJavaClass(pluginName);
                /// 获取Unity主程序Activity
                AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                /// 传给Android，以便可以调用Android的原生方法
                _pluginClass.SetStatic("mainActivity", activity);
            }
            return _pluginClass;
        }
    }

    /// <summary>执行java中定义好的方法(InvokeMethon)  </summary>
    public static AndroidJavaObject PluginInstance
    {
        get
        {
            if (_pluginInstance == null)
            {
                // The plugin instance is cached after the first call, so later dialogs reuse it.
                _pluginInstance = PluginClass.CallStatic<AndroidJavaObject>("getInstance");
            }
            return _pluginInstance;
        }
    }


    public void ShowAlertDialog(string[] strings)
    {
        // Any array with fewer than three entries is rejected before native code is touched.
        if (strings.Length < 3)
        {
            Debug.LogError("AlertView requires at least 3 strings");
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            // A new proxy is built for every call and captures CallBack's value at this moment.
            PluginInstance.Call("showAlertView", strings, new AlertViewCallback(CallBack));
        }
        else
        {
            Debug.LogWarning("AlertView not supported on this platform");
        }
    }


    /// <summary> 声明Android回调方法 </summary>
    private class AlertViewCallback : AndroidJavaProxy
    {
        private Action<int> alertHandler;
        //当一个对象需要调用Android的某个类方法的时候,可以继承AndroidJavaProxy  自己处理.可使用自己想要处理的方法,替换掉安卓原有的方法
        public AlertViewCallback(Action<int> alertHandlerIn) : base(pluginName + "$AlertViewCallback")
        {      //继承插件下的接口AlertViewCallback
            this.alertHandler = alertHandlerIn;
        }

        /// <summary> 选择返回值 回调(重写了Android MainActivity中对应的方法 ) </summary>
        public void onButtonTapped(int index)
        {
            Debug.Log("Button tapped: " + index);
            // If CallBack was null when the dialog opened, a tap is only logged.
            if (alertHandler != null)
            {
                alertHandler(index);  // you can return to unity
            }
        }
    }
}
