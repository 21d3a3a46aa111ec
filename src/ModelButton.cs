/*
 * Makes a GameObject act as a touch button. Each Update scans the touches and raycasts from the
 * main camera when a touch begins. If the ray hits this object's own collider (Collider2D or
 * Collider, chosen by _space), the button claims the finger through SetTouchID and records it in
 * FingerID. MyOnClick then fires either at once on press or on release over the object, depending
 * on TouchUpExecute. If the held finger moves instead, the button passes the touch to a ModelDrag
 * on the same object, or else to a MoveCamera on the main camera, and lets the finger go.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Chooses how the button is hit-tested: _2D uses Physics2D against a Collider2D, and _3D uses
/// Physics.Raycast against a Collider.
/// </summary>
public enum _Space
{
    _2D,
    _3D
}
/// <summary>
/// 模型按钮
/// </summary>
public class ModelButton : TouchItem
{
    /// <summary>
    /// Awake reads this to decide which collider to add, and every Update reads it to pick the
    /// raycast, so it must be set before Awake runs.
    /// </summary>
    public _Space _space = _Space._3D;
    private Collider Box;
    private Collider2D Box2D;

    /// <summary>
    /// The finger identifier.
    /// </summary>
    public int FingerID = int.MinValue;

    /// <summary>
    /// Awake creates the event if it is unassigned, so the Invoke calls in Update need no null
    /// check.
    /// </summary>
    public UnityEvent MyOnClick;

    /// <summary>
    /// Determines whether this instance is click.
    /// </summary>
    public bool isClick = false;

    /// <summary>
    /// Up时是否执行
    /// </summary>
    public bool TouchUpExecute = true;

    /// <summary>
    /// 鼠标点击时的坐标
    /// </summary>
    private Vector3 MouseDownPos;

    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        // int.MinValue marks that no finger is held. The FingerID >= 0 check in Update depends on
        // this marker being negative.
        TouchID = FingerID = int.MinValue;
        Box = GetComponent<Collider>();
        Box2D = GetComponent<Collider2D>();
        // Only the collider that matches _space is guaranteed to exist; a collider of the other
        // kind is left as found.
        if (_space == _Space._2D)
        {
            if (Box2D == null)
            {
                Box2D = gameObject.AddComponent<PolygonCollider2D>();
            }
        }
        else
        {
            if (Box == null)
            {
                Box = gameObject.AddComponent<BoxCollider>();
            }
        }
        if (MyOnClick == null)
        {
            MyOnClick = new UnityEvent();
        }
    }

    protected override void Update()
    {
        if (Camera.main != null)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                    RaycastHit hit = new RaycastHit();
                    // hit2D is computed in both modes but is only consulted when _space is _2D.
                    RaycastHit2D hit2D = Physics2D.GetRayIntersection(ray);
                    // A button in 2D space is hit through its Collider2D, a 3D one through 3D physics.
                    if (_space == _Space._2D ? hit2D.collider != null && hit2D.collider.gameObject == gameObject : Physics.Raycast(ray, out hit) && hit.collider.gameObject == gameObject)
                    {
                        // The finger is recorded only when SetTouchID accepts it. Otherwise
                        // FingerID stays unset, no click fires, and the move and end checks below
                        // never match this touch.
                        if (SetTouchID(Input.GetTouch(i).fingerId))
                        {
                            FingerID = Input.GetTouch(i).fingerId;
                            if (!TouchUpExecute)
                            {
                                //执行按钮事件

                                MyOnClick.Invoke();

                            }
                        }
                    }
                }

                #region 恢复Touch事件

                // The move and release handling applies only while this button holds a finger.
                if (FingerID >= 0)
                {
                    //拖动自身的 ModelDrag组件
                    if (Input.GetTouch(i).phase == TouchPhase.Moved)// 手指滑动
                    {
                        // Any Moved report from the held finger turns the press into a drag, so no
                        // click will follow.
                        if (FingerID == Input.GetTouch(i).fingerId)
                        {
                            ModelDrag drag = GetComponent<ModelDrag>();

                            if (drag != null)
                            {
                                // This sets the drag's TouchID, FingerID and isClick directly, so
                                // ModelDrag carries on from the Moved phase without needing its
                                // own Began hit. isClick makes the object follow the finger.
                                drag.BeginEvent.Invoke();
                                drag.TouchID = drag.FingerID = FingerID;
                                drag.isClick = true;
                            }
                            else
                            {
                                //移动相机
                                MoveCamera drag_Camera = Camera.main.GetComponent<MoveCamera>();
                                if (drag_Camera != null)
                                {
                                    drag_Camera.FingerID = FingerID;
                                }
                            }

                            // Clearing FingerID here keeps the Ended branch below from firing
                            // MyOnClick, so a press that moves never counts as a click.
                            isClick = false;

                            //注意这个
                            TouchID = FingerID = int.MinValue;
                        }
                    }

                    if (Input.GetTouch(i).phase == TouchPhase.Ended) // 手指离开
                    {
                        if (FingerID == Input.GetTouch(i).fingerId)
                        {
                            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                            RaycastHit hit = new RaycastHit();
                            RaycastHit2D hit2D = Physics2D.GetRayIntersection(ray);
                            // A release counts only if the lifting point still hits this object.
                            // Lifting the finger elsewhere just frees it.
                            if (_space == _Space._2D ? hit2D.collider != null && hit2D.collider.gameObject == gameObject : Physics.Raycast(ray, out hit) && hit.collider.gameObject == gameObject)
                            {
                                // When TouchUpExecute is false, the click already fired at Began,
                                // so the release only resets the finger.
                                if (TouchUpExecute)//执行
                                    MyOnClick.Invoke();
                            }
                            //注意这个
                            TouchID = FingerID = int.MinValue;
                        }
                    }
                }

                #endregion
            }
        }
    }
}
