// Stand-in for the Unity engine's services: Application (quitting, level loading, the log event),
// Time, Debug, Gizmos and Physics (kept or computed for the host, as no renderer is rebuilt), Input,
// Screen and the machine's SystemInfo and QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Warning,
        Log
    }

    public enum KeyCode
    {
        Return,
        Escape
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for each Debug.Log, LogWarning and LogError line.</summary>
        public static event LogCallback logMessageReceived;

        public static bool isEditor { get { return false; } }
        public static string loadedLevelName { get; internal set; }

        public static void Quit()
        {
            Player.HasQuit = true;
        }

        /// <summary>Loads at the end of the frame: clears what DontDestroyOnLoad did not keep, then the host builds the level.</summary>
        public static void LoadLevel(string name)
        {
            Player.RequestLevel(name, false);
        }

        public static void LoadLevelAdditive(string name)
        {
            Player.RequestLevel(name, true);
        }

        /// <summary>The level loads when progress, which grows each frame, reaches 1.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation load = new AsyncOperation { level = name };
            Player.loads.Add(load);
            return load;
        }

        internal static void Report(string line, LogType type)
        {
            LogCallback callback = logMessageReceived;
            if (callback != null)
            {
                callback(line, "", type);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>The rays asked for this frame, for the host to read.</summary>
        public static readonly List<(Vector3 start, Vector3 direction, Color color)> rays = new List<(Vector3, Vector3, Color)>();

        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }

        public static void DrawRay(Vector3 start, Vector3 direction, Color color)
        {
            rays.Add((start, direction, color));
        }

        private static void Write(object message, LogType type)
        {
            string line = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(line);
            Application.Report(line, type);
        }
    }

    public static class Gizmos
    {
        public static Color color;

        /// <summary>The shapes asked for this frame (a sphere's size is its radius), for the host to read.</summary>
        public static readonly List<(string shape, Vector3 center, Vector3 size, Color color)> drawn = new List<(string, Vector3, Vector3, Color)>();

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            drawn.Add(("cube", center, size, color));
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            drawn.Add(("sphere", center, new Vector3(radius, radius, radius), color));
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest sphere collider that the ray enters within maxDistance; a sphere that the ray
        /// starts inside is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (SphereCollider sphere in Player.Live<SphereCollider>())
            {
                Vector3 offset = origin - sphere.transform.position;
                float b = Vector3.Dot(offset, d), c = Vector3.Dot(offset, offset) - sphere.radius * sphere.radius;
                float discriminant = b * b - c;
                float distance = -b - (float)Math.Sqrt(Math.Max(0f, discriminant));
                if (c > 0 && discriminant >= 0 && distance >= 0 && distance <= maxDistance && distance < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { transform = sphere.transform, distance = distance };
                }
            }
            return hitInfo.transform != null;
        }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Player.pressed.Contains(key);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    /// <summary>What this machine has; it has no graphics device, and says so.</summary>
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string machine = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(machine))).ToLowerInvariant();
            }
        }

        public static string graphicsDeviceVendor { get { return "none"; } }
        public static string graphicsDeviceName { get { return "no graphics device"; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }

        public static string processorType
        {
            get
            {
                string model = File.Exists("/proc/cpuinfo") ? File.ReadLines("/proc/cpuinfo").FirstOrDefault(l => l.StartsWith("model name")) : null;
                return model != null ? model.Substring(model.IndexOf(':') + 1).Trim() : RuntimeInformation.ProcessArchitecture.ToString();
            }
        }

        /// <summary>In megabytes.</summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }

    /// <summary>This engine has one quality level.</summary>
    public static class QualitySettings
    {
        public static int GetQualityLevel()
        {
            return 0;
        }
    }
}
