/*
 * A loading overlay cycles its child images through three sprite lists with repeated DOTween
 * fade-ins. After seven seconds from each enable, it hides the banner, fires SceneContrl's
 * LoadedScene event and deactivates itself.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LoadingAnimation : MonoBehaviour
{
    float timer = 3;
    [SerializeField]
    private List<Sprite> sprites1 = new List<Sprite>();
    [SerializeField]
    private List<Sprite> sprites2 = new List<Sprite>();
    [SerializeField]
    private List<Sprite> sprites3 = new List<Sprite>();

    int index;

    DragonBones.AnimationState state;
    private SceneContrl sceneContrl;

    void Awake()
    {
        sceneContrl = GameObject.Find("SceneContrl").GetComponent<SceneContrl>();
        // Awake needs an object named SceneContrl in the scene, or GetComponent is called on null.
        sceneContrl.LoadedScene.AddListener(() =>
        {
            print("回调执行！！！");
        });
    }
    void OnEnable()
    {
        // The timer restarts on every enable; disabling stops the coroutine, so LoadedScene fires
        // only if the overlay stays active the full seven seconds.
        StartCoroutine(enumerator());
        Debug.Log(string.Format("<color=#7800ff>{0}</color>", "场景加载开始！"));

    }
    void Start()
    {
        PlayAnimation();
    }
    private void PlayAnimation()
    {
        Color startColor = Color.white;
        startColor.a = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<Image>().color = startColor;
        }
        index++;
        // index wraps at sprites1.Count. The modulo below also wraps the other two lists when they
        // are shorter.
        index = index == sprites1.Count ? 0 : index;
        Sequence sequence = DOTween.Sequence();
        transform.GetChild(2).GetComponent<Image>().color = startColor;
        for (int i = 0; i < transform.childCount; i++)
        {
            var image = transform.GetChild(i).GetComponent<Image>();
            image.color = startColor;
            image.color = new Color(1, 1, 1, 0);
            // Only children 0, 2 and 4 get new sprites, so at least five children are needed.
            // Every child is faded in one after another over half a second each.
            if (i == 0)
                image.sprite = sprites1[index % sprites1.Count];
            if (i == 2)
                image.sprite = sprites2[index % sprites2.Count];
            if (i == 4)
                image.sprite = sprites3[index % sprites3.Count];
            image.SetNativeSize();
            sequence.Append(image.DOFade(1, 0.5f));
        }
        // The sequence calls PlayAnimation again when it completes, so the fade cycle repeats
        // until the object is disabled or destroyed.
        sequence.onComplete += PlayAnimation;
    }


    private IEnumerator enumerator()
    {
        yield return new WaitForSeconds(7);
        AdMagr.GetInstance().Hide_Banner();
        print(sceneContrl + "" + sceneContrl.LoadedScene);
        if (sceneContrl != null && sceneContrl.LoadedScene != null)
        {
            sceneContrl.LoadedScene.Invoke();

        }
        gameObject.SetActive(false);
    }
}
