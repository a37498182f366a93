// Stand-in for the Unity engine (UnityEngine): time, application, PlayerPrefs (one JSON file), Resources (files under
// Resources/ beside the program; prefabs from the host), input fed by the host, assets and plain components
// (blank placeholders for art: meshes, materials, sprites, audio), and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; } = EngineHost.frameTime;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1;
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer, whatever the machine; Unity reports the real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class GL { public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { } }

    public class Logger { public bool logEnabled = true; }

    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("[warning] ", message); }
        public static void LogError(object message) { Write("[error] ", message); }
        static void Write(string level, object message)
        {
            if (unityLogger.logEnabled) EngineHost.log?.WriteLine(level + message);
        }
    }

    // 存档: 写入一个 JSON 文件, 路径来自环境变量 PLAYERPREFS_PATH
    public static class PlayerPrefs
    {
        internal static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json";
        static Dictionary<string, JsonNode> values;

        static Dictionary<string, JsonNode> Values
        {
            get
            {
                if (values == null) Reload();
                return values;
            }
        }
        public static void Reload()
        {
            path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json";
            values = new Dictionary<string, JsonNode>();
            if (!File.Exists(path)) return;
            foreach (var kv in JsonNode.Parse(File.ReadAllText(path)).AsObject()) values[kv.Key] = kv.Value?.DeepClone();
        }
        public static void Save()
        {
            var o = new JsonObject();
            foreach (var kv in Values) o[kv.Key] = kv.Value?.DeepClone();
            File.WriteAllText(path, o.ToJsonString());
        }
        /// <summary>
        /// Every set writes the file at once; Unity writes only on Save or on quit.
        /// </summary>
        static void Set(string key, JsonNode v) { Values[key] = v; Save(); }
        public static void SetInt(string key, int value) { Set(key, new JsonObject { ["i"] = value }); }
        public static void SetFloat(string key, float value) { Set(key, new JsonObject { ["f"] = value }); }
        public static void SetString(string key, string value) { Set(key, new JsonObject { ["s"] = value }); }
        public static int GetInt(string key, int defaultValue = 0) { return Typed(key, "i", defaultValue, n => n.GetValue<int>()); }
        public static float GetFloat(string key, float defaultValue = 0) { return Typed(key, "f", defaultValue, n => n.GetValue<float>()); }
        public static string GetString(string key, string defaultValue = "") { return Typed(key, "s", defaultValue, n => n.GetValue<string>()); }
        static T Typed<T>(string key, string kind, T def, Func<JsonNode, T> read)
        {
            return Values.TryGetValue(key, out var n) && n is JsonObject o && o[kind] != null ? read(o[kind]) : def;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class ScriptableObject : Object { }

    // Resources.Load: 文本与 ScriptableObject(JSON) 来自程序旁的 Resources 目录, 音频(.ogg)为空白占位, 预制体来自宿主
    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out var hit) && hit) return hit;
            Object result = null;
            string file = new[] { ".txt", ".json", ".bytes", ".ogg" }.Select(e => Path.Combine(root, path + e)).FirstOrDefault(File.Exists);
            if (type == typeof(GameObject) || (type == typeof(Object) && file == null)) result = EngineHost.LoadPrefab(path);
            else if (file != null && typeof(ScriptableObject).IsAssignableFrom(type))
                result = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, options);
            else if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
                result = new TextAsset { text = File.ReadAllText(file) };
            else if (file != null && type == typeof(AudioClip))
                result = new AudioClip();
            if (result == null) return null;
            result.name = Path.GetFileName(path);
            cache[(path, type)] = result;
            return result;
        }
    }

    public enum KeyCode { Backspace = 8, Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        internal static Vector3? pendingTap;
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool tapped;
        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition { get; private set; }

        internal static void BeginFrame()
        {
            keys = new HashSet<KeyCode>(pendingKeys);
            pendingKeys.Clear();
            tapped = pendingTap.HasValue;
            if (tapped) mousePosition = pendingTap.Value;
            pendingTap = null;
        }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return tapped && button == 0; }
    }

    // 空白的美术资源占位
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Material : Object
    {
        public Vector2 mainTextureScale = Vector2.one;
        public Material() { }
    }
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
    }
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }
    public class Renderer : Component
    {
        public Material sharedMaterial;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // Found by the name "Main Camera", where Unity finds the camera by the MainCamera
                // tag.
                var go = EngineHost.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == "Main Camera" && g.GetComponent<Camera>() != null);
                return go?.GetComponent<Camera>();
            }
        }
        // 屏幕坐标即世界坐标 (x, y)
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
    }
    public class Canvas : Behaviour { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip c) { }
    }
    public class Animation : Behaviour
    {
        /// <summary>
        /// Always returns true and plays nothing; Unity returns false for an unknown clip.
        /// </summary>
        public bool Play(string animation) { return true; }
    }
    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return new Vector2(worldPoint.x, worldPoint.y); }
        /// <summary>
        /// Ignores the camera, rotation and scale, and always succeeds, unlike Unity.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var p = rect.position;
            localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
