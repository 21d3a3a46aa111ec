/*
 * Runs the cake mini-game in two drag steps: first a cake base, then a topping, which together
 * pick the sprite of the spawned order. Awake wires MouseUpEvent listeners on every draggable item
 * in the action1 and action2 groups, and builds the action2 slide-in sequence once so it can be
 * replayed each round. Dropping a base near the plate shows it on the cake and clears the base row
 * away. When that finishes, the topping row slides in. Dropping a topping completes the cake,
 * spawns the order and schedules close, which restores colliders, alphas and positions for the
 * next round.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class MakeCakes : MonoBehaviour
{
    [Header("蛋糕的图片")]
    [SerializeField] private List<Sprite> sprites1;
    /// <summary>
    /// Set when a base is dropped.
    /// </summary>
    private int MakeCakeID;
    private Transform Cake;
    private GameObject gb;
    private Transform action_tf_1;
    /// <summary>
    /// Built from the parent names of the chosen base and topping, then matched against sprite
    /// names.
    /// </summary>
    private string clonename;
    [SerializeField] private GameObject prefab;
    [SerializeField] private Transform parent;
    [SerializeField] private List<Sprite> sprites;
    private MoveCamera moveCamera;
    private Transform action_tf_2;
    private ParticleSystem bulingbuling;
    public GameObject Panel;
    /// <summary>
    /// Recorded once in Awake so close can put the plate back near its starting height.
    /// </summary>
    private Vector3 plateStart;
    private void Awake()
    {
        moveCamera = Camera.main.GetComponent<MoveCamera>();
        Transform plate = transform.Find("Dangao_2");
        plateStart = plate.localPosition;
        Cake = plate.Find("Dangao_10");
        SpriteRenderer cake = Cake.GetComponent<SpriteRenderer>();
        action_tf_1 = transform.Find("action1");
        action_tf_2 = transform.Find("action2");
        bulingbuling = transform.parent.Find("bulingbuling").GetComponent<ParticleSystem>();
        Sequence action2 = DOTween.Sequence();
        // Paused and kept from auto-killing so the same sequence can be restarted every round
        // instead of being rebuilt.
        action2.Pause();
        action2.Append(action_tf_2.GetChild(0).DOLocalMoveX(3.74091f, 1))
                .Append(action_tf_2.GetChild(1).DOLocalMoveX(6.95f, 1))
                .Append(action_tf_2.GetChild(2).DOLocalMoveX(4.468181f, 1));
        action2.SetAutoKill(false);
        for (int i = 0; i < action_tf_1.childCount; i++)
        {
            Transform tf = action_tf_1.GetChild(i).GetChild(0);
            // sprites1 is indexed by child position, so it needs at least as many entries as
            // action1 has children.
            Sprite sprite = sprites1[i];
            // Copied into locals so each listener captures its own item, sprite and index rather
            // than the loop variable.
            int id = i;
            tf.GetComponent<CakeItem>().MouseUpEvent.AddListener(()=> {
                // The drop counts only within 1 unit of a point one unit above the plate;
                // otherwise nothing happens here.
                if (Vector2.Distance(plate.position + Vector3.up, tf.position) < 1f)
                {
                    tf.gameObject.SetActive(false);
                    MakeCakeID = id;
                    cake.sprite = sprite;
                    cake.DOFade(1, 0.5f);
                    bulingbuling.transform.position = cake.transform.position;
                    bulingbuling.Play();

                    Sequence action1 = DOTween.Sequence();
                    // Slides each base off to x = 14, one after another. Disabling their colliders
                    // stops a second base from being dropped.
                    for (int j=0;j<action_tf_1.childCount;j++)
                    {
                        action1.Append(action_tf_1.GetChild(j).DOLocalMoveX(14, 0.5f));
                        action_tf_1.GetChild(j).GetChild(0).GetComponent<BoxCollider>().enabled = false;
                    }
                    action1.onComplete += ()=> {
                        action2.Restart();
                        // Reactivated only after it has slid off-screen with its row, so it is
                        // ready for close to reposition it.
                        tf.gameObject.SetActive(true);
                    };

                    
                    clonename = tf.parent.name;

                }
            });
        }

        gb = Camera.main.transform.Find("box").gameObject;
        ParticleSystem particle = transform.parent.Find("chenggong").GetComponent<ParticleSystem>();
        for (int i = 0;i<action_tf_2.childCount;i++)
        {
            Transform tf = action_tf_2.GetChild(i).GetChild(0);
            int index = i;
            tf.GetComponent<CakeItem>().MouseUpEvent.AddListener(()=> {
                // Toppings use a larger target: within 2 units of a point three units above the
                // plate.
                if (Vector2.Distance(plate.position + Vector3.up * 3, tf.position) < 2f)
                {
                    bulingbuling.transform.position = cake.transform.position;
                    bulingbuling.Play();
                    tf.gameObject.SetActive(false);
                    // Rewinds the slide-in so that Restart in the next round plays it from its
                    // start again.
                    action2.Rewind();
                    // Topping children of the cake are indexed the same way as the action2 items,
                    // so the index chosen here decides which layer fades in.
                    Cake.GetChild(index).GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
                    particle.Play();
                    AudionManager.GetInstance().PlaySound(20, true);

                    Sequence action3 = DOTween.Sequence();
                    for (int l = 0; l < action_tf_2.childCount; l++)
                    {
                        action_tf_2.GetChild(l).GetChild(0).GetComponent<BoxCollider>().enabled = false;
                        action3.Append(action_tf_2.GetChild(l).DOLocalMoveX(14, 0.5f));
                    }
                    action3.onComplete += () =>
                    {
                        plate.DOLocalMoveX(0, 0.5f);
                        tf.gameObject.SetActive(true);
                    };
                    // For example, a base whose parent is named "X" and a topping under "Y" give
                    // "XY". If no sprite in sprites has that name, the order keeps the prefab's
                    // own sprite.
                    clonename += tf.parent.name;
                    GameObject g = Instantiate(prefab, parent);
                    g.transform.localPosition =  Vector3.zero;
                    for (int k = 0; k < sprites.Count; k++)
                    {
                        if (sprites[k].name == clonename)
                        {
                            g.GetComponent<SpriteRenderer>().sprite = sprites[k];
                        }

                    }
                    g.GetComponent<OrderContrl>().FitBox();
                    g.GetComponent<OrderContrl>().SetVessels("MakeCakes生产蛋糕");
                    
                    Invoke("close", 3.5f);
                }
            });
        }
    }

    private void close()
    {
        Transform g = GameObject.Find("eat").transform;
        g.position = parent.position;
        g.GetComponent<ParticleSystem>().Play();
        AudionManager.GetInstance().PlaySound(21, true);
        // Re-enables every collider that the two drop handlers switched off.
        for (int i = 0; i < action_tf_1.childCount; i++)
        {
            action_tf_1.GetChild(i).GetChild(0).GetComponent<BoxCollider>().enabled = true;
        }
        for (int i = 0; i < action_tf_2.childCount; i++)
        {
            action_tf_2.GetChild(i).GetChild(0).GetComponent<BoxCollider>().enabled = true;
        }
        for (int i = 0; i < Cake.childCount; i++)
        {
            // A near-zero duration hides the toppings almost at once while still going through
            // DOTween.
            Cake.GetChild(i).GetComponent<SpriteRenderer>().DOFade(0, 0.001f);
        }

        // Only y gets a random offset from where the plate started; x is always reset to -2.
        Vector2 vector2 = plateStart + Random.insideUnitSphere;
        vector2.x = -2f;
        Cake.parent.localPosition = vector2;
        // Hides the base so the next round's DOFade(1) fades it back in.
        Cake.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        moveCamera.enabled = true;
        // Only the first three base rows get fixed positions back, so action1 must have at least
        // three children.
        action_tf_1.GetChild(0).localPosition = new Vector2(4.250001f, -1.4f);
        action_tf_1.GetChild(1).localPosition = new Vector2(5.05f, -4.07f);
        action_tf_1.GetChild(2).localPosition = new Vector2(7.78f, -2.29f);
        gb.SetActive(false);
        this.gameObject.SetActive(false);

        Panel.SetActive(false);

        clonename = "";
    }

    private void OnEnable()
    {
        MyFlurry.LogEvent("进入做饭页面");
        // The PlayerPrefs flag persists between sessions, so the first-play event is logged once
        // per install.
        if (PlayerPrefs.GetInt("makefood", 0) == 0)
        {
            PlayerPrefs.SetInt("makefood", 1);
            MyFlurry.LogEvent("第一次玩做饭小游戏");
        }
    }
}
