/*
 * Slides an inventory tray up and lowers the main camera by 0.7 when it opens, and reverses both
 * when it closes, including each time SceneContrl fires _backScene. Every fourth open or close,
 * counted in ClickCount, triggers an ad from Update.
 */
using DG.Tweening;
using UnityEngine;

public class ScrollAnimation : MonoBehaviour {
    private RectTransform rectTransform;
    [HideInInspector] public float _Time = 10;
    private Tweener tweener1, tweener2;
    private GameObject GridGB;
    public GameObject OpenBtn;
    public SceneContrl sceneContrl;
    private AudioSource source;

    [SerializeField]
    private AudioClip[] clips;
    /// <summary>
    /// Camera height read at Start: opening moves the camera 0.7 below it, and closing returns it
    /// there.
    /// </summary>
    private float CamStartY;
    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        CamStartY = Camera.main.transform.position.y;
        GridGB = transform.GetChild(0).gameObject;
        sceneContrl._backScene.AddListener(CloseScroll);


    }
    private int ClickCount;
    private void Update()
    {
        // The counter resets after the ad, so ads come on the 4th, 8th and 12th click, and so on.
        if (ClickCount == 4)
        {
            AdMagr.GetInstance().Show();
            ClickCount = 0;
        }
    }

    public void TimetoReset()
    {
        _Time = 10;
    }
    public void OpenScroll()
    {
        ClickCount++;
        AudionManager.GetInstance().PlaySound(26, true);
        _Time = 10;
        OpenBtn.SetActive(false);
        // The camera moves down once the tray has opened; a close before that stops the tray
        // tween and with it the camera move.
        tweener1 =rectTransform.DOAnchorPosY(0, 0.4f).OnComplete(()=> {
            Camera.main.transform.DOMoveY(CamStartY - 0.7f, 0.5f);
        });
        tweener2.Kill();
    }
    
    void CloseScroll()
    {
        AudionManager.GetInstance().PlaySound(27, true);
        if (sceneContrl.MainCamera != null && rectTransform!=null && OpenBtn!=null) { 
            tweener1.Kill();
            // DOTween calls OnKill both when a tween is killed and when it completes and
            // auto-kills. So the tray slides down after the camera move ends, and the open button
            // appears after the tray finishes.
            sceneContrl.MainCamera.transform.DOMoveY(CamStartY, 0.5f).OnKill(() => {
                tweener2 = rectTransform.DOAnchorPosY(-700, 0.6f).OnKill(() => {
               
                    OpenBtn.SetActive(true);
                });
            });
        }
    }

    public void Close()
    {
        ClickCount++;
        CloseScroll();
    }
}
