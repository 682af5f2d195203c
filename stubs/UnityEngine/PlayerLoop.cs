// Stand-in for the Unity engine's player loop (UnityEngine): the host (example/, tests) calls Step once a
// frame. It runs Awake, Start, Update and OnGUI, coroutines, tweens and Time, and logs an exception from a
// script and goes on, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives scripts the way the engine's player loop does. GameObjects register here when built.
    /// Step advances Time, then sends Start, Update and OnGUI to live MonoBehaviours around
    /// coroutine and tween updates. Activity changes trigger Awake or drop the coroutines of the
    /// affected tree. Messages are found by reflection and cached per type and name.
    /// </summary>
    public static class PlayerLoop
    {
        class Routine
        {
            public Behaviour owner;
            public IEnumerator body;
            public Coroutine handle;
            public object wait;
            public float until;
            public int frame;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Clears the scene and every engine and service stand-in, for a fresh start in one process.</summary>
        public static event Action Cleared;

        public static void Clear()
        {
            objects.Clear();
            routines.Clear();
            Time.Reset();
            Cleared?.Invoke();
        }

        /// <summary>Takes an object out of the scene, as a prefab asset is: it gets no messages, its copies do.</summary>
        public static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            for (int i = 0; i < go.transform.childCount; i++) MakeAsset(go.transform.GetChild(i).gameObject);
        }

        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed && !o.isAsset);

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        /// <summary>
        /// No FixedUpdate or LateUpdate is sent, and no OnEnable or OnDisable on activity changes,
        /// all of which Unity calls.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Live()) if (mb.isActiveAndEnabled && mb.started) Send(mb, "Update");
            RunRoutines(false);
            DG.Tweening.DOTween.Step(Time.deltaTime);
            // OnGUI is sent once a frame here, where Unity sends it once per GUI event, several
            // times a frame.
            foreach (MonoBehaviour mb in Live()) if (mb.isActiveAndEnabled) Send(mb, "OnGUI");
            RunRoutines(true);
            Input.EndFrame();
        }

        /// <summary>The player leaves the app or comes back to it.</summary>
        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour mb in Live()) Send(mb, "OnApplicationFocus", new object[] { focus });
        }

        static List<MonoBehaviour> Live()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Send(c, "Awake");
        }

        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (go.isAsset || wasActive == isActive) return;
            var tree = new List<GameObject>();
            Collect(go, tree);
            if (isActive)
            {
                foreach (GameObject g in tree.Where(g => g.activeInHierarchy))
                    foreach (Component c in g.components.ToArray()) Awake(c);
            }
            else
            {
                routines.RemoveAll(r => tree.Contains(r.owner.gameObject));
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            for (int i = 0; i < go.transform.childCount; i++) Collect(go.transform.GetChild(i).gameObject, into);
        }

        /// <summary>Calls a script message by name, public or not, as the engine does; false when there is none.</summary>
        public static bool Send(object target, string name, object[] args = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (args?.Length ?? 0));
                methods[(type, name)] = m;
            }
            if (m == null) return false;
            Guard(() => m.Invoke(target, args));
            return true;
        }

        /// <summary>Runs a script's code; an exception is logged and the loop goes on.</summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        internal static Coroutine StartCoroutine(Behaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, body = body, handle = new Coroutine { routine = body } };
            routines.Add(r);
            Resume(r);
            return r.handle;
        }

        internal static void StopCoroutine(Behaviour owner, IEnumerator body)
        {
            routines.RemoveAll(r => r.owner == owner && (body == null || r.body == body));
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r)) continue;
                bool ready = r.wait switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    WaitForSeconds _ => !endOfFrame && Time.time >= r.until,
                    WWW www => !endOfFrame && www.isDone,
                    Coroutine c => !endOfFrame && c.done,
                    _ => !endOfFrame && Time.frameCount > r.frame,
                };
                if (ready) Resume(r);
            }
        }

        static void Resume(Routine r)
        {
            bool more = false;
            Guard(() => more = r.body.MoveNext());
            if (!more)
            {
                routines.Remove(r);
                r.handle.done = true;
                return;
            }
            r.wait = r.body.Current;
            r.frame = Time.frameCount;
            if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame { }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
