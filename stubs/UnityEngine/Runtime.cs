// Stand-in for UnityEngine's runtime services: Time, Input (the keyboard and mouse state that the
// host sets), Screen, Application, Debug, Resources and SceneManagement.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Underscore = 95,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        CapsLock = 301,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    /// <summary>
    /// The host sets the keys and the mouse with SetKey and SetMouse; GetKeyDown and GetKeyUp hold
    /// for the frame in which the change is seen.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> _set = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _up = new HashSet<KeyCode>();
        private static bool _mouseSet, _mouseHeld, _mouseDown;

        /// <summary>
        /// Far outside any screen, so that no button is hovered until the host moves the mouse.
        /// </summary>
        public static Vector3 mousePosition { get; private set; } = new Vector3(-10000, -10000, 0);

        public static Touch[] touches => new Touch[0];

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) _set.Add(key);
            else _set.Remove(key);
        }

        public static void SetMouse(Vector3 position, bool buttonDown)
        {
            mousePosition = position;
            _mouseSet = buttonDown;
        }

        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => _up.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && _mouseDown;

        internal static void BeginFrame()
        {
            HashSet<KeyCode> now = new HashSet<KeyCode>(_set);
            _down = new HashSet<KeyCode>(now);
            _down.ExceptWith(_held);
            _up = new HashSet<KeyCode>(_held);
            _up.ExceptWith(now);
            _held = now;
            _mouseDown = _mouseSet && !_mouseHeld;
            _mouseHeld = _mouseSet;
        }

        internal static void Reset()
        {
            _set.Clear();
            _held.Clear();
            _down.Clear();
            _up.Clear();
            _mouseSet = _mouseHeld = _mouseDown = false;
            mousePosition = new Vector3(-10000, -10000, 0);
        }
    }

    /// <summary>
    /// Holds what the host and the game set: the window size, full screen and the desktop
    /// resolution.
    /// </summary>
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080 };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = ".";
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Set by Quit; the host ends its frame loop when it sees it.
        /// </summary>
        public static bool quitRequested { get; private set; }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            quitRequested = true;
        }

        internal static void Reset()
        {
            quitRequested = false;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// The log: each line goes to the handler that the host sets, or nowhere.
        /// </summary>
        public static Action<string> logHandler;

        public static void Log(object message)
        {
            logHandler?.Invoke(message == null ? "Null" : message.ToString());
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    /// <summary>
    /// Marks a static method that builds the prefab kept at a Resources path.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ResourceAttribute : Attribute
    {
        public ResourceAttribute(string path) { this.path = path; }

        public string path { get; }
    }

    /// <summary>
    /// Prefabs are built by the methods marked [Resource(path)] and kept as assets; text assets
    /// are the files under Resources/ beside the binaries, found by path without extension.
    /// </summary>
    public static class Resources
    {
        private static Dictionary<string, MethodInfo> _builders;
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        private static Dictionary<string, MethodInfo> builders
        {
            get
            {
                if (_builders == null)
                {
                    _builders = new Dictionary<string, MethodInfo>();
                    foreach (Type t in typeof(Resources).Assembly.GetTypes())
                    {
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        {
                            ResourceAttribute a = m.GetCustomAttribute<ResourceAttribute>();
                            if (a != null) _builders[a.path] = m;
                        }
                    }
                }
                return _builders;
            }
        }

        public static Object Load(string path)
        {
            if (_loaded.TryGetValue(path, out Object found)) return found;
            Object asset = null;
            if (builders.TryGetValue(path, out MethodInfo build))
            {
                asset = Engine.BuildAsset(() => (Object)build.Invoke(null, null));
                asset.name = Path.GetFileName(path);
            }
            else
            {
                string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                string file = Directory.Exists(folder) ? Array.Find(Directory.GetFiles(folder), f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
                if (file != null) asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            if (asset != null) _loaded[path] = asset;
            return asset;
        }

        public static Object[] LoadAll(string path)
        {
            List<Object> all = new List<Object>();
            foreach (string key in builders.Keys)
            {
                if (key.StartsWith(path)) all.Add(Load(key));
            }
            return all.ToArray();
        }

        internal static void Reset()
        {
            _loaded.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class AsyncOperation : YieldInstruction { }

    public static class SceneManager
    {
        /// <summary>
        /// Loads the scene that the host registered under this index at the end of the frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.LoadSceneAtFrameEnd(sceneBuildIndex);
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface ICancelHandler { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    /// <summary>
    /// The game imports this namespace but uses nothing from it.
    /// </summary>
    internal static class Namespace { }
}
