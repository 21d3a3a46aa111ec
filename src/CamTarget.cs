/*
 * Each frame, places this object at the target's x and y plus an offset, keeping its own z.
 */
using UnityEngine;

public class CamTarget : MonoBehaviour {

    public Transform Target;
    public Vector3 offset;

    private void Update()
    {
        // Following pauses while the target's root object is inactive.
        if (Target.root.gameObject.activeSelf)
            transform.position = new Vector3(Target.position.x, Target.position.y, transform.position.z) + offset;
    }
}
