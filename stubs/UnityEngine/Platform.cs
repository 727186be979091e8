// Stand-in for UnityEngine platform services: Input (+Touch), Screen, Camera, Time, Application, Debug, SystemInfo,
// PlayerPrefs (in memory).
// Host-side: Input.mousePosition is settable; Input.SetMouseButton(button, held) presses/releases a button, which makes
// GetMouseButtonDown/Up true until the end of the current Engine.Frame. There is no touch screen (touchCount 0).
// Screen.width/height are settable (default 1080 x 1920). Application.lastOpenedURL / openedURLs record OpenURL.
// Time advances only through Engine.Frame (realtimeSinceStartup is the simulated unscaled time).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum TouchType { Direct, Indirect, Stylus }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
        public float pressure { get; set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2 }

    public static class Input
    {
        static readonly bool[] s_Held = new bool[3];
        static readonly bool[] s_Down = new bool[3];
        static readonly bool[] s_Up = new bool[3];
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();

        /// <summary>Mouse position in screen pixels; host-settable.</summary>
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static bool mousePresent { get { return true; } }
        public static bool touchSupported { get { return false; } }
        public static bool multiTouchEnabled { get; set; }
        public static bool simulateMouseWithTouches { get; set; }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static bool anyKey { get { return s_Keys.Count > 0 || s_Held[0] || s_Held[1] || s_Held[2]; } }
        public static bool anyKeyDown { get { return s_KeysDown.Count > 0 || s_Down[0] || s_Down[1] || s_Down[2]; } }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_Held[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_Down[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_Up[button]; }
        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }
        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }

        /// <summary>Host-side: presses (held = true) or releases a mouse button this frame.</summary>
        public static void SetMouseButton(int button, bool held)
        {
            if (s_Held[button] == held) return;
            s_Held[button] = held;
            if (held) s_Down[button] = true; else s_Up[button] = true;
        }
        /// <summary>Host-side: moves the mouse and presses button 0 there.</summary>
        public static void PressMouse(Vector3 position) { mousePosition = position; SetMouseButton(0, true); }
        /// <summary>Host-side: moves the mouse and releases button 0 there.</summary>
        public static void ReleaseMouse(Vector3 position) { mousePosition = position; SetMouseButton(0, false); }
        /// <summary>Host-side: presses or releases a key this frame.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held == s_Keys.Contains(key)) return;
            if (held) { s_Keys.Add(key); s_KeysDown.Add(key); } else { s_Keys.Remove(key); s_KeysUp.Add(key); }
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) { s_Down[i] = false; s_Up[i] = false; }
            s_KeysDown.Clear(); s_KeysUp.Clear();
        }
        internal static void ResetState()
        {
            for (int i = 0; i < 3; i++) { s_Held[i] = false; s_Down[i] = false; s_Up[i] = false; }
            s_Keys.Clear(); s_KeysDown.Clear(); s_KeysUp.Clear();
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 420f;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; }
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>Orthographic camera mapping; nothing is rendered (Render leaves the target blank).</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0, 0, 1, 1);
        float m_Aspect = -1f;

        public float aspect
        {
            get { return m_Aspect > 0 ? m_Aspect : (float)pixelWidth / pixelHeight; }
            set { m_Aspect = value; }
        }
        public void ResetAspect() { m_Aspect = -1f; }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.LiveObjects())
                    if (go.activeInHierarchy && go.CompareTag("MainCamera"))
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> r = new List<Camera>();
                foreach (object o in Engine.FindObjects(typeof(Camera), false)) if (((Camera)o).enabled) r.Add((Camera)o);
                return r.ToArray();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3((p.x / pixelWidth - 0.5f) * 2f * w + c.x, (p.y / pixelHeight - 0.5f) * 2f * h + c.y, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(((p.x - c.x) / (2f * w) + 0.5f) * pixelWidth, ((p.y - c.y) / (2f * h) + 0.5f) * pixelHeight, p.z - c.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(ViewportToScreenPoint(p)); }
        public Vector3 WorldToViewportPoint(Vector3 p) { return ScreenToViewportPoint(WorldToScreenPoint(p)); }

        /// <summary>Nothing is drawn: a render clears the target texture to transparent.</summary>
        public void Render()
        {
            if (targetTexture != null) targetTexture.Clear();
        }
    }

    public static class Time
    {
        static float s_TimeScale = 1f;
        static float s_DeltaTime, s_UnscaledDeltaTime, s_Time, s_UnscaledTime;
        internal static bool s_InFixed;
        static float s_FixedTime;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
        public static float smoothDeltaTime { get { return s_DeltaTime; } }
        public static float timeSinceLevelLoad { get { return s_Time; } }
        public static float fixedTime { get { return s_FixedTime; } }
        public static float fixedUnscaledTime { get { return s_FixedTime; } }
        public static float timeScale
        {
            get { return s_TimeScale; }
            set { if (value < 0) throw new ArgumentException("Time.timeScale can't be negative"); s_TimeScale = value; }
        }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
        public static bool inFixedTimeStep { get { return s_InFixed; } }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            s_UnscaledDeltaTime = dt;
            s_DeltaTime = dt * s_TimeScale;
            s_Time += s_DeltaTime;
            s_UnscaledTime += dt;
            s_FixedTime = s_Time;
        }
        internal static void ResetState()
        {
            s_TimeScale = 1f;
            s_DeltaTime = s_UnscaledDeltaTime = s_Time = s_UnscaledTime = s_FixedTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            s_InFixed = false;
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum SystemLanguage { English = 10, Polish = 30, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.example.game";
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }

        static string s_PersistentDataPath;
        /// <summary>Host-settable; default: a "persistent" folder under the temp dir (created on first use).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null) s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-persistent");
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        /// <summary>Host-visible record: the last address given to OpenURL, and all of them.</summary>
        public static string lastOpenedURL { get; private set; }
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitRequested { get; private set; }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
            lastOpenedURL = url;
            openedURLs.Add(url);
        }
        public static void Quit() { Console.WriteLine("Application.Quit"); quitRequested = true; }
        public static void Quit(int exitCode) { Quit(); }

        public static event Action quitting;
        public static event Action<string, string, LogType> logMessageReceived;
        internal static void RaiseLog(string message, LogType type) { Action<string, string, LogType> h = logMessageReceived; if (h != null) h(message, "", type); }

        internal static void ResetState()
        {
            lastOpenedURL = null;
            openedURLs.Clear();
            quitRequested = false;
            targetFrameRate = -1;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        static void Write(string prefix, object message, LogType type)
        {
            string s = message == null ? "Null" : message.ToString();
            Console.WriteLine(prefix + s);
            Application.RaiseLog(s, type);
        }
        public static void Log(object message) { Write("", message, LogType.Log); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write("Warning: ", message, LogType.Warning); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write("Error: ", message, LogType.Error); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception, LogType.Exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void Assert(bool condition) { if (!condition) Write("Assertion failed", "", LogType.Assert); }
        public static void Assert(bool condition, object message) { if (!condition) Write("Assertion failed: ", message, LogType.Assert); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void Break() { }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        public static int systemMemorySize { get; set; } = 4096;
        public static int graphicsMemorySize { get; set; } = 1024;
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string deviceUniqueIdentifier { get; set; } = "standin-device-0001";
        public static string deviceModel { get; set; } = "Stand-in Device";
        public static string deviceName { get; set; } = "Stand-in";
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static DeviceType deviceType { get; set; } = DeviceType.Handheld;
        public static bool supportsVibration { get { return false; } }
    }

    /// <summary>In-memory key-value store (nothing is written to disk).</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static void SetString(string key, string value) { s_Values[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
        public static void DeleteKey(string key) { s_Values.Remove(key); }
        public static void DeleteAll() { s_Values.Clear(); }
        public static void Save() { }
    }
}
