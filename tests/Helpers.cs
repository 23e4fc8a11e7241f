using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Hierarchy;
using Managers;
using UnityEngine;
using Xunit;
using Zendeto.Log;

// The engine, the singletons and the stand-ins hold static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The lines written through Debug.Log, LogWarning and LogError, from any thread.</summary>
static class UnityLog
{
    public static readonly ConcurrentQueue<(string line, LogType type)> lines = new ConcurrentQueue<(string, LogType)>();

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Listen()
    {
        Application.logMessageReceived += (line, stackTrace, type) => lines.Enqueue((line, type));
    }

    public static bool Has(string line, LogType type = LogType.Log)
    {
        return lines.Contains((line, type));
    }
}

/// <summary>A logger plugin that keeps what it is given.</summary>
class Recorder : LoggerPlugin
{
    public readonly List<(Logger.Type type, string message)> logs = new List<(Logger.Type, string)>();

    public void Log(Logger.Type type, string message)
    {
        lock (logs) logs.Add((type, message));
    }
}

/// <summary>Builds objects as the game's scenes hold them.</summary>
static class Scene
{
    /// <summary>Starts the engine with fresh preferences and builds the Manager object with its children.</summary>
    public static GameObject Managers(bool debug = true, string prefs = null, bool withSceneManager = true)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, prefs ?? "");
        PlayerPrefs.FilePath = path;
        Player.Start();
        GameObject manager = new GameObject("Manager");
        Child<DebugManager>(manager);
        AudioManager audio = Child<AudioManager>(manager);
        foreach (string clip in new[] { "menuMusicClip", "menuClick", "menuChange", "menuBack", "menuSelect", "menuOther" })
        {
            Player.SetField(audio, clip, new AudioClip(clip));
        }
        Child<LanguageManager>(manager);
        if (withSceneManager) Child<Managers.SceneManager>(manager);
        Player.SetField(Child<PreferenceManager>(manager), "debugEnabled", debug);
        manager.AddComponent<Manager>();
        return manager;
    }

    public static T Child<T>(GameObject parent) where T : Component, new()
    {
        GameObject child = new GameObject(typeof(T).Name);
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }

    /// <summary>A group at the origin with its target object; fish are added with AddFish.</summary>
    public static Group School()
    {
        Group group = new GameObject("School").AddComponent<Group>();
        group.targetObject = new GameObject("Target");
        return group;
    }

    /// <summary>A member facing +z, with its collider on a child.</summary>
    public static T AddFish<T>(Group group, Vector3 position, float radius) where T : Member, new()
    {
        GameObject fish = new GameObject("Fish");
        fish.transform.parent = group.transform;
        fish.transform.position = position;
        GameObject body = new GameObject("Body");
        body.transform.parent = fish.transform;
        body.transform.localPosition = Vector3.zero;
        body.AddComponent<SphereCollider>().radius = radius;
        return fish.AddComponent<T>();
    }

    /// <summary>A sphere tagged as an obstacle.</summary>
    public static GameObject Rock(Vector3 position, float radius)
    {
        GameObject rock = new GameObject("Rock");
        rock.tag = "Obstacle";
        rock.transform.position = position;
        rock.AddComponent<SphereCollider>().radius = radius;
        return rock;
    }

    public static void Run(float seconds, float step = 1f / 60)
    {
        for (float t = 0; t < seconds; t += step) Player.Step(step);
    }
}
