/*
 * A touchable source object: touching it spawns a draggable food from Prefab at the hit point.
 * That food is configured with this object's type, sprite and name, and the finger is handed over
 * so the same touch keeps dragging it.
 */
using UnityEngine;

public class MakeFood : TouchItem
{
    [SerializeField]
    ObjType objType = ObjType.food;
    [SerializeField]
    string Foodname = "food";
    public GameObject Prefab;
    public Sprite sprite;
    void Start()
    {

    }

    protected override void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                    RaycastHit hit = new RaycastHit();
                    // Uses a 3D raycast, so this object needs a 3D collider to be touched.
                    if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == gameObject)
                    {
                        // SetTouchID decides whether this finger may claim the object; only then
                        // is a food spawned.
                        if (SetTouchID(Input.GetTouch(i).fingerId))
                        {
                            TouchID = Input.GetTouch(i).fingerId;
                            Vector2 vector2 = hit.point;
                            var makeFoodObj = Instantiate(Prefab, vector2, transform.rotation, transform.root);
                            var c = makeFoodObj.GetComponent<OrderContrl>();
                            DragMoveCam dragMove = makeFoodObj.GetComponent<DragMoveCam>();
                            // Camera movement is held off until the new item is actually dragged,
                            // re-enabled by the DragEvent listener.
                            dragMove.canMove = false;
                            c.drag.DragEvent.AddListener(() =>
                            {
                                dragMove.canMove = true;

                            });
                            c.type = objType;
                            c.Sr.sprite = sprite;
                            c.FitBox();
                            makeFoodObj.layer = 9;
                            // Giving the new item this finger's ID and marking it clicked lets the
                            // same ongoing touch drag the spawned food without lifting.
                            c.drag.TouchID = c.drag.FingerID = TouchID;
                            c.drag.isClick = true;
                            c.name = Foodname;
                        }
                    }
                    break;
                case TouchPhase.Ended:
                    break;
            }

        }
    }
}
