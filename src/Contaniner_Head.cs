/*
 * Accepts a dragged object onto a character's head and animates it into place by kind: items onto
 * the top of the head's collider, masks onto a glasses anchor, and caps to a pose stored per cap
 * and per character. Start gathers the accepted kinds, the owning character and any object already
 * worn; ComeIn filters, reparents and tweens. The accepted object becomes ChildOrder, and the
 * former one is sent off through SetVessels. The effect coroutine sits in a static field, so
 * starting it on any head stops the last one started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Util;

public class Contaniner_Head : Container
{
	private OrderContrl Human;
	private static IEnumerator PlayFx;
	private Transform GlassesPos;
	private Tweener ScaleTween;
	private Tweener RotationTween;
	private void Start()
	{
		ComeIntypes = new List<ObjType> 
		{
			ObjType.food,	
			ObjType.other_2,	
			ObjType.other,		
			ObjType.clothes,	
			ObjType.cap,	
			ObjType.mask
		};
		weight = 11;
		GlassesPos = transform.Find("GlassesPos");
		Human = transform.parent.GetComponentInParent<OrderContrl>();
		Judge_Distance = 1.3f;
		if (transform.childCount > 2)
		{
			ChildOrder = transform.GetChild(2)?.GetComponent<OrderContrl>();
			ChildOrder?.SetLastParent(transform);
		}
	}
	
	public override void ComeIn(Transform LastParent, OrderContrl orderContrl)
	{
		Debug.Log(orderContrl+"要进入"+name+"这个容器"+NowCount);
		if (orderContrl == null || MyselfOrder == null)
		{
			Debug.LogError("出现未知重大问题" + name + orderContrl + MyselfOrder);
			return;
		}
		Vector3 top = MyselfOrder.GetBoundsTopPoint(collider2d.bounds);
		// Needs an accepted type, an object not coming from or already visited here, a distance
		// under 1.3 from the collider's top point, and an object other than the owner itself.
		if (ComeIntypes.Contains(orderContrl.type)&&LastParent!=transform&& !orderContrl.LastParents.Contains(transform) &&
		    Vector2.Distance(orderContrl.position,top) < Judge_Distance && Human != orderContrl)
		{
			Debug.LogError(orderContrl+"进入了"+name+"这个容器"+NowCount);
			orderContrl.SetParent(transform);
			orderContrl.SetLastParent(transform);
			switch (orderContrl.type)
			{
				case ObjType.food:
				case ObjType.clothes:
				case ObjType.other:
				case ObjType.other_2:
					// Items below the owner's position go to SetVessels and return with no tween
					// or events.
					if (orderContrl.position.y >= MyselfOrder.position.y)
					{
						ChildOrder?.SetVessels("Contaniner_Head  " + name);
						// Adds half the item's height so its base, not its centre, rests on the
						// top point.
						orderContrl.FalledTween = orderContrl.transform.DOLocalMove(transform.InverseTransformPoint(top) + Vector3.up * (orderContrl.Height() / 2f),
							0.3f);
					}
					else
					{
						orderContrl.SetVessels("Contaniner_Head  " + name);
						return;
					}
					break;
				case ObjType.mask:
					ChildOrder?.SetVessels("Contaniner_Head  " + name);
					IEnumeratorCenter.StopCoroutineTask(PlayFx);
					PlayFx = SceneContrl.PlayChangeClothFx(orderContrl.position);
					IEnumeratorCenter.StartCoroutineTask(PlayFx);
					Debug.LogError(GlassesPos);
					orderContrl.FalledTween = orderContrl.transform.DOLocalMove(GlassesPos.localPosition,0.3f);
					AudionManager.GetInstance().PlaySound(5, true);
					break;
				case ObjType.cap:
					if (orderContrl.cap_ID < 0)
					{
						Debug.LogError("没有此帽子ID");
						return;
					}
					ChildOrder?.SetVessels("Contaniner_Head  " + name);
					// The pose is looked up by cap ID and then by the owning character's name.
					capData MyData = CapData.GetInstance().AllTransData[orderContrl.cap_ID][Human.name];
					ScaleTween = orderContrl.transform.DOScale(MyData.Scale, 0.3f);
					RotationTween = orderContrl.transform.DORotate(MyData.Rotation, 0.3f);
					orderContrl.FalledTween = orderContrl.transform.DOLocalMove(MyData.pos, 0.3f);
					IEnumeratorCenter.StopCoroutineTask(PlayFx);
					PlayFx = SceneContrl.PlayChangeClothFx(Human.position);
					IEnumeratorCenter.StartCoroutineTask(PlayFx);
					AudionManager.GetInstance().PlaySound(5, true);
					break;
			}
			ChildOrder = orderContrl;
			orderContrl.order = 3;
			orderContrl.FalledTween.OnComplete(() => { ComeCompletedEvents.Invoke(); });
			ComeInEvents.Invoke();
		}
		else
		{
			// A refused object is still marked as visited, so it is not tested against this head
			// again.
			orderContrl.SetLastParent(transform);
			orderContrl.SetVessels("Contaniner_Head  " + name);
		}
	}

	

	public override void ComeOut()
	{
		base.ComeOut();
		ChildOrder = null;
		ScaleTween.Kill();
		RotationTween.Kill();
	}
}
