/*
 * Runs a mask-making screen with three tabbed pages of buttons. The first page picks the base mask
 * sprite, the second picks an overlay sprite shown on a separate renderer, and the third picks
 * which decoration child of the mask object is visible. Each pick stores an index in Index1,
 * Index2 or Index3, plays the sparkle particle and a sound, and highlights the chosen button. The
 * tab buttons swap pages through ChangeType. Finish reads the three indices to dress a new prefab,
 * hands it on through FallMask, hides the editor and turns camera movement back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class MakeMask : MonoBehaviour
{
    private ScrollRect scrollRect;
    /// <summary>
    /// now_type is the page that is shown now, and future_type is the page the last tab click asked
    /// for. Both index Viewport children 0 to 2.
    /// </summary>
    private int now_type, future_type;
    private Transform Viewport;
    [SerializeField]
    List<Sprite> sprites1;//按钮图片
    [SerializeField,Header("这个是场景里对应的精灵")]
    List<Sprite> sprites_mask1;//场景里面真正的图片
    [SerializeField,Header("面具预设物")]
    GameObject prefab;
    private int Index1;
    /// <summary>
    /// A value of -1 means no overlay was picked, and Finish then sets the prefab's overlay sprite
    /// to null.
    /// </summary>
    private int Index2 = -1;
    /// <summary>
    /// This starts at 2, so if nothing is picked on the third page, Finish activates child 2 of the
    /// prefab.
    /// </summary>
    private int  Index3 = 2;
    private Transform MakeMaskTf;
    GameObject gb;
    MoveCamera moveCamera;
    OrderContrl order;
    ParticleSystem bulingbuling;
    SpriteRenderer Mask2;
    private void Start()
    {
        Index1 = 0;
        Index2 = -1;
        Index3 = 2;

        //button的监听事件
        scrollRect = transform.GetComponentInChildren<ScrollRect>();
        moveCamera = Camera.main.GetComponent<MoveCamera>();
        bulingbuling = Camera.main.transform.Find("GameCamera/bulingbuling").GetComponent<ParticleSystem>();
        Viewport = scrollRect.transform.GetChild(0);
        Mask2 = Camera.main.transform.Find("GameCamera/GameObject/Mian_w_6").GetComponent<SpriteRenderer>();
        // The overlay starts empty, so nothing shows on it until a second-page button is picked.
        Mask2.sprite = null;
        // The order btn3, btn2, btn1 matches the future_type values 0, 1, 2 that those buttons
        // set, because ChangeType uses that value as an index into this list.
        List<Image> images1 = new List<Image>();
        images1.Add(transform.Find("btn3").GetComponent<Image>());
        images1.Add(transform.Find("btn2").GetComponent<Image>());
        images1.Add(transform.Find("btn1").GetComponent<Image>());
        transform.Find("btn3").GetComponent<Button>().onClick.AddListener(() =>
        {
            future_type = 0;
            ChangeType(images1);

            AudionManager.GetInstance().PlaySound(5, true);
        });
        transform.Find("btn2").GetComponent<Button>().onClick.AddListener(() =>
        {
            future_type = 1;
            ChangeType(images1);

            AudionManager.GetInstance().PlaySound(5, true);
        });
        transform.Find("btn1").GetComponent<Button>().onClick.AddListener(() =>
        {
            future_type = 2;
            ChangeType(images1);

            AudionManager.GetInstance().PlaySound(5, true);
        });
        gb = Camera.main.transform.Find("box").gameObject;
        MakeMaskTf = Camera.main.transform.Find("GameCamera/GameObject/Mian_w_2");
        SpriteRenderer mask = MakeMaskTf.GetComponent<SpriteRenderer>();
        List<Image> buttons1 = new List<Image>();
        List<Image> buttons2 = new List<Image>();
        List<Image> buttons3 = new List<Image>();

       
            // First page. The loop variable is copied into index so that each lambda captures its
            // own value instead of the one shared loop variable.
            for (int i = 0; i < Viewport.GetChild(0).childCount; i++)
            {
                Button button = Viewport.GetChild(0).GetChild(i).GetComponent<Button>();
                int index = i;
                buttons1.Add(button.image);
                button.onClick.AddListener(() =>
                { 
                    bulingbuling.transform.position = MakeMaskTf.position;
                    bulingbuling.Play();
                    Index1 = index;
                    AudionManager.GetInstance().PlaySound(5, true);
                    // The sprite fades out over 0.3 s, is swapped while invisible, and then fades
                    // back in.
                    mask.DOFade(0, 0.3f).OnComplete(() =>
                    {
                        mask.sprite = sprites1[index];
                        mask.DOFade(1, 0.3f);
                    });
                    for (int a = 0; a < buttons1.Count; a++)
                    {
                        // The chosen button stays white and the others become 0.8 grey. Alpha is
                        // set back to 1 because Color.white * 0.8f would also lower alpha to 0.8.
                        Color c = Color.white * (buttons1[a] == button.image ? 1 : 0.8f);
                        c.a = 1;
                        buttons1[a].color = c;
                    }
                });
            }
            for (int j = 0; j < Viewport.GetChild(1).childCount; j++)
            {
                Button button = Viewport.GetChild(1).GetChild(j).GetComponent<Button>();
                // Second-page buttons start at sprite index 4. For example, child 0 shows
                // sprites1[4] and later leads Finish to sprites_mask1[4], so both lists need
                // entries from 4 up to 4 plus the child count.
                int index = j + 4;
                buttons2.Add(button.image);
                AudionManager.GetInstance().PlaySound(5, true);
                button.onClick.AddListener(() =>
                {
                    bulingbuling.transform.position = MakeMaskTf.position;
                    bulingbuling.Play();
                    AudionManager.GetInstance().PlaySound(5, true);
                    Mask2.DOFade(0, 0.3f).OnComplete(() =>
                    {
                        Mask2.sprite = sprites1[index];
                        Mask2.DOFade(1, 0.3f);
                        // Index2 is only recorded after the fade-out, so a Finish within 0.3 s of
                        // the click still uses the earlier value.
                        Index2 = index;
                    }); 
                    for (int a = 0; a < buttons2.Count; a++)
                    {
                        Color c = Color.white * (buttons2[a] == button.image ? 1 : 0.8f);
                        c.a = 1;
                        buttons2[a].color = c;
                    }
                });
        }
        for (int i = 0; i < Viewport.GetChild(2).childCount; i++)
        {
            Button button = Viewport.GetChild(2).GetChild(i).GetComponent<Button>();
            int index = i;
            AudionManager.GetInstance().PlaySound(5, true);
            // Third-page button i drives child i of MakeMaskTf, and that child's renderer is
            // fetched once here.
            SpriteRenderer zs = MakeMaskTf.GetChild(index).GetComponent<SpriteRenderer>();
            button.onClick.AddListener(() =>
            {
                bulingbuling.transform.position = MakeMaskTf.position;
                bulingbuling.Play();
                AudionManager.GetInstance().PlaySound(5, true);
                Index3 = index;
                // buttons3 only gains an image when its button is clicked, so the tint loop below
                // covers only buttons that have been clicked.
                buttons3.Add(button.image);
                // Only the chosen decoration child stays active, and it is then faded in.
                for (int a = 0; a < MakeMaskTf.childCount; a++)
                {
                    MakeMaskTf.GetChild(a).gameObject.SetActive(index == a);
                }
                zs.DOFade(1, 0.5f);
                for (int a = 0; a < buttons3.Count; a++)
                {
                    Color c = Color.white * (buttons3[a] == button.image ? 1 : 0.8f);
                    c.a = 1;
                    buttons3[a].color = c;
                }
            });
        }

        //完成按钮监听事件
        transform.Find("Image").GetComponent<Button>().onClick.AddListener(Finish);
    }
    /// <summary>
    /// 滑动界面改变层次之间的关系
    /// </summary>
    /// <param name="images"></param>
    void ChangeType(List<Image> images)
    {
        if (now_type != future_type)
        {
            // Slides the current page out to x = 500 first; the page chosen by this click is shown
            // and made the scroll content only after that finishes.
            int next = future_type;
            Viewport.GetChild(now_type).GetComponent<RectTransform>().DOAnchorPosX(500, 0.4f).OnComplete(() =>
            {
                print(Viewport.GetChild(next));
                RectTransform tf = Viewport.GetChild(next).GetComponent<RectTransform>();
                print(tf);
                tf.gameObject.SetActive(true);
                tf.DOAnchorPosX(0, 0.4f);
                scrollRect.content = tf;
                Viewport.GetChild(now_type).gameObject.SetActive(false);
                // now_type is updated inside the callback, so a second tab click during the 0.4 s
                // slide still sees the old page, and its callback hides the page this one shows.
                now_type = next;
            });
        }
        for (int i = 0; i < images.Count; i++)
        {
            // Unlike the item buttons, alpha is not reset here, so the tabs that are not selected
            // are also at 0.8 alpha.
            images[i].color = Color.white * (future_type == i ? 1 : 0.8f);
        }
    }
    /// <summary>
    /// 设置Mask
    /// </summary>
    void Finish()
    {
        // The new mask is placed under the scene root and its order is given a fixed start point.
        GameObject pre = Instantiate(prefab, transform.root);
        order = pre.GetComponent<OrderContrl>();
        order.position = new Vector3(-7, 4, 0);
        //设置三个部位要运输的东西

        order.Sr.sprite = sprites_mask1[Index1];//一级
        
        Debug.LogError(Index1 + " " + sprites_mask1[Index1]);


        // The prefab's last child holds the overlay, which is empty when Index2 is below 0.
        pre.transform.GetChild((pre.transform.childCount - 1)).GetComponent<SpriteRenderer>().sprite = Index2 < 0 ? null : sprites_mask1[Index2];
        Debug.LogError("index2" + Index2 + "index3" + Index3);
        // Index3 came from a child index of MakeMaskTf and is used here as a child index of the
        // prefab.
        pre.transform.GetChild(Index3).gameObject.SetActive(true);

        Debug.LogError(order.Sr);
        StartCoroutine(FallMask(order));

        MakeMaskTf.parent.gameObject.SetActive(false);
        gb.SetActive(false);
        //开启摄像机的移动效果
        moveCamera.enabled = true;
       
        // Only Index2 is reset, so the next mask keeps the last base and decoration picks.
        Index2 =  -1  ;
        AudionManager.GetInstance().PlaySound(21, true);
        AdMagr.GetInstance().Show();
        
    }
    IEnumerator FallMask(OrderContrl order)
    {
        Debug.LogError(order);
        // The short delay comes before the order is handed on and this screen is deactivated. The
        // line after SetActive(false) still runs, because deactivation stops the coroutine only at
        // its next yield.
        yield return new WaitForSeconds(0.1f);
        Debug.LogError("！！！！！！！！！");
        order.SetVessels("MakeMask生产面具");
        this.gameObject.SetActive(false);
        Mask2.sprite = null;
    }
    private void OnEnable()
    {
        MyFlurry.LogEvent("进入面具页面");
        // The PlayerPrefs flag makes the first-play event log once per saved profile, while the
        // entry event logs on every enable.
        if (PlayerPrefs.GetInt("makemask", 0) == 0)
        {
            PlayerPrefs.SetInt("makemask", 1);
            MyFlurry.LogEvent("第一次玩做面具小游戏");
        }
    }
}
