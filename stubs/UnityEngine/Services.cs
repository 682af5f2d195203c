// Stand-in for the Unity engine (UnityEngine): the engine's services to scripts. Debug, Application,
// Screen, PlayerPrefs (a plain text file), Resources (PNG placeholders), Input, Camera, GUI, WWW (a real
// HTTP GET), AndroidJavaClass/AndroidJavaObject (a device with no other app) and Social.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine services that scripts call. Logging goes to the console, and PlayerPrefs
    /// lives in a key=value text file under persistentDataPath. Resources loads PNG files beside
    /// the program, Input holds mouse state the host sets, and WWW runs a real GET on a background
    /// task. Application and PlayerPrefs reset when PlayerLoop.Cleared fires.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ScreenOrientation { Portrait, LandscapeLeft }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate;
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>The setting UNITY_DATA_PATH points it at a folder; the default is ./data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? "data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string temporaryCachePath => Directory.CreateDirectory(Path.Combine(persistentDataPath, "cache")).FullName;

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("[device] open " + url);
        }

        static Application()
        {
            PlayerLoop.Cleared += () =>
            {
                openedURLs.Clear();
                internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            };
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static ScreenOrientation orientation;
    }

    /// <summary>Kept in persistentDataPath/prefs.txt, one "key=value" a line, written at each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                string file = FilePath;
                if (values == null || loadedFrom != file)
                {
                    loadedFrom = file;
                    values = File.Exists(file)
                        ? File.ReadAllLines(file).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Each change writes the file at once, where Unity keeps changes in memory until Save
            // is called or the application quits.
            Save();
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }

        static PlayerPrefs()
        {
            PlayerLoop.Cleared += () => values = null;
        }
    }

    /// <summary>Loads placeholder images from the Resources folder beside the program.</summary>
    public static class Resources
    {
        /// <summary>
        /// Only a PNG under Resources is found. Any T other than Texture2D gets a Sprite cast with
        /// as, so a type such as GameObject yields null, unlike Unity, which loads any asset type.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            var texture = new Texture2D(1, 1) { name = path };
            texture.LoadImage(File.ReadAllBytes(file));
            if (typeof(T) == typeof(Texture2D)) return texture as T;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = path;
            return sprite as T;
        }
    }

    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    /// <summary>The host presses and releases; a press or release counts for the next frame only.</summary>
    public static class Input
    {
        public static bool simulateMouseWithTouches = true;
        public static Vector3 mousePosition;
        static bool held, down, up;
        static readonly List<Touch> touchList = new List<Touch>();

        public static void PressMouse(Vector3 position)
        {
            mousePosition = position;
            held = down = true;
        }

        public static void ReleaseMouse()
        {
            held = false;
            up = true;
        }

        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        /// <summary>
        /// Always false, and no touch is ever added, so touchCount stays 0, unlike Unity.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => false;
        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();
        public static Touch GetTouch(int index) => touchList[index];

        internal static void EndFrame()
        {
            down = up = false;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => PlayerLoop.Objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>Orthographic: the camera's position is the screen's centre.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x + halfWidth) / (2 * halfWidth) * Screen.width, (p.y - c.y + halfHeight) / (2 * halfHeight) * Screen.height, p.z - c.z);
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        /// <summary>The colour the last texture was drawn with.</summary>
        public static Color lastColor;

        public static void DrawTexture(Rect position, Texture image)
        {
            // Draws nothing; only the colour is recorded.
            lastColor = color;
        }
    }

    /// <summary>A real GET through HttpClient, so HTTP_PROXY (or HttpClient.DefaultProxy) is honoured.</summary>
    public class WWW
    {
        readonly Task task;
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public bool isDone => task.IsCompleted;

        public WWW(string url)
        {
            // The request is made now, so it goes through the proxy set at this moment.
            var client = new HttpClient(new HttpClientHandler { Proxy = HttpClient.DefaultProxy }) { Timeout = TimeSpan.FromSeconds(15) };
            task = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(url);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    else bytes = await response.Content.ReadAsByteArrayAsync();
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                finally
                {
                    client.Dispose();
                }
            });
        }
    }

    /// <summary>A device on which no other app is installed.</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "getPackageManager":
                    return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
                case "getLaunchIntentForPackage":
                    return default;
                default:
                    throw new Exception("No method " + methodName + " on " + className);
            }
        }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            throw new Exception("No field " + fieldName + " on " + className);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class Social
    {
        /// <summary>
        /// Null until the host sets it, so these members throw NullReferenceException before then,
        /// where Unity supplies a default platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }
}
