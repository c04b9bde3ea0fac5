// Stands in for the Unity engine: the frame loop that sends messages, runs coroutines and
// invokes, and the engine's static services (time, input, application, settings, prefs, log).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: the start and the tests drive frames with it.</summary>
    public static class Engine
    {
        internal class Task
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public string method;
            public double at;
            public int frame, generation;
        }

        internal static readonly List<Task> tasks = new List<Task>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        public static void Frame()
        {
            frame++;
            // deltaTime is fixed at vSyncCount sixtieths of a second (at least one), so with
            // vSyncCount 1 each frame is 1/60 s; Unity measures the real time between frames.
            Time.deltaTime = Math.Max(1, QualitySettings.vSyncCount) / 60f;
            Time.now += Time.deltaTime;
            foreach (MonoBehaviour b in Running<MonoBehaviour>())
                if (b.running && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in Running<MonoBehaviour>())
                if (b.running)
                    Call(b, "Update");
            foreach (Task task in tasks.Where(t => t.frame < frame && t.at <= Time.now + 1e-6).ToList())
                if (tasks.Remove(task))
                {
                    if (task.routine != null)
                        Step(task);
                    else
                        Call(task.owner, task.method);
                }
            foreach (Animation animation in Running<Animation>())
                animation.Advance(Time.deltaTime);
            Input.down = KeyCode.None;
            foreach (GameObject g in destroyQueue.ToList())
                g.Destroy();
            destroyQueue.Clear();
        }

        public static void Run(float seconds)
        {
            double end = Time.now + seconds - 1e-6;
            while (Time.now < end)
                Frame();
        }

        public static void PressKey(KeyCode key) => Input.down = key;

        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                Call(b, "OnApplicationPause", paused);
        }

        static List<T> Running<T>() where T : Behaviour =>
            GameObject.all.SelectMany(g => g.components).OfType<T>().Where(b => b.running).ToList();

        /// <summary>Runs a coroutine to its next yield and schedules its resumption.</summary>
        internal static void Step(Task task)
        {
            if (!task.routine.MoveNext() || task.generation != task.owner.generation || task.owner.destroyed)
                return;
            // Any yielded value other than WaitForSeconds, a nested IEnumerator included, resumes
            // next frame; Unity first runs a yielded IEnumerator as a nested coroutine.
            task.at = Time.now + (task.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            task.frame = frame;
            tasks.Add(task);
        }

        /// <summary>Sends Awake, OnEnable and OnDisable as the object and its children become
        /// active or inactive; deactivation ends coroutines.</summary>
        internal static void Refresh(GameObject g)
        {
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
            {
                var mono = b as MonoBehaviour;
                if (g.activeInHierarchy && mono != null && !mono.awoken)
                {
                    mono.awoken = true;
                    Call(mono, "Awake");
                }
                if (!g.activeInHierarchy && mono != null)
                    mono.StopAllCoroutines();
                bool run = g.activeInHierarchy && b.enabledSelf;
                if (run == b.running)
                    continue;
                b.running = run;
                if (mono != null)
                    Call(mono, run ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in g.transform.Cast<Transform>().ToArray())
                Refresh(child.gameObject);
        }

        /// <summary>Calls the most derived method of that name, whatever its access; an exception
        /// is printed, as Unity logs it, and the frame goes on.</summary>
        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name);
                methods[(b.GetType(), name)] = method;
            }
            try
            {
                method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e);
            }
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate { }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static KeyCode down;
        public static bool GetKeyDown(KeyCode key) => key == down;
    }

    public static class Application
    {
        public static void Quit()
        {
            Debug.Log("Application quits");
            // Only a flag is set, which the host's read loop checks; Unity's player would exit.
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// Only logs the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Opening " + url);
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// These are settable fields here; in Unity, Screen.width and Screen.height are read-only
        /// properties.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept in a file, so that saved values survive a restart.</summary>
    public static class PlayerPrefs
    {
        static string file = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-playerprefs.txt");
        static Dictionary<string, int> values;

        /// <summary>Setting it reads the prefs anew from that file.</summary>
        public static string Path
        {
            get => file;
            set { file = value; values = null; }
        }

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;

        /// <summary>
        /// A value reaches the file only through Save; Unity also writes PlayerPrefs when the
        /// application quits.
        /// </summary>
        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save()
        {
            new FileInfo(file).Directory.Create();
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
