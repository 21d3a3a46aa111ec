/*
 * Runs the hamburger mini-game, where one draggable button item is dropped on the burger again and
 * again to add layers. Awake loads the order prefab, caches the plate parts and subscribes
 * ItemEvent to the button's MouseUpEvent. Each successful drop fades in the next layer, raises the
 * top bun and swaps the button to the next layer's sprite. The drop for the last layer spawns the
 * order and schedules close, which puts everything back to the first layer.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class MakeHamburg : MonoBehaviour
{
    private Transform Plate;
    private Transform Hamburg1;
    private Transform Hamburg2;
    [Header("按钮的图片")]
    [SerializeField] private List<Sprite> sprites;
    /// <summary>
    /// Number of layers added so far; it indexes Hamburg1's children and the sprites list.
    /// </summary>
    private int Count;
    private GameObject gb;
    private Transform button;
    private GameObject prefab;
    [SerializeField] private Transform parent;
    private MoveCamera moveCamera;
    private ParticleSystem bulingbuling;
    private ParticleSystem particle;
    public Sprite sprite;
    public GameObject panel;
    HamburgItem hamburgItem;
    /// <summary>
    /// Set only when the last layer is added; close reads its position for the eat effect.
    /// </summary>
    GameObject clone;
    private void Awake()
    {
        // Loaded by Resources path, so the prefab has to sit under a Resources folder at
        // Prefabs/food.
        prefab = Resources.Load<GameObject>("Prefabs/food");
        gb = Camera.main.transform.Find("box").gameObject;
        moveCamera = Camera.main.GetComponent<MoveCamera>();
        particle = transform.parent.Find("chenggong").GetComponent<ParticleSystem>();
        Plate = transform.Find("Hanbao_1");
        Hamburg1 = Plate.GetChild(0);
        Hamburg2 = Plate.GetChild(1);
        button = transform.Find("btn");
        hamburgItem = button.GetComponentInChildren<HamburgItem>();
        hamburgItem.MouseUpEvent.AddListener(ItemEvent);
        bulingbuling = transform.parent.Find("bulingbuling").GetComponent<ParticleSystem>();
    }
    void close()
    {
        Plate.localPosition = new Vector2(-4.76f, -1.91f);
        button.localPosition = new Vector2(5f, -1.54f);
        HamburgItem hamburg = button.GetChild(0).GetComponent<HamburgItem>();
        hamburg.sr.sprite = sprites[0];
        hamburg.transform.localPosition = hamburg.localpos;
        hamburg.gameObject.SetActive(true);
        // Returns the top bun to its fixed starting height, undoing the 0.5 rise per layer.
        Hamburg2.localPosition = new Vector2(-0.1740801f, 1.84f);
        for (int i = 0; i < Hamburg1.childCount; i++)
        {
            Hamburg1.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        }
        Count = 0;

        Transform g = GameObject.Find("eat").transform;
        g.position = clone.transform.position;
        g.GetComponent<ParticleSystem>().Play();
        AudionManager.GetInstance().PlaySound(21, true);

        moveCamera.enabled = true;
        gb.SetActive(false);

        this.gameObject.SetActive(false);
        panel.SetActive(false);
    }
    private void OnEnable()
    {
        MyFlurry.LogEvent("进入做饭页面");
        if (PlayerPrefs.GetInt("makefood", 0) == 0)
        {
            PlayerPrefs.SetInt("makefood", 1);
            MyFlurry.LogEvent("第一次玩做饭小游戏");
        }
    }

    void ItemEvent()
    {

        // A drop within 2 units of the top bun adds a layer. Anything farther falls through to the
        // snap-back at the end.
        if (Vector2.Distance(hamburgItem.transform.position, Hamburg2.position) < 2f)
        {
            hamburgItem.gameObject.SetActive(false);
            // Hamburg1 needs at least as many children as sprites has entries. With 3 sprites,
            // drops fade in layers 0, 1 and 2, and the bun rises 1.5 in total.
            Hamburg1.GetChild(Count).GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
            if (Count != sprites.Count)
            {
                float value = Hamburg2.localPosition.y + 0.5f;
                Hamburg2.DOLocalMoveY(value, 0.3f);
                button.DOLocalMoveX(14, 0.6f).onComplete += () =>
                  {
                      // Count is read when the tween ends, after the increment below, so this
                      // shows the next layer's sprite; after the last layer the button stays away
                      // until close brings it back with the first.
                      if (Count == sprites.Count) return;
                      hamburgItem.sr.sprite = sprites[Count];
                      hamburgItem.transform.localPosition = hamburgItem.localpos;
                      hamburgItem.gameObject.SetActive(true);
                      button.DOLocalMoveX(5, 0.7f);
                  };

                Count++;
                if (Count == sprites.Count)
                {
                    // The last layer: the plate slides to the center, the order is spawned, and
                    // close runs 3.5 seconds later.
                    Plate.DOLocalMoveX(0, 0.5f);
                    particle.Play();
                    AudionManager.GetInstance().PlaySound(20, true);
                    clone = Instantiate(prefab, parent);
                    clone.GetComponent<SpriteRenderer>().sprite = sprite;
                    clone.transform.localPosition = Vector3.zero + Random.insideUnitSphere;
                    clone.GetComponent<OrderContrl>().SetVessels("MakeHamburg生产汉堡");
                    Invoke("close",3.5f);
                }
                else
                {
                    bulingbuling.transform.position = Hamburg2.position;
                    bulingbuling.Play();
                }
            }

            return;
        }

        // A missed drop tweens the item back to its resting position over 0.4 seconds.
        hamburgItem.transform.DOLocalMove(hamburgItem.localpos,0.4f);
    }
}
