using UnityEngine;

public class Translate : MonoBehaviour
{

    [SerializeField]
    private Vector3 Direction;

    // Update is called once per frame
    void Update()
    {
        // Moves by Direction each frame in local space, so speed depends on frame rate.
        transform.Translate(Direction);
    }
}
