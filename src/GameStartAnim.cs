/*
 * Plays a four-part DragonBones intro animation. Start hides three armatures and registers a
 * "complete" listener on each of the four, so that each finished clip hides its armature and, for
 * two of them, shows and plays the next one. StartAni must be called after Start, because it only
 * starts the first clip and a timed coroutine; the rest of the chain is driven by those listeners.
 * The last listener raises animFinished, deactivates this object and may show the privacy prompt.
 */
using System.Collections;
using DragonBones;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class GameStartAnim : MonoBehaviour
{
    public UnityArmatureComponent UAC_paopaoqiu;
    public UnityArmatureComponent UAC_qiu;
    public UnityArmatureComponent UAC_paopaotu;
    public UnityArmatureComponent UAC_papoword;
    public UnityEvent animFinished;
    void Start()
    {
        AudioListener al = FindObjectOfType<AudioListener>();
        // A listener is added to this object only when the scene has none, so that the intro audio
        // can be heard.
        if (!al)
        {
            gameObject.AddComponent<AudioListener>();
        }
        UAC_qiu.gameObject.SetActive(false);
        UAC_paopaotu.gameObject.SetActive(false);
        UAC_papoword.gameObject.SetActive(false);
        UAC_paopaoqiu.AddDBEventListener("complete", (type, eventObject) =>
        {
            UAC_paopaoqiu.gameObject.SetActive(false);
            UAC_paopaotu.gameObject.SetActive(true);
            var paopao = UAC_paopaotu.animation.Play("hd", -1);
            // playTimes is set to 1 so the clip runs once and raises the "complete" event that
            // continues the chain.
            paopao.playTimes = 1;
        });
        UAC_qiu.AddDBEventListener("complete", (type, eventObject) =>
        {
            UAC_qiu.gameObject.SetActive(false);
        });
        UAC_paopaotu.AddDBEventListener("complete", (type, eventObject) =>
        {
            UAC_paopaotu.gameObject.SetActive(false);
            UAC_papoword.gameObject.SetActive(true);
            var papoword = UAC_papoword.animation.Play("hd", -1);
            // The AudioSource on this object is only enabled here, so its sound starts together
            // with the final clip.
            AudioSource source = gameObject.GetComponent<AudioSource>();
            source.enabled = true;
            papoword.playTimes = 1;
        });
        UAC_papoword.AddDBEventListener("complete", (type, eventObject) =>
        {
            UAC_papoword.gameObject.SetActive(false);
            // animFinished is invoked before this object is deactivated, so its listeners run
            // while the object is still active.
            animFinished.Invoke();
            gameObject.SetActive(false);
            // The privacy prompt appears only when the "Count" preference is missing or 0.
            if (PlayerPrefs.GetInt("Count",0) == 0)
            {
                GarteviaAds.Instance.ShowPrivacy();
            }
            
        });

        Buy.GetInstance();
        TimeManager.GetInstance();
        AdMagr.GetInstance();
        // Logging is turned off after the singletons are created, so any later Debug.Log calls
        // print nothing.
        Debug.unityLogger.logEnabled = false;
    }

    public void StartAni ()
    {
        UAC_paopaoqiu.gameObject.SetActive(true);
        var animDis = UAC_paopaoqiu.animation.Play("hd_1", -1);
        animDis.playTimes = 1;
        StartCoroutine(PlayPaopaotu());
    }

    IEnumerator PlayPaopaotu()
    {
        // The ball clip starts 1.17 s after the first clip, whether or not that clip has finished.
        // The coroutine stops if this object is deactivated first.
        yield return new WaitForSeconds(1.17f);
        UAC_qiu.gameObject.SetActive(true);
        var qiuanimDis = UAC_qiu.animation.Play("hd", -1);
        qiuanimDis.playTimes = 1;
    }
}
