// Stand-in for the Unity engine: the frame loop that the host (the example, the tests) calls once
// a frame, with Time, Input, PlayerPrefs, Screen, Application, SceneManager and Debug.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 1f / 60f;
        public static List<GameObject> objects = new List<GameObject>();
        static Dictionary<Object, float> pendingDestroy = new Dictionary<Object, float>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        public static int frame;
        public static Action<int> buildScene;
        internal static int sceneToLoad = -1;

        // Empties the scene, the clock, the input and the saved preferences.
        public static void Reset(int seed)
        {
            objects.Clear();
            pendingDestroy.Clear();
            touching.Clear();
            frame = 0;
            sceneToLoad = -1;
            Random.InitState(seed);
            PlayerPrefs.DeleteAll();
            Input.Clear();
            Application.isQuitting = false;
        }

        // Takes the object and its children out of the scene: it no longer runs and is not found,
        // but its copies are.
        public static void MakePrefab(GameObject prefab)
        {
            prefab.inScene = false;
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
            {
                MakePrefab(child.gameObject);
            }
        }

        public static void LoadScene(int level)
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
            }
            objects.Clear();
            pendingDestroy.Clear();
            touching.Clear();
            Application.loadedLevel = level;
            buildScene(level);
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(o => o.activeInHierarchy).ToList();
        }

        static List<T> Active<T>() where T : Component
        {
            return Live().SelectMany(o => o.components).OfType<T>()
                .Where(c => !c.destroyed && (!(c is Behaviour b) || b.enabled)).ToList();
        }

        internal static List<BoxCollider2D> Solids()
        {
            return Active<BoxCollider2D>().Where(c => !c.isTrigger).ToList();
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            if (!pendingDestroy.TryGetValue(obj, out float at) || time < at)
            {
                pendingDestroy[obj] = time;
            }
        }

        public static void Send(Component target, string message, params object[] args)
        {
            if (!messages.TryGetValue((target.GetType(), message), out MethodInfo method))
            {
                method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(target.GetType(), message)] = method;
            }
            if (method == null || target.destroyed || !target.gameObject.activeInHierarchy)
            {
                return;
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour m in Active<MonoBehaviour>().Where(m => m.started))
            {
                Send(m, message);
            }
        }

        // One frame: Start, FixedUpdate, bodies, triggers, Update, coroutines, animators,
        // LateUpdate, OnGUI for each GUI event, then due destroys and a requested scene load.
        public static void Step()
        {
            List<MonoBehaviour> fresh;
            while ((fresh = Active<MonoBehaviour>().Where(m => !m.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour m in fresh)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            }
            // FixedUpdate runs once per frame here, unlike Unity, where the number of calls in a
            // frame follows the fixed timestep.
            Broadcast("FixedUpdate");
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
            {
                body.Simulate(frameTime);
            }
            Triggers();
            Broadcast("Update");
            foreach (MonoBehaviour m in Active<MonoBehaviour>())
            {
                foreach (Coroutine c in m.coroutines.ToList())
                {
                    if (!m.destroyed && m.coroutines.Contains(c) && frame >= c.resumeFrame && Time.time >= c.resumeTime)
                    {
                        m.Step(c);
                    }
                }
            }
            foreach (Animator a in Active<Animator>())
            {
                a.Advance(frameTime);
            }
            Broadcast("LateUpdate");
            // OnGUI runs once for each GUI event of the frame: layout, then repaint.
            foreach (EventType type in new[] { EventType.Layout, EventType.Repaint })
            {
                Event.current = new Event { type = type };
                Broadcast("OnGUI");
            }
            foreach (var due in pendingDestroy.Where(p => p.Value <= Time.time + 1e-4f).ToList())
            {
                pendingDestroy.Remove(due.Key);
                Remove(due.Key);
            }
            frame++;
            Input.EndFrame();
            if (sceneToLoad >= 0)
            {
                int level = sceneToLoad;
                sceneToLoad = -1;
                LoadScene(level);
            }
        }

        static void Remove(Object obj)
        {
            if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
            go.destroyed = true;
            objects.Remove(go);
            go.transform.parent?.children.Remove(go.transform);
        }

        // Trigger messages for each overlapping pair of colliders of different objects where at
        // least one is a trigger; colliders of one hierarchy never meet.
        static void Triggers()
        {
            List<BoxCollider2D> boxes = Active<BoxCollider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    // Pairs meet here without any Rigidbody2D, unlike Unity, where trigger
                    // messages need one on at least one side.
                    if ((a.isTrigger || b.isTrigger) && Root(a) != Root(b) && a.bounds.Overlaps(b.bounds))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var pair in now)
            {
                string phase = touching.Contains(pair) ? null : "OnTriggerEnter2D";
                Notify(pair, phase);
                Notify(pair, "OnTriggerStay2D");
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)))
            {
                Notify(pair, "OnTriggerExit2D");
            }
            touching = now;
        }

        static Transform Root(Component c)
        {
            Transform t = c.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            return t;
        }

        static void Notify((Collider2D, Collider2D) pair, string message)
        {
            if (message == null)
            {
                return;
            }
            foreach (MonoBehaviour m in pair.Item1.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(m, message, pair.Item2);
            }
            foreach (MonoBehaviour m in pair.Item2.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(m, message, pair.Item1);
            }
        }
    }

    public static class Time
    {
        public static float time
        {
            // Time comes from the frame count at 60 a second, unlike Unity, where it follows real
            // elapsed time; frame 90 reads 1.5.
            get { return (float)(Engine.frame / 60.0); }
        }

        public static float deltaTime
        {
            // Always 1/60 here, unlike Unity, where it is the measured length of the last frame.
            get { return Engine.frameTime; }
        }
    }

    public enum KeyCode
    {
        A, D, F, I, J, K, L, U, Escape
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
        public static Touch[] touches = new Touch[0];

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !heldBefore.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !held.Contains(key) && heldBefore.Contains(key);
        }

        internal static void EndFrame()
        {
            heldBefore = new HashSet<KeyCode>(held);
        }

        internal static void Clear()
        {
            held.Clear();
            heldBefore.Clear();
            touches = new Touch[0];
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and Engine.Reset clears them, unlike Unity, which keeps them
        /// on disk across runs.
        /// </summary>
        static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : "";
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 here, unlike Unity, which reports the real screen or window size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Application
    {
        public static int loadedLevel;
        public static bool isQuitting;

        public static void Quit()
        {
            // Only sets the flag that Game's loops check, unlike Unity, which closes the player.
            isQuitting = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to standard error here, where Unity writes to its console and log.
            Console.Error.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sceneToLoad = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
        public HashSet<int> pointersOverUI = new HashSet<int>();

        public bool IsPointerOverGameObject(int pointerId)
        {
            return pointersOverUI.Contains(pointerId);
        }
    }
}
