// Stand-in for Unity's player loop: scene roots, lifecycle messages, coroutines, Invoke, deferred
// Destroy and the OnMouse* messages, run one frame at a time by the host part (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, MethodInfo m, double due)> invokes = new List<(MonoBehaviour, MethodInfo, double)>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int loading;
        internal static int frameCount;
        internal static Action pendingSceneLoad;
        static GameObject mouseTarget;

        internal static void Clear()
        {
            foreach (var t in roots.ToArray().SelectMany(r => r.transform.SelfAndDescendants(true)).ToArray())
            {
                foreach (var c in t.gameObject.components) c.destroyed = true;
                t.gameObject.destroyed = true;
            }
            roots.Clear(); behaviours.Clear(); pendingStart.Clear(); pendingAwake.Clear();
            coroutines.Clear(); invokes.Clear(); destroys.Clear();
            loading = 0; frameCount = 0; pendingSceneLoad = null; mouseTarget = null;
        }

        internal static IEnumerable<GameObject> ActiveObjects() =>
            roots.ToArray().SelectMany(r => r.transform.SelfAndDescendants(false)).Select(t => t.gameObject);

        // ---- messages ----
        internal static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
                if (m != null) break;
            }
            return messages[(type, name)] = m;
        }
        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Message(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != args.Length) return null;
            return Run(mb, m, args);
        }
        internal static object Run(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        // ---- lifecycle ----
        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy) Wake(mb);
        }
        static void Wake(MonoBehaviour mb)
        {
            if (loading > 0) { if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb); return; }
            mb.awoken = true;
            Call(mb, "Awake");
            if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Enable(mb);
        }
        static void Enable(MonoBehaviour mb)
        {
            Call(mb, "OnEnable");
            if (!mb.started && !mb.startScheduled) { mb.startScheduled = true; pendingStart.Add(mb); }
        }
        internal static void FlushAwake()
        {
            while (loading == 0 && pendingAwake.Count > 0)
            {
                var list = pendingAwake.ToList();
                pendingAwake.Clear();
                foreach (var mb in list)
                    if (!mb.destroyed && !mb.awoken && mb.gameObject.activeInHierarchy) Wake(mb);
            }
        }
        internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
        {
            if (enabled) Enable(mb); else Call(mb, "OnDisable");
        }
        /// <summary>Runs OnEnable/Awake or OnDisable down a subtree whose activeInHierarchy just changed.</summary>
        internal static void Activation(GameObject go, bool nowActive, bool root = true)
        {
            if (!root && !go.activeSelf) return;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (nowActive)
                {
                    if (!mb.awoken) Wake(mb);
                    else if (mb.enabled) Enable(mb);
                }
                else
                {
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                    StopCoroutines(x => x.owner == mb);
                }
            }
            foreach (var child in go.transform.children.ToArray()) Activation(child.gameObject, nowActive, false);
        }
        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var list = pendingStart.ToList();
                pendingStart.Clear();
                foreach (var mb in list)
                {
                    mb.startScheduled = false;
                    if (mb.started || !Live(mb)) continue;
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
                }
            }
        }

        /// <summary>One frame in Unity's order: mouse messages, Start, Update, coroutines and Invoke, LateUpdate, destroys.</summary>
        internal static void Frame()
        {
            frameCount++;
            MouseMessages();
            RunStarts();
            foreach (var mb in behaviours.ToArray()) if (mb.started && Live(mb)) Call(mb, "Update");
            ResumeCoroutines();
            RunInvokes();
            foreach (var mb in behaviours.ToArray()) if (mb.started && Live(mb)) Call(mb, "LateUpdate");
            foreach (var d in destroys.ToArray())
                if (d.due <= Time.timeAsDouble + 1e-6) { destroys.Remove(d); DestroyNow(d.obj); }
            behaviours.RemoveAll(b => b.destroyed);
            if (pendingSceneLoad != null) { var load = pendingSceneLoad; pendingSceneLoad = null; load(); }
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (var mb in behaviours.ToArray()) if (Live(mb)) Call(mb, message, args);
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; break; }
                if (c.done) break;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        double due = Time.timeAsDouble + w.seconds;
                        c.waitUntil = () => Time.timeAsDouble >= due - 1e-5;
                        return;
                    case Coroutine other: c.waitUntil = () => other.done; return;
                    case AsyncOperation op: c.waitUntil = () => op.isDone; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    // Any other yielded value waits for a later frame here, WaitForEndOfFrame
                    // included, whereas Unity resumes after WaitForEndOfFrame at the end of the
                    // current frame.
                    default:
                        int frame = frameCount;
                        c.waitUntil = () => frameCount > frame;
                        return;
                }
            }
            coroutines.Remove(c);
        }
        static void ResumeCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) { coroutines.Remove(c); continue; }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (c.waitUntil == null || c.waitUntil()) Advance(c);
            }
        }
        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(which).ToArray()) { c.done = true; coroutines.Remove(c); }
        }
        internal static void Invoke(MonoBehaviour mb, string name, float time)
        {
            var m = Message(mb.GetType(), name);
            if (m == null) { Debug.LogError($"Trying to Invoke method: {mb.GetType().Name}.{name} couldn't be called."); return; }
            invokes.Add((mb, m, Time.timeAsDouble + time));
        }
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.mb.destroyed) { invokes.Remove(i); continue; }
                if (i.due <= Time.timeAsDouble + 1e-5) { invokes.Remove(i); Run(i.mb, i.m, new object[0]); }
            }
        }

        // ---- destruction ----
        internal static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) destroys.Add((obj, Time.timeAsDouble + t));
        }
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Activation(go, false);
                    foreach (var t in go.transform.SelfAndDescendants(true).ToArray())
                    {
                        foreach (var c in t.gameObject.components.ToArray())
                        {
                            if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                            c.destroyed = true;
                            if (c is MonoBehaviour m2) StopCoroutines(x => x.owner == m2);
                        }
                        t.gameObject.destroyed = true;
                    }
                    var tr = go.transform;
                    if (tr.parentTransform != null) tr.parentTransform.children.Remove(tr); else roots.Remove(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component comp:
                    if (comp is MonoBehaviour b)
                    {
                        if (b.awoken && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                        if (b.awoken) Call(b, "OnDestroy");
                        StopCoroutines(x => x.owner == b);
                    }
                    comp.gameObject.components.Remove(comp);
                    comp.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        // ---- OnMouse* messages, with the mouse following the first touch ----
        static void MouseMessages()
        {
            // Only OnMouseDown, OnMouseDrag, OnMouseUp and OnMouseUpAsButton are sent by this
            // stub; Unity also raises OnMouseEnter, OnMouseOver and OnMouseExit, which never
            // arrive here.
            if (Input.GetMouseButtonDown(0))
            {
                mouseTarget = PickUnderMouse();
                Send(mouseTarget, "OnMouseDown");
            }
            else if (Input.GetMouseButton(0) && mouseTarget) Send(mouseTarget, "OnMouseDrag");
            if (Input.GetMouseButtonUp(0))
            {
                if (mouseTarget)
                {
                    var target = mouseTarget;
                    Send(target, "OnMouseUp");
                    if (PickUnderMouse() == target) Send(target, "OnMouseUpAsButton");
                }
                mouseTarget = null;
            }
        }
        static void Send(GameObject go, string message)
        {
            if (!go) return;
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb && mb.started && Live(mb)) Call(mb, message);
        }
        /// <summary>The nearest 3D or 2D collider under the mouse, seen from Camera.main.</summary>
        static GameObject PickUnderMouse()
        {
            var cam = Camera.main;
            if (cam == null) return null;
            var ray = cam.ScreenPointToRay(Input.mousePosition);
            GameObject best = null;
            float bestDistance = float.MaxValue;
            if (Physics.Raycast(ray, out var hit)) { best = hit.collider.gameObject; bestDistance = hit.distance; }
            foreach (var c in Physics2D.Colliders())
            {
                float z = c.transform.position.z, d = z - ray.origin.z;
                if (d >= 0 && d < bestDistance && c.ContainsPoint(new Vector2(ray.origin.x, ray.origin.y)))
                {
                    best = c.gameObject;
                    bestDistance = d;
                }
            }
            return best;
        }
    }
}
