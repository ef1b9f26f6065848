// Stand-in for the Unity player's frame loop, the part of the engine that runs the scripts.
// Scenes are builders registered by name (the scene data); Step() runs one frame at 60 per second:
// scene load, time, rigidbodies, trigger enter/exit, Start, Update, tweens, animator states and
// their events, then delayed destroys. Messages (Awake, Start, Update, ...) are found by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    internal interface IAnimated
    {
        void Advance(float deltaTime);
    }

    public static class Host
    {
        public const float FrameTime = 1f / 60;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static List<Component> components = new List<Component>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        internal static string pendingScene, activeScene;
        public static bool QuitRequested;

        /// <summary>Registers the scene data that SceneManager.LoadScene builds for this name.</summary>
        public static void AddScene(string name, Action builder) { scenes[name] = builder; }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            if (pendingScene != null) LoadNow();
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Rigidbody2D body in Live<Rigidbody2D>()) body.Step(Time.deltaTime);
            Triggers();
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (mb.enabled && !mb.started) { mb.started = true; Send(mb, "Start"); }
            // This loop sends only Start and Update to scripts; FixedUpdate and LateUpdate, which
            // Unity also calls, are never sent.
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (mb.enabled && mb.started) Send(mb, "Update");
            DOTween.Step(Time.deltaTime);
            foreach (Component c in Live<Component>())
                if (c is IAnimated animated && ((Behaviour)c).enabled) animated.Advance(Time.deltaTime);
            foreach ((Object obj, float time) in destroyQueue.ToArray())
                if (time <= Time.time) { destroyQueue.Remove((obj, time)); DestroyNow(obj); }
        }

        static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out Action builder)) { Console.WriteLine($"[scene] '{name}' couldn't be loaded"); return; }
            // Old scene objects are only marked destroyed, with no OnDisable or OnDestroy, unlike
            // Unity's scene change.
            foreach (Component c in components) c.destroyed = c.gameObject.destroyed = true;
            components = new List<Component>();
            touching = new HashSet<(Collider2D, Collider2D)>();
            destroyQueue.Clear();
            DOTween.KillAll();
            activeScene = name;
            Console.WriteLine($"[scene] {name}");
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (Component c in components.ToArray())
                if (c.gameObject.activeInHierarchy) Wake(c);
        }

        static List<T> Live<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (Component c in components.ToArray())
                if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy) list.Add(t);
            return list;
        }

        /// <summary>Awake once, then OnEnable, when the component's object is active.</summary>
        internal static void Wake(Component c)
        {
            if (building || c is not MonoBehaviour mb) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        /// <summary>Calls the named message on a MonoBehaviour if its class (or a base) declares it.</summary>
        internal static void Send(Component c, string method, params object[] args)
        {
            if (c is not MonoBehaviour || c.destroyed) return;
            Type type = c.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type t = type; info == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    info = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == method && m.GetParameters().Length == args.Length);
                methods[(type, method)] = info;
            }
            if (info == null) return;
            try { info.Invoke(c, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine($"Exception in {c.name}.{method}: {e.InnerException}"); }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            destroyQueue.Add((obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            // Destroying sends no OnDisable or OnDestroy in this stub, unlike Unity.
            obj.destroyed = true;
            if (obj is Component c) { c.gameObject.components.Remove(c); return; }
            GameObject go = (GameObject)obj;
            foreach (Component comp in go.components) comp.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            go.transform.parent?.children.Remove(go.transform);
        }

        static void Triggers()
        {
            // Each enabled collider with whether it has a body; one with a stopped body takes no part.
            List<(Collider2D collider, bool body)> colliders = new List<(Collider2D, bool)>();
            foreach (Collider2D c in Live<Collider2D>())
                if (c.enabled && c.Body() is var b && (b == null || b.simulated)) colliders.Add((c, b != null));
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i].collider, b = colliders[j].collider;
                    if ((a.isTrigger || b.isTrigger) && (colliders[i].body || colliders[j].body) && a.gameObject != b.gameObject && a.Overlaps(b)) now.Add((a, b));
                }
            // Only enter and exit are sent; Unity also sends OnTriggerStay2D while a pair keeps
            // overlapping.
            foreach ((Collider2D a, Collider2D b) in now)
                if (!touching.Contains((a, b))) { a.gameObject.SendMessage("OnTriggerEnter2D", b); b.gameObject.SendMessage("OnTriggerEnter2D", a); }
            foreach ((Collider2D a, Collider2D b) in touching)
                if (!now.Contains((a, b))) { a.gameObject.SendMessage("OnTriggerExit2D", b); b.gameObject.SendMessage("OnTriggerExit2D", a); }
            touching = now;
        }
    }
}
