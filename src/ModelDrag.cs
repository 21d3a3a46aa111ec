/*
 * Drags a GameObject with a finger. A touch that begins with its main-camera ray on this object
 * (2D or 3D, chosen by dimensionality) claims the finger. Moved and Stationary updates then store
 * the finger's world position in TouchPOS. After the touch loop, the object is placed at TouchPOS
 * plus offset while isClick and Canmove are both true. BeginEvent, DragEvent, OverEvent and
 * OnClick report the stages of a drag. ModelButton can hand over a touch by setting TouchID,
 * FingerID and isClick directly, and the static haveClick is shared by every instance.
 */
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// Selects 2D (Physics2D, BoxCollider2D) or 3D (Physics, BoxCollider) hit-testing.
/// </summary>
public enum Dimensionality
{
    _2D,
    _3D
}
/// <summary>
/// 模型拖拽
/// </summary>
[RequireComponent(typeof(DragMoveCam))]
[DisallowMultipleComponent]
public class ModelDrag : TouchItem
{
    /// <summary>
    /// Awake reads this to keep one matching box collider and remove the other kind. Update reads
    /// it to choose the raycast.
    /// </summary>
    [SerializeField]
    private Dimensionality dimensionality = Dimensionality._3D;
    
    private BoxCollider2D box2D;
    public BoxCollider box;
    /// <summary>
    /// 有没有过点击
    /// </summary>
    public static bool haveClick = false;
    /// <summary>
    /// 是否点击
    /// </summary>
    public bool isClick = false;
    /// <summary>
    /// The finger identifier.
    /// </summary>
    public int FingerID = int.MinValue;
    /// <summary>
    /// The offset.
    /// </summary>
    [SerializeField]
    private Vector3 offset = Vector3.up;
  
    /// <summary>
    /// When false, TouchPOS and the events still update but the object is not moved.
    /// </summary>
    public bool Canmove = true;

    /// <summary>
    /// 拖拽前的事件
    /// </summary>
    [Header("开始拖拽时的事件")]
    public UnityEvent BeginEvent = null;
    /// <summary>
    /// 拖拽后的事件
    /// </summary>
    [Header("结束拖拽时的事件")]
    public UnityEvent OverEvent = null;
    /// <summary>
    /// 拖拽中的事件
    /// </summary>
    [Header("拖拽时的事件")]
    public UnityEvent DragEvent = null;
    /// <summary>
    /// 托拽物体被点击
    /// </summary>
    [Header("托拽物体被点击")]
    public UnityEvent OnClick = null;

    /// <summary>
    /// The finger's world position from ScreenToWorldPoint. Only its x and y are used for
    /// placement.
    /// </summary>
    [HideInInspector]
    public Vector2 TouchPOS = Vector2.zero;

    /// <summary>
    /// 用来检测是否有点击事件.
    /// </summary>
    private Vector2 FingerClickPos;
    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        // Unassigned events are created here, so later Invoke calls, including those made from
        // ModelButton, need no null check.
        if (BeginEvent == null)
        {
            BeginEvent = new UnityEvent();
        }
        if (OverEvent == null)
        {
            OverEvent = new UnityEvent();
        }
        if (DragEvent == null)
        {
            DragEvent = new UnityEvent();
        }
        if (OnClick == null)
        {
            OnClick = new UnityEvent();
        }
        TouchID= FingerID = int.MinValue;
        box2D = transform.GetComponent<BoxCollider2D>();
        box =transform.GetComponent<BoxCollider>();
        // In 2D mode any BoxCollider is destroyed and a BoxCollider2D is ensured; 3D mode does the
        // reverse. Destroy takes effect at the end of the frame, not immediately.
        if (dimensionality == Dimensionality._2D)
        {
            if (box != null)
            {
                Destroy(box);
            }
            if (box2D == null)
            {
                box2D= gameObject.AddComponent<BoxCollider2D>();
            }
        }

