// Stand-in for the Unity engine's camera, particle systems and Resources folder. Prefabs are small JSON files:
// components by class name with their field values, children by name, and the screen method each child's Button calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        static float Aspect => Screen.width / (float)Screen.height;

        public Ray ScreenPointToRay(Vector3 p)
        {
            var local = new Vector3((p.x / Screen.width * 2 - 1) * TanHalf * Aspect, (p.y / Screen.height * 2 - 1) * TanHalf, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v) =>
            transform.position + transform.rotation * new Vector3((v.x * 2 - 1) * TanHalf * Aspect * v.z, (v.y * 2 - 1) * TanHalf * v.z, v.z);

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (l.y / (l.z * TanHalf) + 1) / 2 * Screen.height, l.z);
        }
    }

    public enum ParticleSystemStopAction { None, Disable, Destroy, Callback }
    public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients, RandomColor }

    // Plays for its duration; with stopAction Destroy its object is destroyed when it ends.
    public class ParticleSystem : Behaviour
    {
        /// <summary>
        /// No particles are simulated, and the system always stops once duration has passed, unlike
        /// Unity, where a looping system (the default) keeps playing.
        /// </summary>
        public float duration = 1;
        public bool isPlaying { get; private set; }
        float startedAt;
        ParticleSystemStopAction stopAction;
        MinMaxGradient startColor;

        public MainModule main => new MainModule(this);

        public void Play() { isPlaying = true; startedAt = Time.time; }
        public void Stop() => isPlaying = false;

        void Update()
        {
            if (!isPlaying || Time.time - startedAt < duration) return;
            isPlaying = false;
            if (stopAction == ParticleSystemStopAction.Destroy) Destroy(gameObject);
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public ParticleSystemStopAction stopAction { get => system.stopAction; set => system.stopAction = value; }
            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value; }
        }

        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color color;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load<Object>(path);

        public static T Load<T>(string path) where T : Object
        {
            foreach (var ext in new[] { ".prefab", ".json", ".xml", ".png" })
            {
                string file = Path.Combine(Folder, path + ext);
                if (!File.Exists(file)) continue;
                if (!loaded.TryGetValue(file, out var asset))
                    loaded[file] = asset = ext == ".prefab" ? BuildPrefab(Path.GetFileName(path), File.ReadAllText(file))
                        : ext == ".png" ? new Sprite { name = Path.GetFileName(path) }
                        : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                if (asset is T found) return found;
            }
            return null;
        }

        static GameObject BuildPrefab(string name, string json)
        {
            Engine.buildingAsset = true;
            try
            {
                var root = new GameObject(name);
                var clicks = new List<(Button, string)>();
                Build(root, JsonDocument.Parse(json).RootElement, clicks);
                var scripts = root.components.OfType<MonoBehaviour>().ToArray();
                // A screen script's public field is bound to its descendant of the same name.
                foreach (var script in scripts)
                    foreach (var f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        var child = root.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == f.Name && t.gameObject != root)?.gameObject;
                        if (child == null || f.GetValue(script) != null) continue;
                        if (f.FieldType == typeof(GameObject)) f.SetValue(script, child);
                        else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(script, child.GetComponent(f.FieldType));
                    }
                foreach (var (button, method) in clicks)
                    button.onClick.AddPersistent(scripts.First(s => Engine.Method(s.GetType(), method) != null), method);
                return root;
            }
            finally { Engine.buildingAsset = false; }
        }

        static void Build(GameObject g, JsonElement e, List<(Button, string)> clicks)
        {
            foreach (var p in e.EnumerateObject())
                switch (p.Name)
                {
                    case "tag": g.tag = p.Value.GetString(); break;
                    case "layer": g.layer = p.Value.GetInt32(); break;
                    case "active": g.active = p.Value.GetBoolean(); break;
                    case "position": g.transform.position = (Vector3)Convert(p.Value, typeof(Vector3)); break;
                    case "components":
                        foreach (var c in p.Value.EnumerateObject())
                        {
                            var component = g.AddComponent(FindType(c.Name));
                            foreach (var m in c.Value.EnumerateObject()) Set(component, m.Name, m.Value);
                        }
                        break;
                    case "onClick":
                        // A child with an onClick entry also gets an Image, so its Button has a
                        // graphic, whatever its components list.
                        if (g.GetComponent<Image>() == null) g.AddComponent<Image>();
                        clicks.Add((g.GetComponent<Button>() ?? g.AddComponent<Button>(), p.Value.GetString()));
                        break;
                    case "children":
                        foreach (var c in p.Value.EnumerateArray())
                        {
                            var child = new GameObject(c.GetProperty("name").GetString());
                            child.transform.SetParent(g.transform);
                            Build(child, c, clicks);
                        }
                        break;
                }
        }

        static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out var type))
                types[name] = type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
            return type;
        }

        static void Set(object target, string member, JsonElement value)
        {
            var type = target.GetType();
            var f = type.GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) { f.SetValue(target, Convert(value, f.FieldType)); return; }
            var p = type.GetProperty(member);
            p.SetValue(target, Convert(value, p.PropertyType));
        }

        static object Convert(JsonElement v, Type type)
        {
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type == typeof(int)) return v.GetInt32();
            if (type == typeof(float)) return v.GetSingle();
            // Enums are read from their names, and any type not listed above is read as an array
            // of two or three numbers.
            if (type.IsEnum) return Enum.Parse(type, v.GetString());
            var n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
        }
    }
}
