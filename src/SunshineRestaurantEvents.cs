/*
 * Wires the restaurant scene's clickable props to DragonBones animations, tweens, particles and
 * sounds, all set up once in Start through closures. Window clicks cycle the window and shadow
 * sprites, and reaching the last window sprite starts IEfountain, which turns the fountains on one
 * by one. The OpenDoor button plays the door's "dj_g"; its completion stops sound 1 and sends the
 * fountains into "dj_xiaoshi", after which they hide themselves. Light switches shift
 * SceneContrl.NowLuminance by 0.1 and call DayandNight.Gamma, and three vessels alternate between
 * "hd" and "mo".
 */
using DG.Tweening;
using DragonBones;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SunshineRestaurantEvents : MonoBehaviour
{
    [SerializeField]
    List<Sprite> Windows =new List<Sprite>();   
    /// <summary>
    /// Indexed with the same WindowsCount modulo Windows.Count as Windows, plus index Windows.Count
    /// once the door's "dj_g" completes, so this list needs at least one more entry than Windows.
    /// </summary>
    [SerializeField]
    List<Sprite> WindowsShadow =new List<Sprite>();
    /// <summary>
    /// Filled in the same loop as fountain_ps, so index i of both lists refers to the same child of
    /// "fountain".
    /// </summary>
    List<UnityArmatureComponent> fountains = new List<UnityArmatureComponent>();
    List<ParticleSystem> fountain_ps = new List<ParticleSystem>();
    private int WindowsCount;

  
    ParticleSystem musicnote;

    void Start()
    {
        UnityArmatureComponent door2 = transform.Find("door2").GetComponent<UnityArmatureComponent>();

        SpriteRenderer windows = transform.Find("Yang_wu_49/Yang_wu_46").GetComponent<SpriteRenderer>();
        SpriteRenderer windowshadow = transform.Find("Yang_wu_30/Yang_wu_31").GetComponent<SpriteRenderer>();

        musicnote = transform.Find("YinFu3").GetComponent<ParticleSystem>();

        Transform fountain = transform.Find("fountain");
        // Each child of "fountain" must carry a ModelButton and a UnityArmatureComponent; a child
        // without a particle system adds null to fountain_ps.
        for (int i = 0; i < fountain.childCount; i++)
        {
            Transform tf = fountain.GetChild(i);
            ModelButton mb= tf.GetComponent<ModelButton>();
            ParticleSystem p= tf.GetComponentInChildren<ParticleSystem>();
            UnityArmatureComponent unityArmature = tf.GetComponent<UnityArmatureComponent>();
            // When a fountain's "dj" completes, it moves on to "dj_hd".
            unityArmature.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) =>
            {
                if (eventObject.animationState.name.Equals("dj"))
                {
                    unityArmature.animation.Play("dj_hd", -1);
                }

            });
            fountains.Add(unityArmature);
            fountain_ps.Add(p);
            // Moves the one shared music-note particle to the clicked fountain and plays it there.
            mb.MyOnClick.AddListener(()=> { PlayMusic(tf); });
        }
        
        // A fountain whose last animation was "dj_xiaoshi" hides itself and stops its particle
        // when that animation completes; this is how the door's "dj_g" ends the fountain show.
        for (int i = 0; i < fountains.Count; i++)
        {
            var uac = fountains[i];
            var particle = fountain_ps[i];

            uac.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) =>
            {
                if (uac.animation.lastAnimationName.Equals("dj_xiaoshi"))
                {
                    uac.gameObject.SetActive(false);
                    particle.Stop();
                }


            });
        }
            // Each click fades both renderers out over 0.3 s, swaps to index WindowsCount modulo
            // Windows.Count, then fades back in. With three sprites, clicks 1, 2 and 3 show
            // indices 1, 2 and 0.
            windows.GetComponentInParent<ModelButton>().MyOnClick.AddListener(() =>
        {
            WindowsCount++;
            windowshadow.DOFade(0, 0.3f);
            windows.DOFade(0, 0.3f).OnComplete(() => {
                windows.sprite = Windows[WindowsCount % Windows.Count];
                windowshadow.sprite =WindowsShadow[WindowsCount % Windows.Count];
                
                windows.DOFade(1, 0.3f);

                windowshadow.DOFade(1, 0.3f);
            });
            // Checked at click time, before the fade ends. With three sprites the fountains start
            // on clicks 2, 5, 8 and so on.
            if (WindowsCount % Windows.Count == Windows.Count - 1)
            {
                IEnumeratorCenter.StartCoroutineTask(IEfountain());
            }

        });
        // Ignored while the door's last animation is "dj"; otherwise the shadow is refreshed to
        // the current window's shadow and "dj" plays once.
        door2.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            if (!door2.animation.lastAnimationName.Equals("dj"))
            {
                windowshadow.DOFade(0, 0.3f).OnComplete(() => {

                    windowshadow.sprite = WindowsShadow[WindowsCount % Windows.Count];

                    windowshadow.DOFade(1, 0.3f);
                });
                door2.animation.Play("dj", 1);

            }
        });
        ModelButton button = transform.Find("OpenDoor").GetComponent<ModelButton>();
        button.MyOnClick.AddListener(()=>
        {
            door2.animation.Play("dj_g", 1);
            door2.gameObject.SetActive(true);
        });
        // Each flag belongs to one light's click and completion closures: true makes the next
        // click play "ximo" and lower NowLuminance by 0.1, false plays "dj" and raises it by 0.1.
        bool light_switch_b1 = true, light_switch_b2 = true, light_switch_a1 = true, light_switch_a2 = true;
        // Completing "dj" hides the door and shows OpenDoor; completing "dj_g" hides OpenDoor,
        // swaps in the extra shadow sprite, starts the door's "hd", stops sound 1 and ends the
        // fountains.
        door2.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) =>
        {
            if (eventObject.animationState.name.Equals("dj"))
            {
                windowshadow.sprite = WindowsShadow[WindowsCount % Windows.Count];
                door2.gameObject.SetActive(false);
                button.gameObject.SetActive(true);

            }
            else if (eventObject.animationState.name.Equals("dj_g")) {
                button.gameObject.SetActive(false);
                windowshadow.sprite = WindowsShadow[Windows.Count ];
                door2.animation.Play("hd", -1);
                AudionManager.GetInstance().StopSound(1);
                for (int i = 0; i < fountains.Count; i++)
                {
                    fountains[i].animation.Play("dj_xiaoshi", 1);
                }
            }
        });

        //灯泡开关
       UnityArmatureComponent light_b_1 = transform.Find("Lightb").GetComponent<UnityArmatureComponent>();
        UnityArmatureComponent light_b_2 = transform.Find("Lightb2").GetComponent<UnityArmatureComponent>();
        UnityArmatureComponent light_a_2 = transform.Find("Lighta2").GetComponent<UnityArmatureComponent>();
        UnityArmatureComponent light_a_1 = transform.Find("Lighta").GetComponent<UnityArmatureComponent>();
        DayandNight dayandNight = Camera.main.GetComponent<DayandNight>();
        light_a_1.GetComponent<ModelButton>().MyOnClick.AddListener(() => {
            SceneContrl.NowLuminance += light_switch_a1 ?-0.1f : 0.1f;
            light_a_1.animation.Play(light_switch_a1?"ximo":"dj", 1);
            dayandNight.Gamma();
            AudionManager.GetInstance().PlaySound(30,true);
        });

        light_a_2.GetComponent<ModelButton>().MyOnClick.AddListener(()=> {
            SceneContrl.NowLuminance += light_switch_a2 ? -0.1f : 0.1f;
            light_a_2.animation.Play(light_switch_a2?"ximo":"dj", 1);
            dayandNight.Gamma();
            AudionManager.GetInstance().PlaySound(30, true);
        });
        light_b_1.GetComponent<ModelButton>().MyOnClick.AddListener(()=> {
            SceneContrl.NowLuminance += light_switch_b1 ? -0.1f : 0.1f;
            light_b_1.animation.Play(light_switch_b1?"ximo":"dj", 1);
            dayandNight.Gamma();
            AudionManager.GetInstance().PlaySound(30, true);
        });
        light_b_2.GetComponent<ModelButton>().MyOnClick.AddListener(()=> {
            SceneContrl.NowLuminance += light_switch_b2 ? -0.1f : 0.1f;
            light_b_2.animation.Play(light_switch_b2?"ximo":"dj", 1);
            dayandNight.Gamma();
            AudionManager.GetInstance().PlaySound(30, true);
        });
        // The flag flips when an animation of this light completes, not at click time: "ximo"
        // completing sets it false, and "dj" completing starts "hd" and sets it true again.
        light_a_1.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) => {
            if (eventObject.animationState.name.Equals("dj"))
            {
                print(11111111111111L);
                light_a_1.animation.Play("hd",0);
            }
            light_switch_a1 = !light_switch_a1;
        });

        light_a_2.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) => {
            if (eventObject.animationState.name.Equals("dj"))
            {
                light_a_2.animation.Play("hd",-1);
            }
            light_switch_a2 = !light_switch_a2;
        });
        // After a click with the flag false, the flag is still false when "dj" completes, so "hd"
        // with play count 0 is chosen before the flag turns true.
        light_b_1.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) => {
            if (eventObject.animationState.name.Equals("dj"))
            {
                light_b_1.animation.Play(light_switch_b1?"ximo":"hd",light_switch_b1?1:0);
            }
            light_switch_b1 = !light_switch_b1;
        });
        light_b_2.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) => {
            if (eventObject.animationState.name.Equals("dj"))
            {
                light_b_2.animation.Play(light_switch_b2? "ximo":"hd",light_switch_b2?1:0);
            }
            light_switch_b2 = !light_switch_b2;
        });

        UnityArmatureComponent uac_lz1 = transform.Find("Vessels/Yang_wu_8 (2)/3gezhutai (1)").GetComponent<UnityArmatureComponent>();
        UnityArmatureComponent uac_lz2 = transform.Find("Vessels/Yang_wu_8/3gezhutai (1)").GetComponent <UnityArmatureComponent>();
        UnityArmatureComponent uac_lz3 = transform.Find("Vessels/Yang_wu_8 (1)/3gezhutai").GetComponent<UnityArmatureComponent>();
        // Captured by the vessel closures, so each vessel keeps its own state between clicks: the
        // first completed "dj" switches it to "mo", the next back to "hd".
        string state1 = "hd";
        string state2 = "hd";
        string state3 = "hd";
        uac_lz1.GetComponent<ModelButton>().MyOnClick.AddListener(()=> {  uac_lz1.animation.Play("dj",1); });
        uac_lz2.GetComponent<ModelButton>().MyOnClick.AddListener(() => {  uac_lz2.animation.Play("dj", 1); });
        uac_lz3.GetComponent<ModelButton>().MyOnClick.AddListener(() => { uac_lz3.animation.Play("dj", 1); });
        uac_lz1.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) => {
            if (eventObject.animationState.name.Equals("dj")) {
                state1 = state1 == "hd" ? "mo" : "hd";
                uac_lz1.animation.Play(state1, -1);
            }
        });
        uac_lz2.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) => {
            if (eventObject.animationState.name.Equals("dj"))
            {
                state2 = state2 == "hd" ?"mo":"hd";
                uac_lz2.animation.Play(state2, -1);
            }
        });
        uac_lz3.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) => {
            if (eventObject.animationState.name.Equals("dj"))
            {
                state3 = state3== "hd" ?"mo":"hd";
                uac_lz3.animation.Play(state3, -1);
            }

        });

    }
    /// <summary>
    /// Returns at once if the first fountain is already active, so a running show is not restarted.
    /// Otherwise it starts sound 1 and, 0.3 s apart, shows each fountain, plays its "dj" and loops
    /// its particle; with four fountains the last starts 0.9 s after the first.
    /// </summary>
    IEnumerator IEfountain() {

        if (fountains[0].gameObject.activeSelf) { yield break; }
        AudionManager.GetInstance().PlaySound(1, true, true);
        for (int i = 0; i < fountains.Count; i++)
        {
            fountains[i].gameObject.SetActive(true);
            fountains[i].animation.Play("dj",1);
            fountain_ps[i].Play();
            fountain_ps[i].loop = true;
            yield return new WaitForSeconds(0.3f);
        }
    }
    public void PlayMusic(Transform tf) {
        musicnote.transform.position = tf.position;
        musicnote.Play();
    }

    /// <summary>
    /// Stops sound 1, which IEfountain starts, so the fountain sound does not outlive this object.
    /// </summary>
    private void OnDisable()
    {
        AudionManager.GetInstance().StopSound(1);
    }

}
