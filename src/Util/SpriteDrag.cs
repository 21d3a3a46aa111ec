/*
 * Lets the mouse drag a sprite: a left press inside its bounds starts the drag, each frame while
 * dragging the object moves to the mouse's world position plus offset, and releasing the button
 * ends it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Util
{
    public class SpriteDrag : MonoBehaviour
    {
        SpriteRenderer SR;
  
        public bool isDrag = false;
        //偏移量
        public Vector2 offset;
        // Start is called before the first frame update

        void Start()
        {
            SR = GetComponent<SpriteRenderer>();
        }

        // Update is called once per frame
        void Update()
        {
            Vector2 worldMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            //按下鼠标左键
            if (Input.GetMouseButtonDown(0))
            {
                //鼠标位置在精灵范围内
                if (SR.bounds.Contains(worldMousePos))
                {
                    isDrag = true;                
                }
            }
           //开始拖拽
            if (isDrag)
            {
                // Adding Vector2s yields a Vector2, so the new position has z 0.
                transform.position = worldMousePos + offset;
            }
            //放开鼠标左键
            if (Input.GetMouseButtonUp(0))
            {
                isDrag = false;
            }
        }
    }
}
