// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// MonoBehaviour, Transform): only what the game's scripts and the host call, plain but real where
// the scripts depend on it. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the object tree that Engine drives. Each GameObject starts as a root in
    /// Engine.s_roots, Transform moves it between the roots and other objects' children, and the
    /// destroyed flag makes an object compare equal to null.
    /// </summary>
    public class Object
    {
        internal bool m_destroyed;
        string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.Detach();
                // Destruction takes effect at once and no OnDestroy is sent, while Unity delays
                // destruction to the end of the frame and calls OnDestroy.
                Kill(go);
            }
            else if (obj is Component c)
            {
                c.gameObject.m_components.Remove(c);
                c.m_destroyed = true;
            }
            else if (!ReferenceEquals(obj, null))
                obj.m_destroyed = true;
        }

        static void Kill(GameObject go)
        {
            go.m_destroyed = true;
            foreach (var c in go.m_components)
                c.m_destroyed = true;
            foreach (var child in go.transform.m_children)
                Kill(child.gameObject);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            // Marks whatever root holds the target, while Unity applies DontDestroyOnLoad only to
            // root objects and warns for any other.
            go.transform.root.gameObject.m_kept = true;
        }

        /// <summary>
        /// Only a GameObject original is handled, while Unity also accepts a component, copying its
        /// object and returning the copy's matching component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => Engine.Copy(original as GameObject) as T;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Engine.Copy(original as GameObject, position, rotation);
            return copy as T;
        }

        public static Object FindObjectOfType(Type type) => Engine.Live().FirstOrDefault(type.IsInstanceOfType);
        public static T FindObjectOfType<T>() where T : Object => Engine.Live().OfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_kept;
        internal bool m_prefab;

        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            m_components.Add(transform);
            Engine.s_roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // In the running scene (not destroyed, not part of a prefab).
        internal bool live => !m_destroyed && !transform.root.gameObject.m_prefab;

        /// <summary>An active object by its path from a root, as "UIManager/Main".</summary>
        public static GameObject Find(string path)
        {
            var parts = path.Split(new[] { '/' }, 2);
            // Only a root can match the first name, while Unity's GameObject.Find with a plain
            // name searches every active object in the scene.
            var root = Engine.Roots.FirstOrDefault(g => g.name == parts[0]);
            var found = root == null || parts.Length == 1 ? root?.transform : root.transform.Find(parts[1]);
            return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (!Engine.s_building && live && activeInHierarchy)
                Engine.Wake(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            c.m_order = ++Engine.s_order;
            m_components.Add(c);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && !Engine.s_building)
                Engine.WakeTree(this);
        }

        public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Engine.Walk(this, g => found.AddRange(g.m_components.OfType<T>()));
            return found.ToArray();
        }

        /// <summary>Calls the method of that name on every component, private ones too.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no component has is skipped in silence, while Unity's default
            // RequireReceiver option logs an error.
            foreach (var c in m_components.ToArray())
                Engine.Invoke(c, methodName, value);
        }
    }

    public class Component : Object
    {
        internal long m_order;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awake;
        internal bool m_started;
    }

    public class Transform : Component, IEnumerable
    {
        Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform root => m_parent == null ? this : m_parent.root;

        /// <summary>Keeps the world position, rotation and scale, as in the engine.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                var p = position;
                var r = rotation;
                var s = lossyScale;
                SetParent(value, false);
                position = p;
                rotation = r;
                localScale = Vector3.Divide(s, value == null ? Vector3.one : value.lossyScale);
            }
        }

        public void SetParent(Transform value, bool worldPositionStays)
        {
            if (worldPositionStays)
            {
                parent = value;
                return;
            }
            Detach();
            m_parent = value;
            if (value == null)
                Engine.s_roots.Add(gameObject);
            else
                value.m_children.Add(this);
        }

        internal void Detach()
        {
            if (m_parent == null)
                Engine.s_roots.Remove(gameObject);
            else
                m_parent.m_children.Remove(this);
            m_parent = null;
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return m_parent == null ? p : m_parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = m_parent == null ? point : m_parent.InverseTransformPoint(point);
            return Vector3.Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        /// <summary>A child by its path, inactive ones too; null when there is none.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.m_children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => m_children.ToList().GetEnumerator();
    }
}
