// Stand-in for the Unity engine's data and audio: PlayerPrefs kept in a file, Resources read from
// beside the program, TextAsset, AudioSource and AudioClip (no sound device: a clip is a blank
// placeholder with a name), the serialization attributes and the coroutine waits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private static string filePath;

        static PlayerPrefs()
        {
            FilePath = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        }

        /// <summary>
        /// The file that Save writes; setting it reads back what that file holds, as a start does.
        /// It lies beside the program unless set otherwise.
        /// </summary>
        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                values.Clear();
                foreach (string line in File.Exists(value) ? File.ReadAllLines(value) : new string[0])
                {
                    values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static int GetInt(string key)
        {
            int value;
            return values.ContainsKey(key) && int.TryParse(values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static float GetFloat(string key)
        {
            float value;
            return values.ContainsKey(key) && float.TryParse(values[key], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
        }

        public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }

        public static void Save()
        {
            File.WriteAllLines(filePath, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/path.xml (or .txt) beside the program; null when there is none.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (string ending in new[] { ".xml", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ending);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        private float _volume = 1f;
        public bool loop;
        public AudioClip clip;
        /// <summary>The one-shots it was asked to play, for the host to read.</summary>
        public readonly List<AudioClip> playedOneShots = new List<AudioClip>();

        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void PlayDelayed(float delay) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { playedOneShots.Add(clip); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class Header : Attribute
    {
        public Header(string header)
        {
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        internal string level;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
