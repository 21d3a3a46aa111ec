using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Hand slot of a character: holds food and other items at the hand's point. OrderContrl adds it to
/// LArm/CLArm and RArm/CRArm.
/// </summary>
public class Contaniner_Hand : Container
{
	public bool isLeftHand;
	private OrderContrl Human;
	private void Start()
	{
		ComeIntypes = new List<ObjType>
		{
			ObjType.food,
			ObjType.other,
			ObjType.other_2
		};
		Human = transform.parent.GetComponentInParent<OrderContrl>();
	}

	public override void ComeIn(Transform LastParent, OrderContrl orderContrl)
	{
		Debug.Log(orderContrl + "要进入" + name + "这个容器" + NowCount);
		if (orderContrl == null || MyselfOrder == null)
		{
			Debug.LogError("出现未知重大问题" + name + orderContrl + MyselfOrder);
			return;
		}
		Vector3 hand = isLeftHand ? Human.GetLeftHand() : Human.GetRightHand();
		// Never takes its own character, an item that has just left this hand, nor one farther than
		// Judge_Distance from the hand point.
		if (ComeIntypes.Contains(orderContrl.type) && LastParent != transform && !orderContrl.LastParents.Contains(transform) &&
		    Vector2.Distance(orderContrl.position, hand) < Judge_Distance && Human != orderContrl)
		{
			// The item held before is let go.
			ChildOrder?.SetVessels("Contaniner_Hand  " + name);
			orderContrl.SetParent(transform);
			orderContrl.SetLastParent(transform);
			orderContrl.FalledTween = orderContrl.transform.DOMove(new Vector3(hand.x, hand.y, orderContrl.position.z), 0.3f);
			ChildOrder = orderContrl;
			orderContrl.FalledTween.OnComplete(() => { ComeCompletedEvents.Invoke(); });
			ComeInEvents.Invoke();
		}
		else
		{
			orderContrl.SetLastParent(transform);
			orderContrl.SetVessels("Contaniner_Hand  " + name);
		}
	}

	public override void ComeOut()
	{
		base.ComeOut();
		ChildOrder = null;
	}
}
