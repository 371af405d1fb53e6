// Stand-in for the Unity engine: objects, components and scripts, with Unity's null rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        /// <summary>
        /// Clones a prefab with copies of its components and children, and puts the clone in the
        /// scene, active.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here, since a Component argument fails this cast,
            // while Unity clones a component together with its whole object.
            GameObject clone = Clone((GameObject)original, null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            // The clone is always made active here, whereas Unity leaves a clone of an inactive
            // original inactive.
            clone.SetActive(true);
            return clone;
        }

        static GameObject Clone(GameObject original, Transform parent)
        {
            var clone = new GameObject(parent is null ? original.name + "(Clone)" : original.name) { tag = original.tag };
            clone.active = original.active;
            clone.transform.parent = parent;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // Every field is copied as is, private ones and references to the original's own
                // children included. Unity copies only serialized fields and points references
                // inside the hierarchy at the clone's matching objects.
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                copy.awoken = copy.started = false;
                clone.components.Add(copy);
            }
            foreach (Transform child in original.transform.children.ToList())
            {
                Clone(child.gameObject, clone.transform);
            }
            return clone;
        }

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);

        /// <summary>
        /// The components of that type on active objects, in an array of that type.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            Component[] found = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            var result = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return result;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() where T : Component => (T)components.FirstOrDefault(c => c is T);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Null public array fields become empty arrays, as Unity's serializer makes them.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            foreach (var f in type.GetFields().Where(f => f.FieldType.IsArray && f.GetValue(c) == null))
            {
                f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
            // The new script's Awake and OnEnable wait for the next frame's Awake phase here,
            // where Unity calls them inside AddComponent when the object is active.
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Activating an object calls OnEnable on its started scripts and on those of its children.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Engine.Enable(this);
            }
        }

        /// <summary>
        /// Calls the named method, private or public, on every script of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(b, methodName, value);
            }
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName, object value = null) => StartCoroutine((IEnumerator)Engine.Call(this, methodName, value));

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.InvokeRepeating(this, methodName, time, repeatRate);

        public void CancelInvoke() => Engine.CancelInvoke(this);
    }

    public sealed class Coroutine { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
