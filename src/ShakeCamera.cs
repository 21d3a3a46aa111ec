using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
    private Vector3 deltaPos = Vector3.zero;
    public float ShakeScale = 1f;
    public float time = 1f;
    public bool isShake = false;

    static ShakeCamera _instance;
    public static GameObject go;
    static Vector3 goStartPos;

    /// <summary>
    /// 返回单例
    /// </summary>
    public static ShakeCamera GetInstance()
    {
        if (_instance == null)
        {
            if (go == null)
            {
                go = Camera.main.gameObject;
                Debug.LogWarning("震动的物体是相机，请注意这是您想要的吗？");
            }
            // The start position is recorded once, when the instance is first created.
            goStartPos = go.transform.position;
            _instance = go.AddComponent<ShakeCamera>();
        }
        return _instance;
    }


    private void Update()
    {

        if (isShake)
        {
            time -= Time.deltaTime;
            // Undoes last frame's offset before adding a new one, so the shake stays centred on
            // the start position and ends there.
            transform.localPosition -= deltaPos * ShakeScale;
            if (time < 0)
            {
                Destroy(this);
                return;
            }
            // Random offset within radius ShakeScale/3, scaled again by ShakeScale when applied.
            deltaPos = Random.insideUnitSphere / 3 * ShakeScale;
            transform.localPosition += deltaPos * ShakeScale;
        }
       


    }
}
