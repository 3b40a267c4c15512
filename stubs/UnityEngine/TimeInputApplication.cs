// Stand-in for UnityEngine's Time, Input, Application, Debug, Screen, Camera and GUI, driven by the headless player.
using System;

namespace UnityEngine
{
    // A fixed frame of 1/60 s; deltaTime is scaled by timeScale (fixedDeltaTime inside FixedUpdate).
    public class Time
    {
        internal const double Frame = 1.0 / 60.0;
        internal static double s_Time, s_UnscaledTime, s_TimeSinceLevelLoad, s_FixedAccumulator;
        internal static float s_DeltaTime, s_UnscaledDeltaTime;
        internal static float s_TimeScale = 1, s_FixedDeltaTime = 0.02f;
        internal static bool s_InFixedStep;
        internal static int s_FrameCount;

        /// <summary>
        /// Unlike Unity, where Time.time read inside FixedUpdate returns fixedTime, this stub
        /// returns the frame's scaled time there too.
        /// </summary>
        public static float time { get { return (float)s_Time; } }

        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }

        public static float unscaledTime { get { return (float)s_UnscaledTime; } }

        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }

        // Wall time: it also runs on while the application is paused and no frames are played.
        public static float realtimeSinceStartup { get { return (float)(s_UnscaledTime + s_PausedTime); } }

        internal static double s_PausedTime;

        public static float timeSinceLevelLoad { get { return (float)s_TimeSinceLevelLoad; } }

        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0, value); }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value; }
        }

        // Starts a frame: advances the clocks by one frame.
        internal static void NextFrame()
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = (float)Frame;
            s_UnscaledTime += Frame;
            double scaled = Frame * s_TimeScale;
            s_DeltaTime = (float)scaled;
            s_Time += scaled;
            s_TimeSinceLevelLoad += scaled;
            s_FixedAccumulator += scaled;
        }

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_TimeSinceLevelLoad = s_FixedAccumulator = s_PausedTime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0;
            s_TimeScale = 1;
            s_FixedDeltaTime = 0.02f;
            s_InFixedStep = false;
            s_FrameCount = 0;
        }
    }

    /// <summary>
    /// Only these three keys exist in this stub. Unity's KeyCode has the full keyboard, mouse and
    /// joystick set, with these same values.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Home = 278,
    }

    // Set by the headless player for one frame.
    public class Input
    {
        internal static bool s_MouseDown;
        internal static Vector3 s_MousePosition;
        internal static KeyCode s_KeyDown = KeyCode.None;

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        /// <summary>
        /// Only the left button (0) can report a press in this stub. Unity also reports the right
        /// (1) and middle (2) buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }

        /// <summary>
        /// At most one key can be down per frame in this stub, unlike Unity, which tracks each key
        /// on its own.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && s_KeyDown == key; }

        internal static void Clear()
        {
            s_MouseDown = false;
            s_KeyDown = KeyCode.None;
        }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static string s_PersistentDataPath = "";

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath { get { return s_PersistentDataPath; } }

        /// <summary>
        /// This stub returns a fixed string. Unity returns the version set in the project's player
        /// settings.
        /// </summary>
        public static string version { get { return "1.0"; } }

        public static bool isPlaying { get { return true; } }

        /// <summary>
        /// Frames in this stub always advance by the fixed Time.Frame, whatever this holds. In
        /// Unity it sets the frame rate the player aims for.
        /// </summary>
        public static int targetFrameRate { get; set; }

        public static NetworkReachability internetReachability
        {
            get { return UnityEngine.Headless.Player.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        // The host sees Player.QuitRequested and ends the run.
        public static void Quit()
        {
            UnityEngine.Headless.Player.QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }
    }

    // One line to standard output per message; raises Application.logMessageReceived.
    public class Debug
    {
        static readonly object s_Lock = new object();
        [ThreadStatic] static bool s_InHandler;

        public static void Log(object message) { Write(LogType.Log, message == null ? "Null" : message.ToString(), ""); }

        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), ""); }

        public static void LogWarning(object message) { Write(LogType.Warning, message == null ? "Null" : message.ToString(), ""); }

        public static void LogError(object message) { Write(LogType.Error, message == null ? "Null" : message.ToString(), ""); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        static void Write(LogType type, string text, string stackTrace)
        {
            string prefix = type == LogType.Warning ? "Warning: " : type == LogType.Log ? "" : "Error: ";
            lock (s_Lock) Console.Out.WriteLine(prefix + text + (type == LogType.Exception && stackTrace != "" ? "\n" + stackTrace : ""));
            if (s_InHandler) return;
            s_InHandler = true;
            try { Application.RaiseLog(text, stackTrace, type); }
            finally { s_InHandler = false; }
        }
    }

    public sealed class Screen
    {
        /// <summary>
        /// This stub gives a fixed portrait size of 720 by 1280 pixels. Unity reports the size of
        /// the actual screen or window.
        /// </summary>
        public static int width { get { return 720; } }

        public static int height { get { return 1280; } }
    }

    // Orthographic: the screen's height spans 2 * orthographicSize world units around the camera.
    public sealed class Camera : Behaviour
    {
        internal float m_OrthographicSize = 6.4f;

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        float UnitsPerPixel { get { return 2 * m_OrthographicSize / Screen.height; } }

        /// <summary>
        /// This ignores the camera's rotation and treats it as orthographic, and position.z is
        /// simply added to the camera's z. Unity's version uses the camera's full view and
        /// projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * u, c.y + (position.y - Screen.height / 2f) * u, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3((position.x - c.x) / u + Screen.width / 2f, (position.y - c.y) / u + Screen.height / 2f, position.z - c.z);
        }
    }

    // Immediate-mode GUI draws nothing here, so no button is ever pressed.
    public class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
    }
}
