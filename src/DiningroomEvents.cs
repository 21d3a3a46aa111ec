/*
 * Wires up the interactive props of one room scene in Start. These are six balloons that pop and
 * come back, steps driven by a Container's in and out events, fountains whose shared state counter
 * shows a rainbow, a desk sprite toggle, a tea item spawned into an empty slot, and a pizza that
 * splits into food pieces. Coroutines are started through IEnumeratorCenter, not on this
 * component. The pizza pieces share the objects list, which EatPizza reads to decide when the
 * whole pizza returns.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DragonBones;
using UnityEngine;
using Transform = UnityEngine.Transform;

public class DiningroomEvents : MonoBehaviour
{

    /// <summary>
    /// Frames played forward by Step and backward by Decline, 0.2 seconds each.
    /// </summary>
    [SerializeField, Header("台阶")] private Sprite[] steps;

    private SpriteRenderer SR_Steps;
    [SerializeField] Sprite deskspr;
    [SerializeField] Sprite deskspr2;
    public GameObject teaprefab;

    GameObject FoodPrefab;
    public List<GameObject> objects;
    [SerializeField] List<Sprite> sprites_pizza;

    [SerializeField, Header("喷泉")] private List<ModelButton> fountain = new List<ModelButton>();

    [SerializeField, Header("气球爆炸特效")] private GameObject BallonFxPrefab;
    /// <summary>
    /// Goes up by one when a fountain's dj animation completes and down by one when its dj_xiaoshi
    /// animation completes.
    /// </summary>
    private int state;


    // Start is called before the first frame update
    void Start()
    {
        FoodPrefab = Resources.Load<GameObject>("Prefabs/food");
        // Five slots for pizza pieces, filled by index in the pizza click handler, so the pizza
        // can have at most five children.
        objects = new List<GameObject>() { null, null, null, null, null };
        #region 气球
        Transform ballon1 = transform.Find("Lutian2_11");
        Transform ballon2 = transform.Find("Lutian2_12");
        Transform ballon3 = transform.Find("Lutian2_13");
        Transform ballon4 = transform.Find("Lutian2_12 (1)");
        Transform ballon5 = transform.Find("Lutian2_12 (2)");
        Transform ballon6 = transform.Find("Lutian2_12 (3)");
        // Each balloon's click runs BallonBomb on that balloon's own SpriteRenderer.
        ballon1.GetComponent<ModelButton>().MyOnClick.AddListener(
                () =>
                {
                    IEnumeratorCenter.StartCoroutineTask(BallonBomb(ballon1.GetComponent<SpriteRenderer>()));
                }
                );
        ballon2.GetComponent<ModelButton>().MyOnClick.AddListener(
                () =>
                {
                    IEnumeratorCenter.StartCoroutineTask(BallonBomb(ballon2.GetComponent<SpriteRenderer>()));
                });
        ballon3.GetComponent<ModelButton>().MyOnClick.AddListener(
                () =>
                {
                    IEnumeratorCenter.StartCoroutineTask(BallonBomb(ballon3.GetComponent<SpriteRenderer>()));
                });
        ballon4.GetComponent<ModelButton>().MyOnClick.AddListener(
            () =>
                    {
                        IEnumeratorCenter.StartCoroutineTask(BallonBomb(ballon4.GetComponent<SpriteRenderer>()));
                    });
        ballon5.GetComponent<ModelButton>().MyOnClick.AddListener(
            () =>
                    {
                        IEnumeratorCenter.StartCoroutineTask(BallonBomb(ballon5.GetComponent<SpriteRenderer>()));
                    });
        ballon6.GetComponent<ModelButton>().MyOnClick.AddListener(
            () =>
                    {
                        IEnumeratorCenter.StartCoroutineTask(BallonBomb(ballon6.GetComponent<SpriteRenderer>()));
                    });
        #endregion
        // rainbow_1 is faded in, and rainbow_2 is shown only after that fade completes.
        SpriteRenderer rainbow_1 = transform.Find("Lutian2_9").GetComponent<SpriteRenderer>();
        SR_Steps = transform.Find("Lutian2_7").GetComponent<SpriteRenderer>();
        print(SR_Steps);
        UnityArmatureComponent rainbow_2 = transform.Find("rainbow").GetComponent<UnityArmatureComponent>();

        // Entering this Container raises the steps with Step, and leaving it lowers them with
        // Decline.
        Container td = transform.Find("Lutian_29/Lutian_13").GetComponent<Container>();
        td.ComeInEvents.AddListener(() =>
        {
            IEnumeratorCenter.StartCoroutineTask(Step());
        });
        td.ComeOutEvents.AddListener(() =>
        {
            IEnumeratorCenter.StartCoroutineTask(Decline());
        });


        for (int i = 0; i < fountain.Count; i++)
        {
            // These are declared inside the loop, so each lambda captures its own fountain and
            // armature, not the last one.
            var _me = fountain[i];
            var uac = _me.transform.GetChild(0).GetComponent<UnityArmatureComponent>();
            _me.MyOnClick.AddListener(() =>
            {
                // If the armature is already active, a click plays dj_xiaoshi instead of dj; each
                // plays once.
                string key = uac.gameObject.activeSelf ? "dj_xiaoshi" : "dj";
                uac.gameObject.SetActive(true);
                uac.animation.Play(key, 1);
            });
            uac.AddDBEventListener(EventObject.COMPLETE, (type, eventObject) =>
            {
                if (eventObject.animationState.name == "dj")
                {
                    // After dj completes, the armature crossfades into hd over 0.2 seconds.
                    uac.animation.FadeIn("hd", 0.2f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
                    state++;
                    print(state);
                    // The rainbow is triggered only when state equals exactly 4, so a fifth
                    // completion (state 5) does not run it again.
                    if (state == 4) { rainbow_1.DOFade(1f, 0.3f).OnComplete(()=>rainbow_2.gameObject.SetActive(true)); AudionManager.GetInstance().PlaySound(2, true); }
                    AudionManager.GetInstance().PlaySound(1, true, true);
                }
                if (eventObject.animationState.name == "dj_xiaoshi")
                {
                    uac.gameObject.SetActive(false);
                    state--;
                    // Any one fountain finishing dj_xiaoshi hides the rainbow, even if others are
                    // still active; sound 1 stops only once state reaches zero or below.
                    rainbow_2.gameObject.SetActive(false);
                    rainbow_1.DOFade(0, 0.3f);
                    if (state <= 0)
                    {
                        AudionManager.GetInstance().StopSound(1);
                    }
                }
            });
        }

        SpriteRenderer sr = transform.Find("Vessels/Lutian2_10/Lutian2_21").GetComponent<SpriteRenderer>();
        Transform dogpos = transform.Find("Vessels/Lutian2_10/dogpos");
        sr.transform.Find("deskbtn").GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            // Any sprite other than deskspr becomes deskspr, so the first click from an unknown
            // sprite lands on deskspr.
            Sprite toggle = sr.sprite == deskspr ? deskspr2 : deskspr;
            sr.sprite = toggle;
            // The dog position moves +1 on z when the desk shows deskspr and -1 when it shows
            // deskspr2, so two clicks return it to where it was.
            dogpos.localPosition += ((sr.sprite == deskspr) ? 1 : -1) * Vector3.forward;
        });

        Container container = transform.Find("Vessels/Lutian_1/Lutian_28").GetComponentInChildren<Container>();
        container.ComeInEvents.AddListener(() =>
        {
            Transform tf = container.transform.GetChild(0);
            // Tea is spawned only into an empty slot, so repeated ComeIn events do not stack
            // items.
            if (tf.childCount == 0)
            {
                GameObject game = Instantiate(teaprefab, tf);
                OrderContrl order = game.GetComponent<OrderContrl>();
                order.localPosition = new Vector2(-0.1071091f, 0.2119956f);
                order.type = ObjType.food;
                // Each spawn adds another listener to the slot's OverEvent. Older listeners stay
                // attached, but once their item is destroyed Unity's overloaded equality makes
                // game != null false, so they do nothing.
                tf.GetComponent<OrderContrl>().drag.OverEvent.AddListener(() =>
                {
                    if (game != null && order.BeEaten())
                    {
                        AudionManager.GetInstance().PlaySound(28, true);
                    }
                });
            }

        });


        Transform pizza = transform.Find("Vessels/Lutian3_11/Lut3_5");
        // Found by name across the whole scene, once in Start; it is moved to the pizza before
        // each play.
        ParticleSystem particle = GameObject.Find("eat").GetComponent<ParticleSystem>();
        pizza.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            // One piece is made per child of the pizza, using sprites_pizza[i] and that child's
            // position, so sprites_pizza needs at least as many entries as the pizza has children.
            for (int i = 0; i < pizza.childCount; i++)
            {
                pizza.gameObject.SetActive(false);
                GameObject go = Instantiate(FoodPrefab, transform);
                OrderContrl order = go.GetComponent<OrderContrl>();
                order.Sr.sprite = sprites_pizza[i];
                order.type = ObjType.food;
                order.FitBox();
                particle.transform.position = pizza.position;
                particle.Play();
                order.position = pizza.GetChild(i).position;
                // Every piece's destruction schedules EatPizza; only the check inside it decides
                // whether the pizza returns.
                order.OnDestroy_OfObj.AddListener(() =>
                {
                    IEnumeratorCenter.StartCoroutineTask(EatPizza(pizza.gameObject));
                });
                objects[i] = go;
                order.SetVessels("披萨生成");
            }
        });
    }
    bool Light_Switch = true;

    /// <summary>
    /// With five frames, for example, the rise takes 1 second before the sound plays, the collider
    /// is enabled and Lutian2_10 slides to its raised local y over 1 second.
    /// </summary>
    IEnumerator Step()
    {
        for (int i = 0; i < steps.Length; i++)
        {
            SR_Steps.sprite = steps[i];
            yield return new WaitForSeconds(0.2f);
        }
        AudionManager.GetInstance().PlaySound(0, true);
        SR_Steps.GetComponent<PolygonCollider2D>().enabled = true;

        transform.Find("Vessels/Lutian2_10").DOLocalMoveY(-2.555307f, 1);
    }
    /// <summary>
    /// Mirrors Step in reverse order, then clears the sprite, turns the collider off and slides
    /// Lutian2_10 down to local y -10.
    /// </summary>
    IEnumerator Decline()
    {
        for (int i = steps.Length - 1; i >= 0; i--)
        {
            SR_Steps.sprite = steps[i];
            yield return new WaitForSeconds(0.2f);
        }
        SR_Steps.sprite = null;
        SR_Steps.GetComponent<PolygonCollider2D>().enabled = false;

        transform.Find("Vessels/Lutian2_10").DOLocalMoveY(-10, 1);
    }


    /// <summary>
    /// After half a second, the pizza is shown again only if every slot is null or holds a
    /// destroyed object, since Unity's == null is true for destroyed objects; otherwise the
    /// coroutine exits early.
    /// </summary>
    IEnumerator EatPizza(GameObject game)
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i] != null)
                yield break;
        }
        game.SetActive(true);
    }

    IEnumerator BallonBomb(SpriteRenderer sr)
    {
        // The integer Random.Range excludes its upper bound, so this picks sound 3 or 4.
        AudionManager.GetInstance().PlaySound(Random.Range(3, 5), true);
        // The balloon is hidden and its BoxCollider is off for 2 seconds, then both are restored.
        sr.color = Color.clear;
        var sr_box = sr.GetComponent<BoxCollider>();
        sr_box.enabled = false;
        sr.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(2);
        sr_box.enabled = true;
        sr.color = Color.white;
    }
    /// <summary>
    /// Stops the fountain sound (1) when this room is disabled.
    /// </summary>
    private void OnDisable()
    {
        AudionManager.GetInstance().StopSound(1);
    }

}
