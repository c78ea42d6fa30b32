// Stand-in for the Unity engine's runtime services: Time, Input (fed by the player), Screen, Application,
// Debug, PlayerPrefs, JsonUtility and the small value types and assets the game names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        internal static float fixedTime;

        internal static void BeginFrame()
        {
            frameCount++;
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
            unscaledTime += Engine.FrameTime;
        }

        internal static void Reset() { time = unscaledTime = fixedTime = deltaTime = 0; frameCount = 0; timeScale = 1; }
    }

    public enum KeyCode { None, Escape, Home }

    // Mouse button 0 and keys, set by the player before a frame and cleared after it.
    public static class Input
    {
        static bool held, down, up;
        static float axisX;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only mouse button 0 is tracked, so buttons 1 and 2 always read false here, unlike Unity,
        /// which reports them too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Any axis name other than "Mouse X" gives 0 here, while Unity reads its configured axes
        /// and throws for a name that is not set up.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Mouse X" ? axisX : 0;
        /// <summary>
        /// Only the mouse axis is cleared here, and button states survive, whereas Unity's
        /// ResetInputAxes also returns every button to released for a frame.
        /// </summary>
        public static void ResetInputAxes() => axisX = 0;

        public static void Press(Vector3 at) { mousePosition = at; down = held = true; }
        public static void MoveTo(Vector3 at) { axisX = (at.x - mousePosition.x) * 0.1f; mousePosition = at; }
        public static void Release() { held = false; up = true; }
        public static void Key(KeyCode key) => keysDown.Add(key);

        internal static void EndFrame() { down = up = false; axisX = 0; keysDown.Clear(); }
        internal static void Reset() { EndFrame(); held = false; mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always a fixed 1080 by 1920 portrait here, where Unity reports the real
        /// display size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        internal static bool quitRequested;
        public static bool isQuitting => quitRequested;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }

    // Kept in PlayerPrefs.txt in the working folder, one "key<TAB>value" a line, written on each change.
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        /// <summary>
        /// Each set rewrites the whole file at once, where Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        static string Get(string key) => Values.TryGetValue(key, out var v) ? v : null;

        public static void Save() => System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value));
        public static void DeleteAll() { values = new Dictionary<string, string>(); if (System.IO.File.Exists(File)) System.IO.File.Delete(File); }
        public static void Reload() => values = null;
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key), out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetFloat(string key, float value) => Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
        /// <summary>
        /// Public properties are written as well as fields here, unlike Unity's JsonUtility, which
        /// skips properties.
        /// </summary>
        public static string ToJson(object value) => JsonSerializer.Serialize(value, value.GetType(), options);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static implicit operator int(LayerMask m) => m.value;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object { }

    public class Font : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader, so this never returns null, unlike Unity, which returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }
}
