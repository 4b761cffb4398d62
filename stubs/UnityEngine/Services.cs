// Part of the stand-in for the Unity engine (not Unity): PlayerPrefs, Resources, TextAsset, Application, WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Saved values in a JSON file at FilePath; every change writes the file.</summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, object> values;
        /// <summary>Default: env PLAYERPREFS_FILE, else PlayerPrefs.json beside the game. Setting it reloads from the new file.</summary>
        public static string FilePath
        {
            get => path ??= Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
            set { path = value; values = null; }
        }
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath) && new FileInfo(FilePath).Length > 0)
                {
                    using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath));
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                            : p.Value.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 ? (object)p.Value.GetInt32() : p.Value.GetSingle();
                }
                return values;
            }
        }
        /// <summary>
        /// Each set writes the whole file at once. Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }
        static object Get(string key) => Values.TryGetValue(key, out object v) ? v : null;
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Get(key) is string s ? s : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key) is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key) switch { float f => f, int i => i, _ => defaultValue };
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    /// <summary>Files under Application.dataPath/Resources, path given without extension: text files give a TextAsset,
    /// a .prefab a blank GameObject named after it (placeholder art, not in the scene), a sound an AudioClip.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f))
            {
                if (!assets.TryGetValue(file, out Object o) || !o) o = assets[file] = Make(file);
                if (o is GameObject g && typeof(Component).IsAssignableFrom(systemTypeInstance)) o = g.GetComponent(systemTypeInstance);
                if (o is not null && systemTypeInstance.IsInstanceOfType(o)) return o;
            }
            return null;
        }
        static Object Make(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".json": case ".txt": case ".bytes": case ".xml": case ".csv":
                    return new TextAsset(File.ReadAllText(file)) { name = name };
                case ".prefab": return new GameObject(name, false);
                case ".wav": case ".ogg": case ".mp3": return new AudioClip { name = name };
                default: return null;
            }
        }
    }

    /// <summary>
    /// Only text is kept. Unity's TextAsset also exposes the raw bytes.
    /// </summary>
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The folder holding Resources/: beside the built game.</summary>
        public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
        /// <summary>A setting of the stand-in (default ReachableViaLocalAreaNetwork).</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>The stand-in's own flag, set by Quit.</summary>
        public static bool isQuitRequested { get; set; }
        /// <summary>
        /// The process keeps running after Quit. Callers have to poll isQuitRequested, whereas the
        /// Unity player actually exits.
        /// </summary>
        public static void Quit() { isQuitRequested = true; Debug.Log("Quit"); }
    }

    /// <summary>An HTTP GET with HttpClient. A coroutine that yields it resumes on the next frame with the answer.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] data;
        string err;
        public string url { get; }
        public WWW(string url) { this.url = url; task = Task.Run(Fetch); }
        async Task Fetch()
        {
            try
            {
                using HttpResponseMessage r = await client.GetAsync(url);
                data = await r.Content.ReadAsByteArrayAsync();
                if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { err = e.Message; }
        }
        public bool isDone => task.IsCompleted;
        public string error => isDone ? err : null;
        public string text => isDone && data != null ? Encoding.UTF8.GetString(data) : "";
        internal bool Wait() { task.Wait(); return true; }
    }
}
