/*
 * Prints whether tf is this transform or nested beneath it.
 */
using UnityEngine;

public class test2 : MonoBehaviour
{
    public Transform tf;

    void Start()
    {
        print(tf.IsChildOf(transform));
    }
}
