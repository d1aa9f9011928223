// Stand-in for the Unity engine: the player loop that the host drives, scene loading, time, input, saved prefs and the log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What Unity's player does: the host registers a builder per scene index, loads scenes, presses keys and steps frames.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> Scene = new List<GameObject>();
        public static readonly Dictionary<int, Action> Builders = new Dictionary<int, Action>();
        internal static bool Live;
        internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        public static void Press(KeyCode key) { keys.Add(key); }

        /// <summary>Ends the scene's objects, builds the new scene, then sends Awake and OnEnable once it is whole.</summary>
        public static void Load(int index)
        {
            Live = false;
            foreach (GameObject g in Scene.Where(g => g.transform.parent == null).ToArray()) Object.Destroy(g);
            invokes.Clear();
            touching.Clear();
            Time.timeSinceLevelLoad = 0;
            Builders[index]();
            Live = true;
            foreach (GameObject g in Scene.ToArray())
                if (g.activeInHierarchy)
                    foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToArray()) Awaken(m);
        }

        /// <summary>One frame: time, due Invokes, Start, Update, FixedUpdate, LateUpdate, agents, triggers.</summary>
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            foreach (var due in invokes.Where(i => i.Item3 <= Time.time).ToList())
            {
                invokes.Remove(due);
                Send(due.Item1, due.Item2);
            }
            foreach (MonoBehaviour m in Active<MonoBehaviour>())
                if (m.awoken && !m.started)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            // Each Step sends FixedUpdate exactly once, between Update and LateUpdate; Unity runs
            // FixedUpdate on its own fixed timestep, zero or more times per frame, before Update.
            foreach (string message in new[] { "Update", "FixedUpdate", "LateUpdate" })
                foreach (MonoBehaviour m in Active<MonoBehaviour>()) if (m.started) Send(m, message);
            foreach (NavMeshAgent agent in Active<NavMeshAgent>()) agent.Move(Time.deltaTime);
            Triggers();
            keys.Clear();
        }

        internal static List<T> Active<T>() where T : Behaviour
        {
            return Object.FindObjectsOfType<T>().Where(b => b.enabled).ToList();
        }

        /// <summary>Calls a message method by name, private ones too; an exception is logged, as Unity does.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = c == null ? null : c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Awaken(Component c)
        {
            MonoBehaviour m = c as MonoBehaviour;
            if (m == null) return;
            if (!m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            if (m.enabled) Send(m, "OnEnable");
        }

        internal static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToArray()) Awaken(c);
            foreach (Transform child in g.transform.children.ToArray()) if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        /// <summary>OnTriggerEnter when a trigger's box starts to overlap another collider's, OnTriggerExit when it stops.</summary>
        static void Triggers()
        {
            List<Collider> colliders = Active<Collider>();
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            // A pair counts when either collider is a trigger and the boxes overlap, with no
            // Rigidbody needed; Unity sends trigger messages only when at least one of the pair
            // has a Rigidbody.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].Overlaps(colliders[j]))
                        now.Add(Tuple.Create(colliders[i], colliders[j]));
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Contact(pair, "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 != null && p.Item2 != null).ToList()) Contact(pair, "OnTriggerExit");
            touching = now;
        }

        static void Contact(Tuple<Collider, Collider> pair, string message)
        {
            foreach (MonoBehaviour m in pair.Item1.gameObject.GetComponents<MonoBehaviour>()) Send(m, message, pair.Item2);
            foreach (MonoBehaviour m in pair.Item2.gameObject.GetComponents<MonoBehaviour>()) Send(m, message, pair.Item1);
        }
    }

    public static class Time
    {
        public static float time, deltaTime, timeSinceLevelLoad, timeScale = 1;
    }

    /// <summary>
    /// Only these two keys exist here, unlike Unity's KeyCode, which names every key.
    /// </summary>
    public enum KeyCode { Delete, P }

    public static class Input
    {
        /// <summary>True in the frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
    }

    /// <summary>Int values kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and are lost when the process ends, unlike Unity,
        /// which keeps PlayerPrefs on disk between runs.
        /// </summary>
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public static class Gizmos
    {
        public static Color color;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.Load(sceneBuildIndex); }
    }
}
