// Stand-in for Unity's object model: UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform, coroutines and their yield instructions, and the inspector attributes.
// Not Unity: only the members that the game's scripts, the player and the tests call; Stubs.Host runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Stubs;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool IsDestroyed => destroyed;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.IsDestroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        /// <summary>
        /// Compares references only, so a destroyed object's Equals(null) is false here, while
        /// Unity's Equals treats it as equal to null, the same way == does.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name, while Unity also appends the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) Host.Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            // Marks the root even when called on a child object or its component, while Unity
            // warns and applies DontDestroyOnLoad only to root objects.
            go.transform.root.gameObject.keep = true;
        }

        public static Object FindObjectOfType(Type type) =>
            Host.Objects().SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c) && !c.IsDestroyed);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, null, true, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Clone(original, parent, true, position, rotation);

        // Copies the whole hierarchy with its components and their serialized fields; Awake runs once all
        // of it stands, as in Unity.
        static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Host.Build(() =>
            {
                var copy = Copy(source, map);
                copy.name = source.name + "(Clone)";
                if (place)
                {
                    copy.transform.localPosition = position;
                    copy.transform.localRotation = rotation;
                }
                if (parent != null) copy.transform.SetParent(parent, true);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value);
            });
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.tag = source.tag;
            go.active = source.active;
            var t = go.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = t;
            foreach (var c in source.components.Skip(1))
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in source.transform.children)
                Copy(child.gameObject, map).transform.SetParent(t, false);
            return go;
        }

        // What Unity serializes: public fields and [SerializeField] ones.
        static void CopyFields(Component from, Component to)
        {
            // Values are copied as they stand. A field that points into the original hierarchy
            // still points there, and arrays and lists end up shared. Unity points such references
            // at the clones and gives the copy its own collections. Public fields marked
            // NonSerialized are copied here too.
            for (var type = from.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)
                        f.SetValue(to, f.GetValue(from));
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, asset;

        public string tag = "Untagged";

        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.go = this;
            this.components.Add(transform);
            Host.roots.Add(this);
            foreach (var type in components)
                if (type != typeof(RectTransform)) AddComponent(type);
        }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed &&
            (transform.parent is Transform p ? p.gameObject.activeInHierarchy : !asset);

        /// <summary>
        /// Turning an object off sends no OnDisable to its behaviours, which Unity does.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value && activeInHierarchy)
                foreach (var c in Host.Walk(this).SelectMany(g => g.components).ToList())
                    Host.Wake(c);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) => Attach((Component)Activator.CreateInstance(type, true));

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Host.Wake(c);
            return c;
        }

        // A path ("Canvas/ButtonRight") starts at any active object of the first name.
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var go in Host.Objects().Where(g => g.name == parts[0]).ToList())
            {
                var t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeInHierarchy);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        /// <summary>
        /// No match gives null, even for a tag that was never defined, where Unity throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Host.Objects().FirstOrDefault(g => g.tag == tag);

        // Every shape is the unit cube: art is a blank placeholder.
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>().sharedMesh = Mesh.Cube();
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            go.AddComponent<BoxCollider>();
            return go;
        }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        internal override bool IsDestroyed => destroyed || go.destroyed;

        /// <summary>What a component does when its object is made or made active again.</summary>
        internal virtual void Activate() { }

        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                // Only enabling sends a message: setting enabled to false sends no OnDisable,
                // unlike Unity.
                if (value && this is MonoBehaviour b && b.awoken && go.activeInHierarchy) Host.Send(b, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        internal override void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Host.Send(this, "Awake");
            }
            if (enabled) Host.Send(this, "OnEnable");
        }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var pos = position;
            var rot = rotation;
            if (parentT != null) parentT.children.Remove(this);
            else Host.roots.Remove(go);
            parentT = p;
            if (p != null) p.children.Add(this);
            else Host.roots.Add(go);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
        }
    }

    public class RectTransform : Transform { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeAt;
        internal long resumeFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner) { this.owner = owner; }
    }

    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}
