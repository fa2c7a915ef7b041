// Stand-in of the Unity engine's platform services: time, screen, application, prefs, log, input and the
// device's location, resources, assets, animator and web requests. Settings come from environment
// variables (see the README): UNITY_DATA_PATH, DEVICE_LOCATION, LANG; web requests honour http_proxy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Answers the game's Unity calls from the host process instead of a device: fixed screen
    /// values, a prefs dictionary loaded lazily from a JSON file, assets read from files beside the
    /// build, and web requests started at construction on one shared HttpClient.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    /// <summary>A phone screen held upright.</summary>
    public static class Screen
    {
        /// <summary>
        /// These are fixed values; Unity reports the size and density of the actual screen.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 480; } }
    }

    public enum SystemLanguage { Belarusian, English, Russian, Ukrainian }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "weather-app")
                    : path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only the start of LANG counts, and every language other than these three gives
                // English, so LANG=uk_UA.UTF-8 gives Ukrainian and de_DE gives English; Unity asks
                // the operating system, and its enum has many more values.
                var lang = (Environment.GetEnvironmentVariable("LANG") ?? string.Empty).ToLowerInvariant();
                if (lang.StartsWith("ru")) return SystemLanguage.Russian;
                if (lang.StartsWith("uk")) return SystemLanguage.Ukrainian;
                if (lang.StartsWith("be")) return SystemLanguage.Belarusian;
                return SystemLanguage.English;
            }
        }

        public static string version { get { return Engine.BundleVersion; } }

        /// <summary>
        /// This only prints the address; Unity passes it to the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }

        public static void Quit()
        {
            Console.WriteLine("application quit");
            Engine.Quit();
        }
    }

    /// <summary>Kept in memory, written to PlayerPrefs.json in the data folder on Save and on quit.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return prefs;
            }
        }

        internal static void Unload() { prefs = null; }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key) { return Prefs.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : 0; }
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return Prefs.TryGetValue(key, out var v) ? v : string.Empty; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static void DeleteAll() { Prefs.Clear(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }
    }

    /// <summary>Writes to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static LocationService location { get; internal set; } = new LocationService();

        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude;
        public float longitude;
    }

    /// <summary>
    /// The device's position from DEVICE_LOCATION: "LAT,LON" gives a fix once started; "failed" fails;
    /// "no-fix" stays initialising. Unset means the user disabled the location service.
    /// </summary>
    public class LocationService
    {
        private static string Setting { get { return Environment.GetEnvironmentVariable("DEVICE_LOCATION"); } }

        public bool isEnabledByUser { get { return !string.IsNullOrEmpty(Setting); } }
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get; private set; }

        /// <summary>
        /// In Unity the status passes through Initializing and the fix arrives later; here Start
        /// settles it in the same call, and a disabled service leaves the status at Stopped.
        /// </summary>
        public void Start()
        {
            if (!isEnabledByUser) return;
            var parts = Setting.Split(',');
            if (parts.Length == 2 && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
            {
                lastData = new LocationInfo { latitude = lat, longitude = lon };
                status = LocationServiceStatus.Running;
            }
            else
                status = Setting == "no-fix" ? LocationServiceStatus.Initializing : LocationServiceStatus.Failed;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class ScriptableObject : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            floats = new Dictionary<string, float>(source.floats);
        }

        public Color color { get; set; } = Color.white;
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { return floats.TryGetValue(property, out var v) ? v : 0; }
    }

    /// <summary>Keeps the last trigger set; there are no animation clips to play.</summary>
    public class Animator : Behaviour
    {
        public string LastTrigger { get; private set; }
        public void SetTrigger(string name) { LastTrigger = name; }
    }

    public class LineRenderer : Component { }

    public class SpriteRenderer : Component { }

    /// <summary>
    /// Reads the Resources folder copied next to the build: text files come as TextAsset, images as a Sprite
    /// named for the file, and a .json file naming its ScriptableObject type ("type") as that object.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        /// <summary>
        /// Files are read from a Resources folder beside the executable, taking the first file with
        /// any extension whose name matches; Unity loads assets packed into the build.
        /// </summary>
        public static Object Load(string path)
        {
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var folder = Path.GetDirectoryName(full);
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            var name = Path.GetFileNameWithoutExtension(file);
            if (file.EndsWith(".png")) return new Sprite { name = name };
            var text = File.ReadAllText(file);
            if (file.EndsWith(".json") && JsonDocument.Parse(text).RootElement.TryGetProperty("type", out var typeName))
            {
                var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName.GetString())).First(t => t != null);
                var options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
                var asset = (Object)JsonSerializer.Deserialize(text, type, options);
                asset.name = name;
                return asset;
            }
            return new TextAsset(text) { name = name };
        }
    }

    /// <summary>
    /// Fetches over HTTP with the platform's client (so http_proxy applies). A failed fetch gives empty text
    /// and an error, never a throw. A coroutine that yields it resumes once the answer is in.
    /// </summary>
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task<(string text, string error)> fetch;

        public WWW(string url)
        {
            fetch = Fetch(url);
        }

        public string text { get { return fetch.Result.text; } }
        public string error { get { return fetch.Result.error; } }

        internal void Wait() { fetch.Wait(); }

        private static async Task<(string, string)> Fetch(string url)
        {
            try
            {
                using (var response = await client.GetAsync(url))
                {
                    var body = await response.Content.ReadAsStringAsync();
                    return response.IsSuccessStatusCode ? (body, null) : (string.Empty, (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                return (string.Empty, e.Message);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        /// <summary>
        /// The menu name is dropped; Unity's editor adds it to the component's context menu.
        /// </summary>
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
