// Stand-in for the Unity engine's player loop and scene manager (UnityEngine, UnityEngine.SceneManagement).
// EngineHost is the stand-in's only entry point for the host program: it steps frames at a fixed frame time,
// builds scenes through the host's sceneBuilder, hands prefabs from the host's prefabProvider and feeds input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float frameTime = 1f / 60f;
        public static Action<string> sceneBuilder;
        public static Func<string, GameObject> prefabProvider;
        public static event Action frameTick;
        public static event Action onReset;
        public static System.IO.TextWriter log;
        public static readonly List<string> errors = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static readonly List<AsyncOperation> loadQueue = new List<AsyncOperation>();
        internal static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
        internal static SceneData dontDestroyScene = new SceneData("DontDestroyOnLoad");
        internal static SceneData activeScene, loadingScene;
        internal static int suspend, creatingAssets;
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static IEnumerable<Scene> loadedScenes { get { return scenes.Where(s => s.isLoaded).Select(s => new Scene(s.handle)); } }
        public static IEnumerable<GameObject> AllRoots()
        {
            return objects.Where(g => g.transform.parent == null && !g.destroyed).ToList();
        }

        internal static int SceneForNewObject()
        {
            var s = loadingScene ?? activeScene;
            if (s == null) { s = activeScene = new SceneData("Untitled"); s.isLoaded = true; scenes.Add(s); }
            return s.handle;
        }

        internal static void ReportError(Exception e)
        {
            errors.Add(e.ToString());
            Console.Error.WriteLine("[error] " + e);
        }

        public static void PressKey(KeyCode key) { Input.pendingKeys.Add(key); }
        public static void Tap(Vector3 screenPoint) { Input.pendingTap = screenPoint; }

        public static void Wait(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / frameTime - 0.001f);
            Step(Math.Max(frames, 1));
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            SceneManager.Process();
            RunStarts();
            // FixedUpdate runs exactly once per frame, on the same 1/60 s step as Update, whereas
            // Unity runs it zero or more times per frame at Time.fixedDeltaTime.
            ForLive(b => b.Call("FixedUpdate"), "FixedUpdate");
            Resume(Coroutine.Phase.Fixed);
            RunStarts();
            ForLive(b => b.Call("Update"), "Update");
            Resume(Coroutine.Phase.Update);
            foreach (var b in behaviours.ToArray())
            {
                if (b.destroyed) continue;
                foreach (var inv in b.invokes.Where(x => x.Key <= Time.time).ToList())
                {
                    b.invokes.Remove(inv);
                    b.Call(inv.Value);
                }
            }
            if (frameTick != null)
                foreach (Action tick in frameTick.GetInvocationList())
                {
                    try { tick(); } catch (Exception e) { ReportError(e); }
                }
            ForLive(b => b.Call("LateUpdate"), "LateUpdate");
            Resume(Coroutine.Phase.EndOfFrame);
            foreach (var d in destroyQueue.Where(x => x.Key <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                Object.DestroyImmediate(d.Value);
            }
        }

        static void RunStarts()
        {
            foreach (var b in behaviours.ToArray())
                if (!b.started && b.onEnabled && !b.destroyed)
                {
                    b.started = true;
                    b.Call("Start");
                }
        }

        static void ForLive(Action<MonoBehaviour> call, string method)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && b.onEnabled && !b.destroyed && b.Has(method)) call(b);
        }

        static void Resume(Coroutine.Phase phase)
        {
            foreach (var b in behaviours.ToArray())
                foreach (var co in b.coroutines.ToArray())
                    if (!b.destroyed && co.Ready(phase)) co.MoveNext();
        }

        internal static void DestroyLater(Object obj, float t) { destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); }

        internal static GameObject LoadPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out var p) && p) return p;
            if (prefabProvider == null) return null;
            creatingAssets++;
            try { p = prefabProvider(path); }
            finally { creatingAssets--; }
            if (p != null) prefabs[path] = p;
            return p;
        }

        // 场景载入: 由宿主创建场景中的物体, 创建完后依次执行 Awake/OnEnable, 然后 sceneLoaded
        internal static SceneData BuildScene(string name)
        {
            var s = new SceneData(name);
            scenes.Add(s);
            loadingScene = s;
            suspend++;
            try { sceneBuilder?.Invoke(name); }
            catch (Exception e) { ReportError(e); }
            finally { suspend--; }
            s.isLoaded = true;
            foreach (var go in objects.Where(g => g.sceneHandle == s.handle && g.transform.parent == null).ToList())
                go.RefreshTree();
            loadingScene = null;
            return s;
        }

        internal static void UnloadScene(SceneData s)
        {
            foreach (var go in objects.Where(g => g.transform.parent == null && g.sceneHandle == s.handle).ToList())
                go.DestroyNow();
            s.isLoaded = false;
            scenes.Remove(s);
            if (activeScene == s) activeScene = scenes.LastOrDefault(x => x != dontDestroyScene);
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.destroyed || !b.onEnabled) continue;
                b.Call("OnApplicationPause", paused);
                b.Call("OnApplicationFocus", !paused);
            }
        }

        // 进程被杀: 销毁全部物体, 清空场景与队列, 时间归零, 重新读取存档文件
        public static void Reset()
        {
            foreach (var b in behaviours.ToArray()) if (!b.destroyed) b.Call("OnApplicationQuit");
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList()) go.DestroyNow();
            objects.Clear();
            behaviours.Clear();
            scenes.Clear();
            loadQueue.Clear();
            destroyQueue.Clear();
            prefabs.Clear();
            Resources.cache.Clear();
            dontDestroyScene = new SceneData("DontDestroyOnLoad");
            activeScene = loadingScene = null;
            Time.time = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.pendingKeys.Clear();
            Input.pendingTap = null;
            Input.BeginFrame();
            PlayerPrefs.Reload();
            errors.Clear();
            onReset?.Invoke();
        }
    }

    /// <summary>
    /// Only progress and allowSceneActivation are exposed. Unity's AsyncOperation also has isDone,
    /// priority and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal LoadSceneMode mode;
        internal bool unload;
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
        internal void Complete()
        {
            progress = 1;
        }
    }

    internal class SceneData
    {
        static int next = 1;
        internal readonly int handle = next++;
        internal readonly string name;
        internal bool isLoaded;
        internal SceneData(string name) { this.name = name; }
        internal static SceneData Get(int handle)
        {
            if (EngineHost.dontDestroyScene.handle == handle) return EngineHost.dontDestroyScene;
            return EngineHost.scenes.FirstOrDefault(s => s.handle == handle);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly int handle;
        internal Scene(int handle) { this.handle = handle; }
        public string name { get { return SceneData.Get(handle)?.name; } }
        public override string ToString() { return name; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// sceneLoaded is the only scene event here. Unity's SceneManager also raises sceneUnloaded
        /// and activeSceneChanged, and nothing stands in for them, even when a Single load unloads
        /// every other scene.
        /// </summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return new Scene(EngineHost.activeScene?.handle ?? 0); }

        // LoadScene 在下一帧开始时生效, 和 Unity 一样
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = LoadSceneAsync(sceneName, mode);
            op.progress = 0.9f;
        }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation { sceneName = sceneName, mode = mode };
            EngineHost.loadQueue.Add(op);
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            // Any name is queued, while Unity returns null for a scene that is not loaded and
            // refuses to unload the last loaded scene. At the next Process, the most recently
            // added scene with this name is removed at once, even if it is the only one; if no
            // scene matches, nothing is removed and the operation still completes.
            var op = new AsyncOperation { sceneName = sceneName, unload = true };
            EngineHost.loadQueue.Add(op);
            return op;
        }


        // 每帧处理队首的操作: 进度升到 0.9, 允许激活后完成
        internal static void Process()
        {
            while (EngineHost.loadQueue.Count > 0)
            {
                var op = EngineHost.loadQueue[0];
                if (op.unload)
                {
                    EngineHost.loadQueue.RemoveAt(0);
                    var s = EngineHost.scenes.LastOrDefault(x => x.name == op.sceneName);
                    if (s != null) EngineHost.UnloadScene(s);
                    op.Complete();
                    continue;
                }
                if (op.progress < 0.9f)
                {
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                    return;
                }
                if (!op.allowSceneActivation) return;
                EngineHost.loadQueue.RemoveAt(0);
                if (op.mode == LoadSceneMode.Single)
                    foreach (var old in EngineHost.scenes.Where(x => x != EngineHost.dontDestroyScene).ToList())
                        EngineHost.UnloadScene(old);
                var scene = EngineHost.BuildScene(op.sceneName);
                if (op.mode == LoadSceneMode.Single || EngineHost.activeScene == null) EngineHost.activeScene = scene;
                op.Complete();
                try { sceneLoaded?.Invoke(new Scene(scene.handle), op.mode); }
                catch (Exception e) { EngineHost.ReportError(e); }
            }
        }
    }
}
