// Stand-in for Unity's object model: Object (destroyed equals null), GameObject, Component,
// Behaviour, MonoBehaviour (coroutines, Invoke), Transform and RectTransform. The messages and
// the frame loop that drive them are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;
        public string name
        {
            get => this is Component c ? c.gameObject.name : _name;
            set { if (this is Component c) c.gameObject.name = value; else _name = value; }
        }
        internal Object Copy() => (Object)MemberwiseClone();

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        // Destroyed at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.destroyQueue.Add(obj);
        }
        /// <summary>
        /// Any object is kept in this stub, unlike Unity, which only keeps root objects and warns
        /// for the others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) =>
            ((target as Component)?.gameObject ?? (GameObject)target).keep = true;
        public static T FindObjectOfType<T>() where T : Object => Engine.Components<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, original.transform.rotation);
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var clone = Engine.Clone(original, parent);
            Engine.Sync(clone);
            return clone;
        }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = Engine.Clone(original, null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Sync(clone);
            return clone;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        string _tag = "Untagged";
        // Unity throws on a tag that is not defined, null among them.
        public string tag { get => _tag; set => _tag = value ?? throw new ArgumentNullException(nameof(tag)); }
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.Register(this);
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Sync(this);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault(c => (c as Object) != null);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Sync(this);
        }

        // Calls the method of that name on every script of this object.
        public void SendMessage(string methodName, object value = null)
        {
            Engine.Flush();
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                Engine.Send(b, methodName, value);
        }

        /// <summary>
        /// The name is matched whole here, so a slash is not read as a hierarchy path as it is by
        /// Unity's Find.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && !o.destroyed);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined just gives an empty array in this stub, unlike Unity, which
        /// throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy && !o.destroyed).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { _enabled = value; if (this is MonoBehaviour) Engine.Sync(gameObject); }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeTime;
        internal int resumeFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));
        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.routine == routine);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, next = Time.now + time, rate = repeatRate });
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        Quaternion _localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value); }
        public Transform root => _parent == null ? this : _parent.root;
        public Quaternion localRotation
        {
            get => _localRotation;
            // As Unity does, an all-zero rotation is refused with an error and the old one stays.
            set
            {
                if (value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0)
                    Debug.LogError($"transform.rotation assign attempt for '{name}' is not valid. Input rotation is {{ 0, 0, 0, 0 }}.");
                else _localRotation = value.Normalized();
            }
        }
        Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        static Vector3 Inverse(Vector3 s) => new Vector3(1 / s.x, 1 / s.y, 1 / s.z);

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition);
            set => localPosition = _parent == null ? value
                : Vector3.Scale(Inverse(_parent.lossyScale), Quaternion.Inverse(_parent.rotation) * (value - _parent.position));
        }
        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles => _localRotation.eulerAngles;

        // Keeps the world pose, as Unity does.
        public void SetParent(Transform p)
        {
            Vector3 pos = position, scale = lossyScale;
            var rot = rotation;
            Attach(p);
            position = pos;
            rotation = rot;
            localScale = p == null ? scale : Vector3.Scale(scale, Inverse(p.lossyScale));
            Engine.Sync(gameObject);
        }

        internal void Attach(Transform p)
        {
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? translation : rotation * translation;
    }

    /// <summary>
    /// Adds nothing to Transform in this stub, unlike Unity's RectTransform, which carries anchors,
    /// pivot and size.
    /// </summary>
    public sealed class RectTransform : Transform { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
