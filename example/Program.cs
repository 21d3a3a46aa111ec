// Unity's part of a run: starts the apps-info stand-in and points the game's URL at it, launches the
// game (start screen, intro, then the map scene), and plays the touches typed on standard input:
//   tap X Y | drag X1 Y1 X2 Y2 | wait SECONDS | quit        (screen pixels, 1920 x 1080, origin bottom left)
// After each command it prints what the stand-ins recorded, the active room and the camera's position;
// an interstitial the ads stand-in shows is closed at once, as a player would.
using System;
using System.Linq;
using System.Globalization;
using UnityEngine;

public static class Program
{
    static int ads, buys, calls;

    public static void Main(string[] args)
    {
        int port = AppsInfoServer.FreePort();
        AppsInfoServer.Start(port);
        Environment.SetEnvironmentVariable("UNITY_STANDIN_HOSTS", AppsInfoServer.HostName + "=127.0.0.1:" + port);

        Host.Reset();
        var town = Scenes.Launch();
        Report(town);
        Console.WriteLine($"Doors: Bedroom at {Pixels(town.Door.transform.position)}; in the room, back at {Pixels(town.Back.transform.position)} and the tray's open button at {Pixels(town.OpenTray.transform.position)}.");
        Console.WriteLine("Commands: tap X Y | drag X1 Y1 X2 Y2 | wait SECONDS | quit");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            float[] n = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
            switch (words[0])
            {
                case "tap" when n.Length == 2: Host.Tap(new Vector2(n[0], n[1])); break;
                case "drag" when n.Length == 4: Host.Drag(new Vector2(n[0], n[1]), new Vector2(n[2], n[3])); break;
                case "wait" when n.Length == 1: Host.Run(n[0]); break;
                case "quit": return;
                default: Console.WriteLine("? " + line); continue;
            }
            Report(town);
        }
    }

    static string Pixels(Vector3 world) { var p = Host.ScreenOf(world); return $"({p.x:F0}, {p.y:F0})"; }

    static void Report(Scenes.Town town)
    {
        var shown = GarteviaAds.Instance.Shown;
        var fresh = shown.Skip(ads).ToList();
        ads = shown.Count;
        foreach (var s in fresh) Console.WriteLine("[Ads] " + s);
        // The player closes an interstitial at once.
        if (fresh.Contains("interstitial")) { GarteviaAds.Instance.CloseInterstitial(); Console.WriteLine("[Ads] interstitial closed"); }
        var requests = HuaweiIAHelper.GetInstance().BuyRequests;
        foreach (var r in requests.Skip(buys)) Console.WriteLine("[Store] buy " + r);
        buys = requests.Count;
        foreach (var c in Host.AndroidCalls.Skip(calls)) Console.WriteLine("[Android] " + c);
        calls = Host.AndroidCalls.Count;
        var room = town.SceneContrl.sceneNames.FirstOrDefault(s => s.Scene.activeSelf)?.Name ?? "(loading)";
        Console.WriteLine($"room: {room}; camera at {town.Camera.transform.position}; t = {Time.time:F2} s");
    }
}
