// Stand-in for the Unity engine's data services, not the engine itself: PlayerPrefs in a file,
// Resources from Assets/Resources, JsonUtility, WWW and Application, only what the game's scripts,
// the host and the tests call. Paths are relative to the working directory. See shared/DESIGN.md.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum SystemLanguage { ChineseSimplified, ChineseTraditional, English, Unknown }

    public static class Application
    {
        /// <summary>
        /// This is a fixed value, where Unity takes it from the project's player settings.
        /// </summary>
        public static readonly string identifier = "com.example.axethrow";
        public static readonly string streamingAssetsPath = "Assets/StreamingAssets";
        public static readonly string persistentDataPath = Path.GetFullPath("PersistentData");
        public static bool quitRequested;
        public static string openedURL;

        /// <summary>From the current culture, as the player's system language.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Unity reads the operating system's language. This stub maps the culture name
                // instead: "zh-TW" gives ChineseTraditional, "zh-CN" gives ChineseSimplified, and
                // "en-US" gives English.
                string n = CultureInfo.CurrentCulture.Name;
                if (n.StartsWith("zh"))
                    return n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                return n.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static void Quit()
        {
            // Unlike Unity, which ends the player, this only sets the flag that stops the host's
            // command loop.
            quitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            openedURL = url;
            Debug.Log("Application.OpenURL " + url);
        }
    }

    /// <summary>Kept in a file under Application.persistentDataPath, read on first use, written by Save.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        private static Dictionary<string, string> Prefs => prefs ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static void DeleteAll() => Prefs.Clear();

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Prefabs registered by path, else text files under Assets/Resources (path without extension).</summary>
    public static class Resources
    {
        public static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (prefabs.TryGetValue(path, out Object prefab)) return prefab;
            string dir = Path.Combine("Assets/Resources", Path.GetDirectoryName(path));
            // Any matching file comes back as a TextAsset, whatever its kind, where Unity returns
            // the file's own asset type.
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    }

    /// <summary>Fetches http(s) URLs (HttpClient honours http_proxy) and file:// paths; a coroutine that yields it waits until it is done.</summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task<byte[]> fetch;

        public WWW(string url)
        {
            fetch = url.StartsWith("file://") ? Task.Run(() => File.ReadAllBytes(url.Substring(7))) : client.GetByteArrayAsync(url);
        }

        public bool isDone
        {
            get
            {
                // Unity's isDone returns at once. This one blocks for up to 15 seconds while the
                // fetch runs.
                try { fetch.Wait(TimeSpan.FromSeconds(15)); } catch (AggregateException) { }
                return fetch.IsCompleted;
            }
        }

        public string error => !isDone ? "timed out" : fetch.IsFaulted ? fetch.Exception.GetBaseException().Message : null;
        public string text => Encoding.UTF8.GetString(fetch.Result);
        public Texture2D texture => new Texture2D(fetch.Result);
        public void Dispose() { }
    }

    public class Texture : Object { }

    /// <summary>Holds PNG bytes; width and height come from the PNG header.</summary>
    public class Texture2D : Texture
    {
        private readonly byte[] png;
        public Texture2D(byte[] png) { this.png = png; }

        public int width => png.Length >= 24 ? BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)) : 0;
        public int height => png.Length >= 24 ? BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) : 0;
        public byte[] EncodeToPNG() => png;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// Rect and pivot are ignored here.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }
}
