// Stand-in for the Unity engine (Unity does not run here and no registry serves it): the frame
// loop that sends the scripts their messages, triggers, coroutines, input, time and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { None, Space, Escape, A, D, E, P, Q, S, W, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0 }

    public class WaitForSeconds
    {
        internal readonly float fSeconds;

        public WaitForSeconds(float seconds) { fSeconds = seconds; }
    }

    public class Coroutine
    {
        internal IEnumerator Routine;
        internal MonoBehaviour Owner;
        internal int iWakeFrame;
        internal Coroutine WaitFor;
        internal bool bDone;
    }

    /// <summary>
    /// The host's side of the engine: it registers the scenes, presses keys and runs frames.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Builds scene i; SceneManager.LoadScene(i) clears the running scene and calls it.
        /// </summary>
        public static Action[] Scenes = new Action[0];
        public static bool bQuit;
        internal static readonly List<GameObject> lObjects = new List<GameObject>();
        internal static readonly List<GameObject> lDestroy = new List<GameObject>();
        internal static int iSceneToLoad = -1;
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>(), Down = new HashSet<KeyCode>(), Up = new HashSet<KeyCode>();
        private static readonly List<Coroutine> lRoutines = new List<Coroutine>();
        private static HashSet<(BoxCollider, BoxCollider)> Touching = new HashSet<(BoxCollider, BoxCollider)>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        private static int iFrame;

        // The running scene's objects, live or not; prefabs are left out.
        public static IEnumerable<GameObject> Objects => lObjects.Where(g => !g.bDestroyed && g.transform.parent == null && !g.bPrefab)
            .SelectMany(g => g.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject);

        internal static List<GameObject> Live() => lObjects.Where(g => g.bLive).ToList();

        internal static List<T> Live<T>() => Live().SelectMany(g => g.lComponents.OfType<T>()).ToList();

        /// <summary>
        /// Holds the object outside the running scene: it gets no messages and no tag finds it.
        /// </summary>
        public static GameObject Prefab(GameObject Go)
        {
            Go.bPrefab = true;
            return Go;
        }

        public static void SetKey(KeyCode key, bool bPressed)
        {
            if (bPressed ? Held.Add(key) : Held.Remove(key))
            {
                (bPressed ? Down : Up).Add(key);
            }
        }

        /// <summary>
        /// One frame with one fixed step: FixedUpdate, physics, trigger messages, Update, then the
        /// coroutines; destroyed objects go at its end.
        /// </summary>
        public static void Frame()
        {
            if (iSceneToLoad >= 0)
            {
                LoadScene();
            }
            Send("FixedUpdate");
            foreach (Rigidbody Body in Live<Rigidbody>())
            {
                Body.Step();
            }
            Triggers();
            Send("Update");
            foreach (Coroutine Routine in lRoutines.ToList())
            {
                if (lRoutines.Contains(Routine) && iFrame >= Routine.iWakeFrame && (Routine.WaitFor == null || Routine.WaitFor.bDone))
                {
                    Resume(Routine);
                }
            }
            foreach (GameObject Go in lDestroy.ToList())
            {
                Go.transform.SetParent(null);
                foreach (GameObject Part in Go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject))
                {
                    MarkDestroyed(Part);
                    lObjects.Remove(Part);
                }
            }
            lDestroy.Clear();
            StopRoutines();
            Down.Clear();
            Up.Clear();
            iFrame++;
        }

        private static void LoadScene()
        {
            lObjects.ForEach(MarkDestroyed);
            lObjects.Clear();
            lRoutines.Clear();
            Touching.Clear();
            int iScene = iSceneToLoad;
            iSceneToLoad = -1;
            Scenes[iScene]();
        }

        private static void MarkDestroyed(GameObject Go)
        {
            Go.bDestroyed = true;
            Go.lComponents.ForEach(c => c.bDestroyed = true);
        }

        // Start goes once to each live script before its first FixedUpdate or Update.
        private static void Send(string sMessage)
        {
            foreach (MonoBehaviour Script in Scripts().Where(s => !s.bStarted))
            {
                if (Script.enabled && Script.gameObject.bLive)
                {
                    Script.bStarted = true;
                    Call(Script, "Start");
                }
            }
            foreach (MonoBehaviour Script in Scripts().Where(s => s.bStarted))
            {
                if (Script.enabled && Script.gameObject.bLive)
                {
                    Call(Script, sMessage);
                }
            }
        }

        private static List<MonoBehaviour> Scripts() => Live<MonoBehaviour>().Where(s => s.enabled).ToList();

        // Messages are found by name, private ones too; an exception is logged and the frame goes on.
        private static void Call(MonoBehaviour Script, string sMessage, params object[] args)
        {
            if (!Methods.TryGetValue((Script.GetType(), sMessage), out MethodInfo Method))
            {
                Method = Methods[(Script.GetType(), sMessage)] = Script.GetType().GetMethod(sMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                Method?.Invoke(Script, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + " in " + Script.GetType().Name + "." + sMessage + ": " + e.InnerException.Message);
            }
        }

        // A trigger and another live collider that start or stop overlapping tell the scripts on both.
        private static void Triggers()
        {
            List<BoxCollider> lColliders = Live<BoxCollider>().Where(c => c.enabled).ToList();
            HashSet<(BoxCollider, BoxCollider)> Now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < lColliders.Count; i++)
            {
                for (int j = i + 1; j < lColliders.Count; j++)
                {
                    if ((lColliders[i].isTrigger || lColliders[j].isTrigger) && lColliders[i].Overlaps(lColliders[j]))
                    {
                        Now.Add((lColliders[i], lColliders[j]));
                    }
                }
            }
            foreach ((BoxCollider a, BoxCollider b) in Now.Where(p => !Touching.Contains(p)))
            {
                Tell(a, b, "OnTriggerEnter");
            }
            foreach ((BoxCollider a, BoxCollider b) in Touching.Where(p => !Now.Contains(p) && p.Item1.gameObject.bLive && p.Item2.gameObject.bLive))
            {
                Tell(a, b, "OnTriggerExit");
            }
            Touching = Now;
        }

        private static void Tell(Collider a, Collider b, string sMessage)
        {
            a.gameObject.lComponents.OfType<MonoBehaviour>().ToList().ForEach(s => Call(s, sMessage, b));
            b.gameObject.lComponents.OfType<MonoBehaviour>().ToList().ForEach(s => Call(s, sMessage, a));
        }

        // Runs to the first yield at once.
        internal static Coroutine StartCoroutine(MonoBehaviour Owner, IEnumerator Routine)
        {
            Coroutine Handle = new Coroutine { Routine = Routine, Owner = Owner };
            lRoutines.Add(Handle);
            Resume(Handle);
            return Handle;
        }

        // null and 0 wait for the next frame, WaitForSeconds for the frames that make that much game
        // time, and a Coroutine until it has finished.
        private static void Resume(Coroutine Handle)
        {
            bool bMore = false;
            try
            {
                bMore = Handle.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + " in " + Handle.Owner.GetType().Name + " coroutine: " + e.Message);
            }
            if (!bMore)
            {
                Handle.bDone = true;
                lRoutines.Remove(Handle);
                return;
            }
            Handle.iWakeFrame = iFrame + (Handle.Routine.Current is WaitForSeconds Wait ? Math.Max(1, (int)Math.Ceiling(Wait.fSeconds / Time.deltaTime - 0.001)) : 1);
            Handle.WaitFor = Handle.Routine.Current as Coroutine;
        }

        // A script whose object is no longer live loses its coroutines.
        internal static void StopRoutines() => lRoutines.RemoveAll(r => !r.Owner || !r.Owner.gameObject.bLive);
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Engine.Up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        // Ends the host's run.
        public static void Quit() => Engine.bQuit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the start of the next frame, from the scenes the host registered.
        public static void LoadScene(int sceneBuildIndex) => Engine.iSceneToLoad = sceneBuildIndex;
    }
}
