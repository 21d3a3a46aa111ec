using DragonBones;
using UnityEngine;
using UnityEngine.Events;

namespace Util
{
    /// <summary>
    /// 我的按钮脚本
    /// </summary>
    public class MyButton : MonoBehaviour
    {

        [Header("手指按下")]
        public UnityEvent MouseDown; //按钮按下
        [Header("手指抬起")]
        public UnityEvent MouseUp; //按钮抬起播放动画的事件
        //空闲动画名称
        public string _Default = "mo";
        //播放动画的名称
        public string _Play = "kaimen";
        //按下鼠标的位置，用于判断是点击还是滑动
        private Vector2 mousepos;

        private UnityArmatureComponent UnityArmature;

        /// <summary>
        /// Taps alternate. An odd tap plays _Play once with a sound, and an even tap returns to
        /// _Default and raises MouseUp.
        /// </summary>
        private int count;
        void Awake()
        {
            if (MouseDown == null)
                MouseDown = new UnityEvent();

            if (MouseUp == null)
                MouseUp = new UnityEvent();

            UnityArmature = GetComponent<UnityArmatureComponent>();
        }
        private void OnMouseDown()
        {

            MouseDown.Invoke();//触发该按钮的UnityEvent
            mousepos = Input.mousePosition;//记录下鼠标的位置
        }
        /// <summary>
        /// Unity calls this only when the release is over the same collider that was pressed, so
        /// the object needs a collider.
        /// </summary>
        void OnMouseUpAsButton()
        {
            // A release counts as a tap when it is within one pixel of the press on both axes.
            Vector2 Uppos = Input.mousePosition;
            //判定当mousedown 和 mouseup的距离小于1 则可以认为它是点击不是滑动
            if (Mathf.Abs(Uppos.x - mousepos.x) < 1 && Mathf.Abs(Uppos.y - mousepos.y) < 1)
            {
                count++;
                if (count == 2)
                {
                    count = 0;
                    UnityArmature.animation.Play(_Default,-1);//播放空闲动画
                    MouseUp.Invoke();//触发该按钮的UnityEvent
                }

                else
                {
                    AudionManager.GetInstance().PlaySound(23,true);

                    // playTimes is set to 1 after Play, so the clip stops after a single pass.
                    UnityArmature.animation.Play(_Play,-1).playTimes=1;//播放动画，只播放一次
                }

            }


        }
    }
}
