// Stand-in for Unity's player loop: the registry of objects, the messages sent to scripts
// (found by name, exceptions caught and logged per call as Unity does), coroutines, Invoke,
// deferred Destroy, time, and the main-thread hand-over of work from other threads.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Stand-in-only: the frame loop the host (the stand-in player, tests) drives.</summary>
    public static class EngineLoop
    {
        /// <summary>
        /// Time advances by exactly FrameTime on each Step, so deltaTime is fixed rather than
        /// measured as in Unity; Run(1) makes 42 frames. Each frame handles posted work, continued
        /// tasks and scene loads, then Start, Update, coroutines, Invoke, LateUpdate, the Tick
        /// event, end-of-frame coroutines and due Destroys, in that order. Script messages are
        /// found by reflection and cached per type, name and argument count.
        /// </summary>
        public const float FrameTime = 1f / 42f;
        /// <summary>Once per frame after LateUpdate: (Time.deltaTime, Time.unscaledDeltaTime).</summary>
        public static event Action<float, float> Tick;
        /// <summary>Raised by ResetAll: stand-ins clear their static state.</summary>
        public static event Action Reset;

        /// <summary>
        /// The main thread is whichever thread last entered Call, so the host thread that drives
        /// Step counts as Unity's main thread.
        /// </summary>
        public static bool IsMainThread => Thread.CurrentThread.ManagedThreadId == Engine.mainThread;
        public static void Post(Action work) => Engine.posted.Enqueue(work);

        public static void Step() => Call(Engine.Frame);
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step();
        }

        /// <summary>An outside service's answer (stand-ins): the work is done now and the task
        /// completes on the main loop at the next frame, faulted if the work threw.</summary>
        public static Task<T> Answer<T>(Func<T> work)
        {
            var answer = new TaskCompletionSource<T>();
            try
            {
                T result = work();
                // Even work that finishes at once completes its task only when the next frame
                // drains posted work, so continuations never run inside the call itself, as with a
                // real service's reply.
                Post(() => answer.SetResult(result));
            }
            catch (Exception e) { Post(() => answer.SetException(e)); }
            return answer.Task;
        }

        /// <summary>Runs host work (a click, a load) on the main loop now, as script code.</summary>
        public static void Call(Action work)
        {
            Engine.mainThread = Thread.CurrentThread.ManagedThreadId;
            var task = new Task(() => Engine.Guard(work));
            task.RunSynchronously(Engine.scheduler);
        }

        /// <summary>Sends a message (e.g. OnApplicationQuit) to every active script.</summary>
        public static void Broadcast(string message, params object[] args) => Call(() =>
        {
            foreach (MonoBehaviour mb in Engine.Behaviours()) if (mb.isActiveAndEnabled) Engine.Send(mb, message, args);
        });

        public static void ResetAll()
        {
            Call(() =>
            {
                // Objects made while the others go (a singleton looked up again in OnDestroy) go too.
                for (int pass = 0; pass < 4 && Engine.all.Any(go => !go.destroyed && go.transform.parent == null); pass++)
                    foreach (GameObject go in Engine.all.ToList()) if (!go.destroyed && go.transform.parent == null) Engine.DestroyNow(go);
            });
            Engine.all.Clear(); Engine.startQueue.Clear(); Engine.routines.Clear(); Engine.invokes.Clear(); Engine.destroys.Clear();
            while (Engine.posted.TryDequeue(out _)) { }
            Engine.scheduler.Clear();
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0; Time.frameCount = 0; Time.timeScale = 1;
            SceneManagement.SceneManager.ResetScenes();
            Reset?.Invoke();
        }

        internal static void RaiseTick() => Tick?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
    }

    static class Engine
    {
        internal const int DontDestroyScene = -1;
        internal static int mainThread = Thread.CurrentThread.ManagedThreadId;
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        internal static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        internal static readonly MainScheduler scheduler = new MainScheduler();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building, endOfFramePhase;
        internal static int buildingScene, suspended;

        internal static int CreationScene => building ? buildingScene : SceneManagement.SceneManager.activeHandle;
        internal static void Register(GameObject go) => all.Add(go);
        internal static List<GameObject> Live() => all.Where(g => !g.destroyed && !g.IsTemplate).ToList();
        internal static IEnumerable<MonoBehaviour> Behaviours() =>
            Live().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(b => !b.destroyed);
        static bool Quiet(GameObject go) => building || suspended > 0 || go.IsTemplate;

        internal static IDisposable Suspend() { suspended++; return new Resume(); }
        sealed class Resume : IDisposable { public void Dispose() => suspended--; }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- messages ----
        internal static object Send(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Method(mb.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        internal static MethodInfo Method(Type type, string name, int argc)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name + argc), out var m)) return m;
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
                return methods[(type, name + argc)] = m;
            }
        }

        // ---- lifecycle ----
        internal static void AwakenComponent(Component c)
        {
            if (!(c is MonoBehaviour mb) || Quiet(c.gameObject) || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; startQueue.Add(mb); Send(mb, "Awake"); }
            if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.enabledCalled = true; Send(mb, "OnEnable"); }
        }

        internal static void Awaken(GameObject root)
        {
            if (Quiet(root)) return;
            foreach (GameObject go in Subtree(root))
                if (go.activeInHierarchy) foreach (Component c in go.components.ToList()) AwakenComponent(c);
        }

        internal static void AwakenAll(IEnumerable<GameObject> objects)
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && !go.IsTemplate && go.activeInHierarchy) foreach (Component c in go.components.ToList()) AwakenComponent(c);
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            if (Quiet(go) || was == go.activeInHierarchy) return;
            if (!was) { Awaken(go); return; }
            foreach (GameObject g in Subtree(go))
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    StopRoutines(mb, r => true);
                    if (mb.enabledCalled) { mb.enabledCalled = false; Send(mb, "OnDisable"); }
                }
        }

        internal static void SetEnabledState(MonoBehaviour mb, bool on)
        {
            if (on && !mb.enabledCalled) { mb.enabledCalled = true; Send(mb, "OnEnable"); }
            else if (!on && mb.enabledCalled) { mb.enabledCalled = false; Send(mb, "OnDisable"); }
        }

        static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++) list.AddRange(list[i].transform.children.Select(t => t.gameObject));
            return list;
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            // An object marked as a template is destroyed at once instead of at the end of the
            // frame.
            if (obj is GameObject go && go.IsTemplate || obj is Component c && c.gameObject != null && c.gameObject.IsTemplate) { DestroyNow(obj); return; }
            destroys.Add((obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> subtree = Subtree(go);
                foreach (GameObject g in subtree)
                    foreach (Component c in g.components.ToList()) DestroyComponent(c);
                foreach (GameObject g in subtree) g.destroyed = true;
                go.transform.parentValue?.children.Remove(go.transform);
                all.RemoveAll(g => g.destroyed);
            }
            else if (obj is Component c)
            {
                // Unity refuses to destroy a Transform and logs an error; here the call does
                // nothing.
                if (c is Transform) return;
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopRoutines(mb, r => true);
                invokes.RemoveAll(i => i.owner == (object)mb);
                if (mb.enabledCalled) { mb.enabledCalled = false; Send(mb, "OnDisable"); }
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- the frame ----
        internal static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = EngineLoop.FrameTime;
            Time.unscaledTime += EngineLoop.FrameTime;
            Time.deltaTime = EngineLoop.FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            // The count is taken first, so work posted while this loop drains waits for the next
            // frame.
            for (int n = posted.Count; n > 0 && posted.TryDequeue(out Action a); n--) Guard(a);
            scheduler.RunPending();
            SceneManagement.SceneManager.ProcessPending();

            // Start in the order the scripts woke, before their first Update.
            foreach (MonoBehaviour mb in startQueue.ToList())
                if (mb.destroyed) startQueue.Remove(mb);
                else if (mb.isActiveAndEnabled)
                {
                    startQueue.Remove(mb);
                    mb.started = true;
                    if (Send(mb, "Start") is IEnumerator e) StartRoutine(mb, e);
                }
            foreach (MonoBehaviour mb in Behaviours().ToList())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "Update");

            foreach (Routine r in routines.ToList())
                if (!r.done && !r.endOfFrame && r.Ready()) Advance(r);

            foreach (InvokeEntry i in invokes.ToList())
                if (Time.time >= i.time && invokes.Remove(i) && !i.owner.destroyed) Send(i.owner, i.method);

            foreach (MonoBehaviour mb in Behaviours().ToList())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "LateUpdate");
            Guard(EngineLoop.RaiseTick);

            endOfFramePhase = true;
            foreach (Routine r in routines.ToList())
                if (!r.done && r.endOfFrame && r.resumeFrame <= Time.frameCount) Advance(r);
            endOfFramePhase = false;

            foreach (var d in destroys.ToList())
                if (d.time <= Time.time) { destroys.Remove(d); if (!d.obj.destroyed) DestroyNow(d.obj); }
            routines.RemoveAll(r => r.done);
        }

        // ---- coroutines ----
        internal sealed class Routine
        {
            internal MonoBehaviour owner;
            internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            internal readonly Coroutine handle = new Coroutine();
            internal bool done, endOfFrame;
            internal int resumeFrame;
            internal float resumeTime;
            internal object waitingFor;

            internal bool Ready()
            {
                if (Time.frameCount < resumeFrame) return false;
                switch (waitingFor)
                {
                    case WaitForSeconds _: return Time.time >= resumeTime;
                    case AsyncOperation op: return op.isDone;
                    case Coroutine c: return !routines.Any(r => r.handle == c && !r.done);
                    default: return true;
                }
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
        {
            if (e == null) return null;
            // Unity allows StartCoroutine only on the main thread; here a call from another thread
            // is posted to the next frame and returns null, so the caller gets no handle to wait
            // on or stop.
            if (!EngineLoop.IsMainThread)
            {
                posted.Enqueue(() => StartRoutine(owner, e));
                return null;
            }
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner };
            r.stack.Push(e);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        static void Advance(Routine r)
        {
            r.waitingFor = null; r.endOfFrame = false;
            while (!r.done)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(r); return; }
                if (!moved)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) Finish(r);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.waitingFor = y;
                r.resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) r.resumeTime = Time.time + w.seconds;
                // A WaitForEndOfFrame yielded from inside the end-of-frame pass resumes at the
                // next frame's pass, not again in this one.
                if (y is WaitForEndOfFrame) { r.endOfFrame = true; r.resumeFrame = endOfFramePhase ? Time.frameCount + 1 : Time.frameCount; }
                return;
            }
        }

        static void Finish(Routine r)
        {
            r.done = true;
            foreach (Routine waiting in routines.ToList())
                if (!waiting.done && waiting.waitingFor == r.handle) Advance(waiting);
        }

        internal static void StopRoutines(MonoBehaviour owner, Func<Routine, bool> match)
        {
            foreach (Routine r in routines.Where(r => r.owner == (object)owner && match(r)).ToList()) r.done = true;
        }

        // ---- Invoke ----
        internal sealed class InvokeEntry { internal MonoBehaviour owner; internal string method; internal float time; }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time) =>
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time });

        /// <summary>Runs tasks that script code continued (TaskScheduler.Current) on the main loop.</summary>
        internal sealed class MainScheduler : TaskScheduler
        {
            readonly ConcurrentQueue<Task> queue = new ConcurrentQueue<Task>();
            protected override void QueueTask(Task task) => queue.Enqueue(task);
            protected override bool TryExecuteTaskInline(Task task, bool previouslyQueued) => EngineLoop.IsMainThread && TryExecuteTask(task);
            protected override IEnumerable<Task> GetScheduledTasks() => queue.ToArray();
            internal void RunPending()
            {
                for (int n = queue.Count; n > 0 && queue.TryDequeue(out Task t); n--) TryExecuteTask(t);
            }
            internal void Clear() { while (queue.TryDequeue(out _)) { } }
        }
    }
}
