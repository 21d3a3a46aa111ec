/*
 * Base behaviour for objects that hold dropped items. ComeIn decides whether an arriving
 * OrderContrl is accepted; if so it reparents the item, applies the mask setting and drops it onto
 * the bottom edge of this collider, or the top edge when Up is set. StepWithCount keeps NowCount
 * equal to the child count. ChildOrder tracks the newest accepted item, so that once MaxCount
 * would be exceeded the previous item is unmasked and sent away before the new one takes its
 * place. Rejected items are recorded with SetLastParent and passed on through SetVessels. Start
 * runs children that are already placed through ComeIn.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

[RequireComponent(typeof(OrderContrl))]
public class Container : MonoBehaviour
{
    
    // Start is called before the first frame update
    public int MaxCount = 1;                    //当前没有东西时是0
    protected int NowCount;
    [Header("上限是无穷的"), SerializeField] protected bool IsInfinite = false;
    protected Collider2D collider2d;
    [Header("允许进来的类型")]
    public List<ObjType> ComeIntypes = new List<ObjType>{ObjType.food,ObjType.human,ObjType.other,ObjType.clothes,ObjType.mask,ObjType.cap };
    protected ParticleSystem particle;
    public OrderContrl MyselfOrder;
    protected OrderContrl ChildOrder;           //除非只允许一个物体进来，否则不要使用这个参数

    [Header("容器忽略将要进入容器物体的宽度")]
    public bool Lose_sight_of_Width = false;
    [Header("东西进容器后的回调")]
    public UnityEvent ComeInEvents;
    [Header("东西出容器后的回调")]
    public UnityEvent ComeOutEvents;
    [Header("进来动画完成时")]
    public UnityEvent ComeCompletedEvents;
    [Header("在当前容器落下时的缓动函数")]
    public Ease FallEase = Ease.InOutQuint;

    [Header("启用遮罩"),SerializeField]private bool UseMask;
    [Header("遮罩类型"),SerializeField] protected SpriteMaskInteraction maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
    [Header("勾选后人物有坐下的状态"), SerializeField] protected bool HumanSitDown;
    [Header("勾选后人物进入为睡眠状态"), SerializeField] protected bool HumanSleep;
    [Header("以容器上边的线为落地点，下边的线仍为判断依据"), SerializeField] protected bool Up = false;
    [Header("是否移动到固定点"), SerializeField] protected bool MovePoint = false;
    [SerializeField] protected Vector3 offset;
    public float Judge_Distance = 2f;
    public List<int> foodids = new List<int>();
    [Header("容器的权重，决定排序顺序")]
    public int weight;
    public int count;
    private void Awake()
    {
        MyselfOrder = GetComponent<OrderContrl>();
        // NowCount starts from the children already placed in the scene, before Start feeds them
        // through ComeIn.
        NowCount = transform.childCount;
        if (IsInfinite)
        {
            // With MaxCount at int.MaxValue, NowCount + 1 can never be greater than it, so
            // eviction never happens.
            MaxCount = int.MaxValue;
        }
        collider2d = GetComponent<Collider2D>();
        // Awake needs an active object named eat that has a ParticleSystem; GameObject.Find
        // returns null otherwise, and the GetComponent call then fails.
        particle = GameObject.Find("eat").GetComponent<ParticleSystem>();

        if(ComeInEvents == null)
        {
            ComeInEvents = new UnityEvent();
        }
        if(ComeOutEvents == null)
        {
            ComeOutEvents = new UnityEvent();
        }
        if(ComeCompletedEvents == null)
        {
            ComeCompletedEvents = new UnityEvent();
        }
        ComeInEvents.AddListener(() => 
        {
            Debug.Log(name + "的ComeInEvents事件执行" + ChildOrder?.name);
        });
        ComeCompletedEvents.AddListener(() => 
        {
            Debug.Log(name + "的ComeCompletedEvents事件执行！");
        });
        ComeOutEvents.AddListener(() => 
        {
            Debug.Log(name + "的ComeOutEvents事件执行！");
        });
    }

    private void Start()
    {
        // Only children that carry an OrderContrl and are not containers themselves are passed to
        // ComeIn, each with its own recorded LastParent.
        for (int i = 0; i < transform.childCount; i++)
        {
            OrderContrl order = transform.GetChild(i).GetComponent<OrderContrl>();
            if (order != null && order.type != ObjType.container)
            {
                ComeIn(order.LastParent, order);
            }
        }
    }

    /// <summary>
    /// 进入容器时调用的方法
    /// </summary>
    /// <param name="LastParent">进来之前的容器</param>
    /// <param name="orderContrl">进来的物体</param>
    public virtual void ComeIn(Transform LastParent, OrderContrl orderContrl)
    {
        print(orderContrl + "要进入" + name + "这个容器" + NowCount.ToString());
        // The early return matters, because every later step reads orderContrl.
        if (orderContrl == null || MyselfOrder == null)
        {
            Debug.LogError("出现未知重大问题" + name + orderContrl + MyselfOrder);
            return;
        }
        // The count is measured before the item is reparented, so NowCount + 1 below is the count
        // the container would have with it.
        StepWithCount();
        if (IsAllowType(orderContrl.type))
        {
            //进容器的容器条件是   忽略宽度 或 体积小于容器 且
            //              最后一个容器不是本容器 且
            //             当前容器child包含进入物体的容器小于Judge距离 且
            //             最后一个容器不在本容器的LastParents中
            if ((Lose_sight_of_Width || orderContrl.Width() < MyselfOrder.Width()) && LastParent != transform
                && orderContrl.GetBoundsBottomPoint(orderContrl.bounds()).y - orderContrl.GetBoundsBottomPoint(MyselfOrder.bounds()).y < Judge_Distance
                && !orderContrl.LastParents.Contains(transform))
            {
                //校正转动
                orderContrl.transform.eulerAngles = Vector3.zero;
                //单一装载
                Vector2 vecPos;
                Vector3 height;
                // With MaxCount 1 and one child already present, 1 + 1 > 1, so the current
                // ChildOrder loses its mask and is sent on through SetVessels. Nothing is evicted
                // while ChildOrder is still null.
                if (NowCount + 1 > MaxCount&&ChildOrder!=null)
                {
                    //先将遮罩取消
                    if (ChildOrder.Sr != null)
                        ChildOrder.Sr.maskInteraction = SpriteMaskInteraction.None;
                    for (int i = 0; i < ChildOrder.SRs.Count; i++)
                    {
                        ChildOrder.SRs[i].maskInteraction = SpriteMaskInteraction.None;
                    }
                    ChildOrder.SetVessels("Container" + transform.name);
                }
                // ChildOrder always becomes the newest item, so with MaxCount above 1 it refers to
                // the most recent arrival only.
                ChildOrder = orderContrl;

                if (ChildOrder.Sr != null)
                    ChildOrder.Sr.maskInteraction = maskInteraction;
                for (int i = 0; i < orderContrl.SRs.Count; i++)
                {
                    orderContrl.SRs[i].maskInteraction = maskInteraction;
                }

                orderContrl.SetParent(transform);
                // The count is taken again after SetParent so that it includes the new child.
                StepWithCount();

                orderContrl.SetLastParent(transform);

                print("已经进入到这里了" + name);

                vecPos = collider2d.bounds.min;
                if (Up) vecPos = collider2d.bounds.max;
                // The target y rests the item on the edge: half of Height() above it, plus the
                // offset from the collider centre to the pivot. For example, edge y 0, height 2
                // and a pivot 0.3 above the centre give 0 + 1 + 0.3 = 1.3.
                height = new Vector3(orderContrl.position.x,
                    vecPos.y + orderContrl.Height() / 2 + (orderContrl.position.y - orderContrl.box.bounds.center.y),transform.position.z);
                print("输出一下" + height+"min"+vecPos);

                // With MovePoint set, the item ignores the edge. It tweens to this container's
                // position plus offset, converted to local space because the item is now a child.
                if (MovePoint)
                {
                    orderContrl.FalledTween =  orderContrl.transform.DOLocalMove(
                        transform.InverseTransformPoint(transform.position + offset), 0.5f);
                }
                else
                {
                    orderContrl.Falled(height, transform, FallEase);
                }

                if (HumanSitDown)
                {
                    SitDown(orderContrl);
                }
                if (HumanSleep)
                {
                    Sleep(orderContrl);
                }
                if (foodids.Count > 0)
                {
                    Need(orderContrl);
                }
                ComeInEvents.Invoke();
                // ComeCompletedEvents is hooked to whatever tween FalledTween holds after the move
                // above. In the MovePoint branch that is the DOLocalMove tween.
                orderContrl.FalledTween.onComplete += () => 
                {
                    ComeCompletedEvents.Invoke();
                };
                

                return;
            }
        }

        // This is reached for disallowed types and for any failed entry check.
        orderContrl.SetLastParent(transform);
        orderContrl.SetVessels("Container  " + name);
    }


    public void Need(OrderContrl orderContrl)
    {
        if(transform.root.name == "HawkerStalls" && orderContrl.type == ObjType.human)
        {
            Transform tip = orderContrl.transform.Find("tips");
            // A human placed anywhere under the HawkerStalls root gets a random id from foodids,
            // since the integer Range excludes its upper bound. Its tip child shows the matching
            // sprite. The tip and sound 19 appear only while FinishNeedCount is below 3.
            int needid = foodids[UnityEngine.Random.Range(0, foodids.Count)];
            orderContrl.needid = needid;
            tip.GetChild(0).GetComponent<SpriteRenderer>().sprite = HawkerStallsEvents.needsprites[needid];
            if (orderContrl.FinishNeedCount < 3)
            {
                tip.gameObject.SetActive(true);
                AudionManager.GetInstance().PlaySound(19, true);
            }
        }
    }

    /// <summary>
    /// 出容器时调用的方法
    /// </summary>
    public virtual void ComeOut()
    {
        // The held human's tips child must exist, or Find returns null here.
        if (ChildOrder != null && ChildOrder.type == ObjType.human)
        {
            ChildOrder.transform.Find("tips").gameObject.SetActive(false);
        }

        ComeOutEvents.Invoke();

        StepWithCount();
    }

    protected void StepWithCount()
    {
        // Every child transform counts, whether or not it is an item.
        NowCount = transform.childCount;
    }
    protected bool IsAllowType(ObjType type)
    {
        return ComeIntypes.Contains(type);
    }
    public virtual void Init()
    {

    }

    public void ClearStain()
    {
        // ClearStain needs ChildOrder to be set. It makes the held item's wuzi sprite fully
        // transparent.
        Transform wuzi = ChildOrder.transform.Find("wuzi");
        if(wuzi!=null)
        wuzi.GetComponent<SpriteRenderer>().color = Color.clear;
    }

    protected void SitDown(OrderContrl orderContrl)
    {
        if(orderContrl.type == ObjType.human)
        orderContrl.Character.SitDown();
    }
    protected void Sleep(OrderContrl order)
    {
        if(order.type == ObjType.human)
            order.Character.Sleep();
    }
}
