/*
 * Drag-and-drop sprite: pressing grows it to scale 1.5, dragging keeps it under the cursor, and
 * releasing tweens it back to scale 1 and to its starting local position, then raises
 * MouseUpEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class CakeItem : MonoBehaviour
{
    public UnityEvent MouseUpEvent = new UnityEvent();
    Vector2 localpos;
    private void Start()
    {
        localpos = transform.localPosition;
    }
    private void OnMouseDown()
    {
        transform.DOScale(1.5f, 0.3f);
    }
    private void OnMouseDrag()
    {
        transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 pos = transform.localPosition;
        transform.localPosition = pos;
    }
    private void OnMouseUp()
    {
        transform.DOScale(1, 0.3f);
        transform.DOLocalMove(localpos, 0.4f);
        MouseUpEvent.Invoke();
    }
}
