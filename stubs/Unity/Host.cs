// Stand-in for Unity's player loop (UnityEngine): what the engine does for the scripts each frame,
// on simulated time. The host (the start, or a test) calls Frame once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Simulated seconds a frame.</summary>
        internal const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>Runs one frame: level loads go on, Start once before the first Update, Update on
        /// enabled scripts of active objects, then the coroutines whose wait is over.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            operations.ForEach(op => op.Tick());
            operations.RemoveAll(op => op.isDone);
            List<MonoBehaviour> scripts = Live<MonoBehaviour>().ToList();
            foreach (MonoBehaviour script in scripts)
            {
                if (Running(script) && started.Add(script))
                    Run(() =>
                    {
                        if (Call(script, "Start") is IEnumerator routine)
                            script.StartCoroutine(routine);
                    });
            }
            foreach (MonoBehaviour script in scripts.Where(Running))
                Run(() => Call(script, "Update"));
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner.destroyed)
                    coroutine.done = true;
                else if (Ready(coroutine))
                    Step(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Empties the scene and sets time and the application back to their start.</summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            operations.Clear();
            started.Clear();
            AssetBundle.loaded.Clear();
            quitRequested = false;
            Time.frameCount = 0;
            Application.loadedLevelName = null;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Screen.orientation = ScreenOrientation.Portrait;
        }

        /// <summary>The components of type T on active objects.</summary>
        internal static IEnumerable<T> Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

        static bool Running(MonoBehaviour script) => !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;

        /// <summary>A script's error is printed and the frame goes on, as in Unity.</summary>
        static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.WriteLine(e); }
        }

        /// <summary>Calls a message by name, private ones too; null when the script has none.</summary>
        internal static object Call(MonoBehaviour script, string name, object value = null)
        {
            MethodInfo method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == name);
            return method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        static bool Ready(Coroutine c) => c.wait switch
        {
            WaitForSeconds _ => Time.time >= c.resumeAt,
            WWW www => www.isDone,
            AsyncOperation op => op.isDone,
            Coroutine other => other.done,
            _ => true,
        };

        /// <summary>Runs a coroutine on to its next yield; one that throws ends there.</summary>
        internal static void Step(Coroutine c)
        {
            c.done = true;
            Run(() => c.done = !c.routine.MoveNext());
            c.wait = c.routine.Current;
            c.resumeAt = c.wait is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float time => frameCount * Host.FrameTime;
        public static float deltaTime => Host.FrameTime;
        public static float smoothDeltaTime => Host.FrameTime;
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
