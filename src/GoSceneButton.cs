/*
 * A TouchItem that invokes OnClick when a mouse press is released over its collider. Its empty
 * Update override stops TouchItem's touch reset from running.
 */
using UnityEngine.Events;
using UnityEngine;
using Util;

public class GoSceneButton : TouchItem {

    public UnityEvent OnClick;
    void Start()
    {
        // Creates an empty event if none was assigned, so Invoke has a target.
        if (OnClick == null) {
            OnClick = new UnityEvent();
        }
    }

    

    protected override void Update()
    {
    }
    private void OnMouseEnter()
    {
    }

    private void OnMouseExit()
    {
    }

    private void OnMouseUpAsButton()
    {
        OnClick.Invoke();
    }
}
