/*
 * Scrolls two map children sideways with one claimed finger. Each child that passes ±24 local
 * units jumps to the far side of the other, so the pair tiles endlessly.
 */
using UnityEngine;

public class Map : TouchItem
{

    int FingerID = int.MinValue;

    BoxCollider box;

    Transform child_1;
    Transform child_2;

    Vector2 StartPos;

    void Start()
    {
        box = GetComponent<BoxCollider>();

        child_1 = transform.GetChild(0);
        child_2 = transform.GetChild(1);
    }

    protected override void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            Vector2 TouchWorldPos = Camera.main.ScreenToWorldPoint(touch.position);
            switch (touch.phase)
            {
                case TouchPhase.Began:

                    if (SetTouchID(touch.fingerId))
                    {
                        // FingerID stays int.MinValue until a finger is claimed; the >= 0 test
                        // below keeps moves ignored until then.
                        FingerID = TouchID;
                        StartPos = TouchWorldPos;

                    }
                    break;
                case TouchPhase.Moved:
                    if ((FingerID >= 0) && (touch.fingerId == FingerID))
                    {
                        // Moves by the change since the last frame rather than since touch start,
                        // so StartPos is reset after each step.
                        float tfX_Offset = TouchWorldPos.x - StartPos.x;
                        child_1.localPosition += Vector3.right * tfX_Offset;
                        child_2.localPosition += Vector3.right * tfX_Offset;
                        StartPos = TouchWorldPos;
                        // Reflects the piece around its partner. Example: child_1 at 25, child_2
                        // at 5 gives 2 * 5 - 25 = -15.
                        if (child_1.localPosition.x > 24 || child_1.localPosition.x < -24)
                            child_1.localPosition = new Vector3(2 * child_2.localPosition.x - child_1.localPosition.x, child_1.localPosition.y, child_1.localPosition.z);
                        if (child_2.localPosition.x > 24 || child_2.localPosition.x < -24)
                            child_2.localPosition = new Vector3(2 * child_1.localPosition.x - child_2.localPosition.x, child_2.localPosition.y, child_2.localPosition.z);

                    }
                    break;
                case TouchPhase.Ended:
                    if (FingerID == touch.fingerId)
                    { FingerID = TouchID = int.MinValue; }

                    break;
            }
        }
    }
}
