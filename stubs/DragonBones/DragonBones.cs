// Stand-in for the DragonBones Unity runtime: no armature data and no drawing. Each clip lasts one
// second unless the host sets a length for its name (ClipLengths); playTimes -1 or 0 loops, n > 0
// ends after n plays, and then COMPLETE goes to the listeners. Only armatures on active objects advance.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public enum AnimationFadeOutMode { None, SameLayer, SameGroup, SameLayerAndGroup, All, Single }

    public class EventObject
    {
        public const string COMPLETE = "complete";
        public string type;
        public AnimationState animationState;
    }

    public class AnimationState
    {
        internal float length, time;
        internal bool backwards;
        public string name { get; internal set; }
        public int playTimes { get; set; }
        public bool isPlaying { get; internal set; } = true;
    }

    public class Animation
    {
        internal AnimationState current;
        public string lastAnimationName => current?.name ?? "";
        public AnimationState lastAnimationState => current;

        public AnimationState Play(string animationName = null, int playTimes = -1) => Start(animationName, playTimes, 0, false);
        public AnimationState FadeIn(string animationName, float fadeInTime = -1, int playTimes = -1, int layer = 0,
            string group = null, AnimationFadeOutMode fadeOutMode = AnimationFadeOutMode.SameLayerAndGroup) =>
            Start(animationName, playTimes, 0, false);
        public AnimationState GotoAndPlayByProgress(string animationName, float progress = 0, int playTimes = -1) =>
            Start(animationName, playTimes, progress, false);
        /// <summary>Plays the clip backwards from the given progress.</summary>
        public AnimationState BacktoAndPlayByProgress(string animationName, float progress = 1, int playTimes = -1) =>
            Start(animationName, playTimes, 1 - progress, true);

        AnimationState Start(string name, int playTimes, float progress, bool backwards)
        {
            if (current != null) current.isPlaying = false;
            float length = UnityArmatureComponent.ClipLengths.TryGetValue(name ?? "", out var l) ? l : 1f;
            current = new AnimationState { name = name, playTimes = playTimes, length = length, time = progress * length, backwards = backwards };
            return current;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        /// <summary>Set by the host part: clip lengths in seconds by animation name; others last one second.</summary>
        public static readonly Dictionary<string, float> ClipLengths = new Dictionary<string, float>();
        readonly List<(string type, ListenerDelegate<EventObject> listener)> listeners = new List<(string, ListenerDelegate<EventObject>)>();
        public Animation animation { get; } = new Animation();

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener) => listeners.Add((type, listener));

        void Update()
        {
            var state = animation.current;
            if (state == null || !state.isPlaying) return;
            state.time += Time.deltaTime;
            if (state.playTimes > 0 && state.time >= state.length * state.playTimes)
            {
                state.isPlaying = false;
                var e = new EventObject { type = EventObject.COMPLETE, animationState = state };
                foreach (var (type, listener) in listeners.ToArray())
                    if (type == EventObject.COMPLETE) listener(type, e);
            }
        }
    }
}
