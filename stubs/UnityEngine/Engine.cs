// Stand-in for Unity's player loop (engine not available here): the host API (Engine: boot, scenes, frames,
// printed output) plus UnityEngine.Time, Debug, Application, Screen, RuntimePlatform, NetworkReachability,
// SystemLanguage, AsyncOperation and UnityEngine.SceneManagement.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static TextWriter Out = Console.Out;
        public static List<string> Printed = new List<string>();
        internal static event Action OnReset;
        internal static event Action FrameUpdate;

        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int activeScene = -1;
        static string resourcesPath;

        public static void Print(string line)
        {
            Out?.WriteLine(line);
            Printed.Add(line);
        }

        public static string ResourcesPath
        {
            get { return resourcesPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { resourcesPath = value; }
        }

        internal static void LogException(Exception e)
        {
            MethodBase at = e.TargetSite;
            Print("[error] " + e.GetType().Name + ": " + e.Message
                + (at != null ? " (at " + at.DeclaringType?.Name + "." + at.Name + ")" : ""));
        }

        // Destroys every object (OnDisable/OnDestroy run), clears scenes state, time, input, prefs memory,
        // loaded assets and Application flags, then lets the other stand-ins clear themselves.
        public static void Reset()
        {
            for (int round = 0; round < 3 && live.Count > 0; round++)
            {
                foreach (GameObject go in live.Where(g => g.m_Transform.m_Parent == null).ToArray())
                    Life.DestroyNow(go);
            }
            live.ForEach(g => g.destroyed = true);
            live.Clear();
            behaviours.Clear();
            Life.Clear();
            activeScene = -1;
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            OnReset?.Invoke();
            Printed.Clear();
        }

        // Registers a scene; its build index is the registration order (a name registered again keeps its index).
        public static void RegisterScene(string name, Action build)
        {
            int i = SceneIndex(name);
            if (i >= 0)
                scenes[i] = (name, build);
            else
                scenes.Add((name, build));
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        internal static int SceneCount => scenes.Count;

        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : "";

        // Runs the static [RuntimeInitializeOnLoadMethod] methods (BeforeSceneLoad ones first), then loads the scene.
        public static void Boot(string sceneName)
        {
            int index = SceneIndex(sceneName);
            if (index < 0)
                throw new ArgumentException("Scene '" + sceneName + "' is not registered.");
            var found = new List<(MethodInfo m, bool before)>();
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type t in UserAssemblies().SelectMany(TypesOf).Where(t => !t.ContainsGenericParameters))
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    var a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                    if (a != null && m.GetParameters().Length == 0)
                        found.Add((m, a.loadType == RuntimeInitializeLoadType.BeforeSceneLoad));
                }
            }
            foreach (var f in found.OrderBy(f => f.before ? 0 : 1))
            {
                try
                {
                    f.m.Invoke(null, null);
                }
                catch (TargetInvocationException e)
                {
                    LogException(e.InnerException ?? e);
                }
            }
            LoadNow(index, false);
        }

        internal static IEnumerable<Assembly> UserAssemblies()
        {
            try
            {
                Assembly.Load(new AssemblyName("Game"));
            }
            catch (Exception)
            {
            }
            string[] framework = { "System", "Microsoft", "mscorlib", "netstandard", "xunit", "testhost", "NuGet", "Newtonsoft" };
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && !framework.Any(p => (a.GetName().Name ?? "").StartsWith(p)));
        }

        internal static Type[] TypesOf(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }

        // Destroys what DontDestroyOnLoad does not keep (when destroyOld), builds the scene with Awake/OnEnable
        // deferred until the build returns, and prints "[scene] Loaded <name>".
        internal static void LoadNow(int index, bool destroyOld)
        {
            if (destroyOld)
            {
                foreach (GameObject go in live.Where(g => g.m_Transform.m_Parent == null && !g.ddol).ToArray())
                    Life.DestroyNow(go);
            }
            activeScene = index;
            Life.deferDepth++;
            try
            {
                scenes[index].build?.Invoke();
            }
            finally
            {
                Life.EndDefer();
            }
            Print("[scene] Loaded " + scenes[index].name);
        }

        // One frame; the order is the team contract's.
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            SceneManager.Tick();
            Life.StartPhase();
            Guard(Physics2D.StepTriggers);
            Life.Broadcast("Update");
            Life.TickCoroutines(false);
            Life.TickInvokes();
            foreach (Delegate d in FrameUpdate?.GetInvocationList() ?? Array.Empty<Delegate>())
                Guard((Action)d);
            Life.Broadcast("LateUpdate");
            Life.TickCoroutines(true);
            Life.ProcessDestroys();
            Input.EndFrame();
        }

        static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        // Steps frames until that much unscaled game time has passed.
        // The app goes to the background (true) or comes back (false): active behaviours get OnApplicationPause.
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.isOn)
                    Life.Call(mb, "OnApplicationPause", paused, true);
            }
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (double t = 0; t + deltaTime * 0.5 < seconds; t += deltaTime)
            {
                Step(deltaTime);
            }
        }
    }

    public static class Time
    {
        internal static double now, unscaledNow;
        static float scale = 1f;

        public static float time => (float)now;
        public static float unscaledTime => (float)unscaledNow;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // deltaTime is never capped here, so a long step passes through whole, while Unity
            // limits deltaTime to Time.maximumDeltaTime, which is a third of a second by default.
            deltaTime = dt * scale;
            now += deltaTime;
            unscaledNow += dt;
        }

        internal static void Reset()
        {
            now = unscaledNow = 0;
            scale = 1f;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        static string Text(object message) => message?.ToString() ?? "Null";

        public static void Log(object message) => Engine.Print("[log] " + Text(message));

        public static void LogWarning(object message) => Engine.Print("[warning] " + Text(message));

        public static void LogError(object message) => Engine.Print("[error] " + Text(message));
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork
    }

    // The languages the game matches by name (Languages.Language), with Unity's values.
    public enum SystemLanguage
    {
        Belarusian = 3, English = 10, Russian = 30, Ukrainian = 38
    }

    // Runs as the editor in play mode; tests may switch the flags (Engine.Reset restores them).
    public static class Application
    {
        static string dataPath;

        public static bool isEditor { get; set; }
        public static bool isPlaying { get; set; }
        public static bool isMobilePlatform { get; set; }
        public static RuntimePlatform platform { get; set; }
        public static NetworkReachability internetReachability { get; set; }
        public static SystemLanguage systemLanguage { get; set; }

        static Application() => Reset();

        internal static void Reset()
        {
            isEditor = true;
            isPlaying = true;
            isMobilePlatform = false;
            platform = RuntimePlatform.WindowsEditor;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            systemLanguage = SystemLanguage.English;
        }

        // A folder of this process under the system's temp folder (created when something is saved there).
        public static string persistentDataPath
        {
            get { return dataPath ??= Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId); }
            set { dataPath = value; }
        }

        public static void LoadLevel(int index) => SceneManager.LoadScene(index);

        public static void LoadLevel(string name) => SceneManager.LoadScene(name);

        /// <summary>
        /// Prints the link instead of opening it in the system's browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("[url] Open " + url);

        // Unity writes PlayerPrefs to disk when the application quits.
        public static void Quit()
        {
            // Saves and prints even though isEditor is true by default, while Unity ignores
            // Application.Quit in the editor.
            PlayerPrefs.Save();
            Engine.Print("[app] Quit");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size and dpi are fixed here, while Unity reports the real screen or window.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static float dpi => 160f;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single, Additive
    }

    public struct Scene
    {
        readonly int index;

        internal Scene(int index) => this.index = index;

        public string name => Engine.SceneName(index);
        public int buildIndex => index;
    }

    // A load takes effect at the start of the next frame; an asynchronous one goes 0.3, 0.6, 0.9 over three
    // frames, then (when allowSceneActivation) loads on the next frame and is done (progress 1).
    public static class SceneManager
    {
        static int pending = -1;
        static bool additive;
        static AsyncOperation pendingOp;

        public static Scene GetActiveScene() => new Scene(Engine.activeScene);

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Request(Engine.SceneIndex(sceneName), sceneName, mode, null);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Request(sceneBuildIndex, "#" + sceneBuildIndex, mode, null);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            return Request(Engine.SceneIndex(sceneName), sceneName, mode, op) ? op : null;
        }

        static bool Request(int index, string label, LoadSceneMode mode, AsyncOperation op)
        {
            if (index < 0 || index >= Engine.SceneCount)
            {
                Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            pending = index;
            additive = mode == LoadSceneMode.Additive;
            pendingOp = op;
            return true;
        }

        internal static void Tick()
        {
            if (pending < 0)
                return;
            if (pendingOp != null && (pendingOp.progress < 0.9f || !pendingOp.allowSceneActivation))
            {
                pendingOp.progress = Math.Min(0.9f, pendingOp.progress + 0.3f);
                return;
            }
            int index = pending;
            AsyncOperation op = pendingOp;
            pending = -1;
            pendingOp = null;
            // An additive load still becomes the active scene here, because LoadNow sets
            // activeScene, while Unity keeps the previously active scene active until
            // SceneManager.SetActiveScene is called.
            Engine.LoadNow(index, !additive);
            op?.Complete();
        }

        internal static void Reset()
        {
            pending = -1;
            pendingOp = null;
        }
    }
}
