// Stand-in for the Unity engine (not Unity's code): time, input, the log, the application and the
// device, player prefs and resources. What a device would do is recorded in Recorder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public const float Step = 0.02f;
        public static float timeScale = 1f;
        public static float deltaTime { get { return Step * timeScale; } }
        /// <summary>
        /// This value is fixed at 0.02 and cannot be set here; Unity's fixedDeltaTime can be
        /// assigned.
        /// </summary>
        public static float fixedDeltaTime { get { return Step; } }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        /// <summary>
        /// realtimeSinceStartup grows by 0.02 every frame, whatever the time scale, rather than
        /// following the wall clock as Unity's does.
        /// </summary>
        internal static void Advance() { time += deltaTime; realtimeSinceStartup += Step; frameCount++; }
        internal static void Reset() { timeScale = 1; time = 0; realtimeSinceStartup = 0; frameCount = 0; levelLoadTime = 0; }
    }

    public enum KeyCode { Space, Escape, R, X, Z, Mouse0, Mouse1, Mouse2 }
    public enum DeviceOrientation { Unknown, LandscapeLeft, LandscapeRight }

    /// <summary>Keys and axes are set by the host for the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressNext = new HashSet<KeyCode>(), holdNext = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releaseAfter = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>(), axesNext = new Dictionary<string, float>();
        public static DeviceOrientation deviceOrientation = DeviceOrientation.Unknown;
        public static int touchCount { get { return 0; } }

        public static void Press(KeyCode k) { pressNext.Add(k); }
        public static void Hold(KeyCode k) { holdNext.Add(k); }
        public static void Release(KeyCode k) { releaseNext.Add(k); }
        public static void SetAxis(string name, float value) { axesNext[name] = value; }

        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            foreach (var k in releaseAfter.Concat(releaseNext)) if (held.Remove(k)) up.Add(k);
            releaseAfter.Clear(); releaseNext.Clear();
            foreach (var k in holdNext.Concat(pressNext)) if (held.Add(k)) down.Add(k);
            foreach (var k in pressNext) releaseAfter.Add(k);
            holdNext.Clear(); pressNext.Clear();
            axes.Clear(); foreach (var a in axesNext) axes[a.Key] = a.Value; axesNext.Clear();
        }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); pressNext.Clear(); holdNext.Clear(); releaseNext.Clear(); releaseAfter.Clear(); axes.Clear(); axesNext.Clear(); deviceOrientation = DeviceOrientation.Unknown; }

        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetMouseButton(int b) { return held.Contains(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonDown(int b) { return down.Contains(KeyCode.Mouse0 + b); }
        /// <summary>
        /// An axis the host has not set reads 0 here; Unity throws an ArgumentException for an axis
        /// that is not defined in its input settings.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0f; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message?.ToString() ?? "Null"); }
        public static void LogError(object message) { Engine.Log("Error: " + (message?.ToString() ?? "Null")); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum SystemLanguage { ChineseSimplified, English, Japanese, Korean, Russian, Spanish, Unknown }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate;
        public static string persistentDataPath = Path.GetTempPath();
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "zh": return SystemLanguage.ChineseSimplified;
                    case "en": return SystemLanguage.English;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "ru": return SystemLanguage.Russian;
                    case "es": return SystemLanguage.Spanish;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
        public static void OpenURL(string url) { Recorder.openedUrls.Add(url); }
        public static void Quit() { Recorder.quitRequested = true; }
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsImageEffects = true;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool lockCursor;
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Handheld { public static void Vibrate() { Recorder.vibrations++; } }

    /// <summary>What a renderer, a sound card or a device would have done, for the host and tests to read.</summary>
    public static class Recorder
    {
        public static readonly List<string> openedUrls = new List<string>();
        public static bool quitRequested;
        public static int vibrations;
        public static readonly List<string> gui = new List<string>();
        public static readonly List<Exception> exceptions = new List<Exception>();
        internal static void BeginFrame() { gui.Clear(); }
        internal static void Reset()
        {
            openedUrls.Clear(); quitRequested = false; vibrations = 0; gui.Clear(); exceptions.Clear();
            Screen.lockCursor = false; Cursor.lockState = CursorLockMode.None; Cursor.visible = true;
            Application.targetFrameRate = 0;
        }
    }

    /// <summary>Kept in a JSON file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> data;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (data == null)
                    data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                return data;
            }
        }
        internal static void Reset() { data = null; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue; }
        public static void SetString(string key, string value) { Data[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetInt(string key, int value) { Data[key] = JsonSerializer.SerializeToElement(value); }
        public static void Save() { Directory.CreateDirectory(Application.persistentDataPath); File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
    }

    public class TextAsset : Object { public string text { get; internal set; } }

    /// <summary>Files under the project's Resources folders, and the prefabs the host registers.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> registered = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        public static readonly List<string> Roots = new List<string>();

        /// <summary>The host registers a prefab under its Resources path; it is built on first load.</summary>
        public static void Register(string path, Func<Object> make) { registered[path] = make; cache.Remove(path); }
        internal static void Reset() { cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.Name;
            if (cache.TryGetValue(key, out var hit) && hit) return hit;
            Object result = null;
            if (registered.TryGetValue(path, out var make)) { result = make(); }
            else
            {
                var file = FindFile(path);
                if (file != null) result = FromFile(file, type);
            }
            if (result != null && !type.IsInstanceOfType(result)) result = null;
            if (result != null) cache[key] = result;
            return result;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (var root in Roots)
            {
                var dir = Path.Combine(root, path);
                if (!Directory.Exists(dir)) continue;
                foreach (var f in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                    if (FromFile(f, typeof(T)) is T t) list.Add(t);
            }
            return list.ToArray();
        }

        /// <summary>
        /// This method does nothing and returns void here; Unity's frees unreferenced assets and
        /// returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        static string FindFile(string path)
        {
            foreach (var root in Roots)
            {
                var dir = Path.GetDirectoryName(Path.Combine(root, path));
                if (!Directory.Exists(dir)) continue;
                var name = Path.GetFileName(path);
                var file = Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
                if (file != null) return file;
            }
            return null;
        }

        static Object FromFile(string file, Type type)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt": return new TextAsset { name = name, text = File.ReadAllText(file) };
                case ".wav": return AudioClip.FromWav(name, File.ReadAllBytes(file));
                case ".png":
                    var tex = new Texture2D(4, 4) { name = name };
                    tex.LoadImage(File.ReadAllBytes(file));
                    if (type == typeof(Sprite)) return new Sprite { name = name, texture = tex };
                    return tex;
            }
            return null;
        }
    }
}
