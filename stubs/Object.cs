// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): not Unity. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // Unity's null rule: a destroyed object compares equal to null.
        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        // Identity, so that collections tell destroyed objects apart.
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        // Takes effect at the end of the frame; null is let be.
        public static void Destroy(Object o)
        {
            if (o != null) Engine.destroyQueue.Add(o);
        }

        public static void DontDestroyOnLoad(Object o) =>
            (o is Component c ? c.gameObject : (GameObject)o).kept = true;

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.components.OfType<T>().FirstOrDefault(c => !c.destroyed && c.gameObject.activeInHierarchy);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = null;
            Engine.Build(() =>
            {
                copy = Clone(original, null);
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            });
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name)
            { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                // Every instance field is copied here, private or not; Unity's Instantiate copies
                // only serialized fields and leaves the rest as a new instance has them.
                var n = copy.AddComponent(c.GetType());
                // Field values are copied, all but the stand-in's own bookkeeping.
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    if (t != typeof(MonoBehaviour))
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(n, Copy(f.GetValue(c)));
            }
            foreach (var child in original.transform.children.ToArray())
                Clone(child.gameObject, copy.transform);
            return copy;
        }

        // Arrays and [Serializable] classes are copied deeply, as Unity serializes them; objects are shared.
        static object Copy(object v)
        {
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Copy(a.GetValue(i)), i);
                return n;
            }
            // References to objects stay pointed at the originals; Unity's Instantiate repoints
            // references to objects inside the cloned hierarchy at their copies.
            if (v == null || v is string || v is Object || v.GetType().IsValueType || !v.GetType().IsDefined(typeof(SerializableAttribute), false)) return v;
            var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            foreach (var f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(copy, Copy(f.GetValue(v)));
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        internal bool kept, prefab;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name) : this(name, false) { }

        GameObject(string name, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            if (!prefab) Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        // A template that is not in the scene: it gets no messages and no physics.
        public static GameObject Prefab(string name) => new GameObject(name, true);

        public bool activeInHierarchy => activeSelf && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;
        /// <summary>
        /// Only the flag changes here; in Unity, SetActive also sends OnEnable or OnDisable to the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault(c => !c.destroyed);
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (!(c is Transform) && !prefab) Engine.components.Add(c);
            if (c is MonoBehaviour b) Engine.Awaken(b);
            return c;
        }
    }

    public class Component : Object
    {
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
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        internal void Send(string message, params object[] args)
        {
            var m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(this, args); }
            catch (TargetInvocationException e) { Console.WriteLine($"Exception in {GetType().Name}.{message}: {e.InnerException}"); }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        // Setting the parent keeps the local values.
        public Transform parent
        {
            get => _parent;
            // Unity's parent setter keeps the world position and rotation instead, changing the
            // local values.
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
        }

        public Vector3 position
        {
            // Parent scale is ignored here; Unity's world position also applies the parents'
            // scale.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }
}
