/*
 * Pans the camera horizontally with one tracked finger between the Left and Right world bounds.
 * With UseSpring it allows overshoot up to ToleranceValue, slowing drags by DragCurve while
 * outside the bounds. On release it tweens back to the limit, and no panning is done while a model
 * is being dragged.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using Util;

public class MoveCamera : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve DragCurve = AnimationCurve.Linear(0, 1, 1, 0);
    [SerializeField]
    private bool UseSpring;

    public float Left;
    public float Right;
    public int FingerID = int.MinValue;

    private Vector2 LeftTf;
    private Vector2 RightTf;

    private float Min;
    private float Max;

    //按下鼠标的世界坐标
    Vector2 MouseDownPos;
    //鼠标当前的世界坐标
    Vector2 MousePos;
    Transform MainCamTf;
    public float sensitivityAmt;

    Camera _Camera;

    public float ToleranceValue; //容错的值
    void Start()
    {
        MainCamTf = Camera.main.transform;
        // Touch positions are converted with UICamera when one exists, otherwise with the main
        // camera.
        _Camera = GameObject.Find("UICamera") == null ? Camera.main : GameObject.Find("UICamera").GetComponent<Camera>();
        _Init();

    }

    public void _Init()
    {
        LeftTf = GetComponent<Camera>().ViewportToWorldPoint(Vector3.zero);
        RightTf = GetComponent<Camera>().ViewportToWorldPoint(Vector3.one);
        // Min and Max are camera x positions at which the view edge meets the bound. Example:
        // camera at 0 with its left edge at -8 and Left -20 gives Min = -20 - (-8) = -12.
        Min = Left - (LeftTf.x - transform.position.x);
        Max = Right - (RightTf.x - transform.position.x);
        Vector3 tmp = transform.position;
        // Flattening y happens after the bounds are computed; only their x parts are used.
        tmp.y = 0;
        transform.position = tmp;

    }

    void LateUpdate()
    {

        // Skipped entirely while ModelDrag.haveClick is set, so a finger dragging a model does not
        // also pan.
        if (ModelDrag.haveClick) return;
        LeftTf = Camera.main.ViewportToWorldPoint(Vector3.zero);
        RightTf = Camera.main.ViewportToWorldPoint(Vector3.one);

        int count = Input.touchCount;


        for (int i = 0; i < count; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                MouseDownPos = _Camera.ScreenToWorldPoint(Input.GetTouch(i).position);
                // Each new touch takes over as the tracking finger, so the most recent finger down
                // drives the pan.
                FingerID = Input.GetTouch(i).fingerId;
            }

            if (Input.GetTouch(i).phase == TouchPhase.Moved || Input.GetTouch(i).phase == TouchPhase.Stationary)
            {
                if (Input.GetTouch(i).fingerId == FingerID)
                {
                    Vector3 tmp = transform.position;
                    MousePos = _Camera.ScreenToWorldPoint(Input.GetTouch(i).position);

                    if (UseSpring)
                    {
                        // Outside the tolerance band tmp stays at the current position, so a drag
                        // there does not move the camera apart from the clamp below.
                        if (RightTf.x <= (Right + ToleranceValue) && LeftTf.x >= (Left - ToleranceValue))
                        {
                            if (RightTf.x > Right)
                            {
                                // Example: overshoot is half of ToleranceValue with the default
                                // curve, so the drag moves at half speed.
                                tmp = Vector3.left * (MousePos.x - MouseDownPos.x) * sensitivityAmt * GetCurve(DragCurve, (RightTf.x - Right) / ToleranceValue) + transform.position;
                            }
                            else if (LeftTf.x < Left)
                            {
                                tmp = Vector3.left * (MousePos.x - MouseDownPos.x) * sensitivityAmt * GetCurve(DragCurve, (Left - LeftTf.x) / ToleranceValue) + transform.position;
                            }
                            else
                            {
                                tmp = Vector3.left * (MousePos.x - MouseDownPos.x) * sensitivityAmt + transform.position;
                            }

                        }
                    }
                    else
                    {
                        tmp = Vector3.left * (MousePos.x - MouseDownPos.x) * sensitivityAmt + transform.position;
                    }
                    // The clamp keeps the camera 0.01 inside the tolerance band, so the band test
                    // above stays true on the next frame.
                    tmp.x = Mathf.Clamp(tmp.x, Min - ToleranceValue + 0.01f, Max + ToleranceValue - 0.01f);
                    transform.position = tmp;
                    // Resetting the reference each frame makes the pan follow per-frame finger
                    // movement rather than the distance from the start.
                    MouseDownPos = MousePos;
                }
            }

            if (Input.GetTouch(i).phase == TouchPhase.Ended)
            {
                if (Input.GetTouch(i).fingerId == FingerID)
                {

                    FingerID = int.MinValue;
                    if (UseSpring)
                    {
                        if (RightTf.x > Right)
                        {
                            // The return time scales with overshoot: 2 units past the bound takes
                            // 2 / 8 = 0.25 seconds.
                            transform.DOMoveX(Max, (RightTf.x - Right) / 8f);
                        }
                        else if (LeftTf.x < Left)
                        {
                            transform.DOMoveX(Min, (Left - LeftTf.x) / 8f);
                        }
                    }

                }
            }
        }

    }


    /// <summary>
    /// 用来获取当前时间的曲线的点
    /// </summary>
    /// <param name="curve"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    float GetCurve(AnimationCurve curve, float time)
    {
        return curve.Evaluate(time);
    }
}
