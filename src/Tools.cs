/*
 * Sets sorting orders 1 and 2 on the first child and grandchild sprites, then removes this
 * component after its first Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class Tools : MonoBehaviour
{
    void Awake()
    {
        transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 1;
        transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 2;
        

    }
    public GameObject Prefab;
   
    private void Start()
    {
        print("成功！");
        DestroyImmediate(this);
    }
}
