// Stand-in for Unity: the player loop. The host registers scene builders, boots a scene, feeds keys
// and runs frames; scripts get Awake, Start, FixedUpdate, Update, coroutines, Invoke and trigger
// messages the way Unity sends them, and what they log is kept in Runtime.Log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Runtime
    {
        public const float FrameStep = 1f / 60f;

        internal static List<GameObject> Objects = new List<GameObject>();
        internal static List<Component> Components = new List<Component>();
        internal static List<Coroutine> Coroutines = new List<Coroutine>();
        static List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static bool building;
        static string pendingScene;
        static string saveFolder;

        /// <summary>What Debug.Log, exceptions, sounds and scene loads left since the host last cleared it.</summary>
        public static readonly List<string> Log = new List<string>();
        public static string SceneName { get; private set; }
        public static bool Quit { get; internal set; }
        public static int FrameCount { get; private set; }

        /// <summary>The project's layer names by number (Project Settings, Tags and Layers).</summary>
        public static readonly string[] Layers = new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }.Concat(new string[26]).ToArray();

        /// <summary>The folder of PlayerPrefs and SaveData; GAME_SAVE_DIR or saves/ beside the program.</summary>
        public static string SaveFolder
        {
            get { return saveFolder ??= Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? Path.Combine(AppContext.BaseDirectory, "saves"); }
            set { saveFolder = value; PlayerPrefs.Forget(); SaveData.Forget(); }
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Loads a scene at once, as the player does with the first scene of the build.</summary>
        public static void Boot(string name)
        {
            Quit = false;
            pendingScene = name;
            SwapScene();
        }

        internal static void LoadScene(string name) { pendingScene = name; }

        static void SwapScene()
        {
            foreach (GameObject o in Objects) { o.destroyed = true; }
            Objects = new List<GameObject>();
            Components = new List<Component>();
            Coroutines = new List<Coroutine>();
            invokes = new List<(MonoBehaviour, string, float)>();
            touching.Clear();
            SceneName = pendingScene;
            pendingScene = null;
            Log.Add("[scene] " + SceneName);
            building = true;
            try { scenes[SceneName](); }
            finally { building = false; }
            AwakePending();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !Quit; i++) { Frame(); }
        }

        public static void Frame()
        {
            FrameCount++;
            Time.time = FrameCount * FrameStep;
            Time.deltaTime = FrameStep;
            Input.BeginFrame();
            foreach (MonoBehaviour mb in Live()) { EnsureStarted(mb); }
            // FixedUpdate runs exactly once per frame, and every frame is exactly FrameStep long;
            // Unity runs FixedUpdate on its own fixed step, zero or more times per frame.
            foreach (MonoBehaviour mb in Live()) { EnsureStarted(mb); Call(mb, "FixedUpdate"); }
            StepPhysics();
            foreach (MonoBehaviour mb in Live()) { EnsureStarted(mb); Call(mb, "Update"); }
            foreach (Coroutine c in Coroutines.ToList())
            {
                if (!Coroutines.Contains(c) || c.Waiting) { continue; }
                Coroutines.Remove(c);
                if (c.Alive) { c.Step(); }
            }
            foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                if (!invoke.target.gameObject.destroyed) { Call(invoke.target, invoke.method); }
            }
            Input.EndFrame();
            if (pendingScene != null) { SwapScene(); }
        }

        static List<MonoBehaviour> Live()
        {
            return Components.OfType<MonoBehaviour>().Where(IsLive).ToList();
        }

        static bool IsLive(MonoBehaviour mb)
        {
            return mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static void EnsureStarted(MonoBehaviour mb)
        {
            if (mb.started || !IsLive(mb)) { return; }
            mb.started = true;
            Call(mb, "Start");
        }

        internal static void AwakePending()
        {
            if (building) { return; }
            foreach (MonoBehaviour mb in Components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.awoken && mb.gameObject.activeInHierarchy)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
            }
        }

        internal static void Schedule(MonoBehaviour target, string method, float time)
        {
            invokes.Add((target, method, time));
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static void Call(MonoBehaviour mb, string method, params object[] args)
        {
            if (!methods.TryGetValue((mb.GetType(), method), out MethodInfo info))
            {
                methods[(mb.GetType(), method)] = info = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (info == null) { return; }
            try { info.Invoke(mb, info.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        /// <summary>Prints an exception as Unity's console does: type and message, then the stack.</summary>
        internal static void LogException(Exception e)
        {
            Log.Add(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static void StepPhysics()
        {
            var colliders = Components.OfType<Collider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
            foreach (Rigidbody2D body in Components.OfType<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy))
            {
                // Bodies move by velocity alone, with no gravity, drag or collisions, which
                // Unity's physics applies to dynamic bodies.
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            touching.RemoveWhere(pair => !colliders.Contains(pair.Item1) || !colliders.Contains(pair.Item2) || !pair.Item1.bounds.Intersects(pair.Item2.bounds));
            // Only colliders with a Rigidbody2D on their own object count as movers, whereas Unity
            // also counts a body on a parent object.
            foreach (Collider2D mover in colliders.Where(c => c.GetComponent<Rigidbody2D>() != null))
            {
                foreach (Collider2D trigger in colliders.Where(c => c.isTrigger && c.gameObject != mover.gameObject))
                {
                    // Overlap is judged by bounds boxes, and only OnTriggerEnter2D is ever sent,
                    // never Stay or Exit; Unity tests the colliders' real shapes and sends all
                    // three.
                    if (!mover.bounds.Intersects(trigger.bounds) || !touching.Add((mover, trigger))) { continue; }
                    Send(trigger.gameObject, mover);
                    Send(mover.gameObject, trigger);
                }
            }
        }

        static void Send(GameObject target, Collider2D other)
        {
            foreach (MonoBehaviour mb in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(mb, "OnTriggerEnter2D", other);
            }
        }
    }
}
