// Stand-in for the Unity player loop: scene loading, Awake/Start/Update, coroutines, Destroy, Instantiate, triggers; also Time, WaitForSeconds, Debug, Application, SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float FrameTime = 1f / 60;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static string pendingScene;
        internal static bool loading, quit;
        internal static double time;
        static int frame;
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
            public int lastFrame;
        }

        internal static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy).ToList();

        static List<MonoBehaviour> Behaviours() =>
            Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        static bool Live(MonoBehaviour b) => b != null && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Load(string name)
        {
            if (!SceneManagement.SceneManager.scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            foreach (var g in objects.ToList()) Kill(g);
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            loading = true;
            build();
            loading = false;
            foreach (var g in objects.ToList()) Wake(g);
        }

        internal static void Wake(GameObject g)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Awake(b);
            foreach (var child in g.transform.children.ToList()) Wake(child.gameObject);
        }

        /// <summary>
        /// Only Awake is sent here. No OnEnable follows, unlike Unity, which calls OnEnable on
        /// enabled behaviours right after Awake.
        /// </summary>
        internal static void Awake(MonoBehaviour b)
        {
            if (loading || b.awoken || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        /// <summary>Runs one frame; returns true when a scene was loaded at its end.</summary>
        internal static bool Frame()
        {
            frame++;
            time += FrameTime;
            foreach (var b in Behaviours().Where(b => b.awoken && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            // Here FixedUpdate runs exactly once per frame, at the same step as Update. Unity runs
            // it zero or more times per frame on its own fixed timestep.
            foreach (var b in Behaviours().Where(b => b.started)) if (Live(b)) Call(b, "FixedUpdate");
            Triggers();
            foreach (var b in Behaviours().Where(b => b.started)) if (Live(b)) Call(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.lastFrame < frame && time >= r.resumeAt - 1e-6 && !Step(r)) routines.Remove(r);
            }
            foreach (var o in doomed.ToList()) Kill(o);
            doomed.Clear();
            if (pendingScene == null) return false;
            var scene = pendingScene;
            pendingScene = null;
            Load(scene);
            return true;
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message);
            }
        }

        internal static void Call(MonoBehaviour b, string method, params object[] args)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == args.Length) Guard(() => m.Invoke(b, args));
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            if (Step(r)) routines.Add(r);
        }

        static bool Step(Routine r)
        {
            bool more = false;
            Guard(() => more = r.steps.MoveNext());
            r.lastFrame = frame;
            r.resumeAt = time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
            return more;
        }

        /// <summary>
        /// Destroyed behaviours get no OnDisable or OnDestroy call here, unlike Unity, which sends
        /// OnDestroy to the awoken behaviours it destroys.
        /// </summary>
        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
                foreach (var c in g.components) c.destroyed = true;
                g.transform.parentTransform?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        static void Triggers()
        {
            var colliders = Active().SelectMany(g => g.components.OfType<Collider>()).ToList();
            var bodies = colliders.Select(c => c.GetComponent<Rigidbody>() != null).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((bodies[i] || bodies[j]) && (colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].Overlaps(colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in now.Except(touching).ToList()) Send(a, b, "OnTriggerEnter");
            foreach (var (a, b) in touching.Except(now).ToList())
                if (colliders.Contains(a) && colliders.Contains(b)) Send(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Send(Collider a, Collider b, string method)
        {
            foreach (var s in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(s, method, b);
            foreach (var s in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(s, method, a);
        }

        /// <summary>Copies the object with its children and components; fields that point into the original point into the copy.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>();
            void Collect(GameObject g)
            {
                map[g] = g.Copy();
                foreach (var c in g.components) map[c] = c.Copy();
                foreach (var child in g.transform.children) Collect(child.gameObject);
            }
            Collect(original);
            foreach (var copy in map.Values.ToList())
                foreach (var f in Fields(copy.GetType())) f.SetValue(copy, Remap(f.GetValue(copy), map));
            foreach (var b in map.Values.OfType<MonoBehaviour>()) b.awoken = b.started = false;
            objects.AddRange(map.Values.OfType<GameObject>());
            var root = (GameObject)map[original];
            root.name = original.name + "(Clone)";
            root.transform.parentTransform = parent;
            if (parent == null) root.transform.position = original.transform.position;
            else parent.children.Add(root.transform);
            return root;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case Object o when map.TryGetValue(o, out var copy): return copy;
                case UnityEvent e: return e.Copy(x => Remap(x, map));
                case Material[] materials: return materials.Select(m => new Material(m)).ToArray();
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Remap(item, map));
                    return newList;
                default: return value;
            }
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out var found)) return found;
            var list = new List<FieldInfo>();
            for (var t = type; t != null; t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fields[type] = list.ToArray();
        }
    }

    public static class Time
    {
        /// <summary>
        /// Here every frame counts as exactly 1/60 of a second, while Unity measures the real
        /// duration of each frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static float smoothDeltaTime => Engine.FrameTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// Only prints a line here, where Unity's Debug.Break pauses the editor.
        /// </summary>
        public static void Break() => Console.WriteLine("Debug.Break: the editor would pause here");
    }

    public static class Application
    {
        /// <summary>
        /// Only sets the flag that ends Program.Main's input loop. Unity's Application.Quit shuts
        /// the player down.
        /// </summary>
        public static void Quit() => Engine.quit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scenes the player registered, by name, each with the code that builds it.</summary>
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
