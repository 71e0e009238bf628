// Stand-in for the Unity engine, not Unity's code: the player loop on a simulated clock, scene
// loading, messages sent by reflection, input, time and the application. Engine and the members
// marked "host" are what the example host uses to build scenes, feed input and run frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Host: creates the objects of the named scene.</summary>
        public static Action<string> sceneBuilder;
        /// <summary>Set by Application.Quit: the host's run ends.</summary>
        public static bool quit;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static string pendingScene, activeScene;
        internal static double now;
        const float fixedStep = 0.02f;
        static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Host: destroys every object and starts the clock anew.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Destroy);
            coroutines.Clear();
            doomed.Clear();
            pendingScene = activeScene = null;
            quit = false;
            now = 0;
            Time.timeScale = 1;
            Input.Reset();
        }

        /// <summary>Host: one frame, one fixed step of 0.02 s scaled by Time.timeScale.</summary>
        public static void Frame()
        {
            if (pendingScene != null) Load();
            now += fixedStep * Time.timeScale;
            var behaviours = objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => b.on && !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            behaviours.ForEach(b => { if (b.on && b.started) Send(b, "FixedUpdate"); });
            Physics2D.Step(fixedStep * Time.timeScale);
            behaviours.ForEach(b => { if (b.on && b.started) Send(b, "Update"); });
            foreach (var c in coroutines.ToList())
                if (c.owner.destroyed || !c.stopped && Guard(c.ready) && !Guard(c.Resume)) c.stopped = true;
            coroutines.RemoveAll(c => c.stopped);
            doomed.ToList().ForEach(Destroy);
            doomed.Clear();
            Input.EndFrame();
        }

        /// <summary>Host: runs frames for this many seconds of simulated time, or until the game quits.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / fixedStep) && !quit; i++) Frame();
        }

        static void Load()
        {
            string scene = pendingScene;
            pendingScene = null;
            objects.Where(o => !o.kept && o.transform.parent == null).ToList().ForEach(Destroy);
            int first = objects.Count;
            building = true;
            try { sceneBuilder(scene); }
            finally { building = false; }
            activeScene = scene;
            objects.Skip(first).Where(o => o.transform.parent == null).ToList().ForEach(Refresh);
            Guard(() => { SceneManager.Loaded(); return true; });
        }

        internal static Coroutine Start(Coroutine coroutine)
        {
            coroutines.Add(coroutine);
            if (!Guard(coroutine.Resume)) coroutine.stopped = true;
            return coroutine;
        }

        internal static void Destroy(GameObject gameObject)
        {
            if (gameObject.destroyed) return;
            gameObject.transform.children.ToList().ForEach(c => Destroy(c.gameObject));
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            Refresh(gameObject);
            objects.Remove(gameObject);
        }

        /// <summary>Sends Awake the first time a behaviour is active, and OnEnable or OnDisable when
        /// being enabled and active changes; then does the same for the children.</summary>
        internal static void Refresh(GameObject gameObject)
        {
            if (building) return;
            foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (gameObject.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                bool on = b.enabled && gameObject.activeInHierarchy;
                if (on == b.on) continue;
                b.on = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
            gameObject.transform.children.ToList().ForEach(c => Refresh(c.gameObject));
        }

        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) Guard(() => { method.Invoke(behaviour, args); return true; });
        }

        /// <summary>As in the engine, an exception in a script is logged and the frame goes on.</summary>
        static bool Guard(Func<bool> call)
        {
            try { return call(); }
            catch (Exception e)
            {
                Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
                return false;
            }
        }

        internal static IEnumerable<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { Space, A, D, LeftShift, Mouse0 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key) || pressed.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetMouseButtonDown(int button) => pressed.Contains(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0) : 0;

        /// <summary>Host: the key or button goes down in the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        /// <summary>Host: the key stays held, or is released.</summary>
        public static void Hold(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else held.Remove(key);
        }

        internal static void EndFrame() => pressed.Clear();

        internal static void Reset()
        {
            pressed.Clear();
            held.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Takes effect at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        internal static void Loaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
    }
}
