// Host hooks of the Unity stand-in (no Unity counterpart): scenes, the player loop, coroutines, invokes and message dispatch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class UnityPlayer
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float at;
            internal bool off;
        }

        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static bool inFrame, inEndOfFrame;
        internal static int pendingLevel = -1;
        static Thread mainThread;

        public static object JavaSide { get; set; }

        public static event Action FrameStarted;

        internal static bool OnMainThread { get { return mainThread == null || mainThread == Thread.CurrentThread; } }

        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        public static void Start(int scene = 0)
        {
            mainThread = Thread.CurrentThread;
            LoadScene(scene);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Focus(bool focus) { foreach (var m in Live()) Send(m, "OnApplicationFocus", focus); }

        public static void Quit() { foreach (var m in Live()) Send(m, "OnApplicationQuit"); }

        public static void UnitySendMessage(string objectName, string method, string arg)
        {
            var g = GameObject.Find(objectName);
            if (g == null) Debug.LogError("SendMessage: object " + objectName + " not found!");
            else g.SendMessage(method, arg);
        }

        public static void Reset()
        {
            inFrame = inEndOfFrame = false;
            doomed.Clear();
            foreach (var g in GameObject.all.ToArray()) if ((object)g.tf.par == null) g.Die();
            GameObject.all.Clear();
            coroutines.Clear();
            invokes.Clear();
            scenes.Clear();
            pendingLevel = -1;
            PlayerPrefs.Clear();
            Application.ClearLogHandlers();
            Resources.Clear();
            Time.frameCount = 0;
        }

        static void Frame()
        {
            if (mainThread == null) mainThread = Thread.CurrentThread;
            Time.frameCount++;
            if (pendingLevel >= 0)
            {
                int n = pendingLevel;
                pendingLevel = -1;
                LoadScene(n);
            }
            inFrame = true;
            try
            {
                try { FrameStarted?.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
                foreach (var m in Live()) if (m.live && !m.started) { m.started = true; Send(m, "Start"); }
                Pass("Update");
                foreach (var i in invokes.ToArray())
                    if (!i.off && i.at <= Time.time) { i.off = true; if (!i.owner.dead) Send(i.owner, i.method); }
                invokes.RemoveAll(i => i.off);
                RunCoroutines(false);
                Pass("LateUpdate");
                Flush();
                // OnGUI is sent once per frame here. Unity calls it several times a frame, once
                // for each GUI event such as layout and repaint.
                Pass("OnGUI");
                inEndOfFrame = true;
                RunCoroutines(true);
                Flush();
            }
            finally { inFrame = inEndOfFrame = false; }
        }

        static void Pass(string message)
        {
            foreach (var m in Live()) if (m.live && m.started) Send(m, message);
        }

        static List<MonoBehaviour> Live()
        {
            var l = new List<MonoBehaviour>();
            foreach (var g in GameObject.all)
                foreach (var c in g.comps)
                    if (c is MonoBehaviour m && m.live) l.Add(m);
            return l;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray()) if (c.Ready(endOfFrame)) c.Step();
            coroutines.RemoveAll(c => c.done);
        }

        static void LoadScene(int index)
        {
            foreach (var g in GameObject.all.ToArray()) if ((object)g.tf.par == null && !g.keep) g.Die();
            Action build;
            if (scenes.TryGetValue(index, out build)) build();
            else Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
        }

        /// <summary>
        /// Outside a frame, the object dies at once. Inside a frame, it waits for the next Flush,
        /// which runs after LateUpdate or at the end of the frame. Unity's Object.Destroy always
        /// defers destruction until after the current Update loop.
        /// </summary>
        internal static void Destroy(Object o)
        {
            if (o is Transform)
                Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
            else if (!inFrame) o.Die();
            else if (!doomed.Exists(x => ReferenceEquals(x, o))) doomed.Add(o);
        }

        static void Flush()
        {
            while (doomed.Count > 0)
            {
                var o = doomed[0];
                doomed.RemoveAt(0);
                o.Die();
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in coroutines)
                if (ReferenceEquals(c.owner, owner) && (routine == null || ReferenceEquals(c.routine, routine))) c.done = true;
        }

        // A message method is found by name whatever its access, the most derived declaration first.
        internal static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> d;
            if (!methods.TryGetValue(type, out d)) methods[type] = d = new Dictionary<string, MethodInfo>();
            MethodInfo mi;
            if (d.TryGetValue(name, out mi)) return mi;
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                mi = Array.Find(t.GetMethods(flags), x => x.Name == name && x.GetParameters().Length <= 1);
            return d[name] = mi;
        }

        internal static bool Send(MonoBehaviour m, string name, object arg = null)
        {
            var mi = Find(m.GetType(), name);
            if (mi == null) return false;
            try
            {
                // Any message whose method returns an IEnumerator is started as a coroutine,
                // Update and LateUpdate included. Unity runs coroutines only for messages such as
                // Start and reports an error for an Update declared as one.
                var r = mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg }) as IEnumerator;
                if (r != null) m.StartCoroutine(r);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }
    }
}
