/*
 * Movement helpers for transforms plus an image fade-in. ImageChange stores the image and speed in
 * static fields and makes sure an object named UIUtil carrying this component exists, so its
 * Update raises the image's alpha each frame until it reaches 1. Only one fade is tracked at a
 * time, since a new call replaces the stored image.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Util
{
    public enum Direction
    {
        none = 0,
        up=1,//向上移动
        down=2,//向下移动
        left=3,//向左移动
        right=4,//向右移动
    }
    /// <summary>
    /// UI工具类
    /// </summary>
    public class UI_Util : MonoBehaviour
    {
        private static float Speed;
        private static bool Begin;
        private static Image image;
 
        void Start()
        {

        }

        void Update()
        {
            if (Begin)
            {
                // Alpha grows by Speed per second; e.g. speed 1 fades from 0 to full in about one
                // second. RGB is forced to white.
                image.color = new Color(1, 1, 1, image.color.a + Time.deltaTime * Speed);
                if (image.color.a >= 1)
                {
                    Begin = false;
                }
            }

        }
        /// <summary>
        /// Moves Speed units per second in local space, and Direction.none does nothing.
        /// </summary>
        public static void Move(Transform Tf, float Speed, Direction direction)
        {
            // E.g. Speed 2 at 60 frames per second moves about 0.033 units per call along the
            // transform's own axes.
            switch (direction)
            {
                case Direction.up:
                    Tf.Translate(Vector3.up * Speed * Time.deltaTime);
                    break;
                case Direction.down:
                    Tf.Translate(Vector3.down * Speed * Time.deltaTime);
                    break;
                case Direction.left:
                    Tf.Translate(Vector3.left * Speed * Time.deltaTime);
                    break;
                case Direction.right:
                    Tf.Translate(Vector3.right * Speed * Time.deltaTime);
                    break;
            }
        }
        /// <summary>
        /// 按照距离移动一段距离
        /// </summary>
        public static void MoveOfDistance()
        {
        }
        public static void MoveToPoint(Transform Tf, Vector3 Pos, float Speed)
        {
            // Speed is the largest step per call, not per second, and the transform stops exactly
            // on Pos.
            Tf.position = Vector3.MoveTowards(Tf.position, Pos, Speed);
        }
        /// <summary>
        /// 图片透明度变化
        /// </summary>
        /// <param name="speed"></param>
        public static void ImageChange(Image image, float speed = 1)
        {
            //Panel黑屏
            if (GameObject.Find("UIUtil") == false)
            {
                // The helper object gives the static fade state a running Update.
                new GameObject("UIUtil").AddComponent<UI_Util>();
            }
            image.color = new Color(1, 1, 1, 0);
            UI_Util.image = image;
            Speed = speed;
            Begin = true;
        }

    }
}
