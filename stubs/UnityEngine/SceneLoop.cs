// Stand-in for Unity's player loop (Unity is not available here): the one scene, the Awake /
// OnEnable / Start / Update / OnDisable / OnDestroy calls, coroutines and Invoke timers, moved on
// frame by frame with Step or Advance. Also Coroutine and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class SceneLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();
        static bool loaded;
        internal static int frameCount;
        internal static double clock, realClock;
        const double Eps = 1e-4;

        public static event Action Resetting;
        public static event Action<float, float> Frame;

        class Timer
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public double at;
            public float rate;
            public int frame;
        }

        public static IEnumerable<GameObject> SceneObjects
        {
            get
            {
                var list = new List<GameObject>();
                foreach (var r in roots.ToArray()) Walk(r.transform, list);
                return list;
            }
        }

        static void Walk(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (var c in t.children) Walk(c, list);
        }

        /// <summary>
        /// Drops every object without OnDisable or OnDestroy calls, unlike a Unity scene unload,
        /// and also clears registered resources, time, log messages and touches.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in SceneObjects) go.inScene = false;
            foreach (var b in live) b.inLive = false;
            roots.Clear();
            live.Clear();
            pendingStart.Clear();
            running.Clear();
            timers.Clear();
            loaded = false;
            Resources.Clear();
            Time.timeScale = 1f;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
            clock = realClock = 0;
            frameCount = 0;
            Debug.Messages.Clear();
            Input.touches = new Touch[0];
            Resetting?.Invoke();
        }

        /// <summary>
        /// Load has no Unity counterpart: it marks the roots as the scene, and from then on
        /// instantiated copies without a parent join it as well.
        /// </summary>
        public static void Load(params GameObject[] roots)
        {
            loaded = true;
            foreach (var r in roots)
            {
                MarkInScene(r);
                if (r.transform.parent == null && !SceneLoop.roots.Contains(r)) SceneLoop.roots.Add(r);
            }
            foreach (var r in roots) ActivateTree(r);
        }

        /// <summary>
        /// One frame of a length the caller chooses: pending Start calls, then Update, coroutines,
        /// Invoke timers and last the Frame handlers; FixedUpdate, LateUpdate and Unity's other
        /// messages are never called.
        /// </summary>
        public static void Step(float dt)
        {
            frameCount++;
            Time.unscaledDeltaTime = dt;
            // Unlike Unity, which caps deltaTime at Time.maximumDeltaTime, a long step passes its
            // full length.
            Time.deltaTime = dt * Time.timeScale;
            clock += Time.deltaTime;
            realClock += dt;

            RunStarts();

            int n = live.Count;
            for (int i = 0; i < n; i++)
            {
                var b = live[i];
                if (b.isOn && b.started && !b.destroyed) Call(b, Callback(b.GetType(), "Update"));
            }
            live.RemoveAll(b =>
            {
                if (b.isOn && !b.destroyed) return false;
                b.inLive = false;
                return true;
            });

            foreach (var c in running.ToArray()) c.Tick();
            running.RemoveAll(c => c.done);

            foreach (var t in timers.ToArray())
            {
                while (timers.Contains(t) && t.frame < frameCount && clock >= t.at - Eps)
                {
                    if (t.owner.destroyed) { timers.Remove(t); break; }
                    if (t.rate > 0f) t.at += t.rate;
                    else timers.Remove(t);
                    Call(t.owner, t.method);
                }
            }

            if (Frame != null)
                foreach (Action<float, float> h in Frame.GetInvocationList())
                {
                    try { h(Time.deltaTime, dt); }
                    catch (Exception e) { LogException(e); }
                }
        }

        /// <summary>
        /// Splits the time into steps of frame seconds plus a shorter last one: Advance(0.05f) runs
        /// steps of 0.02, 0.02 and 0.01; the 1.001 factor keeps rounding from adding a tiny extra
        /// step.
        /// </summary>
        public static void Advance(float seconds, float frame = 0.02f)
        {
            double left = seconds;
            while (left > 1e-6)
            {
                float d = left < frame * 1.001 ? (float)left : frame;
                Step(d);
                left -= d;
            }
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var list = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (var b in list)
                {
                    if (b.started || !b.isOn || b.destroyed) continue;
                    b.started = true;
                    var m = Callback(b.GetType(), "Start");
                    if (m != null && m.ReturnType == typeof(IEnumerator))
                    {
                        IEnumerator e = null;
                        try { e = (IEnumerator)m.Invoke(b, null); }
                        catch (TargetInvocationException ex) { LogException(ex.InnerException); }
                        if (e != null) b.StartCoroutine(e);
                    }
                    else Call(b, m);
                }
            }
        }

        // ---- scene membership and activation ----

        internal static void Join(GameObject go)
        {
            var p = go.transform.parent;
            if (p != null ? !p.gameObject.inScene : !loaded) return;
            MarkInScene(go);
            if (p == null && !roots.Contains(go)) roots.Add(go);
            ActivateTree(go);
        }

        static void MarkInScene(GameObject go)
        {
            go.inScene = true;
            foreach (var c in go.transform.children) MarkInScene(c.gameObject);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b && c.go.inScene && c.go.activeInHierarchy) Wake(b);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (!go.inScene) return;
            bool now = go.activeInHierarchy;
            if (was && !now) DeactivateTree(go);
            else if (!was && now) ActivateTree(go);
        }

        internal static void Reparented(GameObject go, bool was)
        {
            var p = go.transform.parent;
            if (!go.inScene && p != null && p.gameObject.inScene)
            {
                MarkInScene(go);
                was = false;
            }
            ActiveChanged(go, was);
        }

        static void ActivateTree(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour b && !b.destroyed) Wake(b);
            }
            foreach (var child in go.transform.children.ToArray()) ActivateTree(child.gameObject);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, Callback(b.GetType(), "Awake"));
            }
            if (b.enabledField && !b.isOn && !b.destroyed && b.go.activeInHierarchy) TurnOn(b);
        }

        static void TurnOn(MonoBehaviour b)
        {
            b.isOn = true;
            if (!b.inLive && Callback(b.GetType(), "Update") != null)
            {
                b.inLive = true;
                live.Add(b);
            }
            Call(b, Callback(b.GetType(), "OnEnable"));
            if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
        }

        static void TurnOff(MonoBehaviour b)
        {
            if (!b.isOn) return;
            b.isOn = false;
            Call(b, Callback(b.GetType(), "OnDisable"));
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b)
                {
                    TurnOff(b);
                    b.StopAllCoroutines();
                }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelfField) DeactivateTree(child.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b.go == null || !b.go.inScene || !b.go.activeInHierarchy || !b.awoken) return;
            if (b.enabledField) TurnOn(b);
            else TurnOff(b);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.inScene && go.activeInHierarchy) DeactivateTree(go);
            go.transform.Attach(null);
            roots.Remove(go);
            Kill(go);
        }

        static void Kill(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Finish(c);
            foreach (var child in go.transform.children.ToArray()) Kill(child.gameObject);
            go.destroyed = true;
        }

        static void Finish(Component c)
        {
            if (c is MonoBehaviour b)
            {
                TurnOff(b);
                b.StopAllCoroutines();
                CancelInvokes(b);
                if (b.awoken) Call(b, Callback(b.GetType(), "OnDestroy"));
            }
            c.destroyed = true;
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed. Destroy the GameObject instead.");
                return;
            }
            Finish(c);
            c.go?.components.Remove(c);
        }

        // ---- coroutines and timers ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            owner.coroutines.Add(c);
            running.Add(c);
            c.Resume();
            return c;
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float rate)
        {
            var m = FindMethod(owner.GetType(), methodName, false);
            if (m == null || m.GetParameters().Length != 0)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            timers.Add(new Timer { owner = owner, method = m, at = clock + time, rate = rate, frame = frameCount });
        }

        internal static void CancelInvokes(MonoBehaviour owner) => timers.RemoveAll(t => t.owner == (object)owner);

        // ---- reflection helpers ----

        static MethodInfo Callback(Type type, string name)
        {
            if (callbacks.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return callbacks[(type, name)] = m;
        }

        internal static MethodInfo FindMethod(Type type, string name, bool withValue)
        {
            MethodInfo none = null, one = null;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0) none ??= m;
                    else if (n == 1) one ??= m;
                }
            return withValue ? one ?? none : none ?? one;
        }

        internal static void Call(MonoBehaviour b, MethodInfo m, object[] args = null)
        {
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        /// <summary>
        /// Logs only the exception type and message as an error, where Unity's Debug.LogException
        /// also keeps the stack trace.
        /// </summary>
        internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                // Counts from the first check and uses realClock, which moves only with Step, not
                // Unity's real time since startup.
                if (until < 0) until = SceneLoop.realClock + waitTime;
                if (SceneLoop.realClock < until - 1e-4) return true;
                until = -1;
                return false;
            }
        }

        public override void Reset() { until = -1; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        double resumeAt;
        int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal void Tick()
        {
            if (done || yieldFrame >= SceneLoop.frameCount) return;
            if (wait is WaitForSeconds && SceneLoop.clock < resumeAt - 1e-4) return;
            if (wait is Coroutine c && !c.done) return;
            Resume();
        }

        internal void Resume()
        {
            wait = null;
            while (!done)
            {
                if (stack.Count == 0) { Stop(); return; }
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex)
                {
                    SceneLoop.LogException(ex);
                    Stop();
                    return;
                }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is Coroutine other && other.done) continue;
                if (y is WaitForSeconds w) resumeAt = SceneLoop.clock + w.seconds;
                wait = y;
                yieldFrame = SceneLoop.frameCount;
                return;
            }
        }
    }
}
