/*
 * Sets up the stall scene: four stall armatures replay dj in a staggered endless loop and play hd
 * after it, and clicking one plays dj and opens a child of the main camera's GameCamera plus its
 * box object. needsprites exposes the inspector's sprite list statically to other scripts once
 * Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DragonBones;

public class HawkerStallsEvents : MonoBehaviour
{
    [Header("需求列表")]
    [SerializeField]
    List<Sprite> sprites;
    /// <summary>
    /// Static copy of sprites, null until Start has run.
    /// </summary>
    public static List<Sprite> needsprites;
    private void Start()
    {
        needsprites = sprites;
        // Needs an object named SceneContrl; its MainCamera holds GameCamera, whose children 0 to
        // 3 are opened below, and box.
        SceneContrl sc = GameObject.Find("SceneContrl").GetComponent<SceneContrl>();
        UnityArmatureComponent uac_ss = transform.Find("ss/Pai2_21/shousi").GetComponent<UnityArmatureComponent>();
        UnityArmatureComponent uac_zc = transform.Find("ship/desk/zhongcan").GetComponent<UnityArmatureComponent>();
        UnityArmatureComponent uac_hb = transform.Find("hb/Pai3_1/hanbao").GetComponent<UnityArmatureComponent>();
        UnityArmatureComponent uac_dg = transform.Find("td/Pai4_2/bingqilin").GetComponent<UnityArmatureComponent>();
        // When a one-shot dj ends, each armature plays hd once, so hd does not loop.
        uac_dg.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) =>
        {
            if (eventObject.animationState.name == "dj")
            {
                uac_dg.animation.Play("hd", -1).playTimes = 1;
            }
        });
        uac_ss.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) =>
        {
            if (eventObject.animationState.name == "dj")
            {
                uac_ss.animation.Play("hd", -1).playTimes = 1;
            }
        });
        uac_hb.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) =>
        {
            if (eventObject.animationState.name == "dj")
            {
                uac_hb.animation.Play("hd", -1).playTimes = 1;
            }
        });
        uac_zc.AddDBEventListener(EventObject.COMPLETE, (string type, EventObject eventObject) =>
        {
            if (eventObject.animationState.name == "dj")
            {
                uac_zc.animation.Play("hd", -1).playTimes = 1;
            }
        });

        Transform Games = sc.MainCamera.transform.Find("GameCamera");
        GameObject gb = sc.MainCamera.transform.transform.Find("box").gameObject;
        // Click mapping: uac_dg opens child 1, uac_ss child 3, uac_hb child 0 and uac_zc child 2;
        // each click crossfades to dj over 0.2 s and activates box.
        uac_dg.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            uac_dg.animation.FadeIn("dj", 0.2f, 1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
            Games.GetChild(1).gameObject.SetActive(true);
            gb.SetActive(true);
        });
        uac_ss.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            uac_ss.animation.FadeIn("dj", 0.2f, 1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
            Games.GetChild(3).gameObject.SetActive(true);
            gb.SetActive(true);
        });
        uac_hb.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            uac_hb.animation.FadeIn("dj", 0.2f, 1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
            Games.GetChild(0).gameObject.SetActive(true);
            gb.SetActive(true);
        });
        uac_zc.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            uac_zc.animation.FadeIn("dj", 0.2f, 1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
            Games.GetChild(2).gameObject.SetActive(true);
            gb.SetActive(true);
        });
        UnityArmatureComponent uac_ls = transform.Find("da_you_shu").GetComponent<UnityArmatureComponent>();
        uac_ls.GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            // Plays dj_y once; no completion handler is registered for it.
            uac_ls.animation.Play("dj_y", 1);
        });
        // Started through IEnumeratorCenter and never stops, since its loop has no exit.
        IEnumeratorCenter.StartCoroutineTask(PlayPotAni(uac_ss, uac_zc, uac_hb,uac_dg));
    }
    /// <summary>
    /// Staggered cycle: uac1 fires after one frame, uac2 1.5 s later, uac3 at 3 s, uac4 at 4.5 s,
    /// then a 3 s pause, so each armature repeats about every 7.5 s plus a frame. A click can still
    /// restart dj on any of them mid-cycle.
    /// </summary>
    IEnumerator PlayPotAni(UnityArmatureComponent uac1,UnityArmatureComponent uac2,UnityArmatureComponent uac3,UnityArmatureComponent uac4)
    {
        while (true)
        {
            yield return null;
            uac1.animation.Play("dj", 1);
            yield return new WaitForSeconds(1.5f);
            uac2.animation.Play("dj", 1);
            yield return new WaitForSeconds(1.5f);
            uac3.animation.Play("dj", 1);
            yield return new WaitForSeconds(1.5f);
            uac4.animation.Play("dj", 1);
            yield return new WaitForSeconds(3f);
        }
    }
}
