// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform,
// coroutines and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [SerializeField] string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static void Destroy(Object obj) { EngineHost.Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { EngineHost.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.Root().gameObject.persistent = true;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)original.Clone();
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Instantiate(original);
            var t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }
        public static T FindObjectOfType<T>() where T : Object =>
            EngineHost.Active().SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        internal virtual Object Clone() => (Object)MemberwiseClone();

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent, asset;
        bool _active = true;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { go = this });
            EngineHost.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            var tree = transform.Subtree().Select(t => t.gameObject).ToList();
            var was = tree.Select(g => g.activeInHierarchy).ToList();
            _active = value;
            for (var i = 0; i < tree.Count; i++)
                if (was[i] != tree[i].activeInHierarchy) EngineHost.ActiveChanged(tree[i]);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            return Attach(componentType);
        }

        Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            if (c is Transform t)
            {
                transform.HandOver(t);
                components[0] = t;
                return t;
            }
            components.Add(c);
            EngineHost.Added(c);
            return c;
        }

        /// Sends the message to every script on this object and its children; like Unity, it logs an error when none has the method.
        public void BroadcastMessage(string methodName, object parameter)
        {
            var received = false;
            foreach (var t in transform.Subtree().Where(t => t.gameObject.activeInHierarchy).ToList())
                foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    received |= EngineHost.Call(b, methodName, parameter);
            if (!received) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => EngineHost.Active().FirstOrDefault(g => g.name == name);

        /// Instantiate: copies the hierarchy, each component's public and [SerializeField] fields, then wakes the copy.
        internal override Object Clone()
        {
            EngineHost.defer++;
            var copy = Copy(this, null);
            copy.name = name + "(Clone)";
            EngineHost.defer--;
            EngineHost.Flush();
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent)
        {
            var g = new GameObject(source.name) { tag = source.tag, _active = source._active };
            foreach (var c in source.components)
                CopyFields(c, c is Transform && !(c is RectTransform) ? g.transform : g.Attach(c.GetType()));
            g.transform.SetParentRaw(parent);
            foreach (var child in source.transform.children.ToList()) Copy(child.gameObject, g.transform);
            return g;
        }

        static void CopyFields(object from, object to)
        {
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        var v = f.GetValue(from);
                        f.SetValue(to, v is Array a ? a.Clone() : v);
                    }
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public void BroadcastMessage(string methodName, object parameter) => go.BroadcastMessage(methodName, parameter);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour b) EngineHost.EnabledChanged(b);
            }
        }
        public bool isActiveAndEnabled => _enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        [SerializeField] Vector3 _localPosition;
        [SerializeField] Quaternion _localRotation = Quaternion.identity;
        [SerializeField] Vector3 _localScale = Vector3.one;
        Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        /// Setting the parent keeps the world position and rotation, as in Unity.
        public Transform parent
        {
            get { return _parent; }
            set
            {
                var p = position;
                var r = rotation;
                SetParentRaw(value);
                position = p;
                rotation = r;
            }
        }

        internal void SetParentRaw(Transform value)
        {
            _parent?.children.Remove(this);
            _parent = value;
            value?.children.Add(this);
        }

        internal void HandOver(Transform to)
        {
            to._localPosition = _localPosition;
            to._localRotation = _localRotation;
            to._localScale = _localScale;
            to.SetParentRaw(_parent);
            SetParentRaw(null);
            foreach (var c in children.ToList()) c.SetParentRaw(to);
        }

        internal Transform Root() => _parent == null ? this : _parent.Root();
        internal IEnumerable<Transform> Subtree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Subtree()));
        Vector3 LossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.LossyScale, _localScale);

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set
            {
                if (_parent == null) { _localPosition = value; return; }
                var s = _parent.LossyScale;
                var v = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
                _localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(LossyScale, point);
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void Rotate(Vector3 eulers) => _localRotation = _localRotation * Quaternion.Euler(eulers);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;
    }

    public class RectTransform : Transform { }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal Coroutine waiter;
        internal bool done, failed, waitsChild, endOfFrame;
        internal float until;
        internal int frame, tick;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}
