/*
 * Controls a draggable scene object's depth, drop placement and interactions. Picking it up
 * detaches it, and releasing it runs SortingObj, which may feed food to a human, pull the object
 * back on screen, or call SetVessels to put it into a container, onto a cliff point or down to the
 * ground with a DOTween fall. Depth is stored in position.z by SortingOrder, measured from the
 * cached screen top plus the ground LinearEquation offset. Instances share state through
 * ColliderController's static lists of characters, container areas, cliff areas and the ground, so
 * each Awake must register before any drop searches them. Clothes dropped near a human are applied
 * to that human's body parts by Dressed.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

using CommonUtil = Util.CommonUtil;

[DisallowMultipleComponent]
public class OrderContrl : ObjProperty
{
    /// <summary>
    /// Every SpriteRenderer under this object; Awake refills it, and drag start uses it to turn off
    /// sprite mask interaction on all of them.
    /// </summary>
    public List<SpriteRenderer> SRs = new List<SpriteRenderer>();
    public ModelDrag drag;
    /// <summary>
    /// Set back to false by SortingObj on every drop.
    /// </summary>
    private bool IsDrag = false;
    public SpriteRenderer Sr;
    /// <summary>
    /// Copied into the inherited weight in Awake.
    /// </summary>
    public float _weight;
    public bool CantNeedFoodComeIn;
    [Header("使用重力")]
    public bool UseGravity = true;
    [SerializeField]
    [Header("是面具")]
    public bool isMask = false;
    /// <summary>
    /// World position taken in Awake, before any drop has moved the object.
    /// </summary>
    public Vector3 StartPos;
    public LinearEquation linearEquation;
    /// <summary>
    /// Current fall tween. Each Falled overload kills it before starting a new one, so a new drop
    /// replaces an unfinished fall instead of stacking on it.
    /// </summary>
    public Tweener FalledTween;

    /// <summary>
    /// Static caches of the camera's top and bottom world Y, shared by every instance. Negative
    /// infinity means not yet measured; the first ScreenMaxY or ScreenMinY call fills its cache,
    /// and later camera moves never update it.
    /// </summary>
    private static float _ScreenMaxY = float.NegativeInfinity, _ScreenMinY = float.NegativeInfinity;

    private Tweener PutTweener1, PutTweener2;
    private Tweener PutTweener3;
    private Tweener PutTweener4;
    private Tweener PutTweener5;

    public UnityEngine.Rendering.SortingGroup sorting;
    /// <summary>
    /// The shared particle object named "eat". Awake creates it from Resources when the scene has
    /// none, so later GameObject.Find("eat") calls find it.
    /// </summary>
    private GameObject EatFx;
    private ParticleSystem system;
    private ScrollItem item;
    private Cloth cloth;
    /// <summary>
    /// The container or ground this object was last placed into. CanMoveArea skips it so the same
    /// container does not take the object straight back.
    /// </summary>
    public Transform LastParent;
    public bool OnlyHuman, OnlyHumanCantComeIn, OnlySeed;
    /// <summary>
    /// Tween toward the nearest cliff point, started by OnCliff and killed by KillDotween.
    /// </summary>
    private Tweener Cliff;
    private bool InCliff;

    public bool CantModelHuman;

    [Header("不能进任何容器的东西")]
    public bool CantComeIn;//这东西不能进任何容器

    [SerializeField]
    private bool CanTakeThing = true;

    private MoveCamera moveCamera;
    public character Character;
    public BoxCollider box;
    public Sprite[] sprites;

    private SceneContrl sceneContrl;

    private float WashStain_time;
    public DragonBones.UnityArmatureComponent MyUAC;
    public GameObject Prefab_jd1;
    public GameObject Prefab_jd2;
    DragonBones.AnimationState state_dj1;
    DragonBones.AnimationState state_dj2;
    DragonBones.AnimationState state_dj3;
    DragonBones.AnimationState sui;
    /// <summary>
    /// Number of SetVessels calls since the last drag start. A drop can chain several calls through
    /// tween callbacks, and more than 9 forces the object onto the ground.
    /// </summary>
    private int SetVesselsCount = 0;
    Food food;
    public int cap_ID = -1;
    /// <summary>
    /// Every container this object entered since its last pick-up. SetLastParent adds to it without
    /// duplicates, and ClearLastParent empties it when the object is picked up again.
    /// </summary>
    public List<Transform> LastParents = new List<Transform>();
    private IEnumerator PlayChangeClothFx;
    /// <summary>
    /// World position shortcut, used by the placement maths below.
    /// </summary>
    public Vector3 position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }
    /// <summary>
    /// Draw order goes through the SortingGroup when there is one and the main SpriteRenderer
    /// otherwise. Reading with neither gives 0; writing with neither only logs an error.
    /// </summary>
    public int order
    {
        get
        {
            if (sorting)
            {
                return sorting.sortingOrder;
            }
            else if (Sr)
            {
                return Sr.sortingOrder;
            }
            return 0;
        }
        set
        {
            if (sorting)
            {
                sorting.sortingOrder = value;
            }
            else if (Sr)
            {
                Sr.sortingOrder = value;
            }
            else
            {
                Debug.LogError("sr" + Sr + name + "找不到" + GetInstanceID() + type);
            }
        }

    }
    public Vector3 localPosition
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    public Vector3 localScale
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }
    /// <summary>
    /// Last result of bounds(); it is recomputed on every call.
    /// </summary>
    private Bounds? _bounds;
    /// <summary>
    /// Registers this object in the shared ColliderController lists by type, finds its collider and
    /// main renderer, and starts the delayed hand and head setup. It needs objects named
    /// "SceneContrl" and "Cloth" in the scene.
    /// </summary>
    private void Awake()
    {
        // The coroutine is created here but started at the end of Awake, after type-dependent
        // fields are set.
        _Awake = AwakeProperty();
        sceneContrl = GameObject.Find("SceneContrl").GetComponent<SceneContrl>();
        cloth = GameObject.Find("Cloth").GetComponent<Cloth>();
        Init();

        Character = GetComponent<character>();

        // Called early so the static screen-top cache is filled before anything computes a sorting
        // depth.
        ScreenMaxY();
        weight = _weight;
        if (Character)
        {
            ColliderController.Characters.Add(Character);
        }
        SRs = new List<SpriteRenderer>(transform.GetComponentsInChildren<SpriteRenderer>());
        // Models and humans keep their collider on a "box" child and take their main renderer from
        // the first child of "LLeg". Arm or Head objects with no box are left without one and log
        // nothing.
        if (type == ObjType.model || type == ObjType.human)
        {
            if (transform.Find("box") == null && !transform.name.Contains("Arm") && name != "Head")
            {
                Debug.LogError(name + "找不到box" + type + transform.parent.name);
            }
            else if (transform.Find("box") != null)
            {
                Collider2d = transform.Find("box").GetComponent<Collider2D>();
                Sr = transform.Find("LLeg").GetChild(0).GetComponent<SpriteRenderer>();
            }

        }
        else
        {
            Collider2d = GetComponent<Collider2D>();
            Sr = GetComponent<SpriteRenderer>();
        }
        // Only humans and containers become drop targets; other types are not added to AreaList.
        if (Collider2d != null)
        {
            if (type == ObjType.human || type == ObjType.container)
            {
                ColliderController.AreaList.Add(Collider2d);
            }
        }
        if (type == ObjType.ground)
        {
            // Only one ground area is kept, so the last ground object to wake replaces any earlier
            // one.
            ColliderController.GroundArea = Collider2d;
        }

        if (type == ObjType.cliff)
        {
            ColliderController.cliffArea.Add(Collider2d);
        }

        sorting = GetComponent<UnityEngine.Rendering.SortingGroup>();
        drag = GetComponent<ModelDrag>();

        // Every draggable object gets a DragMoveCam, added once.
        if (drag != null && GetComponent<DragMoveCam>() == null)
        {
            gameObject.AddComponent<DragMoveCam>();
        }
        box = transform.GetComponent<BoxCollider>();

        // Saved after the collider lookup but before any movement.
        StartPos = position;
        ScreenMaxY();
        EatFx = GameObject.Find("eat");
        if (!EatFx)
        {
            // The clone is renamed because Instantiate adds a suffix, and later lookups search by
            // the exact name "eat".
            EatFx = Instantiate(Resources.Load<GameObject>("eat"));
            EatFx.name = "eat";
            system = EatFx.GetComponent<ParticleSystem>();
        }
        item = GetComponent<ScrollItem>();
        if (GetComponent<DragonBones.UnityArmatureComponent>() != null)
        {
            IsDragon = true;
        }
        GetGround();
        // After each scene load, non-human objects look up the Ground again so linearEquation
        // belongs to the current scene.
        sceneContrl.LoadedScene.AddListener(() =>
        {
            if (type != ObjType.human)
            {
                GetGround();
            }

        });
        if (type == ObjType.food)
        {
            food = GetComponent<Food>();
        }
        IEnumeratorCenter.StartCoroutineTask(_Awake);
    }


    /// <summary>
    /// Connects the drag events: begin lifts the object out of its parent and draws it on top, over
    /// restores it and runs SortingObj, and drag moves the characters' hands toward food and other
    /// items.
    /// </summary>
    private void Start()
    {
        moveCamera = sceneContrl.moveCamera;
        if (drag != null)
        {
            drag.BeginEvent.AddListener(() =>
            {
                // Starting a new drag resets the SetVessels loop guard.
                SetVesselsCount = 0;
                // The int overload of Random.Range excludes the upper bound, so one of the sound
                // ids 22 to 25 is played.
                AudionManager.GetInstance().PlaySound(Random.Range(22, 26), true);
                if (type == ObjType.clothes && sprites.Length != 0)
                {
                    // Clothes with sprites show index 1 while held and index 0 when released, so a
                    // non-empty array needs at least two entries.
                    Sr.sprite = sprites[1];
                }
                if (sorting != null)
                {
                    // 50 keeps the held object drawn above the others until the drop sets order
                    // back to 0.
                    sorting.sortingOrder = 50;
                }
                if (transform.parent != null)
                {
                    // Objects under "Grid" keep their parent while dragged; all others are
                    // detached through SetNullParent.
                    if (transform.parent.name != "Grid")
                    {
                        SetNullParent();
                    }
                }
                else
                {
                    SetNullParent();
                }
                if (Character != null)
                {
                    Character.SmileFace(0);
                }
                for (int i = 0; i < SRs.Count; i++)
                {
                    SRs[i].maskInteraction = SpriteMaskInteraction.None;
                }

            });
            drag.OverEvent.AddListener(() =>
            {
                if (type == ObjType.clothes && sprites.Length != 0)
                {
                    Sr.sprite = sprites[0];
                }
                if (Character != null)
                {
                    Character.GeneralFace();
                }
                SortingObj();
            });
            drag.DragEvent.AddListener(() =>
            {
                //改变角色手的位置
                if (type == ObjType.other || type == ObjType.food || type == ObjType.other_2)
                {
                    for (int i = 0; i < ColliderController.Characters.Count; i++)
                    {
                        ColliderController.Characters[i].StretchOut_Hand(position);
                    }
                }

            });
        }
    }

    /// <summary>
    /// For clothes, drag is assumed to be assigned; it stays off while any parent has a FitScroll
    /// and turns on once the item leaves it.
    /// </summary>
    void Update()
    {
        if (ObjType.clothes == type)
        {
            drag.enabled = GetComponentInParent<FitScroll>() == null; //判断物体集合的容器
        }
    }

    /// <summary>
    /// 该方法增加碰撞器
    /// </summary>
    IEnumerator AwakeProperty()
    {
        // Only objects whose children are at these exact paths get hand and head containers; for
        // all others lefthand is null and nothing is added.
        Transform lefthand = transform.Find("LArm/CLArm");
        Transform righthand = transform.Find("RArm/CRArm");
        Transform head = transform.Find("Head");

        BoxCollider2D left = null;
        BoxCollider2D right = null;

        // Humans get two 1.2 by 1.2 hand colliders, offset 0.25 left and right and 0.55 down,
        // which later act as container areas.
        if (lefthand != null && type == ObjType.human)
        {
            left = lefthand.gameObject.AddComponent<BoxCollider2D>();
            right = righthand.gameObject.AddComponent<BoxCollider2D>();

            left.offset = new Vector2(-0.25f, -0.55f);
            left.size = Vector2.one * 1.2f;
            right.offset = new Vector2(0.25f, -0.55f);
            right.size = Vector2.one * 1.2f;
        }
        // The head and hand components are added one frame after the colliders.
        yield return null;

        if (lefthand != null)
        {
            // AddComponent runs the new OrderContrl's Awake right away on an active object, so the
            // type and collider set on the next lines are assigned after that Awake has run.
            OrderContrl orderHead = head.gameObject.AddComponent<OrderContrl>();
            orderHead.type = ObjType.container;
            orderHead.Collider2d = head.GetComponent<Collider2D>();

            head.gameObject.AddComponent<Contaniner_Head>();

            // Models only get the head container; humans also get both hands, marked left and
            // right through Contaniner_Hand.
            if (type == ObjType.human)
            {
                OrderContrl orderLeftHand = lefthand.gameObject.AddComponent<OrderContrl>();
                orderLeftHand.type = ObjType.container;
                orderLeftHand.Collider2d = left;

                OrderContrl orderRightHand = righthand.gameObject.AddComponent<OrderContrl>();

                lefthand.gameObject.AddComponent<Contaniner_Hand>().isLeftHand = true;

                orderRightHand.type = ObjType.container;
                orderRightHand.Collider2d = right;

                righthand.gameObject.AddComponent<Contaniner_Hand>().isLeftHand = false;
                ColliderController.AreaList.Add(left);
                ColliderController.AreaList.Add(right);
            }
            // The head collider is registered for models and humans alike, after any hands.
            ColliderController.AreaList.Add(head.GetComponent<Collider2D>());

        }
    }
    /// <summary>
    /// Id of the food this human currently asks for; BeEaten compares it with the food's own
    /// needid.
    /// </summary>
    public int needid;
    /// <summary>
    /// Matching foods eaten; BeEaten counts it up to 3.
    /// </summary>
    public int FinishNeedCount;
    /// <summary>
    /// Started by BeEaten when a human's count reaches 3. After 40 seconds the count resets and the
    /// "tips" child is shown again, which requires that child to exist.
    /// </summary>
    public IEnumerator TimerNeedCountClear()
    {
        yield return new WaitForSeconds(40);
        FinishNeedCount = 0;
        transform.Find("tips").gameObject.SetActive(true);
        AudionManager.GetInstance().PlaySound(19, true);

    }
    /// <summary>
    /// 该方法排序渲染层方法
    /// </summary>
    void SortingObj()
    {
        IsDrag = false;
        if (type == ObjType.food)
        {
            if (food != null)
            {
                food.Synthesis();
            }
            if (BeEaten())
            {
                AudionManager.GetInstance().PlaySound(28, true);
                // Once eaten the object has been passed to destroy(), so nothing below may run for
                // it.
                return;
            }
        }

        order = 0;
        KillDotween();

        if (transform.parent != null)//判断父级是不是为空
        {
            if (transform.parent.name != "Grid") //判断父级的名字
            {
                if (OutWorldBound() == false)
                {
                    SetVessels("normal");
                }
            }
        }
        else
        {
            if (OutWorldBound() == false)
            {
                SetVessels("normal");
            }
        }
    }

    /// <summary>
    /// 这个物体的parent设置成null
    /// </summary>
    public void SetNullParent()
    {
        if (Sr != null)
        {
            Sr.maskInteraction = SpriteMaskInteraction.None;
        }
        // Stops any fall or cliff tween before the object starts following the pointer.
        KillDotween();

        List<GameObject> lists = new List<GameObject>();
        Util.CommonUtil.FindChild(transform, lists);
        gameObject.layer = 9;
        for (int i = 0; i < lists.Count; i++)
        {
            if (lists[i] != null)
            {
                lists[i].layer = 9;
            }

        }
        transform.DORotate(Vector3.zero, 0.15f);
        if (type != ObjType.human)
        {
            if (name != "ym")
            {
                transform.DOScale(Vector3.one, 0.15f);
            }
            else
            {
                transform.DOScale(new Vector3(2, 2, 1), 0.15f);
            }
        }
        SetParent(transform.root);
        transform.DORotate(Vector3.zero, 0.2f);
        if (LastParent != null)
        {
            Container container = LastParent.GetComponent<Container>();

            if (container != null)
                container.ComeOut();


        }
        // Emptying the history lets the object enter containers it was in before this pick-up.
        ClearLastParent();


    }

    /// <summary>
    /// Checks the BoxCollider against the screen edges in the order bottom, left, right, and
    /// handles only the first one it finds. The crossed edge is corrected with a 0.1 second tween
    /// whose callback runs SetVessels.
    /// </summary>
    bool OutWorldBound()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (GetBoundsBottomPoint(box.bounds).y < GameObject.Find("UICamera").GetComponent<Camera>().ViewportToWorldPoint(Vector3.zero).y)
        {
            // The shift keeps the pivot's distance above the bottom. For example, with the screen
            // bottom at -5, position.y at -5.2 and the bounds bottom at -6, the target is -5 + 0.8
            // = -4.2, so the bottom lands on -5.
            float Yposition = GameObject.Find("UICamera").GetComponent<Camera>().ViewportToWorldPoint(Vector3.zero).y + (transform.position.y - GetBoundsBottomPoint(box.bounds).y);

            transform.DOMoveY(Yposition, 0.1f).OnComplete(() =>
            {
                SetVessels("OutWorldBound");
            });
            return true;
        }
        // The test uses the camera rig's Left limit, but the target X uses Camera.main's left
        // viewport edge, so the left side of the bounds ends up at the visible edge.
        if (GetBoundsLeftPoint(box.bounds).x < moveCamera.Left)
        {
            float Xposition = Camera.main.ViewportToWorldPoint(Vector3.zero).x + (transform.position.x - GetBoundsLeftPoint(box.bounds).x);

            transform.DOMoveX(Xposition, 0.1f).OnComplete(() =>
            {
                SetVessels("OutWorldBound");
            });
            return true;
        }
        if (GetBoundsRightPoint(box.bounds).x > moveCamera.Right)
        {
            float Xposition = Camera.main.ViewportToWorldPoint(Vector3.one).x + (transform.position.x - GetBoundsRightPoint(box.bounds).x);

            transform.DOMoveX(Xposition, 0.1f).OnComplete(() =>
            {
                SetVessels("OutWorldBound");
            });
            return true;
        }
        return false;
    }

    /// <summary>
    /// 放落地面方法
    /// </summary>
    public void SetVessels(string who)
    {
        // The callbacks that lead here can fire after the object was destroyed; Unity's overloaded
        // == makes this test true then.
        if (this == null) { return; }
        KillDotween();
        SetVesselsCount++;

        // Objects under "Grid" keep their layer and order; all others return to the Default layer
        // with order 0. transform.parent must not be null here.
        if (transform.parent.name != "Grid")
        {
            List<GameObject> lists = new List<GameObject>();
            CommonUtil.FindChild(transform, lists);//记住这个选择方法
            gameObject.layer = LayerMask.NameToLayer("Default");
            for (int i = 0; i < lists.Count; i++)
            {
                lists[i].layer = LayerMask.NameToLayer("Default");
            }
            order = 0;
        }
        if (Character)
        {
            Character.Init();
        }
        if (type == ObjType.seed)
        {
            transform.eulerAngles = Vector3.zero;
        }



        if (box)
        {
            // The 3D box is flattened to 0.2 deep on every drop.
            box.size = new Vector3(box.size.x, box.size.y, 0.2f);
        }
        float Y = linearEquation.FutureYAboutGround(GetBoundsBottomPoint(bounds()));
        // After more than 9 calls since the last drag start, the object goes straight to the
        // ground without any container or cliff checks, which ends chains such as cliff-to-cliff
        // hops.
        if (SetVesselsCount > 9)
        {
            Debug.LogError("死循环！！！！！！！！！！" + name);
            SetParent(GameObject.FindGameObjectWithTag("Ground").transform);
            transform.DORotate(Vector3.zero, 0.15f);
            LastParent = linearEquation.transform;
            if (float.IsNegativeInfinity(Y))//在地面上
            {
                Falled(new Vector3(transform.position.x, transform.position.y, SortingOrder(GetBoundsBottomPoint(box.bounds))), Y);
            }
            else//不在地面上
            {
                Falled(new Vector3(transform.position.x, Y + Height() / 2 + (transform.position.y - box.bounds.center.y), SortingOrder(Vector2.up * Y)), Y);
            }
            return;

        }

        if (type == ObjType.clothes)
        {
            // A garment that was put on a human by Dressed is done; one that fits nobody goes on
            // to the normal placement.
            if (TakeThing())
            {
                return;
            }

        }

        Container Area = CanMoveArea();
        print(Area + "_____________tf" + who + SetVesselsCount);

        if (Area != null)
        {
            print(Y + "ToGroundY" + who);
            // Desk, hand and head containers take the object at once, whatever the ground height.
            if (Area.GetComponent<Container_Desk>() != null || Area.GetComponent<Contaniner_Hand>() != null || Area.GetComponent<Contaniner_Head>() != null)
            {
                if (Area.GetComponent<Container_Desk>() != null)
                    Area.GetComponent<Container_Desk>().ComeIn(LastParent, this);

                if (Area.GetComponent<Contaniner_Head>() != null)
                    Area.GetComponent<Contaniner_Head>().ComeIn(LastParent, this);

                if (Area.GetComponent<Contaniner_Hand>() != null)
                    Area.GetComponent<Contaniner_Hand>().ComeIn(LastParent, this);

                return;
            }
            if (float.IsNegativeInfinity(Y) == false)
            {
                // The object goes into the container when its bottom is closer to the container's
                // bottom than to the ground line. For example, a bottom at 2 with the ground at -1
                // (distance 3) and the container bottom at 0.5 (distance 1.5) picks the container.
                float closeDistance = Mathf.Abs(GetBoundsBottomPoint(bounds()).y - GetBoundsBottomPoint(Area.MyselfOrder.Collider2d.bounds).y);//判断父级的位置是否偏上;
                if (Mathf.Abs(GetBoundsBottomPoint(bounds()).y - Y) > closeDistance)
                {
                    Area.ComeIn(LastParent, this);
                    return;
                }

                if (OnCliff())
                {
                    Debug.Log("进悬崖了！");
                    return;
                }

                // Containers with weight 15 or more take the object even when the ground is
                // nearer.
                if(Area.weight >= 15)
                {
                    Area.ComeIn(LastParent, this);
                    return;
                }

                // Here the object lies above the ground nearer than any container, so it falls to
                // the ground with its depth set from the landing height.
                SetParent(GameObject.FindGameObjectWithTag("Ground").transform);
                transform.DORotate(Vector3.zero, 0.15f);

                if (float.IsNegativeInfinity(Y))//在地面上
                {
                    float order = SortingOrder(Vector2.up * bounds().min.y);
                    transform.position = new Vector3(position.x, position.y, order);
                    Falled(new Vector3(transform.position.x, Y + position.y - bounds().min.y, order), Y);
                }
                else//不在地面上
                {
                    float order = SortingOrder(Vector2.up * Y);
                    transform.position = new Vector3(position.x, position.y, order);
                    Falled(new Vector3(transform.position.x, Y + position.y - bounds().min.y, order), Y);
                }
                return;
            }
            else
            {
                print(who + "进来这里？" + SetVesselsCount + Area.name);
                if (Area == null)
                {
                    Debug.LogError(Area + "这个容器是假的");
                }
                Area.ComeIn(LastParent, this);
                return;
            }

        }
        else
        {
            if (OnCliff())
            {
                return;
            }
        }

        // Fallback with no container: reparent under the object tagged "Ground" and record that
        // ground as the last parent.
        SetParent(GameObject.FindGameObjectWithTag("Ground").transform);
        transform.DORotate(Vector3.zero, 0.15f);
        LastParent = linearEquation.transform;
        print(Y);

        if (float.IsNegativeInfinity(Y))//在地面上
        {
            // Already on the ground: the fall only updates Z and moves Y to where it already is.
            Falled(new Vector3(transform.position.x, transform.position.y, SortingOrder(GetBoundsBottomPoint(bounds()))), Y);
        }
        else//不在地面上
        {
            // The target keeps the pivot's offset from the bounds bottom so the bottom lands on Y.
            // For example, position.y 3 and min.y 2 with Y at -1 give a target of 0.
            Falled(new Vector3(transform.position.x, Y + (transform.position.y - bounds().min.y), SortingOrder(Vector2.up * Y)), Y);
        }
    }



    /// <summary>
    /// 父级设置
    /// </summary>
    /// <param name="parent"></param>
    public void SetParent(Transform parent)
    {
        transform.SetParent(parent);
    }
    /// <summary>
    /// 该方法用于选择显示或关闭对象
    /// </summary>
    /// <param name="Active"></param>
    public void SetActive(bool Active)
    {
        gameObject.SetActive(Active);
    }
    /// <summary>
    /// 获取对象的孩子
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Transform GetChild(int index)
    {
        return transform.GetChild(index);
    }

    /// <summary>
    /// Records a placement; the history keeps CanMoveArea and Dressed from choosing the same parent
    /// again until the next pick-up.
    /// </summary>
    public void SetLastParent(Transform tf)
    {
        LastParent = tf;
        if (LastParents.Contains(tf) == false)
        {
            LastParents.Add(tf);
        }
    }

    bool InLastParentsList(Transform tf)
    {
        if (LastParents.Contains(tf))
        {
            return true;

        }
        return false;
    }

    public void ClearLastParent()
    {
        LastParent = null;
        LastParents.Clear();
    }






    /// <summary>
    /// 这个方法用于适应衣服的Box
    /// </summary>
    public void FitBox()
    {
        Destroy(box);
        drag.box = box = gameObject.AddComponent<BoxCollider>();
    }




    //自动落地
    /// <summary>
    /// 自动下落方法
    /// </summary>
    /// <param name="vector"></param>
    public void Falled(Vector3 vector)
    {
        FalledTween.Kill(false);

        FalledTween = null;

        if (FalledTween == null)//就是不知道为什么会跳动
        {
            FalledTween = transform.DOMove(vector, Mathf.Sqrt(Mathf.Abs(bounds().center.y - vector.y) / 2)).SetEase(Ease.OutCirc);
        }
    }
    /// <summary>
    /// Same fall, but the target is changed into Parent's local space and tweened with DOLocalMove,
    /// so it follows the parent if the parent moves.
    /// </summary>
    public void Falled(Vector3 vector, Transform Parent, Ease ease = Ease.OutCirc)
    {
        Vector3 localPos = Parent.InverseTransformPoint(vector);
        FalledTween.Kill(false);

        FalledTween = null;

        if (FalledTween == null)//就是不知道为什么会跳动
        {
            FalledTween = transform.DOLocalMove(localPos, Mathf.Sqrt(Mathf.Abs(bounds().center.y - vector.y) / 2)).SetEase(ease);
        }
    }
    /// <summary>
    /// Used by SetVessels: sets Z at once so the depth is correct during the fall, then tweens only
    /// Y. The Y parameter is not read.
    /// </summary>
    private void Falled(Vector3 vector, float Y)
    {
        FalledTween.Kill(false);

        FalledTween = null;
        transform.position = new Vector3(transform.position.x, transform.position.y, vector.z);
        print("调用这个方法了判断一下FalledTween" + FalledTween);
        if (FalledTween == null)//就是不知道为什么会跳动
        {
            print(vector.y);
            FalledTween = transform.DOMoveY(vector.y, Mathf.Sqrt(Mathf.Abs(bounds().center.y - vector.y) / 2)).SetEase(Ease.OutCirc);
        }
    }


    /// <summary>
    /// 该方法判断对象是否在悬崖
    /// </summary>
    /// <returns></returns>

    bool OnCliff()
    {
        if (Collider2d)
            Collider2d.enabled = false;

        Vector3 Center = GetBoundsBottomPoint(bounds());
        RaycastHit2D[] rightInfo = Physics2D.RaycastAll(Center, Vector3.left);
        RaycastHit2D[] leftInfo = Physics2D.RaycastAll(Center, Vector3.right);
        RaycastHit2D[] upInfo = Physics2D.RaycastAll(Center, Vector2.up);
        RaycastHit2D[] downInfo = Physics2D.RaycastAll(Center, Vector2.down);


        Collider2D CliffArea = null;
        bool isOnCliff = false;

        for (int i = 0; i < rightInfo.Length; i++)
        {
            // A hit at distance 0 means the ray started inside that collider, which is how the
            // code finds the point inside a cliff area. The four directions are only checked until
            // one finds a cliff.
            if (rightInfo[i].distance == 0 && ColliderController.cliffArea.Contains(rightInfo[i].collider))
            {
                isOnCliff = true;
                CliffArea = rightInfo[i].collider;
                break;
            }
        }

        for (int i = 0; i < leftInfo.Length; i++)
        {
            if (isOnCliff)
            {
                break;
            }
            if (leftInfo[i].distance == 0 && ColliderController.cliffArea.Contains(leftInfo[i].collider))
            {
                isOnCliff = true;
                CliffArea = leftInfo[i].collider;
                break;
            }
        }
        for (int i = 0; i < upInfo.Length; i++)
        {
            if (isOnCliff)
            {
                break;
            }
            if (upInfo[i].distance == 0 && ColliderController.cliffArea.Contains(upInfo[i].collider))
            {
                isOnCliff = true;
                CliffArea = upInfo[i].collider;
                break;
            }
        }
        for (int i = 0; i < downInfo.Length; i++)
        {
            if (isOnCliff)
            {
                break;
            }
            if (downInfo[i].distance == 0 && ColliderController.cliffArea.Contains(downInfo[i].collider))
            {
                isOnCliff = true;
                CliffArea = downInfo[i].collider;
                break;
            }
        }

        float Distance = float.MaxValue;

        Vector2 ClosePos = Vector2.zero;
        //获取物体应该进入的方位
        if (isOnCliff && CliffArea != null)
        {
            // The cliff's child transforms are the landing spots, and ClosePos is updated before
            // Distance, so it ends on the closest child. With no children the target stays
            // Vector2.zero.
            for (int i = 0; i < CliffArea.transform.childCount; i++)
            {
                float dis = Vector2.Distance(CliffArea.transform.GetChild(i).position, position);
                if (Distance > dis)
                {
                    ClosePos = CliffArea.transform.GetChild(i).position;
                }

                //使用这个方法找到该位置
                Distance = Distance > dis ? dis : Distance;
            }

            // Speed is 6 units per second; a spot 3 units away is reached in 0.5 seconds.
            Cliff = transform.DOMove(ClosePos, Vector2.Distance(ClosePos, transform.position) / 6).OnComplete(() =>
            {
                SetVessels("Cliff");
            });
        }

        if (Collider2d)
            Collider2d.enabled = true;

        return isOnCliff;
    }

    /// <summary>
    /// 该方法用于判断人类是否可以拿衣服
    /// </summary>
    /// <returns></returns>
    bool TakeThing()
    {
        BoxCollider box = GetComponent<BoxCollider>();

        List<OrderContrl> humanList = new List<OrderContrl>();
        for (int i = 0; i < ColliderController.AreaList.Count; i++)
        {
            if (ColliderController.AreaList[i] != null)
            {
                OrderContrl orderContrl = ColliderController.AreaList[i].GetComponentInParent<OrderContrl>();
                if (orderContrl != null)
                {
                    if (orderContrl.type == ObjType.human || orderContrl.type == ObjType.model)
                    {
                        if (orderContrl.CanTakeThing == true)
                        {
                            if (orderContrl.enabled == true)
                            {
                                humanList.Add(orderContrl);
                            }
                        }
                    }
                }
            }

        }
        if (Dressed(humanList))
        {
            return true;
        }
        return false;

    }
    /// <summary>
    /// 这个是换装方法
    /// </summary>
    /// <param name="humanList"></param>
    /// <returns></returns>
    bool Dressed(List<OrderContrl> humanList)
    {
        if (!cloth.Cloths_Dic.ContainsKey(name))
        {
            Debug.LogError("No Have Clothes!");
            Debug.LogError(string.Format("name{0}cloth.Cloths_Dic.Count{1}换装失败！！！", name, cloth.Cloths_Dic.Count));
            return false;

        }

        string csName = cloth.Cloths_Dic[name].clothDataDic["Body"].name;
        print(csName);
        // The sprite folder is the Body sprite name up to its first underscore; for example
        // "abc_01" loads "yifu/abc". With no underscore, Remove(-1) throws
        // ArgumentOutOfRangeException.
        int pos = csName.IndexOf("_");

        csName = csName.Remove(pos);


        Sprite[] sprites = Resources.LoadAll<Sprite>("yifu/" + csName);

        // Every human and model in the scene is added too, after the area-based ones, so a human
        // can appear twice in the list.
        OrderContrl[] orderControls = FindObjectsOfType<OrderContrl>();

        for (int i = 0; i < orderControls.Length; i++)
        {
            if (orderControls[i].type == ObjType.model || orderControls[i].type == ObjType.human)
            {
                humanList.Add(orderControls[i]);
            }
        }

        for (int i = 0; i < humanList.Count; i++)
        {
            Transform t = humanList[i].transform;

            if (Vector2.Distance(position, humanList[i].transform.Find("Body").position) < 0.9f && !InLastParentsList(t))//这个方法根据衣服的Pivot来看
            {
                print(name + "$$$$" + GetInstanceID());
                ClothDataDic clothData = cloth.Cloths_Dic[name];//获取图片资源的数据
                for (int i2 = 0; i2 < t.childCount; i2++)
                {
                    string name = t.GetChild(i2).name;
                    Transform child = t.GetChild(i2);
                    if (name == "LArm" || name == "RArm" || name == "LLeg" || name == "RLeg")
                    {
                        if (clothData.clothDataDic.ContainsKey(name))
                        {
                            child.GetChild(1).localPosition = clothData.clothDataDic[name].Pos;
                            child.GetChild(1).GetComponent<SpriteRenderer>().sprite = GetClothSprite(sprites, clothData.clothDataDic[name].name);
                            child.GetChild(1).GetComponent<SpriteRenderer>().color = Color.white;

                        }
                        else
                        {
                            // Color.clear hides the worn layer without destroying it.
                            child.GetChild(1).GetComponent<SpriteRenderer>().color = Color.clear;
                        }
                    }


                    if (name == "Body")
                    {
                        if (clothData.clothDataDic.ContainsKey(name))
                        {
                            child.GetChild(0).localPosition = clothData.clothDataDic[name].Pos;

                            child.GetChild(0).GetComponent<SpriteRenderer>().sprite = GetClothSprite(sprites, clothData.clothDataDic[name].name);
                            child.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
                        }
                        else
                        {
                            child.GetChild(0).GetComponent<SpriteRenderer>().color = Color.clear;
                        }
                    }
                }


                    Transform p = humanList[i].transform.GetChild(humanList[i].transform.childCount - 1);

                    print("判断换装成功！！ ");
                    // The garment becomes a hidden child of the human and is logged as its last
                    // parent.
                    transform.SetParent(humanList[i].transform);
                SetLastParent(humanList[i].transform);

                    SetActive(false);

               print(p);

               OrderContrl clothcontrl= p.GetComponent<OrderContrl>();
                    // If that last child is a clothes object whose name contains "yi", it is shown
                    // again, moved to the human's lower bound, returned to the root and dropped
                    // through SetVessels.
                    if (p.name.Contains("yi") && clothcontrl != null && clothcontrl.type == ObjType.clothes)
                    {
                         p.gameObject.SetActive(true);
                         p.DOMove(humanList[i].bounds().min, 0.3f);
                         p.SetParent(transform.root);
                         p.GetComponent<OrderContrl>().SetVessels("ChangeCloth");
                    }
                    // The previous change effect of this object is stopped first, so only one runs
                    // per garment at a time.
                    IEnumeratorCenter.StopCoroutineTask(PlayChangeClothFx);
                    PlayChangeClothFx = SceneContrl.PlayChangeClothFx(t.position);
                    IEnumeratorCenter.StartCoroutineTask(PlayChangeClothFx);
                    AudionManager.GetInstance().PlaySound(5, true);
                    

                    return true;
            
            }
        }
        print("换装失败" + humanList.Count);
        return false;

    }

    #region 碰撞体积方法






    /// <summary>
    /// linearEquation comes from a "Ground" child of the top transform; SortingOrder,
    /// GetMoveYDistance and SetVessels need it set.
    /// </summary>
    public void GetGround()
    {
        Transform g = transform.root.Find("Ground");
        if (g != null)
        {
            linearEquation = g.GetComponent<LinearEquation>();
        }
    }

    /// <summary>
    /// Linear search by exact sprite name; null when no sprite matches, which leaves the part's
    /// renderer with no sprite.
    /// </summary>
    Sprite GetClothSprite(Sprite[] sprites, string name)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name == name)
            {
                print(sprites[i]);
                return sprites[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Bottom-left corner of the LArm's first child sprite; without an LArm the result is a vector
    /// of negative infinities, which callers can test for.
    /// </summary>
    public Vector3 GetLeftHand()
    {
        Transform lefthand = transform.Find("LArm");
        if (lefthand != null)
        {
            return lefthand.GetChild(0).GetComponent<SpriteRenderer>().bounds.min;
        }
        Debug.LogError(name + "没有手");
        return new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);

    }

    /// <summary>
    /// Bottom-right corner of the RArm's first child sprite, with the same negative-infinity result
    /// when there is no arm.
    /// </summary>
    public Vector3 GetRightHand()
    {
        Transform righthand = transform.Find("RArm");
        if (righthand != null)
        {
            return GetBoundsRightBottomPoint(righthand.GetChild(0).GetComponent<SpriteRenderer>().bounds);
        }
        Debug.LogError(name + "没有手");
        return new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);

    }

    /// <summary>
    /// Top-center of the head's BoxCollider2D; a Head without that collider is only logged before
    /// its bounds are read.
    /// </summary>
    public Vector3 GetHead()
    {
        Transform head = transform.Find("Head");
        if (head != null)
        {
            if (head.GetComponent<BoxCollider2D>() == null)
            {
                Debug.Log("头上没有box" + name);
            }
            return GetBoundsTopPoint(head.GetComponent<BoxCollider2D>().bounds);
        }
        return new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);

    }

    /// <summary>
    /// MoveDistance below zero, including the default negative infinity, means the sprite's own
    /// position is used; otherwise the point is lowered by MoveDistance before computing the depth.
    /// </summary>
    float SortingOrder(SpriteRenderer sr = null, float MoveDistance = float.NegativeInfinity)
    {
        if (sr == null)
            return float.NegativeInfinity;
        if (MoveDistance < 0)
        {
            return SortingOrder(sr.transform.position);
        }
        return SortingOrder(new Vector2(sr.transform.position.x, sr.transform.position.y - MoveDistance));
    }

    /// <summary>
    /// With a non-negative MoveDistance the result is the parent's Z, or negative infinity when the
    /// lowered point would have a depth of 0 or less.
    /// </summary>
    float SortingOrder(Transform Parent, SpriteRenderer sr = null, float MoveDistance = float.NegativeInfinity)
    {
        if (sr == null)
            return float.NegativeInfinity;

        if (MoveDistance < 0)
        {
            return SortingOrder(sr.transform.position);
        }
        else
        {
            if (SortingOrder(new Vector2(sr.transform.position.x, sr.transform.position.y - MoveDistance)) <= 0)
            {
                return float.NegativeInfinity;
            }

        }
        return Parent.position.z;
    }

    /// <summary>
    /// Depth from height: one minus a tenth of the distance to the cached screen top, plus the
    /// ground's offset. For example, with the top at 5 a point at y=2 gets 1 − 3/10 = 0.7 plus the
    /// offset, so the value falls as y goes further from the top.
    /// </summary>
    public float SortingOrder(Vector2 Position)
    {
        return (1 - Mathf.Abs(Position.y - ScreenMaxY()) / 10) + linearEquation.OffsetZ(Position, this);
    }

    public void SetOrderOfZ(SpriteRenderer sr = null, Transform Parent = null)
    {
        print("SetOrderOfZ该方法执行了！！！");
        if (sr == null)
        {
            return;
        }

        float order = 0;
        float MoveYDistance = GetMoveYDistance(sr);
        if (Parent == null)
        {
            order = SortingOrder(sr, MoveYDistance);
        }
        else
        {
            order = SortingOrder(Parent, sr, MoveYDistance);
        }
        // Negative results, including the negative-infinity markers, leave Z unchanged.
        if (order < 0)
        {
            return;
        }
        transform.position = new Vector3(transform.position.x, transform.position.y, order);
        print(sr.transform.position + "本地坐标" + transform.localPosition);
    }

    /// <summary>
    /// With gravity, depth comes from the parent's position when one is given, otherwise from the
    /// bottom of the object's bounds.
    /// </summary>
    public void SetOrderOfZ(SpriteRenderer sprite, bool UseGravity, Transform Parent = null)
    {
        if (UseGravity == false)
        {
            SetOrderOfZ(sprite, Parent);
            return;
        }
        float order = 0;
        if (Parent != null || Parent == transform.root)
        {
            order = SortingOrder(Parent.position);
        }
        else
        {
            order = SortingOrder(GetBoundsBottomPoint(bounds()));
        }
        transform.position = new Vector3(transform.position.x, transform.position.y, order);
    }

    /// <summary>
    /// Measured from sceneContrl's MainCamera on the first call only; every later call and every
    /// instance gets that first value.
    /// </summary>
    public float ScreenMaxY()
    {
        float maxz = sceneContrl.MainCamera.GetComponent<Camera>().ViewportToWorldPoint(Vector2.one).y;
        if (float.IsNegativeInfinity(_ScreenMaxY))
        {
            _ScreenMaxY = maxz;
        }
        return _ScreenMaxY;
    }

    /// <summary>
    /// Same caching as ScreenMaxY, but measured from Camera.main.
    /// </summary>
    public float ScreenMinY()
    {
        float minz = Camera.main.ViewportToWorldPoint(Vector2.zero).y;
        if (float.IsNegativeInfinity(_ScreenMinY))
        {
            _ScreenMinY = minz;
        }
        return _ScreenMinY;
    }
    /// <summary>
    /// Starts with the distance down to the ground line and, when that is positive, lowers it to
    /// the nearest positive distance to any area whose horizontal range covers the renderer's X.
    /// With no registered areas the ground distance is returned as it is.
    /// </summary>
    public float GetMoveYDistance(SpriteRenderer sr)
    {
        float Y = linearEquation.FutureYAboutGround(GetBoundsBottomPoint(bounds(), linearEquation.transform));



        if (ColliderController.AreaList.Count == 0)
        {
            return Y;
        }
        float ClosestDistance = 0;

        if (Y > 0)
        {
            for (int i = 0; i < ColliderController.AreaList.Count; i++)
            {
                Bounds b = ColliderController.AreaList[i].bounds;
                if (b.Contains(new Vector3(sr.transform.position.x, ColliderController.AreaList[i].bounds.center.y, ColliderController.AreaList[i].bounds.center.z)))
                {
                    ClosestDistance = CanMoveArea(bounds(), ColliderController.AreaList[i]);
                    if (Y < 0)
                    {
                        Y = ClosestDistance;
                    }
                    else if (Y > ClosestDistance)
                    {
                        Y = ClosestDistance;
                    }
                }
            }
        }
        return Y;
    }
    /// <summary>
    /// 这个方法用途：判断该物体是不是被吃了
    /// </summary>
    /// <returns></returns>
    public bool BeEaten()
    {
        if (this == null)
        {
            return true;
        }
        OrderContrl[] ocs = FindObjectsOfType<OrderContrl>();
        for (int i = 0; i < ocs.Length; i++)
        {
            if (ocs[i].type == ObjType.human)
            {
                Transform Head = ocs[i].transform.Find("Head");
                Transform Mouth = ocs[i].transform.Find("Mouth");
                // Humans without a Head collider are skipped with an error.
                if (Head == null || Head.GetComponent<Collider2D>() == null)
                {
                    Debug.LogError(ocs[i] + "空");
                    continue;
                }
                if (Intersects(bounds(), ocs[i].bounds(), transform, Head))
                {
                    if (Mouth != null)
                    {
                        if (Vector2.Distance(Mouth.position, transform.position) < 0.4f)
                        {
                            if (ocs[i].Character != null)
                            {
                                ocs[i].Character.EatFace();
                            }





                            system = GameObject.Find("eat").GetComponent<ParticleSystem>();
                            system.transform.position = Head.position;
                            system.Play();
                            // With no Food component the null-conditional gives null, which never
                            // equals an int, so no request is counted.
                            if (food?.needid == ocs[i].needid)
                            {
                                // Request counting needs the human to sit in a Container; the next
                                // wanted id is drawn from that container's foodids list.
                                Container container = ocs[i].transform.parent.GetComponent<Container>();
                                if (container != null)
                                {
                                    ocs[i].FinishNeedCount++;
                                    Debug.LogError(string.Format("FinishNeedCount{0}", ocs[i].FinishNeedCount));
                                    Transform tips = ocs[i].transform.Find("tips");
                                    if (tips != null)
                                    {
                                        ocs[i].needid = container.foodids[UnityEngine.Random.Range(0, container.foodids.Count)];
                                        tips.GetChild(0).GetComponent<SpriteRenderer>().sprite = HawkerStallsEvents.needsprites[ocs[i].needid];
                                        // Tips stay visible for the first two matches; the third
                                        // hides them and starts the 40-second reset.
                                        tips.gameObject.SetActive(ocs[i].FinishNeedCount < 3);
                                        if (ocs[i].FinishNeedCount < 3)
                                        {
                                            AudionManager.GetInstance().PlaySound(19, true);
                                        }
                                        if (ocs[i].FinishNeedCount == 3)
                                        {
                                            IEnumeratorCenter.StartCoroutineTask(ocs[i].TimerNeedCountClear());
                                        }
                                    }
                                }
                            }

                            destroy();

                            return true;
                        }
                    }
                    else
                    {
                        system = GameObject.Find("eat").GetComponent<ParticleSystem>();
                        system.transform.position = Head.position;
                        system.Play();
                        // This path without a mouth reads food without a null test and picks the
                        // next id from all needsprites rather than from a container.
                        if (food.needid == ocs[i].needid)
                        {
                            ocs[i].FinishNeedCount++;
                            Debug.LogError(string.Format("FinishNeedCount{0}", ocs[i].FinishNeedCount));
                            Transform tips = ocs[i].transform.Find("tips");
                            if (tips != null)
                            {
                                ocs[i].needid = UnityEngine.Random.Range(0, HawkerStallsEvents.needsprites.Count);
                                tips.GetChild(0).GetComponent<SpriteRenderer>().sprite = HawkerStallsEvents.needsprites[ocs[i].needid];
                                tips.gameObject.SetActive(ocs[i].FinishNeedCount < 3);
                                if (ocs[i].FinishNeedCount == 3)
                                {
                                    IEnumeratorCenter.StartCoroutineTask(ocs[i].TimerNeedCountClear());
                                }
                            }

                        }
                        destroy();
                        return true;
                    }
                }
            }

        }
        return false;

    }

    #region 计算覆盖区域的最近区域方法与对象在那区域方法


    /// <summary>
    /// 计算Y轴可以移动的距离
    /// </summary>
    /// <param name="bounds"></param>
    /// <param name="collider2D"></param>
    /// <returns></returns>
    public float CanMoveArea(Bounds bounds, Collider2D collider2D = null)
    {
        float move = float.NegativeInfinity;
        if (collider2D != null && collider2D.bounds != bounds)
        {
            float max = GetBoundsBottomPoint(bounds).y;
            float min = GetBoundsBottomPoint(collider2D.bounds).y;
            if (max > min)
            {
                move = max - min;
            }
        }
        else
        {
            Debug.LogError(collider2D + "!！！！！" + bounds);
        }

        return move;
    }
    /// <summary>
    /// 该方法用于判断物体应该摆在哪里
    /// </summary>
    /// <returns></returns>
    Container CanMoveArea()
    {
        int index = -1;
        float distance = float.MinValue;
        List<Container> Containers = new List<Container>();
        for (int i = 0; i < ColliderController.AreaList.Count; i++)
        {
            Collider2D collider = ColliderController.AreaList[i];
            print(CommonUtil.ColorFormat(Color.green, "count" + ColliderController.AreaList.Count + collider));

            if (collider != null)
            {
                OrderContrl Obj = collider.GetComponent<OrderContrl>();
                print(string.Format("1  {0}  2  {1}  3  {2}  4   {3}5", Obj, Obj?.type, !InLastParentsList(collider.transform), Obj?.gameObject.activeInHierarchy) + string.Format("{0}", !collider.transform.IsChildOf(transform)));

                if (Obj != null && Obj.type == ObjType.container && Obj.transform != LastParent && !InLastParentsList(collider.transform) && Obj.gameObject.activeInHierarchy && !collider.transform.IsChildOf(transform))
                {
                    Container change = collider.GetComponent<Container>();
                    print(collider.bounds.Contains(new Vector3(bounds().center.x, collider.bounds.center.y, collider.bounds.center.z)));
                    print(change.ComeIntypes.Contains(type));

                    // The point takes the collider's own center Y and Z, so only the object's
                    // center X is really tested against the area.
                    if (collider.bounds.Contains(new Vector3(bounds().center.x, collider.bounds.center.y, collider.bounds.center.z)) && change.ComeIntypes.Contains(type))
                    {
                        print(change);
                        Containers.Add(change);
                    }
                }

            }
        }

        #region 快速检查
        if (Containers.Count > 0)
        {
            // SortingContainerByWeight orders the list so index 0 is checked first by the quick
            // test.
            Containers.Sort(new SortingContainerByWeight());//从大到小
            print(Containers[0]);

            float Weight = CanMoveArea(bounds(), Containers[0].GetComponent<OrderContrl>().Collider2d);

            if (!InLastParentsList(Containers[0].transform) && Containers[0].ComeIntypes.Contains(type) && !float.IsNegativeInfinity(Weight) && Containers[0].weight > 0)
            {
                return Containers[0];

            }

        }
        #endregion

        #region 判断离自己最近的对象
        for (int i = 0; i < Containers.Count; i++)
        {
            if (Containers[i] != transform && !Containers[i].transform.IsChildOf(transform))
            {
                // distance starts at float.MinValue and stays negative until some candidate gives
                // a positive gap; after that only smaller positive gaps replace it.
                if (distance < 0)
                {
                    distance = CanMoveArea(bounds(), Containers[i].GetComponent<OrderContrl>().Collider2d);
                    if (distance > 0)
                    {
                        index = i;
                    }
                }
                else
                {
                    float d = CanMoveArea(bounds(), Containers[i].GetComponent<OrderContrl>().Collider2d);
                    if (d > 0 && distance > d)
                    {
                        distance = d;
                        index = i;
                    }
                }
                print(distance + "!!!!!!!!!!!!!!!!!!!!!");
            }

        }
        #endregion 

        print(index);
        if (index >= 0)
        {
            Bounds B = Containers[index].GetComponent<OrderContrl>().Collider2d.bounds;


            B.ClosestPoint(GetBoundsBottomPoint(box.bounds, Containers[index].transform));

            return Containers[index];

        }
        return null;


    }
    #endregion

    #region 物体相交区域方法
    //--------------------------------------------------------------------------

    /// <summary>
    /// 这个方法是判断物体是否相交
    /// </summary>
    /// <param name="A"></param>
    /// <param name="B"></param>
    /// <param name="boundA"></param>
    /// <param name="boundB"></param>
    /// <returns></returns>
    public bool Intersects(Bounds A, Bounds B, Transform boundA = null, Transform boundB = null)
    {
        if (boundA == null || boundB == null)
        {
            return false;
        }

        if (B.Contains(GetBoundsTopPoint(A, boundB))
           || B.Contains(GetBoundsBottomPoint(A, boundB))
           || B.Contains(GetBoundsLeftPoint(A, boundB))
           || B.Contains(GetBoundsRightPoint(A, boundB))
           || B.Contains(GetBoundsLeftTopPoint(A, boundB))
           || B.Contains(GetBoundsRightBottomPoint(A, boundB))
           || B.Contains(new Vector3(A.min.x, A.min.y, boundB.position.z))
           || B.Contains(new Vector3(A.max.x, A.max.y, boundB.position.z))
           || B.Intersects(A)
           || B.Contains(new Vector3(boundA.position.x, boundA.position.y, boundB.position.z)))
        {
            return true;
        }

        return false;
    }
    //-------------------------------------------------------------------------

    //边界方法

    /// <summary>
    /// 返回某个边界范围的物体的最上方的点的位置
    /// </summary>
    /// <param name="bounds">边界范围</param>
    /// <returns></returns>
    /// 
    #region 边界点方法
    public Vector2 GetBoundsTopPoint(Bounds bounds)
    {
        return new Vector2(bounds.center.x, bounds.max.y);
    }
    /// <summary>
    /// 返回某个边界范围的物体的最上方的点的位置
    /// </summary>
    /// <param name="bounds">边界范围</param>
    /// <param name="tf">物体的本身的坐标</param>
    /// <returns></returns>
    /// 
    public Vector3 GetBoundsTopPoint(Bounds bounds, Transform tf)
    {
        return new Vector3(bounds.center.x, bounds.max.y, tf.position.z);
    }
    /// <summary>
    /// 返回某个边界范围的物体的最下方的点的位置
    /// </summary>
    /// <param name="bounds">边界范围</param>
    /// <returns></returns>
    public Vector2 GetBoundsBottomPoint(Bounds bounds)
    {
        // Bottom-center point; placement code uses it as the point the object stands on.
        return new Vector2(bounds.center.x, bounds.min.y);
    }
    /// <summary>
    /// 返回某个边界范围的物体的最下方的点的位置
    /// </summary>
    /// <param name="bounds">边界范围</param>
    /// <param name="tf">物体的本身的位置</param>
    /// <returns></returns>
    /// 
    public Vector3 GetBoundsBottomPoint(Bounds bounds, Transform tf)
    {
        return new Vector3(bounds.center.x, bounds.min.y, tf.position.z);
    }
    /// <summary>
    /// 返回某个边界范围的物体的最左边的点的位置
    /// </summary>
    /// <param name="bounds">边界范围</param>
    /// <returns></returns>
    /// 
    public Vector2 GetBoundsLeftPoint(Bounds bounds)
    {
        return new Vector2(bounds.min.x, bounds.center.y);
    }
    /// <summary>
    /// 返回某个边界范围的物体的最左边的点的位置
    /// </summary>
    /// <param name="bounds">边界范围</param>
    /// <param name="tf">物体Z轴位置</param>
    /// <returns></returns>
    public Vector3 GetBoundsLeftPoint(Bounds bounds, Transform tf)
    {
        return new Vector3(bounds.min.x, bounds.center.y, tf.position.z);
    }
    /// <summary>
    /// 返回某个边界范围的物体的最右边的点的位置
    /// </summary>
    /// <param name="bounds">边界范围</param>
    /// <returns></returns>
    public Vector2 GetBoundsRightPoint(Bounds bounds)
    {
        return new Vector2(bounds.max.x, bounds.center.y);
    }
    /// <summary>
    /// 返回某个边界范围的物体的最右边的点的位置
    /// </summary>
    /// <param name="bounds">边界范围</param>
    /// <param name="tf">物体Z轴位置</param>
    /// <returns></returns>
    public Vector3 GetBoundsRightPoint(Bounds bounds, Transform tf)
    {
        return new Vector3(bounds.max.x, bounds.center.y, tf.position.z);
    }
    /// <summary>
    /// 返回某个边界范围的物体的左上角的点的位置
    /// </summary>
    /// <param name="bounds">边界范围</param>
    /// <returns></returns>
    public Vector2 GetBoundsLeftTopPoint(Bounds bounds)
    {
        return new Vector2(bounds.min.x, bounds.max.y);
    }
    /// <summary>
    /// 返回某个边界范围的物体的左上角的点的位置
    /// </summary>
    /// <param name="bounds">边界范围</param>
    /// <param name="tf">物体Z轴位置</param>
    /// <returns></returns>
    public Vector3 GetBoundsLeftTopPoint(Bounds bounds, Transform tf)
    {
        return new Vector3(bounds.min.x, bounds.max.y, tf.position.z);
    }
    /// <summary>
    /// 返回某个边界范围的物体的右下角的点的位置
    /// </summary>
    /// <param name="bounds">边界范围</param>
    /// <returns></returns>
    public Vector2 GetBoundsRightBottomPoint(Bounds bounds)
    {
        return new Vector2(bounds.max.x, bounds.min.y);
    }
    /// <summary>
    /// 返回某个边界范围的物体的右下角的点的位置
    /// </summary>
    /// <param name="bounds">边界范围</param>
    /// <param name="tf">物体Z轴位置</param>
    /// <returns></returns>
    public Vector3 GetBoundsRightBottomPoint(Bounds bounds, Transform tf)
    {
        return new Vector3(bounds.max.x, bounds.min.y, tf.position.z);
    }
    #endregion
    #endregion
    #region 边界区域获取与测量方法

    /// <summary>
    /// 获得范围
    /// </summary>
    /// <returns></returns>
    public Bounds bounds()
    {
        if(this == null)
        {
            return new Bounds();
        }
        _bounds = Collider2d ? Collider2d.bounds : box ? box.bounds : Sr?.bounds;
        if (type == ObjType.food)
        {
            _bounds = Sr.bounds;
        }
        if (!_bounds.HasValue)
        {
            Debug.LogError("获取不到该物品的bounds");
            _bounds = new Bounds();
        }

        return (Bounds)_bounds;
    }
    /// <summary>
    /// 返回该类型的物体宽度
    /// </summary>
    /// <returns></returns>
    public float Width()
    {
        return bounds().max.x - bounds().min.x;
    }
    /// <summary>
    /// 返回该类型的物体高度
    /// </summary>
    /// <returns></returns>
    public float Height()
    {
        return box.bounds.max.y - box.bounds.min.y;
    }
    #endregion
    #region Dotween关闭方法
    /// <summary>
    /// Kill(false) stops these tweens without completing them, so their OnComplete callbacks do not
    /// run. The cliff tween's SetVessels callback is dropped that way. The unnamed tweens started
    /// in OutWorldBound are not held in these fields.
    /// </summary>
    public void KillDotween()
    {
        if (FalledTween != null)
        {
            FalledTween.Kill(false);

            FalledTween = null;
        }
        if (PutTweener1 != null)
        {
            PutTweener1.Kill(false);
            PutTweener1 = null;
        }
        if (PutTweener2 != null)
        {
            PutTweener2.Kill(false);
            PutTweener2 = null;
        }
        if (PutTweener3 != null)
        {
            PutTweener3.Kill(false);
            PutTweener3 = null;
        }
        if (Cliff != null)
        {
            Cliff.Kill(false);
            Cliff = null;
        }
    }
    #endregion

    /// <summary>
    /// 执行Destory方法并且获得资源消除粒子特效
    /// </summary>
    /// <param name="isdestroy"></param>
    public void _destroy(bool isdestroy = true)
    {
        if (!isdestroy)
        {
            return;
        }


        system = GameObject.Find("eat").GetComponent<ParticleSystem>();

        system.transform.position = position;
        system.Play();
        destroy();
    }
    #endregion
}
