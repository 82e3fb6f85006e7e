// The host entry of the Unity stand-in, the stand-in's own and not a Unity name: it runs a frame as the
// Unity player does (scene loads, Start, Update, coroutines, end of frame, destroys), keeps the loaded
// objects, the scene builders and the named resources, and takes the pointers, contacts and settings that
// the player and the tests give it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Stubs
{
    public static class Host
    {
        public static Action<string> Output = Console.WriteLine;
        public static bool IsEditor;
        public static bool Online = true;
        public static string AdOutcome = "finished";
        public static string DataPath = ".";
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static Vector3 mouse;
        internal static long frame;
        internal static double time;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, UnityEngine.Object> resources = new Dictionary<string, UnityEngine.Object>();
        static readonly List<(string name, LoadSceneMode mode)> loads = new List<(string, LoadSceneMode)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(UnityEngine.Object obj, double at)> doomed = new List<(UnityEngine.Object, double)>();
        static readonly List<Component> pending = new List<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;

        /// <summary>Forgets every object, scene, resource, coroutine and input, as a fresh start of the app.</summary>
        public static void Reset(string dataPath, bool editor)
        {
            foreach (var go in roots.ToList()) Kill(go);
            foreach (var list in new IList[] { roots, loads, coroutines, doomed, pending, touches, Errors }) list.Clear();
            scenes.Clear();
            resources.Clear();
            building = 0;
            frame = 0;
            time = 0;
            mouse = default;
            DataPath = dataPath;
            IsEditor = editor;
            Online = true;
            AdOutcome = "finished";
            SceneManager.Clear();
            PlayerPrefs.Reload();
            UnityEngine.Random.InitState(Environment.TickCount);
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RegisterResource(string name, UnityEngine.Object obj) => resources[name] = obj;

        internal static UnityEngine.Object Resource(string name) => resources.TryGetValue(name, out var o) ? o : null;

        /// <summary>Takes a built object out of every scene, as a prefab that only Instantiate brings in.</summary>
        public static GameObject Asset(GameObject go)
        {
            go.asset = true;
            roots.Remove(go);
            return go;
        }

        /// <summary>Runs build with Awake held back until all of it stands, as a scene load or Instantiate does.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            var woken = pending.ToList();
            pending.Clear();
            foreach (var c in woken)
                if (!(c is MonoBehaviour b && b.awoken) && !c.IsDestroyed && c.gameObject.activeInHierarchy) c.Activate();
        }

        internal static void Wake(Component c)
        {
            if (building > 0) pending.Add(c);
            else if (!c.IsDestroyed && c.gameObject.activeInHierarchy) c.Activate();
        }

        public static void Pointer(int id, float x, float y, TouchPhase phase)
        {
            var i = touches.FindIndex(t => t.fingerId == id);
            var touch = new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };
            if (i < 0) touches.Add(touch);
            else touches[i] = touch;
            if (touches[0].fingerId == id) mouse = new Vector3(x, y, 0);
        }

        /// <summary>A physics contact: OnCollisionEnter on both bodies, each told of the other.</summary>
        public static void Contact(GameObject a, GameObject b, float speed)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var m in self.components.OfType<MonoBehaviour>().ToList())
                    Send(m, "OnCollisionEnter", new Collision(other, Vector3.up * speed));
        }

        public static IEnumerable<string> Prefs() => PlayerPrefs.Lines();

        public static void Quit() => PlayerPrefs.Save();

        public static void Frame()
        {
            var due = loads.ToList();
            loads.Clear();
            foreach (var (name, mode) in due) Load(name, mode);

            frame++;
            // Time moves exactly 1/60 s per frame, so frame 30 is at 0.5 s, unlike the Unity
            // player, whose time follows the real clock.
            time = frame / 60.0;
            foreach (var b in Behaviours().Where(b => b.awoken && !b.started).ToList())
                if (Live(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (var b in Behaviours().Where(b => b.started).ToList())
                if (Live(b)) Send(b, "Update");
            Resume(false);
            Resume(true);

            foreach (var d in doomed.Where(d => d.at <= time + 1e-6).ToList())
            {
                doomed.Remove(d);
                Kill(d.obj);
            }
            touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touches.Count; i++)
                touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Stationary };
        }

        internal static void Queue(string name, LoadSceneMode mode) => loads.Add((name, mode));

        static void Load(string name, LoadSceneMode mode)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Output("[log] Scene '" + name + "' couldn't be loaded");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (var go in roots.Where(g => !g.keep).ToList()) Kill(go);
            Output("[scene] " + name + (mode == LoadSceneMode.Additive ? " added" : ""));
            Build(build);
            try { SceneManager.Loaded(new Scene { name = name }, mode); }
            catch (Exception e) { Fail(e); }
        }

        static bool Live(MonoBehaviour b) => !b.IsDestroyed && b.enabled && b.gameObject.activeInHierarchy;

        static IEnumerable<MonoBehaviour> Behaviours() => Objects().SelectMany(g => g.components.OfType<MonoBehaviour>());

        /// <summary>The loaded objects that are active, each root followed by its children.</summary>
        public static IEnumerable<GameObject> Objects() => roots.ToList().SelectMany(Walk);

        /// <summary>An active object and its active children, each followed by its own.</summary>
        public static IEnumerable<GameObject> Walk(GameObject g)
        {
            if (!g.active || g.destroyed) yield break;
            yield return g;
            foreach (var c in g.transform.children.ToList())
                foreach (var x in Walk(c.gameObject)) yield return x;
        }

        /// <summary>Calls a message method (Awake, Start, Update, OnCollisionEnter…) by name, as Unity does.</summary>
        internal static void Send(MonoBehaviour c, string name, params object[] args)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                // A method is found only when its parameter count equals the number of arguments
                // given, so an OnCollisionEnter declared without the Collision parameter is never
                // called here, while Unity calls that form too.
                for (var t = c.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                if (m.Invoke(c, args) is IEnumerator routine) c.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
        }

        /// <summary>An exception in a script is logged, as Unity does, and the frame goes on.</summary>
        public static void Fail(Exception e)
        {
            Errors.Add(e);
            Output("[log] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner);
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                while (c.stack.Count > 0)
                {
                    var top = c.stack.Peek();
                    if (!top.MoveNext())
                    {
                        c.stack.Pop();
                        continue;
                    }
                    if (top.Current is IEnumerator nested)
                    {
                        c.stack.Push(nested);
                        continue;
                    }
                    c.wait = top.Current;
                    c.resumeFrame = frame + 1;
                    if (c.wait is WaitForSeconds w) c.resumeAt = time + w.seconds;
                    return;
                }
            }
            catch (Exception e) { Fail(e); }
            c.done = true;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.IsDestroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (endOfFrame ? c.wait is WaitForEndOfFrame : Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return time + 1e-6 >= c.resumeAt;
                case Coroutine other: return other.done;
                default: return frame >= c.resumeFrame;
            }
        }

        internal static void Destroy(UnityEngine.Object obj, float t) => doomed.Add((obj, time + t));

        /// <summary>
        /// Removes objects without sending OnDisable or OnDestroy to their scripts, unlike Unity,
        /// which calls OnDestroy on each destroyed MonoBehaviour.
        /// </summary>
        static void Kill(UnityEngine.Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.destroyed) return;
                var parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                else roots.Remove(go);
                Mark(go);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Mark(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) Mark(child.gameObject);
        }

        internal static Bounds WorldBounds(Transform t, Mesh mesh)
        {
            var local = mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
            Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                var corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1));
                var p = t.TransformPoint(corner);
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }
}
