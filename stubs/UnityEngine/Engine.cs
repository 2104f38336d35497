// Stand-in for the Unity engine's player loop, not the engine itself: Awake, Start, Update, coroutines
// and delayed destroys, run one frame at a time by the host or a test. See shared/DESIGN.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float due)> delayed = new List<(Object, float)>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static float time;

        internal static List<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();

        /// <summary>Takes a built hierarchy out of the scene, so that it serves as a prefab to instantiate.</summary>
        public static GameObject Asset(GameObject prefab)
        {
            foreach (Transform t in prefab.transform.Hierarchy()) objects.Remove(t.gameObject);
            prefab.active = true;
            return prefab;
        }

        /// <summary>Runs one frame: Start where due, Update, coroutines, delayed destroys.</summary>
        public static void Step(float seconds = 1f / 60f)
        {
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            StartAll();
            foreach (MonoBehaviour b in Behaviours()) if (!b.destroyed) Call(b, "Update");
            StartAll();
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.destroyed) coroutines.Remove(c);
                else if (c.wait is WaitForSeconds ? time >= c.due : !(c.wait is WWW www) || www.isDone) Advance(c);
            }
            foreach (var d in delayed.Where(d => d.due <= time).ToList())
            {
                delayed.Remove(d);
                Object.Destroy(d.obj);
            }
            Input.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60f); i++) Step();
        }

        /// <summary>Ends the scene and everything in it, for a test that starts anew.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(g => Object.Destroy(g));
            coroutines.Clear();
            delayed.Clear();
            Input.Clear();
            Time.timeScale = 1f;
        }

        internal static void Wake(GameObject go)
        {
            if (!objects.Contains(go) || !go.activeInHierarchy) return;
            foreach (Transform t in go.transform.Hierarchy().Where(t => t.gameObject.activeInHierarchy).ToList())
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
        }

        private static List<MonoBehaviour> Behaviours() =>
            Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        private static void StartAll()
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                if (!b.destroyed) Call(b, "Start");
            }
        }

        internal static bool Call(MonoBehaviour b, string method, object arg = null)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
            return m != null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                coroutines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w) c.due = time + w.seconds;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float due;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    /// <summary>
    /// Only two keys exist here, where Unity's KeyCode has one value per key.
    /// </summary>
    public enum KeyCode { None, Escape }

    /// <summary>Set by the host for the next frame, cleared after it.</summary>
    public static class Input
    {
        /// <summary>
        /// Unity's mousePosition is read-only and comes from the device. Here the host writes these
        /// fields, and Clear resets the button and key after each Step.
        /// </summary>
        public static Vector3 mousePosition;
        public static bool mouseDown;
        public static KeyCode keyDown;

        /// <summary>
        /// Only button 0 can ever report a press in this stub.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKeyDown(KeyCode key) => key == keyDown;

        internal static void Clear()
        {
            mouseDown = false;
            keyDown = KeyCode.None;
        }
    }
}
