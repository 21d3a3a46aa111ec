using System.Collections;
using UnityEngine;

/// <summary>
/// 协程中心：在一个跨场景、不会被隐藏的物体上运行协程，调用者被隐藏或销毁后协程继续
/// </summary>
public class IEnumeratorCenter : MonoBehaviour
{
    static IEnumeratorCenter _Instance;

    static IEnumeratorCenter GetInstance()
    {
        if (_Instance == null)
        {
            GameObject go = new GameObject("IEnumeratorCenter");
            _Instance = go.AddComponent<IEnumeratorCenter>();
            DontDestroyOnLoad(go);
        }
        return _Instance;
    }

    public static void StartCoroutineTask(IEnumerator routine)
    {
        GetInstance().StartCoroutine(routine);
    }

    /// <summary>
    /// Does nothing for null or for a routine that is not running.
    /// </summary>
    public static void StopCoroutineTask(IEnumerator routine)
    {
        if (routine != null && _Instance != null)
        {
            _Instance.StopCoroutine(routine);
        }
    }
}
