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

/// <summary>A launched game standing in the example's room, and builders for what the room tests add to it.</summary>
public abstract class RoomTest : GameTest
{
    protected readonly Scenes.Town town;
    protected readonly Transform room, ground;

    protected RoomTest(string roomName = "Bedroom")
    {
        town = roomName == "Bedroom" ? Scenes.Launch() : Scenes.Launch(roomName);
        Host.TapWorld(GameObject.Find(roomName + "Door").transform.position);
        Assert.True(Host.RunUntil(() => !SceneContrl.LoadingScene, 10));
        room = GameObject.Find(roomName).transform;
        ground = room.Find("Ground");
    }

    /// <summary>Builds as a scene load does, so inspector values are in place before Awake.</summary>
    protected static void Build(Action build) => Host.Load(build);

    /// <summary>A draggable item: a sprite of w x h pixels with its box, OrderContrl and ModelDrag.</summary>
    protected static OrderContrl Item(string name, Transform parent, ObjType type, Vector3 position, int w = 50, int h = 50)
    {
        var go = Scenes.Make(name, parent, typeof(SpriteRenderer));
        go.GetComponent<SpriteRenderer>().sprite = Scenes.Art(name, w, h);
        go.AddComponent<BoxCollider>();
        go.transform.position = position;
        var order = go.AddComponent<OrderContrl>();
        order.type = type;
        go.AddComponent<ModelDrag>();
        return order;
    }

    /// <summary>A container of w x h pixels with its 2D collider, of the given kind.</summary>
    protected static T Vessel<T>(string name, Transform parent, Vector3 position, int w = 200, int h = 100) where T : Container
    {
        var go = Scenes.Make(name, parent, typeof(SpriteRenderer), typeof(BoxCollider2D));
        go.GetComponent<SpriteRenderer>().sprite = Scenes.Art(name, w, h);
        go.transform.position = position;
        go.AddComponent<OrderContrl>().type = ObjType.container;
        return go.AddComponent<T>();
    }

    protected static void Drop(OrderContrl item, Vector3 to) => Host.DragWorld(item.position, to - Vector3.up);
}
