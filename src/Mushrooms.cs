/*
 * On each ModelButton click, the object squashes on Y over 0.2 s and springs back elastically. As
 * the spring starts, the shared notes particle plays at its position.
 */
using UnityEngine;
using DG.Tweening;
public class Mushrooms : MonoBehaviour
{
    [SerializeField, Header("缩放动画的倍数")]
    float AnimationScale = 0.95f;
    private void Start()
    {
        GetComponent<ModelButton>().MyOnClick.AddListener(() =>
        {
            transform.DOScaleY(AnimationScale, 0.2f).onComplete += () =>
             {
                 transform.DOScaleY(1, 0.5f).SetEase(Ease.OutElastic);

                 BarEvents.notes.transform.position = transform.position;

                 BarEvents.notes.Play();
             };
        });
    }
}
