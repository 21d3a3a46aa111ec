using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Slides items sideways onto a sloped edge. The target x is interpolated from the edge points that
/// lie just above and just below the item's y.
/// </summary>
public class Cliff_Line : Container
{
    // Start is called before the first frame update
    EdgeCollider2D edge;
    protected void Start()
    {
        edge = GetComponent<EdgeCollider2D>();
        // The points are copied once here, so later edits to the collider's points are not seen.
        points = new List<Vector2>(edge.points);
    }

    /// <summary>
    /// 进入容器时调用的方法
    /// </summary>
    /// <param name="LastParent">进来之前的容器</param>
    /// <param name="orderContrl">进来的物体</param>
    public override void ComeIn(Transform LastParent,OrderContrl orderContrl)
    {
        print(orderContrl+"要进入"+name+"这个容器"+NowCount.ToString());
        if (orderContrl == null || MyselfOrder == null)
        {
            Debug.LogError("出现未知重大问题"+name + orderContrl + MyselfOrder);
        }
        // The item enters if its bottom-right or bottom-left corner lies inside this container's
        // bounds. The left corner's z is set to the container centre so that the 3D Contains test
        // ignores depth.
        if (MyselfOrder.bounds().Contains(orderContrl.GetBoundsRightBottomPoint(orderContrl.bounds(), transform))
            || MyselfOrder.bounds().Contains(new Vector3(orderContrl.bounds().min.x, orderContrl.box.bounds.min.y,MyselfOrder.bounds().center.z)))
        {
            // Containers, and items re-dropped from this same cliff, are not slid.
            if (orderContrl.type != ObjType.container && transform != LastParent)
            {
                // The x is computed once at drop time and reached over 0.5 s. Only after that is
                // the item released through SetVessels.
                float vx = FutureXAboutGround(orderContrl.position);
                orderContrl.FalledTween =
                orderContrl.transform.DOMoveX(vx,0.5f).OnComplete(() => 
                {
                    orderContrl.SetVessels("Cliff_Line   "+this.name);
                });
                ComeInEvents.Invoke();
            }
        }

    }

    List<Vector2> points;

    /// <summary>
    /// 根据当前position计算X
    /// </summary>
    /// <returns></returns>
    float FutureXAboutGround(Vector3 pos)
    {
        // The edge points are local to this transform, so the item's position is taken into the
        // same space. near1 is the point nearest in x that lies above the item. near2 is the
        // nearest one at or below it.
        pos = transform.InverseTransformPoint(pos);
        float near1Dis = float.MaxValue,near2Dis= float.MaxValue;
        Vector2? near1 = null, near2 = null;
        float dis = 0f;
        for (int i = 0; i < points.Count; i++)
        {
            dis = Mathf.Abs(points[i].x - pos.x);
            if (points[i].y>pos.y)                  //距离目标点的高度必须高于目标对象
            {
                if (dis < near1Dis)
                {
                    near1Dis = dis;
                    near1 = points[i];
                }
            }
            else
            {
                if (dis< near2Dis)
                {
                    near2Dis = dis;
                    near2 = points[i];
                }
            }
        }

        // Without a point on both sides, the item keeps its x.
        if(near1==null||near2==null)
        {
            return transform.TransformPoint(pos).x;
        }
        else
        {
            return transform.TransformPoint(new Vector3(LinearX(near1.Value, near2.Value, pos.y), pos.y, pos.z)).x;
        }
    }

    /// <summary>
    /// 依照两个点确定直线方程，以Y求X
    /// </summary>
    /// <param name="vct1">线段的端点1</param>
    /// <param name="vct2">线段的端点2</param>
    /// <param name="tfPosY">指定的Y</param>
    /// <returns></returns>
    float LinearX(Vector2 vct1,Vector2 vct2,float tfPosY)
    {
        // For example, points (0,0) and (2,4) at y 1 give x = 2*1/4 + 0 = 0.5. Since near1.y > y
        // >= near2.y, the denominator is never zero.
        return (vct2.x - vct1.x) * (tfPosY - vct1.y) / (vct2.y - vct1.y) + vct1.x;
    }
}
