// Stand-in for the Unity engine (UnityEngine): the engine's services. PlayerPrefs saved to a file in a folder that a
// setting names; Resources read from the "Resources" folder beside the program (sprites and sounds are blank
// placeholders named after their path); Debug; Application; SceneManager (recorded); Camera (screen and world are
// one plane); Input and Screen (set by the host); Social (nobody signed in); and the phone's Java bridge, which
// answers that Google Play Services are missing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string s_Folder;
        const string FileName = "PlayerPrefs.txt";

        static PlayerPrefs() { SetFolder(Environment.GetEnvironmentVariable("UNITY_PREFS_DIR")); }

        /// <summary>Names the folder the save lives in and loads it (host and tests). Null keeps it in memory.</summary>
        public static void SetFolder(string folder)
        {
            s_Folder = folder;
            s_Values.Clear();
            if (string.IsNullOrEmpty(folder)) return;
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, FileName);
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[1]), v = Unescape(p[2]);
                if (p[0] == "i") s_Values[key] = int.Parse(v);
                else if (p[0] == "f") s_Values[key] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
                else s_Values[key] = v;
            }
        }
        public static string Folder { get { return s_Folder; } }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            if (string.IsNullOrEmpty(s_Folder)) return;
            var lines = s_Values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" +
                Escape(kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString()));
            File.WriteAllLines(Path.Combine(s_Folder, FileName), lines);
        }

        static T Get<T>(string key, T def) { object v; return s_Values.TryGetValue(key, out v) && v is T ? (T)v : def; }
        /// <summary>
        /// Every change writes the whole file straight away. Unity keeps changes in memory until
        /// Save is called or the game quits.
        /// </summary>
        static void Set(string key, object v) { s_Values[key] = v; Save(); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
        public static void DeleteKey(string key) { s_Values.Remove(key); Save(); }
        public static void DeleteAll() { s_Values.Clear(); Save(); }
        /// <summary>Every saved key (host and tests).</summary>
        public static IEnumerable<string> Keys { get { return s_Values.Keys.ToArray(); } }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
    }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Material : Object
    {
        public Color color = Color.white;
    }

    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string dir = Path.GetDirectoryName(Path.Combine(Root, path)), stem = Path.GetFileName(path);
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, stem + ".*").FirstOrDefault() : null;
                if (file != null) return new TextAsset { name = stem, text = File.ReadAllText(file) };
                if (type == typeof(TextAsset)) return null;
            }
            // A sound or material is made for any path, even one with no file behind it, while
            // Unity's Load gives null when nothing is at the path. A plain Object request with no
            // matching file also falls through to a placeholder Sprite.
            if (type == typeof(AudioClip)) return new AudioClip { name = path };
            if (type == typeof(Material)) return new Material { name = path };
            // Art is not shipped: a sprite is a blank placeholder named after its path.
            return new Sprite { name = path };
        }
    }

    public interface ILogger { bool logEnabled { get; set; } }
    class Logger : ILogger { public bool logEnabled { get; set; } }

    public static class Debug
    {
        static readonly Logger s_Logger = new Logger { logEnabled = true };
        public static ILogger logger { get { return s_Logger; } }
        public static ILogger unityLogger { get { return s_Logger; } }
        /// <summary>Where the log goes (standard error by default).</summary>
        public static TextWriter Output = Console.Error;
        static void Write(string kind, object message) { if (s_Logger.logEnabled) Output.WriteLine(kind + message); }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception e) { Write("Exception: ", e); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public enum RuntimePlatform { Android = 11, IPhonePlayer = 8 }

    public static class Application
    {
        /// <summary>Set when the game asked to quit (the host stops).</summary>
        public static bool QuitRequested;
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static string version = "1.0";
        public static void Quit() { QuitRequested = true; }
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>
        /// Only records the address. Unity opens it in the browser or the app that handles it.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor = Color.black;
        public float orthographicSize = 5;
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
        // Screen and world are the same plane here.
        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x, p.y, 0); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x, p.y, 0); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward); }
    }

    public static class Input
    {
        static Vector3 s_Mouse;
        static bool s_Held;
        static int s_DownFrame = -1, s_UpFrame = -1;
        public static Vector3 mousePosition { get { return s_Mouse; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_DownFrame == Time.frameCount; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_UpFrame == Time.frameCount; }
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static int touchCount { get { return s_Held ? 1 : 0; } }
        /// <summary>
        /// Always false, so no key, Escape included, ever reports a press. Unity reports a key
        /// pressed during the current frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return false; }

        /// <summary>The host moves the pointer (screen coordinates).</summary>
        public static void SetMousePosition(Vector3 p) { s_Mouse = p; }
        /// <summary>The host presses (true) or releases (false) the pointer; Down/Up answer during the next frame.</summary>
        public static void SetMouseButton(bool held)
        {
            if (held == s_Held) return;
            s_Held = held;
            if (held) s_DownFrame = Time.frameCount + 1; else s_UpFrame = Time.frameCount + 1;
        }
    }
    public enum KeyCode { Escape = 27 }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    namespace SocialPlatforms
    {
        public interface ILocalUser { bool authenticated { get; } string userName { get; } }
    }

    public static class Social
    {
        class NobodyUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get { return false; } }
            public string userName { get { return ""; } }
        }
        static readonly NobodyUser s_User = new NobodyUser();
        // Nobody is signed in on this machine.
        public static SocialPlatforms.ILocalUser localUser { get { return s_User; } }
    }

    /// <summary>The phone's Java bridge. Google Play Services answer 1 (SERVICE_MISSING).</summary>
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();
        protected readonly string m_Name;
        public AndroidJavaObject(string className, params object[] args) { m_Name = className; }
        protected static T Answer<T>(string who, string method, object[] args)
        {
            Calls.Add(who + "." + method + "(" + string.Join(", ", args) + ")");
            if (method == "isGooglePlayServicesAvailable") return (T)(object)1;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(who + "." + method);
            if (typeof(T) == typeof(string)) return (T)(object)"";
            return default(T);
        }
        public T Call<T>(string method, params object[] args) { return Answer<T>(m_Name, method, args); }
        public void Call(string method, params object[] args) { Answer<object>(m_Name, method, args); }
        public T Get<T>(string field) { return Answer<T>(m_Name, field, new object[0]); }
        public T CallStatic<T>(string method, params object[] args) { return Answer<T>(m_Name, method, args); }
        public void CallStatic(string method, params object[] args) { Answer<object>(m_Name, method, args); }
        public T GetStatic<T>(string field) { return Answer<T>(m_Name, field, new object[0]); }
        /// <summary>
        /// Empty here. In Unity, Dispose releases the object's reference on the Java side.
        /// </summary>
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scenes the game asked to load (recorded; there is one scene).</summary>
        public static readonly List<string> Loaded = new List<string>();
        public static void LoadScene(string sceneName) { Loaded.Add(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Loaded.Add(sceneBuildIndex.ToString()); }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}
