/*
 * While it is dragged, the item switches to the loaded sprite once it is within 1 unit of
 * Chocolates under the same root. The inequality check makes the swap happen only once.
 */
using UnityEngine;
public class Spun_Sugar : MonoBehaviour
{
    Transform Chocolates;
    SpriteRenderer sr;
    Sprite sprite;
    private void Start()
    {
        Chocolates = transform.root.Find("Chocolates");
        sr = GetComponent<SpriteRenderer>();
        sprite = Resources.Load<Sprite>("Food/mianhuatang1");
        GetComponent<ModelDrag>().DragEvent.AddListener(() =>
        {
            if (transform.root == Chocolates.root && Vector2.Distance(transform.position, Chocolates.position) < 1 && sr.sprite != sprite)
            {
                sr.sprite = sprite;
            }
        });
    }
    private void Update()
    {
        
    }
}
