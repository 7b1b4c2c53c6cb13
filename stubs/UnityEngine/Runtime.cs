// Stand-in for the Unity engine's runtime services: Time, Input, Screen, Application, SystemInfo,
// Debug, PlayerPrefs, JsonUtility and Resources.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// The value is always one sixtieth of a second. Unity reports the measured time of the
        /// last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        Space = 32
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode _key) { return s_Down.Contains(_key); }
        public static bool GetKeyUp(KeyCode _key) { return s_Up.Contains(_key); }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int _index) { throw new System.IndexOutOfRangeException("No touch " + _index); }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is always 1080 by 1920. Unity reports the real display.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    /// <summary>
    /// GAME_DATA_DIR is the persistent data folder; GAME_SERVER, when set, is the device's network.
    /// </summary>
    public static class Application
    {
        public static int targetFrameRate;

        public static string persistentDataPath
        {
            get
            {
                string path = System.Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".game-data");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("GAME_SERVER")) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void OpenURL(string _url)
        {
            // The URL is only logged here. Unity hands it to the system to open.
            Debug.Log("Open URL: " + _url);
        }

        /// <summary>
        /// Reads a value kept in the data folder, making it once with the given maker.
        /// </summary>
        internal static string Kept(string _file, System.Func<string> _make)
        {
            string path = Path.Combine(persistentDataPath, _file);
            if (!File.Exists(path))
            {
                File.WriteAllText(path, _make());
            }
            return File.ReadAllText(path);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Application.Kept("device-id", () => System.Guid.NewGuid().ToString("N")); }
        }
    }

    public static class Debug
    {
        public static void Log(object _message)
        {
            System.Console.WriteLine(_message);
        }
    }

    /// <summary>
    /// Values live in PlayerPrefs.json in the data folder, written at every change.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string s_Path;
        private static JsonObject s_Values;

        private static JsonObject Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (path != s_Path)
                {
                    s_Path = path;
                    s_Values = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
                }
                return s_Values;
            }
        }

        private static T Get<T>(string _key, T _default)
        {
            return Values.TryGetPropertyValue(_key, out JsonNode node) && node is JsonValue value && value.TryGetValue(out T result) ? result : _default;
        }

        private static void Set(string _key, JsonNode _value)
        {
            Values[_key] = _value;
            File.WriteAllText(s_Path, Values.ToJsonString());
        }

        public static int GetInt(string _key, int _default = 0) { return Get(_key, _default); }
        public static float GetFloat(string _key, float _default = 0f) { return Get(_key, _default); }
        public static string GetString(string _key, string _default = "") { return Get(_key, _default); }
        public static void SetInt(string _key, int _value) { Set(_key, _value); }
        public static void SetFloat(string _key, float _value) { Set(_key, _value); }
        public static void SetString(string _key, string _value) { Set(_key, _value); }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };
        private static readonly JsonSerializerOptions s_Pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public static T FromJson<T>(string _json)
        {
            return JsonSerializer.Deserialize<T>(_json, s_Options);
        }

        public static string ToJson(object _object, bool _prettyPrint = false)
        {
            // System.Text.Json with IncludeFields also writes public properties and skips private
            // fields marked SerializeField. Unity's JsonUtility does the opposite for both.
            return JsonSerializer.Serialize(_object, _object.GetType(), _prettyPrint ? s_Pretty : s_Options);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// Text files come from the Resources folder beside the program; prefabs from those the host
    /// registered.
    /// </summary>
    public static class Resources
    {
        internal static Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

        public static T Load<T>(string _path) where T : Object
        {
            string basePath = Path.Combine(System.AppContext.BaseDirectory, "Resources", _path);
            // Only .json files load as TextAsset here. Unity also loads .txt and other text files.
            if (typeof(T) == typeof(TextAsset) && File.Exists(basePath + ".json"))
            {
                return new TextAsset { name = _path, text = File.ReadAllText(basePath + ".json") } as T;
            }
            if (typeof(T) == typeof(Sprite) && File.Exists(basePath + ".png"))
            {
                return new Sprite { name = _path } as T;
            }
            if (typeof(T) == typeof(GameObject) && s_Prefabs.TryGetValue(_path, out GameObject prefab))
            {
                return prefab as T;
            }
            return null;
        }
    }
}
