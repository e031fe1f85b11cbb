// Stand-in for Unity: time, input, logging, assets, renderers, audio, physics 2D, scenes and the
// rest of the engine that the game's scripts call. Nothing is drawn; components hold what the
// scripts set on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { A, L, X, Z, Space, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> taps = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        /// <summary>
        /// Here any name other than "Horizontal" reads the up and down arrows, and only arrow keys
        /// count; Unity also reads its other bound keys, such as A and D by default, and throws for
        /// an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            KeyCode plus = axisName == "Horizontal" ? KeyCode.RightArrow : KeyCode.UpArrow;
            KeyCode minus = axisName == "Horizontal" ? KeyCode.LeftArrow : KeyCode.DownArrow;
            return (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
        }

        /// <summary>Host side: the key goes down in the next frame and up after it.</summary>
        public static void Press(KeyCode key) { pending.Add(key); taps.Add(key); }

        /// <summary>Host side: the key goes down in the next frame and stays held until Release.</summary>
        public static void Hold(KeyCode key) { pending.Add(key); }

        public static void Release(KeyCode key) { held.Remove(key); }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pending.Where(k => !held.Contains(k)));
            held.UnionWith(pending);
            pending.Clear();
        }

        internal static void EndFrame()
        {
            held.ExceptWith(taps);
            taps.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Runtime.Log.Add(message?.ToString() ?? "Null"); }
    }

    public static class Application
    {
        public static void Quit()
        {
            PlayerPrefs.Save();
            Runtime.Quit = true;
        }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) { return Array.IndexOf(Runtime.Layers, layerName); }
    }

    /// <summary>Kept in PlayerPrefs.json in Runtime.SaveFolder; written by Save and on quit.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string FilePath { get { return Path.Combine(Runtime.SaveFolder, "PlayerPrefs.json"); } }
        static Store Data { get { return store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store(); } }

        internal static void Forget() { store = null; }

        static void Remove(string key) { Data.Ints.Remove(key); Data.Floats.Remove(key); Data.Strings.Remove(key); }

        public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Data.Floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value; }
        public static int GetInt(string key) { return Data.Ints.TryGetValue(key, out int v) ? v : 0; }
        public static float GetFloat(string key) { return Data.Floats.TryGetValue(key, out float v) ? v : 0f; }
        public static string GetString(string key) { return Data.Strings.TryGetValue(key, out string v) ? v : ""; }
        public static bool HasKey(string key) { return Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key); }
        public static void DeleteAll() { store = new Store(); }

        public static void Save()
        {
            Directory.CreateDirectory(Runtime.SaveFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Loads the game's Resources folder as copied beside the program; text files become TextAssets.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder)) { return null; }
            string file = Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            // In this stub every file found comes back as a TextAsset holding its text, whatever
            // its kind, whereas Unity returns each asset as its own type.
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Font : Object
    {
        public Material material { get; set; } = new Material();
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; } = new Material();
        /// <summary>
        /// This gives the shared material itself, so a change made through it reaches every
        /// renderer sharing it; Unity's material getter hands back a copy owned by this renderer.
        /// </summary>
        public Material material { get { return sharedMaterial; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public enum TextAnchor { MiddleCenter }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; }
        public Font font { get; set; }
        public TextAnchor anchor { get; set; }
        public int fontSize { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public object this[string name] { get { return parameters.TryGetValue(name, out object v) ? v : null; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        /// <summary>
        /// This plays nothing and only writes a line to Runtime.Log, unlike Unity, which plays the
        /// clip.
        /// </summary>
        public void Play() { Runtime.Log.Add("[sound] " + clip?.name + " (" + name + ")"); }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    /// <summary>A box: size in local units, scaled by the object's scale around its position.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 size { get; set; } = new Vector2(1, 1);

        public Bounds bounds
        {
            // These bounds ignore rotation and any collider offset, unlike Unity, whose bounds are
            // a world box around the placed shape.
            get
            {
                Vector3 scale = transform.localScale;
                return new Bounds(transform.position, new Vector3(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y), 0));
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The scene registered under sceneName replaces this one at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Runtime.LoadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Runtime.SceneName }; }
    }
}

namespace UnityEngine.PlayerLoop
{
    public struct Initialization { }
}
