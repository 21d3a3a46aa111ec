/*
 * Handles items dropped onto a cliff. Three downward raycasts test whether the item's bottom
 * already lies inside this object's polygon collider. If it does, the item is tweened over half a
 * second to the nearest vertex of the edge collider, and ComeInEvents fires. If it does not, the
 * item is passed on through SetVessels. Start fills points and polygonCollider, which ComeIn
 * reads. ComeOut runs the base exit steps and then kills the tween from the last cliff placement.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Cliff_Point : Container
{
    // Start is called before the first frame update
    private List<Vector2> points;
    private PolygonCollider2D polygonCollider;
    private Tweener tweener;
    void Start()
    {
        polygonCollider = GetComponent<PolygonCollider2D>();
        points = new List<Vector2>(GetComponent<EdgeCollider2D>().points);
    }

    public override void ComeIn(Transform LastParent,OrderContrl orderContrl)
    {
        print(orderContrl + "要进入" + name + "这个容器" + NowCount.ToString());
        if (orderContrl == null || MyselfOrder == null)
        {
            Debug.LogError("出现未知重大问题" + name + orderContrl + MyselfOrder);
        }
        StepWithCount();
        // An item coming back from this same container only refreshes the count. Any other arrival
        // clears its parent history so that this cliff is the only entry left in it.
        if (LastParent != transform)
        {
            orderContrl.LastParents.Clear();
            orderContrl.SetLastParent(transform);

            if(polygonCollider!=null && IsAllowType(orderContrl.type))
            {
                // The three rays start at the bottom point, the bottom-right point and the minimum
                // corner of the item's bounds, and all point straight down.
                Ray2D ray = new Ray2D(orderContrl.GetBoundsBottomPoint(orderContrl.bounds()), Vector2.down);
                Ray2D ray1 = new Ray2D(orderContrl.GetBoundsRightBottomPoint(orderContrl.bounds()), Vector2.down);
                Ray2D ray2 = new Ray2D(orderContrl.bounds().min, Vector2.down);
                RaycastHit2D[] hit = Physics2D.RaycastAll(ray.origin, ray.direction);
                RaycastHit2D[] hit1 = Physics2D.RaycastAll(ray1.origin,ray1.direction);
                RaycastHit2D[] hit2 = Physics2D.RaycastAll(ray2.origin, ray2.direction);

                bool raycastResult = false;//false代表进来的物体不在悬崖上
                for (int i = 0; i < hit.Length; i++)
                {
                    // A hit at distance zero means the ray starts inside the polygon. The first
                    // such hit in any of the three sets is enough, which is why the later loops
                    // break at once when it is already found.
                    if (hit[i].collider == polygonCollider && hit[i].distance == 0)
                    {
                        raycastResult = true;
                        break;
                    }
                }

                for (int i = 0; i < hit1.Length; i++)
                {
                    if (raycastResult) break;
                    if (hit1[i].collider == polygonCollider && hit1[i].distance == 0)
                    {
                        raycastResult = true;
                        break;
                    }
                }
                for (int i = 0; i < hit2.Length; i++)
                {
                    if (raycastResult) break;
                    if (hit2[i].collider == polygonCollider && hit2[i].distance == 0)
                    {
                        raycastResult = true;
                        break;
                    }
                }

                if (raycastResult)
                {
                    //在悬崖上
                    float minDistance = float.MaxValue;
                    Vector2 nearPos = new Vector2();
                    // Edge points are local, so each one is moved to world space before measuring.
                    // For example, vertices at world (0,0) and (3,1) with the item at (2,1) give
                    // distances 2.24 and 1, so the item moves to (3,1).
                    for (int i = 0; i < points.Count; i++)
                    {
                        Vector2 posi = transform.TransformPoint(points[i]);
                        float distance = Vector2.Distance(posi,orderContrl.position);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            nearPos = posi;
                        }
                    }
                    tweener =  orderContrl.transform.DOMove(nearPos, 0.5f);
                    ComeInEvents.Invoke();
                }
                else
                {
                    // The item is not standing on the cliff, so it is handed on like a rejected
                    // item.
                    orderContrl.SetVessels("Cliff_Point   " + name);
                }
                print("放进悬崖了！");
            }
            else
            {
                Debug.LogError("扔了没？");
                orderContrl.SetVessels("Cliff_Point   " + name);
            }
        }


    }

    public override void ComeOut()
    {
        base.ComeOut();
        tweener.Kill();
    }
}
