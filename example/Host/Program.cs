// The start's host: it does Unity's part and no more. It builds the main scene in code as Unity would load it from
// the scene file (the root GameObject with MainScene, its page panel, page cache panel, camera and drama view set into
// MainScene's serialized fields, and the drama view's background, element root and name into its own), then drives the
// stand-in engine's frame loop. The game's server and time stand-ins run in this process, at the addresses of
// game/Resources/Settings/AppSettings.json.
// Options: --frames N stops after N frames; without it the host runs until Enter is pressed or input closes.
// Exit code: 1 if the program logged an error, else 0.
using System;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using BrateVo.DotRike.Game;
using BrateVo.Drama.Views.Unity;
using GameServer;
using TimeServer;
using UnityEngine;
using UnityEngine.UI;

static class Host
{
    static int Main(string[] args)
    {
        var i = Array.IndexOf(args, "--frames");
        int? frames = i >= 0 && i + 1 < args.Length ? int.Parse(args[i + 1]) : null;

        // Assets/Resources is the bundled data copied beside the program; PlayerPrefs stay in the user's folder
        // between runs, as Unity keeps them.
        Resources.RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        PlayerPrefs.FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DotRike", "PlayerPrefs.json");
        Directory.CreateDirectory(Path.GetDirectoryName(PlayerPrefs.FilePath));
        Console.WriteLine("Resources: " + Resources.RootPath + "\nPlayerPrefs: " + PlayerPrefs.FilePath);

        var errors = 0;
        Debug.Logged += (_, _, type) => { if (type != LogType.Log && type != LogType.Warning) errors++; };
        System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.ConsoleTraceListener());

        var settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(Resources.RootPath, "Settings", "AppSettings.json"))).RootElement;
        using var server = StandIn(() => new StandInServer(settings.GetProperty("server_url").GetString(), Resources.RootPath).Start());
        using var time = StandIn(() => new SntpStandIn(settings.GetProperty("ntp_servers")[0].GetString()).Start());
        Console.WriteLine($"GameServer stand-in on {server?.Url ?? "(not started)"}, TimeServer stand-in on {time?.Address ?? "(not started)"}");

        // The main scene as Unity loads it: objects and serialized fields first, then Awake and OnEnable at activation.
        EngineLoop.InstallSynchronizationContext();
        var root = new GameObject("MainScene");
        root.SetActive(false);
        var scene = root.AddComponent<MainScene>();
        Set(scene, "_pagePanel", Child(root, "Pages").transform);
        Set(scene, "_pageCachePanel", Child(root, "PageCache").transform);
        Set(scene, "_camera", Child(root, "Camera").AddComponent<Camera>());
        var drama = Child(root, "Drama").AddComponent<SceneView>();
        Set(drama, "_backgroundColor", Child(drama.gameObject, "BackgroundColor").AddComponent<Image>());
        var background = Child(drama.gameObject, "BackgroundImage").AddComponent<Image>();
        Set(drama, "_backgroundImage", background);
        Set(drama, "_backgroundOpacity", background.gameObject.AddComponent<CanvasGroup>());
        Set(drama, "_elementRoot", Child(drama.gameObject, "Elements").transform);
        Set(drama, "_name", Child(drama.gameObject, "Name").AddComponent<Text>());
        Set(scene, "_dramaView", drama);
        root.SetActive(true);

        if (frames == null) Console.WriteLine("Running: press Enter to stop.");
        var input = frames == null ? System.Threading.Tasks.Task.Run(Console.ReadLine) : null;
        var clock = Stopwatch.StartNew();
        for (var n = 1; input?.IsCompleted != true && (frames == null || n <= frames); n++)
        {
            EngineLoop.Frame();
            var wait = n * 1000 / 60 - clock.ElapsedMilliseconds;
            if (wait > 0) Thread.Sleep((int)wait);
        }
        Console.WriteLine($"Stopped after {Time.frameCount} frames, {errors} error(s) logged.");
        return errors == 0 ? 0 : 1;
    }

    // Starts a stand-in; when its address is taken (one started by hand), the game talks to whatever answers there.
    static T StandIn<T>(Func<T> start) where T : class
    {
        try { return start(); }
        catch (Exception e) when (e is HttpListenerException || e is SocketException)
        {
            Console.WriteLine(typeof(T).Name + " not started (" + e.Message + "): the game uses what answers at its address");
            return null;
        }
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static void Set(object target, string field, object value)
    {
        // The nearest declaration: SceneView's _name, not the engine Object's.
        for (var t = target.GetType(); t != null; t = t.BaseType)
            if (t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is { } f) { f.SetValue(target, value); return; }
    }
}
