// Stand-in for UnityEngine's Time, Input, KeyCode, Application, RuntimePlatform, Debug and Screen (the
// host engine is not rebuilt; the player loop advances the clock, and the host or the tests set the
// input and the data folder through the stand-in methods marked below).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Simulated time: PlayerLoop.Frame advances it by its deltaTime (scaled by timeScale for time and
    // deltaTime); unscaledTime is the unscaled simulated time. Inside FixedUpdate deltaTime is the
    // fixed step, as in Unity.
    public static class Time
    {
        private const float FixedDeltaTime = 0.02f;
        private static float _time;
        private static float _deltaTime;
        private static float _unscaledTime;
        private static float _timeScale = 1f;
        private static float _fixedAccumulator;
        private static int _frameCount;
        internal static bool _inFixedStep;

        public static float time { get { return _time; } }
        public static float deltaTime { get { return _inFixedStep ? FixedDeltaTime : _deltaTime; } }
        public static float unscaledTime { get { return _unscaledTime; } }
        public static int frameCount { get { return _frameCount; } }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value; }
        }

        internal static void BeginFrame(float frameStep)
        {
            _frameCount++;
            _unscaledTime += frameStep;
            _deltaTime = frameStep * _timeScale;
            _time += _deltaTime;
            _fixedAccumulator += _deltaTime;
        }

        // How many FixedUpdate steps this frame's scaled time pays for.
        internal static int TakeFixedSteps()
        {
            int steps = 0;
            // Every fixed step still owed runs in this frame, with no cap, whereas Unity limits
            // the catch-up per frame with Time.maximumDeltaTime.
            while (_fixedAccumulator >= FixedDeltaTime - 1e-6f)
            {
                _fixedAccumulator -= FixedDeltaTime;
                steps++;
            }
            return steps;
        }

        internal static void Reset()
        {
            _time = 0f;
            _deltaTime = 0f;
            _unscaledTime = 0f;
            _timeScale = 1f;
            _fixedAccumulator = 0f;
            _frameCount = 0;
            _inFixedStep = false;
        }
    }

    public enum KeyCode
    {
        Space = 32,
        D = 100,
        O = 111,
        R = 114
    }

    // The state is set by the host or the tests with SetKey and SetMouse (stand-in only) and read at
    // the start of the next frame: GetKeyDown / GetMouseButtonDown / Up are true during that one frame.
    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static Vector3 _mousePosition;
        private static bool _mouseHeld;
        private static bool _mousePressed;
        private static bool _mouseReleased;
        private static bool _mouseDown;
        private static bool _mouseUp;

        public static Vector3 mousePosition { get { return _mousePosition; } }
        public static bool anyKey { get { return _held.Count > 0 || _mouseHeld; } }

        // Stand-in only: presses (down = true) or releases a key.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && _held.Add(key))
            {
                _pressed.Add(key);
            }
            else if (!down)
            {
                _held.Remove(key);
            }
        }

        // Stand-in only: moves the mouse (or finger) and presses or releases button 0.
        public static void SetMouse(Vector3 position, bool pressed)
        {
            _mousePosition = position;
            if (pressed != _mouseHeld)
            {
                _mouseHeld = pressed;
                if (pressed)
                {
                    _mousePressed = true;
                }
                else
                {
                    _mouseReleased = true;
                }
            }
        }

        public static bool GetKey(KeyCode key) { return _held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        /// <summary>
        /// Only button 0 is simulated here. Buttons 1 and 2 always give false, unlike Unity, where
        /// they are the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && _mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _mouseUp; }

        internal static void BeginFrame()
        {
            _down.UnionWith(_pressed);
            _pressed.Clear();
            _mouseDown = _mousePressed;
            _mouseUp = _mouseReleased;
            _mousePressed = false;
            _mouseReleased = false;
        }

        internal static void EndFrame()
        {
            _down.Clear();
            _mouseDown = false;
            _mouseUp = false;
        }

        internal static void Reset()
        {
            _held.Clear();
            _pressed.Clear();
            EndFrame();
            _mousePosition = Vector3.zero;
            _mouseHeld = false;
            _mousePressed = false;
            _mouseReleased = false;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    // The stand-in plays an Android device.
    public static class Application
    {
        private static string _persistentDataPath;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.example.game"; } }
        public static int targetFrameRate { get; set; }

        // The setter is a stand-in: tests or the host point it elsewhere. Default: a folder under the
        // OS temp folder, kept between runs.
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    _persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", identifier);
                }
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set { _persistentDataPath = value; }
        }

        public static void OpenURL(string url)
        {
            // The address is only logged here, whereas Unity opens it in the browser or the app
            // that handles it.
            Debug.Log("Application.OpenURL: " + url);
        }

        // Ends the player loop: PlayerLoop.IsQuitRequested is set. PlayerPrefs are saved, as on quit in Unity.
        public static void Quit()
        {
            PlayerPrefs.Save();
            PlayerLoop.IsQuitRequested = true;
        }

        // Stand-in only: the app goes to the background (true) or comes back (false); sends
        // OnApplicationPause to the behaviours on active objects.
        public static void Pause(bool paused)
        {
            foreach (Behaviour behaviour in Scene.Behaviours.ToArray())
            {
                if (behaviour._gameObject.activeInHierarchy)
                {
                    Messages.Send(behaviour, "OnApplicationPause", paused);
                }
            }
        }
    }

    // Writes to the console: messages to standard output, errors and exceptions to standard error.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    // The simulated screen: 1080 x 1920 pixels.
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }
}
