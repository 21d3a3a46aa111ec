/*
 * Polls a DragonBones animation state and, once it has stopped playing, clears the caller's
 * reference through ref and runs the callback, so calling it every frame fires the callback once
 * per animation; a null state does nothing.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.Events;

namespace Util
{
    public delegate void DragonCallBack();

    /// <summary>
    /// 龙骨工具类
    /// </summary>
    public class DragonBonesUtil : MonoBehaviour
    {    
        public static void DragonPlayFinish(ref DragonBones.AnimationState animationState,DragonCallBack CallBack)
        {
            if (animationState!=null)
            {
                animationState.playTimes = 1;//让动画只播放1次
                if (animationState.isPlaying==false)
                {
                    animationState = null;
                    CallBack.Invoke();
                    Debug.Log("回调执行成功！！！");
                }
           
            }
           
        }

    }
}
