/*
 * Makes a hint sprite pulse in scale without end. After a random start delay of 0.1 to 3 seconds,
 * it repeats a cycle: fully visible for 3 seconds, then a half-second fade out and an 8-second
 * wait. The _backScene event on SceneContrl stops the cycle.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class TipsAnimation : MonoBehaviour
{
    SpriteRenderer sr;
    Coroutine animationRoutine;
    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        transform.DOScale(1.05f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        delayTime = Random.Range(0.1f, 3f);
        Invoke(nameof(StartAnimation), delayTime);
        GameObject.Find("SceneContrl").GetComponent<SceneContrl>()._backScene.AddListener(delegate
        {
            Stop();
        } );
    }
    private void StartAnimation()
    {
        // The check is needed because a coroutine cannot be started on an inactive object.
        if (this.gameObject.activeInHierarchy)
            animationRoutine = StartCoroutine(PlayAnimation());
    }
    public void Stop()
    {
        if (animationRoutine != null)
            StopCoroutine(animationRoutine);
    }
    float delayTime;
    IEnumerator PlayAnimation()
    {
        if (!this.gameObject.activeInHierarchy)
            yield break;
        while (true)
        {
            // Each cycle resets the colour to opaque white, undoing the previous fade.
            sr.color = Color.white;
            yield return new WaitForSeconds(3);            
            if(this.gameObject.activeSelf==false)
                yield break;
            delayTime = 0.1f;
            sr.DOFade(0, 0.5f);
            yield return new WaitForSeconds(8);
            if (!this.gameObject.activeInHierarchy)
                yield break;
        }

    }
}
