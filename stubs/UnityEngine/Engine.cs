// Stand-in for the Unity engine's player loop and scene loading: wakes the objects, runs the frames
// of 0.02 s (Start, FixedUpdate, Update), delivers messages and loads the scenes that the host
// registers builders for. Engine itself is the stand-in's own driver, called by the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_woken = new List<MonoBehaviour>();
        internal static long s_order;
        internal static bool s_building;
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        static string s_nextScene;

        /// <summary>The folder of the saved prefs and the leaderboard.</summary>
        public static string DataFolder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("PLAYER_DATA");
                return string.IsNullOrEmpty(folder) ? "player-data" : folder;
            }
        }

        /// <summary>The active roots of the running scene, kept objects included.</summary>
        public static IEnumerable<GameObject> Roots => s_roots.Where(g => g.live && g.activeSelf).ToList();

        public static void Register(string scene, Action builder) => s_scenes[scene] = builder;

        /// <summary>Takes every object out and builds the first scene, as a new start of the game.</summary>
        public static void Start(string scene)
        {
            foreach (var root in s_roots.ToList())
                Object.Destroy(root);
            s_woken.Clear();
            s_nextScene = null;
            Time.frameCount = 0;
            Input.acceleration = Vector3.zero;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            Load(scene);
        }

        /// <summary>A prefab stays out of the running scene: no messages, no find sees it.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.transform.Detach();
            go.m_prefab = true;
            return go;
        }

        internal static void LoadLater(string scene) => s_nextScene = scene;

        static void Load(string scene)
        {
            foreach (var root in s_roots.Where(g => !g.m_kept).ToList())
                Object.Destroy(root);
            s_building = true;
            try { s_scenes[scene](); }
            finally { s_building = false; }
            foreach (var root in s_roots.ToList())
                WakeTree(root);
        }

        /// <summary>One frame: pending Starts, every FixedUpdate, every Update, then a scene load.</summary>
        public static void Step()
        {
            Time.frameCount++;
            s_woken.RemoveAll(m => m.m_destroyed);
            for (bool started = true; started;)
            {
                started = false;
                foreach (var m in s_woken.ToArray())
                    if (!m.m_started && Runs(m))
                    {
                        m.m_started = started = true;
                        Invoke(m, "Start", null);
                    }
            }
            // Each Step calls FixedUpdate exactly once and then Update once, whereas Unity calls
            // FixedUpdate zero or more times per frame to keep pace with its fixed timestep.
            foreach (var name in new[] { "FixedUpdate", "Update" })
                foreach (var m in s_woken.ToArray())
                    if (m.m_started && Runs(m))
                        Invoke(m, name, null);
            if (s_nextScene != null)
            {
                var scene = s_nextScene;
                s_nextScene = null;
                Load(scene);
            }
        }

        static bool Runs(MonoBehaviour m) => !m.m_destroyed && m.gameObject.live && m.gameObject.activeInHierarchy;

        internal static IEnumerable<Component> Live()
        {
            var found = new List<Component>();
            foreach (var root in Roots)
                Walk(root, g => found.AddRange(g.m_components));
            return found;
        }

        /// <summary>The object and its active descendants, if it is active.</summary>
        internal static void Walk(GameObject go, Action<GameObject> visit)
        {
            if (!go.activeSelf)
                return;
            visit(go);
            foreach (var child in go.transform.m_children.ToList())
                Walk(child.gameObject, visit);
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour m && !m.m_awake)
            {
                m.m_awake = true;
                s_woken.Add(m);
                Invoke(m, "Awake", null);
            }
        }

        /// <summary>Wakes the components of a complete hierarchy, in the order they were added.</summary>
        internal static void WakeTree(GameObject go)
        {
            if (!go.live || !go.activeInHierarchy)
                return;
            foreach (var c in go.GetComponentsInChildren<MonoBehaviour>().Where(m => !m.m_awake).OrderBy(m => m.m_order))
                if (!c.m_destroyed && c.gameObject.activeInHierarchy)
                    Wake(c);
        }

        internal static void Invoke(object target, string name, object value)
        {
            var key = (target.GetType(), name);
            if (!s_methods.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                s_methods[key] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// Copies a hierarchy: new objects and components, every field copied, references into the
        /// hierarchy pointed at the copies; the copy wakes once it is complete.
        /// </summary>
        internal static GameObject Copy(GameObject original, Vector3? position = null, Quaternion? rotation = null)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone(original, null, map);
            copy.name = original.name + "(Clone)";
            // Every field below MonoBehaviour is copied, private and non-serialized ones included,
            // whereas Unity's Instantiate copies only serialized data and leaves other fields as a
            // new instance has them.
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                for (var t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            if (position.HasValue)
                copy.transform.position = position.Value;
            if (rotation.HasValue)
                copy.transform.rotation = rotation.Value;
            if (!s_building)
                WakeTree(copy);
            return copy;
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            if (parent != null)
                go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.m_components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.m_children.ToList())
                Clone(child.gameObject, go.transform, map);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var mapped))
                return mapped;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadLater(sceneName);
    }
}
