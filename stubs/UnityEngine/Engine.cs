// Stand-in for the Unity player loop: Engine is the host interface (not Unity API) that the
// Player and the tests drive frame by frame; Time, Debug, Application, PlayerPrefs and Display
// are stand-ins for Unity's classes of those names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// The length of Display.displays.
        /// </summary>
        public static int DisplayCount = 1;

        private static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;
        internal static double time;
        internal static bool quitRequested;

        public static bool QuitRequested => quitRequested;

        /// <summary>
        /// Forgets the scene (its objects then count as destroyed), coroutines, time, input,
        /// pending destroys, loaded resources and the quit request.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in Objects())
            {
                MarkDestroyed(gameObject);
            }
            lock (objects)
            {
                objects.Clear();
            }
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            frame = 0;
            time = 0;
            Time.deltaTime = 0f;
            quitRequested = false;
            Input.Clear();
            Resources.Clear();
            Display.all = null;
        }

        /// <summary>
        /// One frame: Start for behaviours not yet started, Update for active enabled ones (in
        /// creation order), due coroutines, WaitForEndOfFrame coroutines, pending Destroys; then
        /// this frame's key presses end.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            frame++;
            Time.deltaTime = deltaTime;
            time += deltaTime;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && Runs(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.Due())
                {
                    coroutine.Resume();
                }
            }
            foreach (Coroutine coroutine in coroutines.Where(c => c.AtEndOfFrame).ToArray())
            {
                coroutine.Resume();
            }
            coroutines.RemoveAll(c => c.done);
            DestroyPending();
            Input.EndFrame();
        }

        /// <summary>
        /// OnApplicationQuit on every behaviour of the scene.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                Call(behaviour, "OnApplicationQuit");
            }
        }

        /// <summary>
        /// The scene's objects without a parent, in creation order.
        /// </summary>
        public static List<GameObject> RootObjects()
        {
            return Objects().Where(o => o.transform.parent is null).ToList();
        }

        internal static GameObject[] Objects()
        {
            lock (objects)
            {
                return objects.ToArray();
            }
        }

        internal static void Register(GameObject gameObject)
        {
            lock (objects)
            {
                objects.Add(gameObject);
            }
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        /// <summary>
        /// Awake for the behaviours not yet awoken in the active part of a scene object's tree.
        /// </summary>
        internal static void AwakeTree(GameObject gameObject)
        {
            if (!gameObject.inScene || gameObject.destroyed || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Awake(behaviour);
                }
            }
            foreach (Transform child in gameObject.transform)
            {
                AwakeTree(child.gameObject);
            }
        }

        /// <summary>
        /// Calls a method without parameters, any visibility, if the object's class has it; an
        /// exception is logged; a returned IEnumerator runs as a coroutine.
        /// </summary>
        internal static void Call(object target, string methodName)
        {
            MethodInfo method = FindMethod(target.GetType(), methodName);
            if (method == null)
            {
                return;
            }
            try
            {
                if (method.Invoke(target, null) is IEnumerator routine && target is MonoBehaviour behaviour)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo FindMethod(Type type, string methodName)
        {
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, methodName)] = method;
            }
            return method;
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    if (obj is GameObject gameObject)
                    {
                        gameObject.transform.Attach(null);
                        MarkDestroyed(gameObject);
                    }
                    else if (obj is Component component && !(component is Transform))
                    {
                        component.destroyed = true;
                        component.gameObject?.components.Remove(component);
                    }
                    else if (!(obj is Transform))
                    {
                        obj.destroyed = true;
                    }
                }
            }
            lock (objects)
            {
                objects.RemoveAll(o => o.destroyed);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in gameObject.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// The step the host passes to Engine.Frame, not a measured frame time as in Unity.
        /// </summary>
        public static float deltaTime { get; internal set; }

        public static float time => (float)Engine.time;

        /// <summary>
        /// Simulated time from Engine.Frame, the same as Time.time; in Unity this is real elapsed
        /// time that keeps running between frames.
        /// </summary>
        public static float realtimeSinceStartup => (float)Engine.time;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message ?? "Null");
        }

        /// <summary>
        /// Prints exactly like Log; Unity records this as a warning, a level this stub drops.
        /// </summary>
        public static void LogWarning(object message)
        {
            Console.WriteLine(message ?? "Null");
        }

        /// <summary>
        /// Prints exactly like Log, without Unity's error level.
        /// </summary>
        public static void LogError(object message)
        {
            Console.WriteLine(message ?? "Null");
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Only sets the flag read by Engine.QuitRequested; Unity closes the player (and ignores
        /// the call in the Editor).
        /// </summary>
        public static void Quit()
        {
            Engine.quitRequested = true;
        }

        /// <summary>
        /// Prints the URL instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    /// <summary>
    /// key=value lines in a file outside the repository, written at once.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity keeps PlayerPrefs in a platform store such as the registry or a plist; this stub
        /// uses a text file at this path.
        /// </summary>
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "processviewer", "playerprefs.txt");

        /// <summary>
        /// Rewrites the whole file on every call, whereas Unity buffers changes until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> values = Read();
            values[key] = value.ToString();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Read().TryGetValue(key, out string value) && int.TryParse(value, out int result) ? result : defaultValue;
        }

        static Dictionary<string, string> Read()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int equals = line.IndexOf('=');
                    if (equals > 0)
                    {
                        values[line.Substring(0, equals)] = line.Substring(equals + 1);
                    }
                }
            }
            return values;
        }
    }

    public class Display
    {
        internal static Display[] all;

        /// <summary>
        /// Engine.DisplayCount displays; the first is active.
        /// </summary>
        public static Display[] displays
        {
            get
            {
                // The count comes from Engine.DisplayCount, set by the host, not from the
                // connected monitors as in Unity.
                if (all == null || all.Length != Engine.DisplayCount)
                {
                    all = new Display[Engine.DisplayCount];
                    for (int i = 0; i < all.Length; i++)
                    {
                        all[i] = new Display { active = i == 0 };
                    }
                }
                return all;
            }
        }

        public bool active { get; private set; }

        /// <summary>
        /// Only flips the flag; Unity opens the display for output.
        /// </summary>
        public void Activate()
        {
            active = true;
        }

        /// <summary>
        /// Empty in this stub; in Unity it sets the window's size and position on Windows.
        /// </summary>
        public void SetParams(int width, int height, int x, int y)
        {
        }
    }
}
