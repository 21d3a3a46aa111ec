// Stand-in for Unity's serializer as far as the scripts see it: which fields are serialized, null
// serialized containers starting as empty instances, and Instantiate's deep copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static IEnumerable<FieldInfo> SerializedFields(Type type, Type stopAt)
        {
            for (var t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && IsSerializable(f.FieldType, 0))
                        yield return f;
        }
        static bool IsSerializable(Type t, int depth)
        {
            if (depth > 1) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t) || t == typeof(AnimationCurve)) return true;
            if (t.IsArray) return IsSerializable(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0], depth + 1);
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            return !t.IsGenericType && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }
        static bool IsContainer(Type t) => t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            || typeof(UnityEventBase).IsAssignableFrom(t) || (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && t != typeof(AnimationCurve));

        /// <summary>A null serialized string starts as "", a null UnityEvent, List, array or [Serializable] class as an empty instance.</summary>
        internal static void FillEmpty(object target, int depth = 0)
        {
            // Filling stops below depth 7, while Unity's serializer nests [Serializable] classes
            // to a depth of 10.
            if (depth > 7) return;
            var stopAt = target is MonoBehaviour ? typeof(MonoBehaviour) : target is Component ? typeof(Component) : typeof(object);
            if (target is Component && !(target is MonoBehaviour)) return;
            foreach (var f in SerializedFields(target.GetType(), stopAt))
            {
                if (f.GetValue(target) == null && f.FieldType == typeof(string)) f.SetValue(target, "");
                if (f.GetValue(target) != null || !IsContainer(f.FieldType)) continue;
                object empty = f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType, true);
                if (!f.FieldType.IsArray && !(empty is IList) && !(empty is UnityEventBase)) FillEmpty(empty, depth + 1);
                f.SetValue(target, empty);
            }
        }

        /// <summary>Instantiate: copies the hierarchy with its components; references into the original point into the clone.</summary>
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var rootGo = original as GameObject ?? (original as Component)?.gameObject;
            // An object that is neither a GameObject nor a Component, such as a ScriptableObject
            // or Material, comes back as the same instance. Unity's Instantiate copies it.
            if (rootGo == null) return original;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject Copy(GameObject src, Transform into)
            {
                var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
                go.activeSelfValue = src.activeSelfValue;
                map[src] = go;
                if (src.transform is RectTransform) go.transform.BecomeRect();
                if (into != null) { World.roots.Remove(go); go.transform.parentTransform = into; into.children.Add(go.transform); }
                foreach (var c in src.components)
                {
                    if (c.destroyed) continue;
                    var copy = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                    if (!(c is Transform)) { copy.Attach(go); go.components.Add(copy); }
                    map[c] = copy;
                    pairs.Add((c, copy));
                }
                foreach (var child in src.transform.children) Copy(child.gameObject, go.transform);
                return go;
            }
            var clone = Copy(rootGo, null);
            clone.name = rootGo.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            if (parent != null) clone.transform.SetParent(parent, false);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            foreach (var (_, to) in pairs) if (!(to is Transform)) World.Added(to);
            World.FlushAwake();
            return map[original];
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            IEnumerable<FieldInfo> fields;
            if (from is MonoBehaviour)
                fields = SerializedFields(from.GetType(), typeof(MonoBehaviour)).Concat(new[] { typeof(Behaviour).GetField("m_Enabled", Fields) });
            else
            {
                var list = new List<FieldInfo>();
                for (var t = from.GetType(); t != typeof(Component); t = t.BaseType) list.AddRange(t.GetFields(Fields));
                fields = list.Where(f => f.DeclaringType != typeof(Transform) || !f.Name.Contains("parent") && !f.Name.Contains("children"));
            }
            foreach (var f in fields) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case UnityEventBase e: return e.CloneForInstantiate();
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(CopyValue(x, map));
                    return list;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || type.Namespace == "UnityEngine" || !type.IsDefined(typeof(SerializableAttribute), false)) return v;
            var copy = Activator.CreateInstance(type, true);
            foreach (var f in SerializedFields(type, typeof(object))) f.SetValue(copy, CopyValue(f.GetValue(v), map));
            return copy;
        }
    }
}
