/*
 * Scrolls the main camera sideways while a ModelDrag on the same object is held near a screen
 * edge, stopping at the bounds given by MoveCamera's Left and Right.
 */
using UnityEngine;
using Util;
[DisallowMultipleComponent] //不允许游戏物体上挂多个该脚本
public class DragMoveCam : MonoBehaviour
{

    public bool canMove = true;
    
    ModelDrag drag;
    private Vector2 MousePos;
    float CenterX;
    float left;
    float right;
    private MoveCamera moveCamera;
    private float CamWidthHalf;
    void Start()
    {
        drag = this.GetComponent<ModelDrag>();
        // Edge zones are the outer 20% of the screen on each side, and speeds are scaled by half
        // the screen width.
        CenterX = Screen.width / 2;
        left = Screen.width * 0.2f;
        right = Screen.width * 0.8f;
        moveCamera = Camera.main.GetComponent<MoveCamera>();
        CamWidthHalf = (Camera.main.ViewportToWorldPoint(Vector3.one).x) - Camera.main.transform.position.x;
    }
    void Update()
    {
        if (drag && Camera.main != null)
        {
            if (drag.isClick)
            {
                // During scene loading the press is cleared, though the scroll below still runs
                // for this frame.
                if (SceneContrl.LoadingScene)
                {
                    if (drag.isClick)
                    {
                        drag.isClick = false;
                    }
                }

                if (canMove)
                {
                    MousePos = Camera.main.WorldToScreenPoint(drag.TouchPOS);
                    if (moveCamera.Left < Camera.main.ViewportToWorldPoint(Vector2.zero).x &&
                        MousePos.x < left)
                    {
                        // Speed grows with depth into the zone and is applied per frame, not per
                        // second: on a 1000-pixel screen, a touch at x=100 moves
                        // (200-100)/500/1.1, about 0.18 units a frame.
                        Camera.main.transform.position = Camera.main.transform.position +
                                                         Vector3.left *
                                                         ((left - MousePos.x) / CenterX) / 1.1f;
                    }

                    if (moveCamera.Right > Camera.main.ViewportToWorldPoint(Vector2.one).x &&
                        MousePos.x > right)
                    {
                        Camera.main.transform.position = Camera.main.transform.position +
                                                         Vector3.right *
                                                         ((MousePos.x - right) / CenterX) / 1.1f;

                    }

                }

            }

        }
    }
}
