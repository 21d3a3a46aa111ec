/*
 * Plays a named DragonBones animation once on request and then returns the armature to a default
 * animation. Play stores the started state and fires PlayEvent; Update hands that state to
 * DragonBonesUtil.DragonPlayFinish each frame, which clears it and runs the finish callback once
 * playing stops, so the default animation and OverEvent run once after the stored animation ends.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.Events;

namespace Util
{
    /// <summary>
    /// 播放龙骨动画，播放后重置到默认状态动画
    /// </summary>
    public class PlayerDragonRese : MonoBehaviour
    {
        [SerializeField,Header("默认状态动画的名字")]
        private string DefaulStateName;
        UnityArmatureComponent UAC;
        DragonBones.AnimationState PlayState;
        public UnityEvent PlayEvent;
        public UnityEvent OverEvent;
        private void Awake()
        {
            if (PlayEvent==null)
            {
                PlayEvent = new UnityEvent();
            }
            if (OverEvent==null)
            {
                OverEvent = new UnityEvent();  
            }
            UAC=GetComponent<UnityArmatureComponent>();
        }   
        void Update()
        {
            DragonBonesUtil.DragonPlayFinish(ref PlayState, () => 
            {
                // A null, empty or whitespace default name skips the reset, but OverEvent still
                // fires.
                if (!string.IsNullOrWhiteSpace(DefaulStateName)&&!string.IsNullOrEmpty(DefaulStateName))
                {                   
                    UAC.animation.Play(DefaulStateName);
                }                
                OverEvent.Invoke();

            });
        }

        /// <summary>
        /// 播放方法
        /// </summary>
        /// <param name="PlayStateName">播放状态的名字</param>
        public void Play(string PlayStateName)
        {
            if (!string.IsNullOrEmpty(PlayStateName)&&!string.IsNullOrWhiteSpace(PlayStateName))
            {
                print(PlayStateName+name);
                PlayState = UAC.animation.Play(PlayStateName);   
                // playTimes 1 makes the animation stop after one loop so that Update can detect
                // the end.
                PlayState.playTimes = 1;
                PlayEvent.Invoke();
            }
        }

    }
}
