/*
 * Runs the sushi-making step. Tapping the plate twice reveals the filled plate and slides in the
 * ingredient buttons, and then one ingredient is dragged onto the plate. A good drop shows that
 * ingredient on the plate and spawns an order prefab with the matching sprite. If the button's
 * name is a single character, the prefab also gets a numeric need id. close then resets the plate,
 * the buttons and the flags after 3.5 s and hides the screen. A tutorial hand shows until the
 * first good drop, which is saved in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
public class MakeSushi : MonoBehaviour
{
    Transform Plate;
    GameObject gb;
    int ClickCount;
    Transform Btns;
    [SerializeField]
    List<Sprite> sprites;
    [SerializeField]
    List<Sprite> sprites2;
    SpriteRenderer Sr;
    [SerializeField]
    GameObject Prefab;
    [SerializeField]
    Transform parent;
    MoveCamera moveCamera;
    ParticleSystem bulingbuling;
    public GameObject Panel;
    #region 新手教学
    /// <summary>
    /// 新手教学（寿司）开关
    /// </summary>
     int SushiTeach;
    #endregion
    private void Start()
    {
        Transform hand = transform.Find("shou1");
        SushiTeach = PlayerPrefs.GetInt("SushiTeach", 0);
        // The hand only shows while SushiTeach is 0, and it keeps pulsing in scale.
        hand.gameObject.SetActive(SushiTeach == 0);
        hand.DOScale(0.8f, 0.3f).SetLoops(-1, LoopType.Yoyo);
        hand.transform.localPosition = new Vector2(4f, 0.7f);
        moveCamera = Camera.main.GetComponent<MoveCamera>();
        gb = Camera.main.transform.Find("box").gameObject;
        ParticleSystem particle = transform.parent.Find("chenggong").GetComponent<ParticleSystem>();
        Plate = transform.Find("Shousi_2");
        Btns = transform.Find("btns");
        bulingbuling = transform.parent.Find("bulingbuling").GetComponent<ParticleSystem>();
        Plate.GetChild(0).GetComponent<GoSceneButton>().OnClick.AddListener(() =>
        {
            ClickCount += 1;
            // The reveal fires only on exactly the second tap. Later taps do nothing until close
            // sets ClickCount back to 0.
            if (ClickCount == 2)
            {
                Plate.GetChild(0).GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
                Plate.GetChild(1).GetComponent<SpriteRenderer>().DOFade(1, 0.5f).onComplete += () =>
                 {
                     Btns.DOLocalMoveX(0, 0.5f);
                     hand.DOLocalMove(new Vector2(-3.9f,.7f), .5f);                   
                 };
                bulingbuling.transform.position = Plate.position;
                bulingbuling.Play();
            }
        });
        Sr = Plate.GetChild(2).GetComponent<SpriteRenderer>();
        for (int i = 0; i < Btns.childCount; i++)
        {
            Transform tf = Btns.GetChild(i);
            int index = i;
            SushiItem sushiItem = tf.GetComponentInChildren<SushiItem>();
            sushiItem.MouseDownEvents.AddListener(() =>
            {
                
                handLoop.Kill();
                // The hand jumps to the pressed item and then loops toward a fixed point to show
                // where to drag. handLoop holds that loop so the next press or drop can stop it.
                hand.DOMove(sushiItem.transform.position, 0.1f).OnComplete(()=> {
                    handLoop = hand.DOLocalMove(new Vector2(4.13f, -0.88f), 0.3f).SetLoops(-1);
                });
            });

            sushiItem.MouseUpEvents.AddListener(() =>
            {
                // A drop counts only within 1.2 units of the plate. The clicked flag allows one
                // drop per round until close clears it.
                if (Vector2.Distance(Plate.position, sushiItem.transform.position) < 1.2f && !clicked)
                {
                    clicked = true;
                    handLoop.Kill();
                    hand.gameObject.SetActive(false);
                    // Saving 1 keeps the tutorial hand hidden from later Starts onward.
                    SushiTeach = 1;
                    PlayerPrefs.SetInt("SushiTeach", SushiTeach);
                    Sr.sprite = sprites[index];
                    print(index + tf.name);
                    GameObject g = Instantiate(Prefab, parent);
                    //碗的动画
                    g.transform.localPosition = Vector3.zero + Random.insideUnitSphere;
                    g.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = sprites2[index];
                    g.GetComponent<OrderContrl>().SetVessels("MakeSushi生产寿司");
                    Sr.DOFade(1, 0.3f);
                    particle.Play();

                    AudionManager.GetInstance().PlaySound(20, true);
                    bulingbuling.transform.position = Plate.position;
                    bulingbuling.Play();
                    // Only one-character names set needid. For example, "3" gives 3, while a
                    // longer name leaves needid unchanged.
                    if (tf.name.Length == 1)
                    {
                        g.GetComponent<Food>().needid = int.Parse(tf.name);
                    }
                    sushiItem.gameObject.SetActive(false);
                    IEnumeratorCenter.StartCoroutineTask(close(sushiItem.gameObject));
                }
                // The item always tweens back to its start position. A dropped item is hidden and
                // returns there when close reactivates it.
                sushiItem.transform.DOLocalMove(sushiItem.localpos, 0.3f);
            });
        }
    }
    bool clicked;
    Tweener handLoop;
    IEnumerator close(GameObject go)
    {
        // After 3.5 s everything goes back to its opening state: the buttons are moved off to x =
        // -14 so they slide in again, the plate's filling is made transparent, and the two plate
        // sprites are restored.
        yield return new WaitForSeconds(3.5f);
        Transform eat = GameObject.Find("eat").transform;
        eat.position = parent.position;
        eat.GetComponent<ParticleSystem>().Play();
        AudionManager.GetInstance().PlaySound(21, true);
        Plate.localPosition = Vector2.right *2.57f ;
        Btns.localPosition = Vector2.left * 14;
        Color c = Sr.color;
        c.a = 0;
        Sr.color = c;
        ClickCount = 0;
        Plate.GetChild(1).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        Plate.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
        moveCamera.enabled = true;
        clicked = false;
        gb.SetActive(false);
        gameObject.SetActive(false);
        Panel.SetActive(false);
        go.SetActive(true);
    }
    private void OnEnable()
    {
        MyFlurry.LogEvent("进入做饭页面");
        // The first-play event logs once per saved profile, and the entry event logs on every
        // enable.
        if (PlayerPrefs.GetInt("makefood", 0) == 0)
        {
            PlayerPrefs.SetInt("makefood", 1);
            MyFlurry.LogEvent("第一次玩做饭小游戏");
        }
    }
}
