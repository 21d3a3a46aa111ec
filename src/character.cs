/*
 * Drives a draggable human's limbs and face. While ModelDrag reports a press, Update turns both
 * arms and legs in proportion to the finger's horizontal movement since the previous frame. When
 * that finger's touch ends, it straightens them again. Faces are armature animations on the head;
 * any animation other than moren fades back to moren when it completes. Containers call SitDown,
 * Sleep and Init to pose the figure, and StretchOut_Hand swings the nearer hand toward a nearby
 * point.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

[DisallowMultipleComponent]//不能多次添加这个组件
public class character : MonoBehaviour
{
    public bool isclick;
    public int FingerID;
    private Vector2 LastPos, NowPos;
    private float moveLength;        //手指间的差距
    private Transform LeftHand;
    private Transform RightHand;
    private Transform LeftLeg;
    private Transform RightLeg;

    float time;//记录时间
    private DragonBones.UnityArmatureComponent UAC;
    public bool isSleep;
    bool OutHand;
    private OrderContrl contrl;
    private void Awake()
    {
        UAC = transform.Find("Head/Armature").GetComponent<DragonBones.UnityArmatureComponent>();
        // Registering in Awake means the return to moren is already wired before Start plays the
        // first face.
        UAC.AddDBEventListener(DragonBones.EventObject.COMPLETE, OnAnimationEventHandler);

        contrl = GetComponent<OrderContrl>();
    }
    void Start()
    {
        drag = GetComponent<ModelDrag>();
        LeftHand = transform.Find("LArm");
        RightHand = transform.Find("RArm");
        LeftLeg = transform.Find("LLeg");
        RightLeg = transform.Find("RLeg");

        if (UAC == null)
        {
            Debug.LogError(name + "找不到头");
        }

        // The integer Range gives a whole number from 7 to 10.
        time = Random.Range(7, 11);

        GeneralFace();
        Tips = transform.Find("tips").gameObject;
    }

    private ModelDrag drag;
    // Update is called once per frame
    void Update()
    {
        if (drag.isClick && !isclick)
        {
            FingerID = drag.FingerID;
            // LastPos is taken at the moment of the press, so the first frame's movement is
            // measured from the grab point.
            isclick = true; LastPos = Util.CommonUtil.TouchPosition(FingerID); //上一帧的位置是在人物被拖拽起来的时刻
        }
        if (isclick)
        {
            NowPos = Util.CommonUtil.TouchPosition(FingerID); //求出现在的位置
            moveLength = NowPos.x - LastPos.x;              //现在位置-之前帧位置

            // The angle is set, not added, from one frame's movement only. A finger moving 10
            // units right gives z = -4 degrees, and the limbs go back to 0 as soon as it stops.
            LeftHand.localEulerAngles = -Vector3.forward * moveLength * 0.4f;
            LeftLeg.localEulerAngles = -Vector3.forward * moveLength * 0.4f;
            RightHand.localEulerAngles = -Vector3.forward * moveLength * 0.4f;
            RightLeg.localEulerAngles = -Vector3.forward * moveLength * 0.4f;

            LastPos = NowPos;           //赋值给上一帧的位置

        }

        // An Ended phase (TouchState 4) straightens the limbs and releases the finger.
        if (Util.CommonUtil.TouchState(FingerID) == 4)     //手指id的状态是结束吗
        {
            LeftHand.localEulerAngles = -Vector3.zero;
            LeftLeg.localEulerAngles = -Vector3.zero;
            RightHand.localEulerAngles = -Vector3.zero;
            RightLeg.localEulerAngles = -Vector3.zero;
            isclick = false;
            // With isclick false, Update ignores touches until ModelDrag reports a new press.
            FingerID = int.MinValue;

        }
    }

    public void EatFace()
    {
        // Eating plays once. The other faces default to a play count of 0, which repeats the
        // animation.
        UAC.animation.Play("chi").playTimes = 1;
    }
    public void SmileFace(int playTimes = 0)
    {
        UAC.animation.Play("xiao").playTimes = playTimes;

    }

    public void GeneralFace()
    {

        UAC.animation.Play("moren");

    }

    public void Sleep(int playTimes = 0)
    {
        UAC.animation.Play("shuijiao").playTimes = playTimes;
        print("执行睡觉方法！");

    }

    public void SitDown()
    {
        // The legs turn 30 degrees in opposite directions over 0.2 seconds; Init turns them back
        // to zero.
        LeftLeg.DORotate(Vector3.back * 30, 0.2f);
        RightLeg.DORotate(Vector3.forward * 30, 0.2f);
    }

    public void _Awake()
    {
        isSleep = false;

        GeneralFace();
    }

    public void Init()
    {
        _Awake();
        Tips.SetActive(false);
        LeftLeg.DORotate(Vector3.zero, 0.2f);
        RightLeg.DORotate(Vector3.zero, 0.2f);

    }

    void OnAnimationEventHandler(string type, DragonBones.EventObject eventObject)
    {
        // 动画播放完成。
        if (eventObject.animationState.name != "moren")
        {

            // Any finished animation other than moren fades back into moren over 0.2 seconds.
            UAC.animation.FadeIn("moren", 0.2f, -1, 0, null, DragonBones.AnimationFadeOutMode.SameLayerAndGroup);
        }
    }

    /// <summary>
    /// 伸手
    /// </summary>
    /// <param name="pos">传进的位置应该是该位置的世界坐标系位置</param>
    public void StretchOut_Hand(Vector2 pos)
    {
        float dis1 = Vector2.Distance(contrl.GetLeftHand(), pos);
        float dis2 = Vector2.Distance(contrl.GetRightHand(), pos);
        // Ties go to the left hand, because the comparison is strict. Hands at 0.5 and 0.7 pick
        // the left one, which is within reach.
        float distance = dis1 > dis2 ? dis2 : dis1;
        Transform hand = dis1 > dis2 ? RightHand : LeftHand;
        if (distance < 0.9f)
        {
            // A swing already in progress is not restarted. Each swing rotates the hand to 15
            // degrees and back, in 0.4 seconds in all.
            if (tweener != null && tweener.IsPlaying()) return;
            tweener = hand.DORotate(Vector3.forward * 15, 0.2f).SetLoops(2, LoopType.Yoyo);
        }
    }
    private Tweener tweener;
    private GameObject Tips;
}
