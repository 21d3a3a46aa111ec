// Replacement for DOTween (DG.Tweening): the DO... shortcuts the game calls, tween settings and
// control, and sequences. Tweens really move their targets, updated once a frame by a hidden
// DOTween object; written from the callers and DOTween's documentation of these members.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, OutQuad, InOutQuad, InOutQuint, OutBack, OutBounce, OutCirc, OutElastic }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        public TweenCallback onComplete, onKill;
        internal float duration, delay, delayElapsed, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, playing = true, started, completed, killed;
        internal Sequence parent;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal virtual void Startup() { }
        internal abstract void Apply(float t);
        internal virtual bool TargetGone => false;

        /// <summary>Puts the tween at time t after its delay, with loops, yoyo and the ease.</summary>
        internal void Goto(float t)
        {
            if (!started) { started = true; Startup(); }
            int loop;
            float local;
            if (duration <= 0) { loop = Math.Max(0, loops - 1); local = 1; }
            else if (loops >= 0 && t >= FullDuration) { loop = loops - 1; local = 1; }
            else { loop = (int)Math.Floor(t / duration); local = (t - loop * duration) / duration; }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = 1 - local;
            Apply(Easing.Evaluate(ease, local));
        }

        /// <summary>Advances by dt; returns whether the tween completed during it.</summary>
        internal bool Advance(float dt)
        {
            if (!started)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return false;
                dt = delayElapsed - delay;
                started = true;
                Startup();
            }
            elapsed += dt;
            Goto(elapsed);
            return loops >= 0 && elapsed >= FullDuration;
        }
        internal void Complete()
        {
            completed = true;
            playing = false;
            onComplete?.Invoke();
            if (autoKill && parent == null) Kill();
        }
        internal void Kill()
        {
            if (killed) return;
            killed = true;
            playing = false;
            onKill?.Invoke();
        }
        internal virtual void ToStart()
        {
            if (started) Goto(0);
            elapsed = 0; delayElapsed = 0; completed = false;
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Action start;
        readonly Action<float> apply;
        internal Tweener(UnityEngine.Object target, float duration, Action start, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.start = start; this.apply = apply;
            TweenManager.Add(this);
        }
        internal override void Startup() => start();
        internal override void Apply(float t) => apply(t);
        internal override bool TargetGone => target == null;
    }

    public sealed class Sequence : Tween
    {
        readonly List<(Tween tween, float at)> items = new List<(Tween, float)>();
        internal Sequence() { ease = Ease.Linear; TweenManager.Add(this); }
        internal override void Apply(float t) => Seek(t * duration);
        internal override bool TargetGone => items.Count > 0 && items.All(i => i.tween.TargetGone);

        public Sequence Append(Tween t)
        {
            TweenManager.Remove(t);
            t.parent = this;
            items.Add((t, duration));
            duration += t.delay + t.FullDuration;
            return this;
        }
        void Seek(float time)
        {
            foreach (var (t, at) in items)
            {
                float local = time - at - t.delay;
                if (local < 0 || t.killed) continue;
                t.Goto(Math.Min(local, t.FullDuration));
                if (local >= t.FullDuration && !t.completed) { t.completed = true; t.onComplete?.Invoke(); }
            }
        }
        internal override void ToStart()
        {
            for (int i = items.Count - 1; i >= 0; i--) items[i].tween.ToStart();
            base.ToStart();
        }
    }

    /// <summary>Keeps the playing tweens and advances them each frame from a hidden DontDestroyOnLoad object.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }
        internal static void Remove(Tween t) => tweens.Remove(t);
        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) { tweens.Remove(t); continue; }
                if (t.TargetGone) { t.killed = true; tweens.Remove(t); continue; }
                // As DOTween's safe mode does, an error in one tween's callback is logged and the others go on.
                try { if (t.playing && !t.completed && t.Advance(dt)) t.Complete(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        void Update() => TweenManager.Update(UnityEngine.Time.deltaTime);
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    static class Easing
    {
        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InOutQuad: return p < 0.5f ? 2 * p * p : -1 + (4 - 2 * p) * p;
                case Ease.InOutQuint: return p < 0.5f ? 16 * p * p * p * p * p : 1 + 16 * (float)Math.Pow(p - 1, 5);
                case Ease.OutBack: { const float s = 1.70158f; float q = p - 1; return q * q * ((s + 1) * q + s) + 1; }
                case Ease.OutBounce: return Bounce(p);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (p - 1) * (p - 1));
                case Ease.OutElastic:
                    return p <= 0 ? 0 : p >= 1 ? 1 : (float)(Math.Pow(2, -10 * p) * Math.Sin((p * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                default: return -p * (p - 2);
            }
        }
        static float Bounce(float p)
        {
            const float n = 7.5625f, d = 2.75f;
            if (p < 1 / d) return n * p * p;
            if (p < 2 / d) { p -= 1.5f / d; return n * p * p + 0.75f; }
            if (p < 2.5 / d) { p -= 2.25f / d; return n * p * p + 0.9375f; }
            p -= 2.625f / d; return n * p * p + 0.984375f;
        }
    }

    /// <summary>Settings and control, as DOTween's extension methods.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween => t.SetLoops(loops, LoopType.Restart);
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }

        /// <summary>Safe on null; with complete, jumps to the end and calls onComplete first.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete && !t.completed) { t.Goto(t.loops < 0 ? t.duration : t.FullDuration); t.completed = true; t.onComplete?.Invoke(); }
            t.Kill();
        }
        public static bool IsPlaying(this Tween t) => t != null && !t.killed && t.playing && !t.completed;
        public static void Pause(this Tween t) { if (t != null) t.playing = false; }
        public static void Restart(this Tween t)
        {
            if (t == null || t.killed) return;
            t.ToStart();
            t.playing = true;
        }
        public static void Rewind(this Tween t)
        {
            if (t == null || t.killed) return;
            t.ToStart();
            t.playing = false;
        }
    }

    /// <summary>The DO... shortcuts: each reads its start value when the tween starts, after the delay.</summary>
    public static class ShortcutExtensions
    {
        static Tweener Make(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = get(), t => set(Vector3.LerpUnclamped(from, end, t)));
        }
        static Tweener Make(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = get(), t => set(from + (end - from) * t));
        }

        public static Tweener DOMove(this Transform tf, Vector3 end, float duration, bool snapping = false) =>
            Make(tf, duration, () => tf.position, v => tf.position = v, end);
        public static Tweener DOMoveX(this Transform tf, float end, float duration, bool snapping = false) =>
            Make(tf, duration, () => tf.position.x, x => { var p = tf.position; p.x = x; tf.position = p; }, end);
        public static Tweener DOMoveY(this Transform tf, float end, float duration, bool snapping = false) =>
            Make(tf, duration, () => tf.position.y, y => { var p = tf.position; p.y = y; tf.position = p; }, end);
        public static Tweener DOLocalMove(this Transform tf, Vector3 end, float duration, bool snapping = false) =>
            Make(tf, duration, () => tf.localPosition, v => tf.localPosition = v, end);
        public static Tweener DOLocalMoveX(this Transform tf, float end, float duration, bool snapping = false) =>
            Make(tf, duration, () => tf.localPosition.x, x => { var p = tf.localPosition; p.x = x; tf.localPosition = p; }, end);
        public static Tweener DOLocalMoveY(this Transform tf, float end, float duration, bool snapping = false) =>
            Make(tf, duration, () => tf.localPosition.y, y => { var p = tf.localPosition; p.y = y; tf.localPosition = p; }, end);
        public static Tweener DOScale(this Transform tf, Vector3 end, float duration) =>
            Make(tf, duration, () => tf.localScale, v => tf.localScale = v, end);
        public static Tweener DOScale(this Transform tf, float end, float duration) => tf.DOScale(Vector3.one * end, duration);
        public static Tweener DOScaleY(this Transform tf, float end, float duration) =>
            Make(tf, duration, () => tf.localScale.y, y => { var s = tf.localScale; s.y = y; tf.localScale = s; }, end);

        /// <summary>Fast mode: each Euler angle turns the short way round.</summary>
        static Tweener Rotate(Transform tf, float duration, Func<Vector3> get, Action<Quaternion> set, Vector3 end)
        {
            Vector3 from = default, to = default;
            return new Tweener(tf, duration, () =>
            {
                from = get();
                to = new Vector3(from.x + Mathf.DeltaAngle(from.x, end.x), from.y + Mathf.DeltaAngle(from.y, end.y), from.z + Mathf.DeltaAngle(from.z, end.z));
            }, t => set(Quaternion.Euler(Vector3.LerpUnclamped(from, to, t))));
        }
        public static Tweener DORotate(this Transform tf, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(tf, duration, () => tf.eulerAngles, q => tf.rotation = q, endValue);
        public static Tweener DOLocalRotate(this Transform tf, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(tf, duration, () => tf.localEulerAngles, q => tf.localRotation = q, endValue);

        /// <summary>Shakes around the start position with a decaying sway and ends back on it.</summary>
        public static Tweener DOPunchPosition(this Transform tf, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 from = default;
            return new Tweener(tf, duration, () => from = tf.position,
                t => tf.position = from + punch * (Mathf.Sin(t * Mathf.PI * vibrato) * (1 - t) * Mathf.Clamp01(elasticity + (1 - t))))
                .SetEase(Ease.Linear);
        }

        public static Tweener DOAnchorPos(this RectTransform rt, Vector2 end, float duration, bool snapping = false) =>
            Make(rt, duration, () => rt.anchoredPosition, v => rt.anchoredPosition = v, end);
        public static Tweener DOAnchorPosX(this RectTransform rt, float end, float duration, bool snapping = false) =>
            Make(rt, duration, () => rt.anchoredPosition.x, x => rt.anchoredPosition = new Vector2(x, rt.anchoredPosition.y), end);
        public static Tweener DOAnchorPosY(this RectTransform rt, float end, float duration, bool snapping = false) =>
            Make(rt, duration, () => rt.anchoredPosition.y, y => rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, y), end);

        public static Tweener DOFade(this SpriteRenderer sr, float end, float duration) =>
            Make(sr, duration, () => sr.color.a, a => { var c = sr.color; c.a = a; sr.color = c; }, end);
        public static Tweener DOFade(this Image image, float end, float duration) =>
            Make(image, duration, () => image.color.a, a => { var c = image.color; c.a = a; image.color = c; }, end);
        public static Tweener DOColor(this Image image, Color end, float duration)
        {
            Color from = default;
            return new Tweener(image, duration, () => from = image.color, t => image.color = Color.LerpUnclamped(from, end, t));
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The game imports this namespace; it calls nothing in it.</summary>
    internal static class Namespace { }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>The game imports this namespace; it calls nothing in it.</summary>
    internal static class Namespace { }
}
