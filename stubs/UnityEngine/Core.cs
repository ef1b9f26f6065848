// Stand-in for UnityEngine's core: Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject, Transform, Time, Debug, Application, Resources, SceneManagement, Events,
// SerializeField, SpriteRenderer, Sprite and Gizmos (which draw nothing).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }
        public override string ToString() => $"{name} ({GetType().Name})";
        /// <summary>False once destroyed, as Unity's `if (obj)`.</summary>
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static void Destroy(Object obj, float t = 0) { Host.Destroy(obj, t); }
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            Host.components.FindAll(c => c is T && !c.destroyed && (includeInactive || c.gameObject.activeInHierarchy)).ConvertAll(c => (T)(Object)c).ToArray();
        /// <summary>Clones a GameObject (or a component's GameObject) with its children and components;
        /// references inside the copy point into the copy, as Unity's serializer does.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // A ScriptableObject original fails this cast with an InvalidCastException, whereas
            // Unity's Instantiate also clones ScriptableObjects.
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from && from is not Transform) CopyFields(from, (Component)pair.Value, map);
            if (copy.activeInHierarchy) Host.Activate(copy);
            return (T)map[original];
        }
        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { layer = source.layer };
            copy.activeSelfField = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parentField = parent;
            parent?.children.Add(copy.transform);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
                if (c is not Transform) map[c] = copy.AddComponentNow(c.GetType(), false);
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object value = f.GetValue(from);
                    Type ft = f.FieldType;
                    if (value is Object o) f.SetValue(to, map.TryGetValue(o, out Object mapped) ? mapped : o);
                    else if (value is IList list && (ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                    {
                        IList copy = ft.IsArray ? Array.CreateInstance(ft.GetElementType(), list.Count) : (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < list.Count; i++)
                        {
                            object item = list[i] is Object lo && map.TryGetValue(lo, out Object m) ? m : list[i];
                            if (ft.IsArray) copy[i] = item; else copy.Add(item);
                        }
                        f.SetValue(to, copy);
                    }
                    else if (ft.IsValueType || ft == typeof(string) || ft.IsSerializable && !ft.FullName.StartsWith("System.") && !typeof(Delegate).IsAssignableFrom(ft)) f.SetValue(to, value);
                }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        public int layer;
        public Transform transform { get; }
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.components.Add(transform);
        }
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            // Deactivating sends no OnDisable in this stub, unlike Unity.
            if (activeSelfField == value) return;
            activeSelfField = value;
            if (value && activeInHierarchy) Host.Activate(this);
        }
        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return null;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponentNow(typeof(T), true);
        public Component AddComponent(Type componentType) => AddComponentNow(componentType, true);
        internal Component AddComponentNow(Type type, bool wake)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Host.components.Add(c);
            if (wake && activeInHierarchy) Host.Wake(c);
            return c;
        }
        /// <summary>Calls the method on every MonoBehaviour of this object, as animation events and
        /// trigger messages do.</summary>
        public void SendMessage(string methodName, params object[] args)
        {
            // A message that no component declares is dropped silently, where Unity's default
            // RequireReceiver logs an error; any number of arguments is passed on, where Unity
            // passes at most one.
            foreach (Component c in components.ToArray()) Host.Send(c, methodName, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: setting it sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public static void print(object message) { Console.WriteLine(message); }
    }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Vector3 ToParent(Vector3 p) => localPosition + localRotation * Vector3.Scale(localScale, p);
        Vector3 FromParent(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }
        public Vector3 TransformPoint(Vector3 p) => parentField == null ? ToParent(p) : parentField.TransformPoint(ToParent(p));
        public Vector3 InverseTransformPoint(Vector3 p) => FromParent(parentField == null ? p : parentField.InverseTransformPoint(p));
        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);
        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent { get => parentField; set => SetParent(value); }
        public void SetParent(Transform p)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            if (!wasActive && gameObject.activeInHierarchy) Host.Activate(gameObject);
        }
        public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
        public void Translate(Vector3 translation) { position += rotation * translation; }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        /// <summary>
        /// Ignored, since the frame loop always steps at 60 frames per second.
        /// </summary>
        public static int targetFrameRate;
        /// <summary>
        /// Prints the URL instead of opening it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine($"[url] {url}"); }
        /// <summary>
        /// Only prints and raises a flag; nothing stops here, unlike Unity's Quit.
        /// </summary>
        public static void Quit() { Console.WriteLine("[quit]"); Host.QuitRequested = true; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> table = new Dictionary<string, Object>();
        /// <summary>Filled by the scene data, as Unity's Resources folders would be.</summary>
        public static void Add(string path, Object asset) { table[path] = asset; }
        public static T Load<T>(string path) where T : Object => table.TryGetValue(path, out Object o) ? o as T : null;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Loads at the start of the next frame: the old scene is destroyed, then the builder
        /// registered for that name runs.</summary>
        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}
