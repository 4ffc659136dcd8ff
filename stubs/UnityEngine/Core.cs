// Stand-in for UnityEngine's static services and assets: Time, Input, Application, Debug,
// Resources, Random, Mathf, Camera, Sprite, SpriteRenderer, Animator, CanvasRenderer, WWW.
using System.Collections.Generic;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        static double now;
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        internal static double timeAsDouble { get { return now; } }
        internal static void Advance(double frame)
        {
            deltaTime = (float)(frame * timeScale);
            now += deltaTime;
        }
        internal static void Reset() { now = 0; timeScale = 1f; deltaTime = 0f; }
    }

    /// <summary>The mouse, fed by the host: a press shows as down for its first frame.</summary>
    public static class Input
    {
        static bool pressed, wasPressed, down;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is ever pressed here; other buttons always read false.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && pressed; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        internal static void Set(bool press, Vector3 position) { pressed = press; mousePosition = position; }
        internal static void BeginFrame() { down = pressed && !wasPressed; wasPressed = pressed; }
        internal static void Reset() { pressed = wasPressed = down = false; mousePosition = Vector3.zero; }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The game's own platform.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath { get; internal set; }
        internal static readonly List<string> openedUrls = new List<string>();
        internal static bool quitRequested;

        /// <summary>
        /// The URL is only recorded and logged here; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL: " + url); }

        /// <summary>Writes a blank picture where the game expects its screenshot.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath ?? ".", filename);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            // Writes an empty file of zero bytes, where Unity writes a PNG of the screen.
            File.WriteAllBytes(path, new byte[0]);
            Debug.Log("CaptureScreenshot: " + path);
        }

        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }

        internal static void Reset()
        {
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            openedUrls.Clear();
            quitRequested = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Write(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Engine.Write("Error: " + message); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.LoadResource(path, typeof(Object)); }
        public static Object Load(string path, System.Type systemTypeInstance) { return Engine.LoadResource(path, systemTypeInstance); }
        public static T Load<T>(string path) where T : Object { return (T)Engine.LoadResource(path, typeof(T)); }
        /// <summary>
        /// Returns an operation that is already done and unloads nothing.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true, progressValue = 1f }; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static float value { get { return (float)rng.NextDouble(); } }
        /// <summary>The upper bound is exclusive for ints, inclusive for floats.</summary>
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Log10(float f) { return (float)System.Math.Log10(f); }
        public static float Pow(float f, float p) { return (float)System.Math.Pow(f, p); }
        public static float Floor(float f) { return (float)System.Math.Floor(f); }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class CanvasRenderer : Component
    {
        float alpha = 1f;
        public void SetAlpha(float alpha) { this.alpha = alpha; }
    }

    /// <summary>No animation runs; parameters are remembered. The host's placeholder clips
    /// may listen to triggers (onTrigger), as an animation's events would follow them.</summary>
    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public System.Action<string> onTrigger;
        public void SetTrigger(string name) { if (onTrigger != null) onTrigger(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
    }

    /// <summary>An orthographic camera looking at a 1080 x 1920 screen, ten units high.</summary>
    public class Camera : Behaviour
    {
        const float orthographicSize = 5f, width = 1080f, height = 1920f;

        public static Camera main
        {
            get
            {
                // This stub returns the first enabled Camera on an active object, whereas Unity's
                // Camera.main returns the enabled camera tagged MainCamera.
                foreach (var go in Engine.LiveObjects())
                    if (go.activeInHierarchy)
                        foreach (var c in go.components) if (c is Camera cam && cam.enabled && !cam.destroyed) return cam;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / height;
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (p.x - width / 2f) * unit, eye.y + (p.y - height / 2f) * unit, eye.z + p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            float h = 2f * orthographicSize, w = h * width / height;
            Vector3 eye = transform.position;
            return new Vector3((p.x - eye.x) / w + 0.5f, (p.y - eye.y) / h + 0.5f, p.z - eye.z);
        }
    }

    /// <summary>Reads local files only (file:// URLs); there is no network here.</summary>
    public class WWW : System.IDisposable
    {
        public string error { get; private set; }
        /// <summary>
        /// Always true here: the outcome is settled in the constructor, while Unity's WWW completes
        /// over later frames.
        /// </summary>
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : null;
            if (path == null || !File.Exists(path)) error = path == null ? "Cannot connect to destination host" : "Couldn't open file " + path;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public void Dispose() { }
    }
}
