/*
 * Records the item's start local position and passes mouse press and release to UnityEvents that
 * MakeSushi listens to. The item follows the pointer while it is dragged.
 */
using UnityEngine;
using UnityEngine.Events;
public class SushiItem : MonoBehaviour
{
    /// <summary>
    /// 本地坐标点
    /// </summary>
    public Vector2 localpos;
    public UnityEvent MouseDownEvents = new UnityEvent();
    public UnityEvent MouseUpEvents = new UnityEvent();
    private void Start()
    {
        // MakeSushi tweens the item back to this point after every release.
        localpos = transform.localPosition;
    }
    private void OnMouseDown()
    {
        MouseDownEvents.Invoke();
    }
    private void OnMouseDrag()
    {
        transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Writing the local position back through a Vector2 sets local z to 0, which keeps the
        // item in its parent's plane after the screen-to-world conversion.
        Vector2 pos = transform.localPosition;
        transform.localPosition = pos;
    }
    private void OnMouseUp()
    {
        MouseUpEvents.Invoke();
    }
}
