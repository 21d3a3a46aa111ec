// Stand-in for Unity's platform services: Application, Debug, PlayerPrefs (kept in a file),
// SystemInfo, Resources (the game's Resources folder beside the build, plus host-registered
// assets), JsonUtility, SceneManager, and audio and particle components as state only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41 }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public static string identifier { get; internal set; } = "com.example.app";
        /// <summary>
        /// Both values are fixed regardless of where the code runs, whereas Unity reports the
        /// platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
        public static bool runInBackground { get; set; }
        internal static readonly List<string> openedUrls = new List<string>();
        public static void OpenURL(string url)
        {
            // The URL is only recorded and printed; nothing opens it, unlike Unity, which hands it
            // to the system.
            openedUrls.Add(url);
            Console.WriteLine("[OpenURL] " + url);
        }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        class Logger : ILogger { public bool logEnabled { get; set; } = true; }
        public static ILogger unityLogger { get; internal set; } = new Logger();
        internal static readonly List<(LogType type, string message)> logs = new List<(LogType, string)>();
        internal static bool echo = true;
        static void Write(LogType type, object message)
        {
            if (!unityLogger.logEnabled) return;
            string text = message?.ToString() ?? "Null";
            logs.Add((type, text));
            if (echo) Console.WriteLine($"[{type}] {text}");
        }
        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context object is ignored here; in Unity it links the log entry to that object.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception)
        {
            Host.exceptions.Add(exception);
            Write(LogType.Exception, exception);
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get; internal set; } = "Phone Model";
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string file;
        internal static void Load(string path)
        {
            file = path;
            values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : new Dictionary<string, object>();
        }
        static void Set(string key, object v)
        {
            values[key] = v;
            // The whole dictionary is rewritten to the file on every set. Unity keeps changes in
            // memory until PlayerPrefs.Save or quit.
            if (file != null) File.WriteAllText(file, JsonConvert.SerializeObject(values));
        }
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is long or int ? Convert.ToInt32(v) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = lengthSamples / (float)frequency };
    }

    /// <summary>Resources.Load reads the Resources folder copied beside the build; prefabs and clips come from the host.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        internal static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            if (registered.TryGetValue(path, out var o) && o is T t) return t;
            string baseName = Path.Combine(folder, path);
            if (typeof(T) == typeof(TextAsset))
                foreach (var ext in new[] { ".txt", ".json", ".bytes" })
                    if (File.Exists(baseName + ext)) return (T)(Object)new TextAsset(File.ReadAllText(baseName + ext)) { name = Path.GetFileName(path) };
            if (typeof(T) == typeof(Sprite) && File.Exists(baseName + ".png")) return (T)(Object)LoadSprite(baseName + ".png");
            return null;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(folder, path);
            if (!Directory.Exists(dir)) { var one = Load<T>(path); return one == null ? new T[0] : new[] { one }; }
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(x => x != null).ToArray();
        }
        /// <summary>
        /// Does nothing here, whereas Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        /// <summary>A sprite the size of the PNG (read from its header), pivot at the centre, 100 pixels per unit.</summary>
        internal static Sprite LoadSprite(string file)
        {
            var tex = PngTexture(File.ReadAllBytes(file));
            var s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            s.name = Path.GetFileNameWithoutExtension(file);
            return s;
        }
        internal static Texture2D PngTexture(byte[] png)
        {
            int Big(int at) => png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
            return png.Length >= 24 ? new Texture2D(Big(16), Big(20)) : new Texture2D(2, 2);
        }
    }

    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            /// <summary>
            /// Only public instance fields are read. Unity's JsonUtility also fills private fields
            /// marked [SerializeField].
            /// </summary>
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type objectType) =>
                objectType.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Cast<System.Reflection.MemberInfo>().ToList();
        }
        public static T FromJson<T>(string json) =>
            JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings { ContractResolver = new FieldsOnly() });
    }

    public static class LayerMask
    {
        /// <summary>
        /// Only these three built-in names are known, and every other name gives -1. Unity also
        /// knows TransparentFX and Water and any layer named in the project.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "Ignore Raycast" ? 2 : layerName == "UI" ? 5 : -1;
    }

    public class AudioListener : Behaviour { }

    /// <summary>State only: isPlaying stays true until the clip's length has run, unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1;
        public bool playOnAwake { get; set; } = true;
        double startedAt = double.NaN, pausedAt = double.NaN;
        public bool isPlaying =>
            !double.IsNaN(startedAt) && double.IsNaN(pausedAt) && (loop || clip == null || Time.timeAsDouble - startedAt < clip.length);
        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (!double.IsNaN(pausedAt)) { UnPause(); return; }
            startedAt = Time.timeAsDouble;
        }
        public void Pause() { if (isPlaying) pausedAt = Time.timeAsDouble; }
        public void UnPause()
        {
            if (double.IsNaN(pausedAt)) return;
            startedAt += Time.timeAsDouble - pausedAt;
            pausedAt = double.NaN;
        }
        public void Stop() { startedAt = double.NaN; pausedAt = double.NaN; }
    }

    /// <summary>State only.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame: destroys all but DontDestroyOnLoad objects and builds the registered scene.</summary>
        public static void LoadScene(string sceneName) => World.pendingSceneLoad = () => Host.BuildScene(sceneName);
        public static void LoadScene(int sceneBuildIndex) => World.pendingSceneLoad = () => Host.BuildScene(sceneBuildIndex.ToString());
    }
}
