// What the tests share: a fresh launch for each test (an empty world and the game's statics as a new
// process has them), and small builders for the objects the scripts look up.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static readonly List<(FieldInfo field, object value, object[] items)> statics = Snapshot();

    /// <summary>The apps-info stand-in, and the game's URL pointed at it.</summary>
    static GameTest()
    {
        int port = AppsInfoServer.FreePort();
        AppsInfoServer.Start(port);
        Environment.SetEnvironmentVariable("UNITY_STANDIN_HOSTS", AppsInfoServer.HostName + "=127.0.0.1:" + port);
    }

    static List<(FieldInfo, object, object[])> Snapshot()
    {
        var list = new List<(FieldInfo, object, object[])>();
        foreach (var type in typeof(SceneContrl).Assembly.GetTypes())
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsLiteral || type.IsGenericTypeDefinition) continue;
                var v = f.GetValue(null);
                list.Add((f, v, v is IList l ? l.Cast<object>().ToArray() : null));
            }
        return list;
    }

    protected GameTest()
    {
        Host.Reset();
        Host.Echo = false;
        foreach (var (field, value, items) in statics)
        {
            if (items != null) { var l = (IList)value; l.Clear(); foreach (var x in items) l.Add(x); }
            if (!field.IsInitOnly) field.SetValue(null, value);
        }
        DragonBones.UnityArmatureComponent.ClipLengths.Clear();
    }

    public virtual void Dispose() => Assert.Empty(Host.Exceptions);

    protected static bool Near(float a, float b, float eps = 0.01f) => Math.Abs(a - b) <= eps;
    protected static void AssertNear(Vector3 expected, Vector3 actual, float eps = 0.01f) =>
        Assert.True((expected - actual).magnitude <= eps, $"expected {expected}, got {actual}");
}