        if (dimensionality == Dimensionality._3D)
        {
            if (box2D != null)
            {
                Destroy(box2D);
            }
            if (box == null)
            {
                box = gameObject.AddComponent<BoxCollider>();
            }
        }
    }
  
    private Collider coll3D = null;
    private Collider2D coll2D = null;
    private void Start()
    {
        coll3D = GetComponent<Collider>();
        coll2D = GetComponent<Collider2D>();
        // Start requires a GameObject named SceneContrl that carries a SceneContrl component. If
        // there is none, Find returns null and the GetComponent call throws.
        GameObject.Find("SceneContrl").GetComponent<SceneContrl>()._backScene.AddListener(() =>
        {
            // The back-scene listener acts only during an active drag. It resets the drag state
            // and fires OverEvent so listeners still see the drag end.
            if (FingerID >= 0 || TouchID >= 0)
            {
                FingerID = TouchID = int.MinValue;
                haveClick = false;
                isClick = false;
                OverEvent.Invoke();
            }
        });
    }
    /// <summary>
    /// 坐标检测
    /// </summary>
    protected override void Update()
    {
        if (coll3D == null&&dimensionality==Dimensionality._3D)
        {
            coll3D = GetComponent<Collider>();
            coll2D = GetComponent<Collider2D>();
        }
        if (Camera.main != null)
        {
            //检测手指的输入
            for (int i = 0; i < Input.touchCount; i++)
            {

                //开始触碰
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {

                    if (dimensionality == Dimensionality._2D)
                    {
                        Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                        RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
                        // TouchID < 0 means no finger holds this object, so a second finger
                        // landing on it mid-drag cannot take it over.
                        if (hit.collider != null && hit.collider.gameObject == gameObject&& TouchID<0)
                        {
                            print("点击了" + gameObject);
                            if (SetTouchID(Input.GetTouch(i).fingerId))
                            {
                                isClick = true;

                                // TouchPOS is set at Began, so the object jumps to the finger plus
                                // offset in this same frame.
                                TouchPOS = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                                TouchID = FingerID = Input.GetTouch(i).fingerId;
                                // The screen position at press is stored for the click test at
                                // release.
                                FingerClickPos = Input.GetTouch(i).position;
                                BeginEvent.Invoke();
                            }
                        }
                    }
                    else
                    {
                        Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                        RaycastHit hit = new RaycastHit();
                        if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == gameObject && TouchID < 0)
                        {
                            if (SetTouchID(Input.GetTouch(i).fingerId))
                            {
                                FingerClickPos = Input.GetTouch(i).position;

                                TouchPOS = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                                TouchID = FingerID = Input.GetTouch(i).fingerId;
                                isClick = true;
                                BeginEvent.Invoke();
                            }
                        }
                    }
                }

                if (Input.GetTouch(i).phase == TouchPhase.Moved)//触碰过程
                {
                    

                    // Moved and Stationary both refresh TouchPOS and fire DragEvent on every frame
                    // the finger is held. While SceneContrl.LoadingScene is true, both are skipped
                    // and TouchPOS keeps its last value.
                    if (Input.GetTouch(i).fingerId == FingerID&&!SceneContrl.LoadingScene)
                    {
                        haveClick = true;
                        TouchPOS = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                        DragEvent.Invoke();
                    }
                }
                if (Input.GetTouch(i).phase == TouchPhase.Stationary)//触碰过程
                {
                   

                    if (Input.GetTouch(i).fingerId == FingerID&&!SceneContrl.LoadingScene)
                    {
                        haveClick = true;
                        TouchPOS = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                        DragEvent.Invoke();
                    }
                }
                //触碰结束; a touch the system cancels ends the drag the same way
                if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
                {
                    if (Input.GetTouch(i).fingerId == FingerID)
                    {
                        // State is cleared before OverEvent fires, so its handlers already see the
                        // drag as ended.
                        TouchID = FingerID = int.MinValue;
                        haveClick = false;
                        // TouchPOS takes the release point, but isClick is now false, so the
                        // object is not moved there.
                        TouchPOS = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                        isClick = false;
                        OverEvent.Invoke();
                        // OnClick needs the finger to end where it began. For example, a press at
                        // (100,200) released at (101,200) gives no click.
                        if (FingerClickPos == Input.GetTouch(i).position)
                            OnClick.Invoke();
                    }
                }
            }
            // This runs after every touch has been handled. With TouchPOS (2,3), the object's z at
            // 5 and offset (0,1,0), the object moves to (2,4,5).
            if (isClick && Canmove)//跟随手指
            {
                Vector3 mpos = new Vector3(TouchPOS.x, TouchPOS.y, transform.position.z);
                mpos += offset;
                transform.position = mpos;

            }
        }
    }
}
