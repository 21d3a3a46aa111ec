/*
 * Keeps its GameObject alive across scene loads, and exposes static event-logging methods whose
 * bodies are empty, so calling them has no effect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;//引用
using Newtonsoft.Json;

public class MyFlurry : MonoBehaviour
{
    #region FireBase

    private static bool isFirebaseInit;

    private static float Timer;

    private void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public static void LogEvent(string eventName)
    {
    }

    public static void LogEvent(string eventName, bool timed)
    {
    }

    public static void EndTimeEvent(string eventName)
    {
    }
    #endregion
}
