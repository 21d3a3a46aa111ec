/*
 * Base for touchable objects. It holds the finger ID bound to this item and a global CantClick
 * flag that blocks new bindings. Once all touches end, any bound item resets every item's TouchID
 * to int.MinValue.
 */
using UnityEngine;

public class TouchItem : MonoBehaviour
{
    
    public static bool CantClick = false;
    public int TouchID = int.MinValue;

    public bool SetTouchID(int ID)
    {
        if (CantClick) return false;
        TouchID = ID;
        return true;
    }

    protected void Init()
    {
        TouchItem[] items = FindObjectsOfType<TouchItem>();
        foreach (TouchItem item in items)
        {
            item.TouchID = int.MinValue;
        }
    }

    protected virtual void Update()
    {
        // A TouchID of zero or more marks a bound finger; int.MinValue marks none.
        if (TouchID >= 0 && Input.touchCount == 0)
        {
            Init();
        }
    }
}
