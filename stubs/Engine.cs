// Stand-in of the Unity engine (not the engine): its frame loop, clock, input, preferences and
// scene loading, as far as src/ calls them, with the setters that a host uses to drive them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode
    {
        W, A, S, D, F, Escape
    }

    /// <summary>
    /// The engine's part: the scene's objects and behaviours, pending Invokes, and one frame step at
    /// 50 frames a second.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static List<GameObject> objects = new List<GameObject>();
        public static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        public static List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        /// <summary>
        /// Awake and Start once, FixedUpdate unless time is frozen, Update, then the Invokes due.
        /// </summary>
        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in behaviours.Where(started.Add).ToList())
            {
                Send(b, "Awake");
                Send(b, "Start");
            }
            if (Time.timeScale > 0)
            {
                behaviours.ToList().ForEach(b => Send(b, "FixedUpdate"));
            }
            behaviours.ToList().ForEach(b => Send(b, "Update"));
            foreach (var due in invokes.Where(i => i.due <= Time.time + 1e-6).ToList())
            {
                invokes.Remove(due);
                Send(due.target, due.method);
            }
            Input.EndFrame();
        }

        /// <summary>
        /// Calls a message method by name, as the engine does; private ones too.
        /// </summary>
        public static void Send(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
        }

        public static void Clear()
        {
            objects.Clear();
            behaviours.Clear();
            started.Clear();
            invokes.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        public static double time;
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static bool tapped;
        public static Vector3 acceleration;

        public static bool GetKey(KeyCode key) => held.Contains(key) || pressed.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetMouseButtonDown(int button) => tapped;

        /// <summary>
        /// The key goes down for the next frame only.
        /// </summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        public static void Hold(KeyCode key)
        {
            held.Add(key);
            pressed.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);
        public static void Tap() => tapped = true;

        public static void EndFrame()
        {
            pressed.Clear();
            tapped = false;
        }
    }

    public static class Application
    {
        public static int loadedLevel;
        public static bool quitAsked;

        public static void Quit()
        {
            quitAsked = true;
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The host's scene builder, called with the build index once the old scene is gone.
        /// </summary>
        public static System.Action<int> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            Application.loadedLevel = sceneBuildIndex;
            sceneLoaded?.Invoke(sceneBuildIndex);
        }
    }
}
