// Stand-in for the Unity engine's static services: Time, Input, PlayerPrefs (a plain text file),
// Resources, Application, Debug, LayerMask, Physics2D, SceneManager and Social.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
        public static float time { get; internal set; }
    }

    public enum KeyCode { None, Space, Q }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        /// <summary>Host's part: the key is down during the next frame.</summary>
        public static void Press(KeyCode key) { pressed.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        internal static void BeginFrame() { down = pressed; pressed = new HashSet<KeyCode>(); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Clear() { pressed.Clear(); down.Clear(); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(l => l.Length == 3))
                        {
                            string key = Unescape(line[1]), text = Unescape(line[2]);
                            values[key] = line[0] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
                                : line[0] == "f" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
                        }
                    }
                }
                return values;
            }
        }

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt"; } }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t"
                + Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        internal static void Unload() { values = null; }
    }

    public static class Resources
    {
        internal static Dictionary<string, List<Object>> assets = new Dictionary<string, List<Object>>();
        /// <summary>Host's part: puts an asset under a Resources path.</summary>
        public static void Add(string path, Object asset)
        {
            if (!assets.ContainsKey(path))
            {
                assets[path] = new List<Object>();
            }
            assets[path].Add(asset);
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out List<Object> list) ? list.OfType<T>().ToArray() : new T[0];
        }
    }

    public static class Application
    {
        /// <summary>
        /// Only logs the URL, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Draws nothing here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public struct LayerMask
    {
        /// <summary>Host's part: the project's layer names, by index.</summary>
        public static string[] layerNames = { "Default" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(layerNames, layerName); }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>There is no collision geometry: contacts come from the host, and casts find nothing.</summary>
    public static class Physics2D
    {
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) { return new RaycastHit2D(); }
    }

    public static class Social
    {
        /// <summary>
        /// Null until the host sets it, so localUser and the calls below throw a
        /// NullReferenceException; Unity supplies a default platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static int pending = -1;
        /// <summary>Host's part: builds the scene of the given index after the old one is unloaded.</summary>
        public static Action<int> builder;
        /// <summary>The load happens at the end of the current frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }
    }
}
