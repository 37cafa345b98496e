// Stand-in for Unity's application services: Time, Input, Debug, Application, PlayerPrefs (kept in
// a plain text file), QualitySettings, Resources, Screen and SerializeField.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode
    {
        Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
        public static bool multiTouchEnabled;
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        public static bool anyKey { get { return held.Count > 0; } }
        internal static void Press(KeyCode k) { if (held.Add(k)) nextDown.Add(k); }
        internal static void Release(KeyCode k) { if (held.Remove(k)) nextUp.Add(k); }
        internal static void NextFrame()
        {
            down = nextDown; up = nextUp;
            nextDown = new HashSet<KeyCode>(); nextUp = new HashSet<KeyCode>();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static void LoadLevel(int index) { Engine.LoadLevel(index); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadLevelAsync(index); }
        /// <summary>
        /// ExternalEval and OpenURL only print what they are given; Unity runs the script in the
        /// hosting web page and opens the address.
        /// </summary>
        public static void ExternalEval(string script) { Console.WriteLine("ExternalEval: " + script); }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    /// <summary>Kept in a text file, one "key TAB type TAB value" a line; the path comes from PLAYERPREFS.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string Path
        {
            get
            {
                return Environment.GetEnvironmentVariable("PLAYERPREFS")
                    ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");
            }
        }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(Path))
                    foreach (string[] f in File.ReadAllLines(Path).Select(l => l.Split('\t')).Where(f => f.Length == 3))
                    {
                        string v = f[2].Replace("\\n", "\n").Replace("\\t", "\t");
                        prefs[f[0]] = f[1] == "i" ? int.Parse(v) : f[1] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
                    }
                return prefs;
            }
        }

        static T Get<T>(string key, T fallback) { return Prefs.TryGetValue(key, out object v) && v is T ? (T)v : fallback; }
        public static int GetInt(string key, int fallback = 0) { return Get(key, fallback); }
        public static float GetFloat(string key, float fallback = 0) { return Get(key, fallback); }
        public static string GetString(string key, string fallback = "") { return Get(key, fallback); }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }

        /// <summary>
        /// Nothing reaches the file until Save runs; Unity also writes the prefs on its own when
        /// the application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(Path, Prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
                + Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture).Replace("\n", "\\n").Replace("\t", "\\t")));
        }
    }

    public static class QualitySettings
    {
        public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int level = 3;
        public static int GetQualityLevel() { return level; }
        /// <summary>
        /// applyExpensiveChanges is ignored in both level changes; Unity uses it to decide whether
        /// costly settings such as anti-aliasing are applied.
        /// </summary>
        public static void IncreaseLevel(bool applyExpensiveChanges) { level = Math.Min(level + 1, names.Length - 1); }
        public static void DecreaseLevel(bool applyExpensiveChanges) { level = Math.Max(level - 1, 0); }
    }

    public static class Resources
    {
        /// <summary>What the host registered under each path: prefabs and assets.</summary>
        public static Dictionary<string, Object> Registered = new Dictionary<string, Object>();
        public static Object Load(string path) { return Registered.TryGetValue(path, out Object o) ? o : null; }
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;
        /// <summary>
        /// The new size takes effect at once and the fullscreen flag is ignored; Unity switches at
        /// the end of the current frame and changes fullscreen mode too.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
