/*
 * Gives a ground height under a point by linear interpolation between the child marker points
 * nearest on each side of it. It also gives a depth offset from the first two points of an
 * EdgeCollider2D, and the rule for that offset depends on the root object's name.
 */
using System.Collections.Generic;
using UnityEngine;

public class LinearEquation : MonoBehaviour
{
    //获取脚下的点
    private List<Transform> PointList = new List<Transform>();

    /// <summary>
    /// path is a copy of the collider's points taken once in Awake, so later edits to the collider
    /// are not seen. It stays null when there is no EdgeCollider2D.
    /// </summary>
    List<Vector2> path;
    EdgeCollider2D edge;

    void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            PointList.Add(transform.GetChild(i));
        }
        edge = GetComponent<EdgeCollider2D>();
        if (edge != null)
        {
            path = new List<Vector2>(edge.points);
        }
    }

    /// <summary>
    /// 获取 传进的坐标 距离 地面 还有多少距离
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public float FutureYAboutGround(Vector3 pos)
    {
        float lengthRight = float.MaxValue;
        float lengthLeft = float.MaxValue;
        Transform Lefttf = null;
        Transform Righttf = null;
        float w = 0;
        //遍历 地图需要检测的射线
        for (int i = 0; i < PointList.Count; i++)
        {
            // One pass keeps the nearest marker strictly to the right and the nearest at or to the
            // left. Lefttf holds the right neighbour and Righttf the left one, despite the names.
            w = Mathf.Abs(PointList[i].position.x - pos.x);
            if (PointList[i].position.x > pos.x)
            {
                if (w < lengthRight)//计算传进来的位置在其右侧
                {
                    lengthRight = w;
                    Lefttf = PointList[i];
                }

            }
            else
            {
                if (w < lengthLeft)//传进来的位置在左侧
                {
                    lengthLeft = w;
                    Righttf = PointList[i];
                }
            }
        }

        // With no marker on one side the point is outside the ground line, and negative infinity
        // signals that nothing is below.
        if (Lefttf == null || Righttf == null) return Mathf.NegativeInfinity;
        //通过直线方程获取当前位置所在的直线上与其X坐标相等的Y
        float y = LinearY(Lefttf.position, Righttf.position, pos.x);
        //当测量坐标点在计算直线上方时才允许下坠
        if (pos.y >= y) return y;

        //否则 返回负的无穷大数 （无法往下坠）
        return Mathf.NegativeInfinity;
    }

    /// <summary>
    /// 两点与x坐标求Y的线性方程
    /// </summary>
    /// <param name="vct1"></param>
    /// <param name="vct2"></param>
    /// <param name="tfPosX"></param>
    /// <returns></returns>
    float LinearY(Vector2 vct1, Vector2 vct2, float tfPosX)
    {
        // Line through two points evaluated at tfPosX: (0,0) and (2,4) at x = 1 gives 4 * 1 / 2 +
        // 0 = 2.
        return ((vct2.y - vct1.y) * (tfPosX - vct1.x) / (vct2.x - vct1.x)) + vct1.y;
    }

    /// <summary>
    /// 判断物品Z轴的偏移
    /// </summary>
    /// <param name="vct1"></param>
    /// <param name="vct2"></param>
    /// <param name="order"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    float OffsetZ(Vector2 vct1, Vector2 vct2, OrderContrl order, Vector2 pos)
    {
        switch (transform.root.name)
        {
            case "Warehouse":
                // In the Warehouse the item's right edge, half its width from centre, is tested.
                // It returns 0 when that edge is right of the line at the same height and 50
                // otherwise.
                Vector2 targetV21 = new Vector2(order.position.x, pos.y) + Vector2.right * order.Width() / 2f;
                // Only heights strictly between the two end points are tested; at or beyond them
                // the method falls through to 0.
                if (targetV21.y > vct1.y && targetV21.y < vct2.y || targetV21.y < vct1.y && targetV21.y > vct2.y)
                {
                    // Inverse of LinearY: solves the line for x at a given y.
                    float x = (targetV21.y - vct1.y) / (vct2.y - vct1.y) * (vct2.x - vct1.x) + vct1.x;
                    return (targetV21.x > x) ? 0 : 50;
                }
                break;
            case "Bar":
                // In the Bar the item's left edge is tested and the sides are mirrored: 0 when the
                // edge is left of the line.
                Vector2 targetV22 = new Vector2(order.position.x, pos.y) + Vector2.left * order.Width() / 2f;
                print("  %%%%%%  " + targetV22);
                if (targetV22.y > vct1.y && targetV22.y < vct2.y || targetV22.y < vct1.y && targetV22.y > vct2.y)
                {
                    float x = (targetV22.y - vct1.y) / (vct2.y - vct1.y) * (vct2.x - vct1.x) + vct1.x;
                    return (targetV22.x < x) ? 0 : 50;
                }
                break;
            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// 判断物品Z轴的偏移
    /// </summary>
    /// <param name="position"></param>
    /// <param name="orderContrl"></param>
    /// <returns></returns>
    public float OffsetZ(Vector2 position, OrderContrl orderContrl)
    {
        // With no EdgeCollider2D the offset is always 0. Otherwise the collider needs at least two
        // points.
        if (edge == null) return 0;

        return OffsetZ(path[0], path[1], orderContrl, position);
    }


}
