// Stand-in for Unity's Application, SystemInfo, Screen, Time, Debug, PlayerPrefs, Input, Resources,
// ScreenCapture, SceneManagement and Events. Values come from the machine or from Stubs.Host; PlayerPrefs
// live in a plain text file under persistentDataPath, one key a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Stubs;

namespace UnityEngine
{
    /// <summary>
    /// The enum here has eight members, so a locale such as French gives Unknown, where Unity's
    /// longer SystemLanguage would name it.
    /// </summary>
    public enum SystemLanguage { Japanese, ChineseSimplified, ChineseTraditional, Korean, Russian, Spanish, English, Unknown }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool isEditor => Host.IsEditor;
        public static string persistentDataPath => Host.DataPath;
        /// <summary>
        /// A fixed identifier, unlike Unity, which returns the bundle identifier set for the app.
        /// </summary>
        public static string identifier => "com.example.blocks";

        public static NetworkReachability internetReachability =>
            Host.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        /// <summary>From the machine's locale.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "ru": return SystemLanguage.Russian;
                    case "es": return SystemLanguage.Spanish;
                    case "en": return SystemLanguage.English;
                    case "zh":
                        return new[] { "Hant", "TW", "HK", "MO" }.Any(culture.Name.Contains)
                            ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// Prints the link rather than opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Host.Output("[url] " + url);
    }

    public static class SystemInfo
    {
        const string Product = "/sys/devices/virtual/dmi/id/product_name";

        public static string deviceModel => File.Exists(Product) ? File.ReadAllText(Product).Trim() : Environment.MachineName;
        public static string operatingSystem => RuntimeInformation.OSDescription;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 by 1280 portrait size, unlike Unity, which reports the real screen or window
        /// in pixels.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts 1/60 s here, unlike Unity, where deltaTime is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Output("[log] " + message);
        public static void LogError(object message) => Host.Output("[log] error: " + message);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
                    {
                        var key = line.Substring(0, line.IndexOf('='));
                        var value = line.Substring(key.Length + 1);
                        values[key] = value.StartsWith("int:") ? int.Parse(value.Substring(4)) : (object)value.Substring(4);
                    }
                return values;
            }
        }

        internal static void Reload() => values = null;

        internal static IEnumerable<string> Lines() =>
            Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + (p.Value is int i ? "int:" + i : "str:" + p.Value));

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Lines());
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>In the editor the pointers are mouse buttons; on a device they are touches, and the mouse follows the first.</summary>
    public static class Input
    {
        public static Vector3 mousePosition => Host.mouse;
        public static Touch[] touches => Host.IsEditor ? new Touch[0] : Host.touches.ToArray();

        static bool Mouse(int button, Func<TouchPhase, bool> test)
        {
            var i = Host.IsEditor ? Host.touches.FindIndex(t => t.fingerId == button) : button == 0 && Host.touches.Count > 0 ? 0 : -1;
            return i >= 0 && test(Host.touches[i].phase);
        }

        public static bool GetMouseButtonDown(int button) => Mouse(button, p => p == TouchPhase.Began);
        public static bool GetMouseButton(int button) => Mouse(button, p => p != TouchPhase.Ended);
        public static bool GetMouseButtonUp(int button) => Mouse(button, p => p == TouchPhase.Ended);
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.Resource(path);
    }

    public static class ScreenCapture
    {
        // A blank 1×1 PNG stands for the picture.
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

        /// <summary>
        /// Writes a blank image at once, unlike Unity, which saves the rendered frame once that
        /// frame has been drawn.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            var path = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(path, BlankPng);
            Host.Output("[screenshot] " + path);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Carried out before the next frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Host.Queue(sceneName, mode);

        internal static void Loaded(Scene scene, LoadSceneMode mode) => sceneLoaded?.Invoke(scene, mode);
        internal static void Clear() => sceneLoaded = null;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
