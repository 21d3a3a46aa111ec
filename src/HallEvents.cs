/*
 * Wires the hall's clickable props at Start: chairs, candles and fountains stepping through
 * DragonBones animations, a photo, a vine switch, a one-time tree door that reveals a stage
 * switch, and a drink machine. Switch_Tree_State's parity selects one of two stage looks; each
 * accepted switch click increments it and calls OnEnable to reapply the matching background audio.
 * The static Production_Beverages lets other scripts request a drink but uses Drink_Sr, prefabs
 * and sprites that Start fills, so Start must run first. It fades the drink image in, then a
 * coroutine fades it out and spawns a random drink prefab under the given parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using DragonBones;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HallEvents : MonoBehaviour
{
    [Header("动物椅龙骨")]
    [SerializeField]
    private List<UnityArmatureComponent> unityArmatureComponents = new List<UnityArmatureComponent>();
    /// <summary>
    /// Starts true; each click on Dating1_5 flips it, and true means vines raised with the button
    /// at local Y 0.1.
    /// </summary>
    private bool Switch_Photo_State = true;
    [Header("树洞门的开门状态")]
    [SerializeField]
    private Sprite Door_Open_Spr;
    /// <summary>
    /// Counts accepted stage switches and only its parity is read: even, including the initial 0,
    /// is the first look and odd the second, so after one click it is 1 and every odd branch
    /// applies.
    /// </summary>
    private int Switch_Tree_State = 0;
    /// <summary>
    /// Cleared when a stage move starts and set again only after both stage tweens finish, so
    /// switch clicks during that 1 s move are ignored.
    /// </summary>
    private bool StageMoveIsCompleted = true;
    [Header("饮料预设物")]
    [SerializeField]
    private List<GameObject> Prefabs;
    [Header("各个水果对应的饮料图片")]
    [SerializeField]
    private List<Sprite> Sprites_1;
    [Header("各个水果对应的饮料图片")]
    [SerializeField]
    private List<Sprite> Sprites_2;
    [Header("各个水果对应的饮料图片")]
    [SerializeField]
    private List<Sprite> Sprites_3;
    [Header("各个水果对应的饮料图片")]
    [SerializeField]
    private List<Sprite> Sprites_4;
    [Header("各个水果对应的饮料图片")]
    [SerializeField]
    private List<Sprite> Sprites_5;
    /// <summary>
    /// Static and filled by Start in Sprites_1 to Sprites_5 order; the static Drink_SrClear indexes
    /// it first by list, then by foodid - 4.
    /// </summary>
    static List<List<Sprite>> sprites = new List<List<Sprite>>();
    private static List<GameObject> prefabs;
    private ParticleSystem MusicNote;
    [Header("蜡烛")]
    [SerializeField]
    private List<UnityArmatureComponent> UACs = new List<UnityArmatureComponent>();
    [SerializeField]
    private List<Sprite> pianos;
    /// <summary>
    /// Static so the static Production_Beverages and Drink_SrClear can reach it; IE_Drink_SrClear
    /// holds the pending clear coroutine so a new request can stop it.
    /// </summary>
    private static SpriteRenderer Drink_Sr;
    private static IEnumerator IE_Drink_SrClear;
    /// <summary>
    /// tweener1 is the fade-in and tweener2 the fade-out of Drink_Sr; both are killed on each new
    /// request so an older fade can't overwrite the new alpha.
    /// </summary>
    private static Tweener tweener1;
    private static Tweener tweener2;

    AudioSource BGSource;
    /// <summary>
    /// Awake runs before OnEnable, so BGSource is already set when OnEnable first uses it.
    /// </summary>
    private void Awake()
    {
        BGSource = GetComponent<AudioSource>();
        BGSource.volume = 0.5f;
    }
    void Start()
    {
        prefabs = Prefabs;
        sprites.Add(Sprites_1);
        sprites.Add(Sprites_2);
        sprites.Add(Sprites_3);
        sprites.Add(Sprites_4);
        sprites.Add(Sprites_5);
        // Each chair cycles: looping hd, a click plays dj once, dj's completion plays suo once, a
        // click on suo plays dj_1 once, and its completion returns to looping hd.
        for (int i = 0; i < unityArmatureComponents.Count; i++)
        {
            // Declared inside the loop body so each lambda captures its own chair rather than the
            // shared loop index.
            var uac = unityArmatureComponents[i];
            uac.animation.Play("hd", -1);
            uac.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) =>
            {
                if (eventObject.animationState.name == "dj")
                {
                    uac.animation.Play("suo", - 1).playTimes = 1;
                }
                if (eventObject.animationState.name == "dj_1")
                {
                    uac.animation.Play("hd", -1);
                }
            });
            // Clicks while dj or dj_1 is the last animation do nothing, since only hd and suo are
            // matched.
            uac.GetComponent<ModelButton>().MyOnClick.AddListener(() => {
                if (uac.animation.lastAnimationName == "hd")
                {
                    uac.animation.Play("dj", -1).playTimes = 1;
                }
                if (uac.animation.lastAnimationName == "suo")
                {
                    uac.animation.Play("dj_1", -1).playTimes = 1;
                }
            });
        }
        Transform photo = transform.Find("Dating1_7");
        photo.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            photo.DOMoveY(6, 0.5f);
        });
        Transform stc_photo = transform.Find("Dating1_5");
        Transform stc_photo_btn = stc_photo.GetChild(0);
        Transform vines = transform.Find("vines");
        // The first click sets the flag false, moves the button to local Y -0.1 and drops every
        // vine child by 3.5 with a 1 s bounce; the next click lifts each by 3.5 linearly in 0.6 s.
        // Offsets are taken from the current Y at click time.
        stc_photo.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            Switch_Photo_State = !Switch_Photo_State;
            stc_photo_btn.DOLocalMoveY(Switch_Photo_State ? 0.1f : -0.1f, 0.3f);
            if (Switch_Photo_State)
            {
                for (int i = 0; i < vines.childCount; i++)
                {
                    var tf = vines.GetChild(i);
                    tf.DOLocalMoveY(tf.localPosition.y + 3.5f, 0.6f).SetEase(Ease.Linear);
                }
            }
            else
            {
                for (int i = 0; i < vines.childCount; i++)
                {
                    var tf = vines.GetChild(i);
                    tf.DOLocalMoveY(tf.localPosition.y - 3.5f, 1f).SetEase(Ease.OutBounce);
                }
            }

        });
        Transform tree_door = transform.Find("tree_door");
        Transform switch_tree = tree_door.GetChild(0);
        // Disabling the collider makes the door a one-time click; it then shows the open sprite
        // and reveals the stage switch.
        tree_door.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            tree_door.GetComponent<BoxCollider>().enabled = false;
            tree_door.GetComponent<SpriteRenderer>().sprite = Door_Open_Spr;
            switch_tree.gameObject.SetActive(true);
        });
        Transform stc_tree_btn = switch_tree.GetChild(0);
        Transform stage = transform.Find("stage");
        SpriteRenderer piano_black = stage.GetChild(0).GetComponent<SpriteRenderer>();
        Transform ygd = transform.Find("ygd");
        UnityArmatureComponent uac_ygd2 = transform.Find("ygd2").GetComponent<UnityArmatureComponent>();
        Transform zcd = transform.Find("zcd");
        OrderContrl musical_instrument_a = transform.Find("musical_instrument_a").GetComponent<OrderContrl>();
        OrderContrl musical_instrument_b = transform.Find("musical_instrument_b").GetComponent<OrderContrl>();
        
        // Instrument sounds follow stage parity: a plays sound 13 when even and 14 when odd, b
        // plays 11 or 12.
        musical_instrument_a.drag.OnClick.AddListener(()=> {
            AudionManager.GetInstance().PlaySound(Switch_Tree_State % 2 == 0 ? 13 : 14, true);
        });
        musical_instrument_b.drag.OnClick.AddListener(() => {
            AudionManager.GetInstance().PlaySound(Switch_Tree_State % 2 == 0 ? 11 : 12, true);
        });
        Image Panel = transform.Find("Canvas/Panel").GetComponent<Image>();
        switch_tree.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            // SetNullParent runs before the StageMoveIsCompleted check, so it happens even on an
            // ignored click.
            musical_instrument_a.SetNullParent();
            musical_instrument_b.SetNullParent();
            if (StageMoveIsCompleted)
            {
                Switch_Tree_State++;
                stc_tree_btn.DOLocalMoveY(Switch_Tree_State % 2 == 1 ? 0.1f : -0.1f, 0.3f);
                StageMoveIsCompleted = false;
                // The stage drops to local Y -10, swaps the piano sprite while lowered, then rises
                // to -3; for state 1 the sprite is pianos[1], for state 2 pianos[0].
                stage.DOLocalMoveY(-10, 0.5f).OnComplete(() =>
                {
                    piano_black.sprite = pianos[Switch_Tree_State % 2];
                    stage.DOLocalMoveY(-3, 0.5f).OnComplete(() =>
                    {
                        StageMoveIsCompleted = true;
                    });
                });
                // Odd parity shows ygd, hides zcd, sends ygd2 to world Y 3 playing yaogun and
                // darkens Panel to 20% black; even parity shows zcd, uses Y 4 and mo, and clears
                // Panel.
                zcd.gameObject.SetActive(Switch_Tree_State % 2 == 0);
                ygd.gameObject.SetActive(Switch_Tree_State % 2 == 1);
                uac_ygd2.transform.DOMoveY(Switch_Tree_State % 2 == 1 ? 3 : 4, 0.5f);
                uac_ygd2.animation.FadeIn(Switch_Tree_State % 2 == 1 ? "yaogun" : "mo", 0.2f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);


                // Called directly, since the object stays enabled, to switch background audio to
                // the new parity: even plays BGSource and pauses sound 9, odd does the opposite.
                OnEnable();
                musical_instrument_a.position += Vector3.up;
                musical_instrument_b.position += Vector3.up;
                // The sprite index is the inverse of parity: state 1 picks sprites[0], state 2
                // sprites[1]; FitBox runs after the swap.
                musical_instrument_a.Sr.sprite = musical_instrument_a.sprites[Switch_Tree_State % 2 == 0 ? 1 : 0];
                musical_instrument_b.Sr.sprite = musical_instrument_b.sprites[Switch_Tree_State % 2 == 0 ? 1 : 0];
                musical_instrument_a.FitBox();
                musical_instrument_b.FitBox();
                musical_instrument_a.ClearLastParent();
                musical_instrument_b.ClearLastParent();
                musical_instrument_a.SetVessels("切换");
                musical_instrument_b.SetVessels("切换");
                Panel.DOColor(Switch_Tree_State % 2 == 0 ? Color.clear : new Color(0,0,0,0.2f), 0.5f);
            }
        });

        // Each candle starts looping hd; a click crossfades over 0.2 s to mo unless the current
        // animation is mo, in which case it goes back to hd.
        for (int i = 0; i < UACs.Count; i++)
        {
            var uac = UACs[i];
            uac.animation.Play("hd", -1);
            uac.GetComponent<ModelButton>().MyOnClick.AddListener(() => {

                var lastName = uac.animation.lastAnimationState.name;
                uac.animation.FadeIn(lastName == "mo" ? "hd" : "mo", 0.2f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
            });
        }
        MusicNote = transform.Find("YinFu3").GetComponent<ParticleSystem>();
        Drink_Sr = transform.Find("Vessels/Dating_yinliao_1/Dating_yinliao_7").GetComponent<SpriteRenderer>();
        UnityArmatureComponent uac_pen1 = transform.Find("penquan1").GetComponent<UnityArmatureComponent>();
        UnityArmatureComponent uac_pen2 = transform.Find("penquan2").GetComponent<UnityArmatureComponent>();
        // Fountain cycle: from hd a click plays dj1 once; from any other state it plays dj2 once,
        // whose completion returns to hd. dj1's completion triggers nothing, so getting back to hd
        // takes a second click.
        uac_pen1.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) =>
        {
            if (eventObject.animationState.name == "dj2")
            {
                uac_pen1.animation.Play("hd", -1);
            }
        });
        uac_pen2.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) =>
        {
            if (eventObject.animationState.name == "dj2")
            {
                uac_pen2.animation.Play("hd", -1);
            }
        });
        uac_pen1.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            uac_pen1.animation.Play(uac_pen1.animation.lastAnimationName == "hd" ? "dj1" : "dj2",1);
        });
        uac_pen2.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            uac_pen2.animation.Play(uac_pen2.animation.lastAnimationName == "hd" ? "dj1" : "dj2",1);
        });
        // Pauses sound 9 and BGSource, then plays sound 10 with OnEnable as the callback argument;
        // OnEnable stops 10 and restores the audio for the current parity.
        piano_black.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            AudionManager.GetInstance().PauseSound(9);
            this.BGSource.Pause();
            AudionManager.GetInstance().PlaySound(10, OnEnable, true);
        });
    }
    /// <summary>
    /// Also invoked by Unity whenever the object is enabled; on first enable the state is 0, so
    /// BGSource plays. Sound 9's volume is reset to 0.5 and sound 10 stopped before parity decides.
    /// </summary>
    private void OnEnable()
    {
        AudionManager.GetInstance().SetVolume(9, 0.5f);
        AudionManager.GetInstance().StopSound(10);
        if (Switch_Tree_State % 2 == 0)
        {
            BGSource.Play();
            AudionManager.GetInstance().PauseSound(9);
        }
        else
        {
            AudionManager.GetInstance().PlaySound(9, true, true);
            BGSource.Pause();
        }
    }
    /// <summary>
    /// Stops every AudionManager sound when the hall is disabled.
    /// </summary>
    private void OnDisable()
    {
        AudionManager.GetInstance().StopAllSound(true);
    }
    /// <summary>
    /// Requires Start to have run and foodid - 4 to be a valid sprite index. A repeated call
    /// restarts the sequence: alpha goes to 0, the pending coroutine is stopped and replaced, and
    /// both fades are killed before sound 8 plays and a 0.5 s fade-in starts; only its completion
    /// starts the clear coroutine.
    /// </summary>
    public static void Production_Beverages(int foodid, Transform parent)
    {
        Drink_Sr.color = new Color(1, 1, 1, 0);
        IEnumeratorCenter.StopCoroutineTask(IE_Drink_SrClear);
        IE_Drink_SrClear = Drink_SrClear(foodid, parent);
        tweener1.Kill();
        tweener2.Kill();
        AudionManager.GetInstance().PlaySound(8, true);
        tweener1 = Drink_Sr.DOFade(1, 0.5f).OnComplete(() =>
        {
            IEnumeratorCenter.StartCoroutineTask(IE_Drink_SrClear);
        });
    }
    /// <summary>
    /// Moves the single YinFu3 particle system to tf and replays it, so overlapping calls share one
    /// emitter.
    /// </summary>
    public void PlayMusicNote(Transform tf)
    {
        MusicNote.transform.position = tf.position;
        MusicNote.Play();
    }
    /// <summary>
    /// From request to spawn takes 0.5 s of fade-in plus this 1 s wait; the 1 s fade-out runs
    /// alongside the spawn.
    /// </summary>
    static IEnumerator Drink_SrClear(int foodid, Transform parent)
    {
        yield return new WaitForSeconds(1);
        tweener2 = Drink_Sr.DOFade(0, 1);
        //根绝随机生成的饮料预设物来换图片 niubility～
        int index = UnityEngine.Random.Range(0, prefabs.Count);
        // The machine's own image comes from the last list added, at element foodid - 4; for
        // example, foodid 6 uses element 2.
        Drink_Sr.sprite = sprites[sprites.Count - 1][foodid - 4];
        GameObject obj = Instantiate(prefabs[index], parent);
        Debug.Log(sprites[index] + "foodid" + foodid+ "index"+index);
        Debug.Log(sprites[index][foodid-4]);
        obj.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = sprites[index][foodid-4];
        OrderContrl orderContrl = obj.GetComponent<OrderContrl>();
        // The spawned drink gets a fixed position of (-13.62, 0.6) before SetVessels is called
        // with the drink-machine tag.
        orderContrl.position = new Vector2(-13.62f, 0.6f);
        orderContrl.SetVessels("饮料机产生饮料");
    }
}
