// Stand-in for the Unity engine's static services: Time, Input, Debug, Application, PlayerPrefs,
// Resources and SceneManager. The host drives the clock and the mouse; PlayerPrefs keeps its values
// in a key=value text file, the stand-in of the device's preference store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Input
    {
        internal static bool down, held, up;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log("log: " + message); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Engine.Log("open url: " + url); }
    }

    public static class PlayerPrefs
    {
        static string path = "playerprefs.txt";
        static Dictionary<string, string> values;

        /// <summary>The preferences file; setting it makes the next use read that file.</summary>
        public static string FilePath
        {
            get { return path; }
            set { path = value; values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(path))
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                        }
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0; }
        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetString(string key, string value) { Set(key, value); }

        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, AudioClip> cache = new Dictionary<string, AudioClip>();

        // The clip of Resources/<path>.wav in the program's folder; null where there is no file.
        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out AudioClip clip)) return clip;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            if (!File.Exists(file)) return null;
            clip = AudioClip.FromWav(Path.GetFileName(path), file);
            cache[path] = clip;
            return clip;
        }

        public static void UnloadUnusedAssets() { cache.Clear(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The load is carried out at the end of the frame, by the builder the host registered.
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
    }
}
