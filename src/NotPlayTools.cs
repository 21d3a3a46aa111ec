/*
 * Runs in edit mode as well. Each enable shifts the last child's OrderContrl.sprites[0] into slot
 * 1 and puts that child's current renderer sprite into slot 0.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using System;
using Random = UnityEngine.Random;
[ExecuteInEditMode]
public class NotPlayTools : MonoBehaviour
{
    private  void OnEnable()
    {
        {
            OrderContrl orderContrl1 = transform.GetChild(transform.childCount - 1).GetComponent<OrderContrl>();
            orderContrl1.sprites[1] = orderContrl1.sprites[0];
            orderContrl1.sprites[0] = orderContrl1.GetComponent<SpriteRenderer>().sprite;


        }
       
    }
}
