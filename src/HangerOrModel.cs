/*
 * Lets a new touch on this object pull off the first child whose name contains "yi" and start
 * dragging it. For each began touch it finds that child first, then raycasts. If the nearest hit
 * is this object, it turns this object's sprites clear except those under Head/GlassesPos. It then
 * moves the child to the scene root, shows its second sprite and hands the finger ID to its
 * ModelDrag.
 */
using System.Collections.Generic;
using UnityEngine;

public class HangerOrModel : MonoBehaviour
{
    BoxCollider box;
    private void Start()
    {
        box = GetComponent<BoxCollider>();
    }
    int BeginCount;
    int EndCount;
    // Update is called once per frame
    void Update()
    {
        if (Camera.main != null)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    // The layer is set to 9 as soon as a matching child exists, whether or not the
                    // ray then hits this object.
                    Transform cloth = Cloth();
                    if (cloth != null)
                    {
                        cloth.gameObject.layer = 9;
                        var dragging = cloth.GetComponent<ModelDrag>();
                        Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit))
                        {
                            // Physics.Raycast reports only the nearest 3D collider, so another
                            // collider in front of this object blocks the pickup.
                            if (hit.collider.gameObject == gameObject)
                            {
                                Clear();
                                cloth.gameObject.SetActive(true);
                                // Once it is moved to the root it is no longer a child, so the
                                // next Cloth call finds another "yi" child or returns null.
                                cloth.SetParent(transform.root);
                                var or = cloth.GetComponent<OrderContrl>();
                                if (or != null && or.sprites.Length > 1)
                                {
                                    or.Sr.sprite = or.sprites[1];
                                }
                                // SetTouchID returns false while TouchItem.CantClick is set; the
                                // child has already been moved, but no drag begins.
                                if (dragging.SetTouchID(Input.GetTouch(i).fingerId))
                                {
                                    dragging.isClick = true;
                                    dragging.BeginEvent.Invoke();
                                    dragging.FingerID = Input.GetTouch(i).fingerId;
                                }
                            }
                        }

                    }
                }
            }
        }
    }
    void Clear()
    {
        var srs = transform.GetComponentsInChildren<SpriteRenderer>();
        // Renderers under Head/GlassesPos are kept visible; this path must exist, or Find returns
        // null and the call throws.
        var temp = new List<SpriteRenderer>(transform.Find("Head/GlassesPos").GetComponentsInChildren<SpriteRenderer>());
        for (int i = 0; i < srs.Length; i++)
        {
            if (!temp.Contains(srs[i]))
            {
                srs[i].color = Color.clear;
            }
        }
    }
    Transform Cloth()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            // The name check is a case-sensitive substring test, and the first match in child
            // order wins.
            if (t.name.Contains("yi"))
            {
                return t;
            }
        }
        return null;
    }
}
