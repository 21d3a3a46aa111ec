/*
 * Drag handle for a sprite: pressing tweens it to scale 1, dragging keeps it under the cursor at z
 * 0, and releasing tweens it back to the scale recorded at Start and raises MouseUpEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class HamburgItem : MonoBehaviour
{
    private Vector3 localscale;
    /// <summary>
    /// Public start position for listeners; this class never moves the item back itself.
    /// </summary>
    public Vector2 localpos;
    public UnityEvent MouseUpEvent = new UnityEvent();
    public SpriteRenderer sr;
    private Camera GameCamera;
    private void Start()
    {
        localscale = transform.localScale;
        localpos = transform.localPosition;
        GameCamera = GetComponentInParent<Camera>();
        sr = GetComponent<SpriteRenderer>();
    }
    private void OnMouseDown()
    {
        transform.DOScale(1f, 0.3f);
    }
    private void OnMouseDrag()
    {
        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = pos;
    }
    private void OnMouseUp()
    {
        transform.DOScale(localscale, 0.3f);
        MouseUpEvent.Invoke();
    }
}
