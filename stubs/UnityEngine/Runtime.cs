// Stand-in for the Unity engine's runtime services: Time, Input, Debug, Application, PlayerPrefs,
// Resources, assets (TextAsset, Sprite, Material), JsonUtility and the yield instructions.
// PlayerPrefs and persistentDataPath live in one data folder: the GAME_DATA_DIR environment
// variable, or ~/.local/share/square-game by default.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        internal static int FrameRate => Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;

        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; }

        internal static void Advance()
        {
            frameCount++;
            // Each frame advances by a fixed 1/FrameRate of a second rather than by measured time
            // as in Unity. With targetFrameRate unset that is 1/30, about 0.0333 s.
            unscaledDeltaTime = 1f / FrameRate;
            deltaTime = unscaledDeltaTime * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }
    }

    public enum KeyCode { None, Space, N, R, G, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>The key reads as pressed during the next frame.</summary>
        public static void Press(KeyCode key) { down.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Reset() { down.Clear(); }
    }

    public static class Debug
    {
        public static bool quiet;
        public static void Log(object message) { if (!quiet) Console.WriteLine("[log] " + message); }
        public static void LogError(object message) { if (!quiet) Console.WriteLine("[error] " + message); }
    }

    public enum SystemLanguage { English, French, German, Italian, Portuguese, Spanish, Unknown }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool isEditor => false;
        public static string persistentDataPath { get; private set; }

        /// <summary>Follows the machine's language (LANG, else the culture), as a player build does.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                string code = lang.Length >= 2 && lang != "C" && lang != "POSIX" && !lang.StartsWith("C.") ? lang.Substring(0, 2) : System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                return languages.TryGetValue(code, out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }

        static readonly Dictionary<string, SystemLanguage> languages = new Dictionary<string, SystemLanguage>
        {
            { "en", SystemLanguage.English }, { "it", SystemLanguage.Italian }, { "fr", SystemLanguage.French },
            { "de", SystemLanguage.German }, { "es", SystemLanguage.Spanish }, { "pt", SystemLanguage.Portuguese }
        };

        /// <summary>
        /// Only prints the URL; unlike Unity, nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }

        internal static void SetDataFolder(string folder)
        {
            folder = folder ?? Environment.GetEnvironmentVariable("GAME_DATA_DIR")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "square-game");
            Directory.CreateDirectory(folder);
            persistentDataPath = folder;
            PlayerPrefs.Load();
        }
    }

    /// <summary>Kept in playerprefs.txt in the data folder, written on every change.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
        }

        public static void Save() { File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "=" + kv.Value)); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value.ToString(); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    /// <summary>TextAssets from the Resources folder beside the program, prefabs the host registers,
    /// and blank placeholders for the missing art (Sprite, Material).</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; loaded.Remove(path); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            // Any Sprite or Material path, even one with no asset behind it, gives a new blank
            // object on each call. Unity returns null for a missing asset and the same object for
            // repeated loads.
            if (typeof(Sprite) == type || typeof(Material) == type)
            {
                Object blank = (Object)Activator.CreateInstance(type);
                blank.name = path;
                return blank;
            }
            if (loaded.TryGetValue(path, out Object cached) && type.IsInstanceOfType(cached)) return cached;
            Object result = null;
            if (prefabBuilders.TryGetValue(path, out Func<GameObject> build) && type.IsAssignableFrom(typeof(GameObject)))
            {
                GameObject.buildingAsset = true;
                try { result = build(); }
                finally { GameObject.buildingAsset = false; }
            }
            else if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file != null) result = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            if (result != null) loaded[path] = result;
            return result;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Built on System.Text.Json, so public properties are also written and read, and private
        /// SerializeField fields are not. Unity's JsonUtility, by contrast, handles serializable
        /// fields only.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForSecondsRealtime : YieldInstruction { internal readonly float seconds; public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; } }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }
}
