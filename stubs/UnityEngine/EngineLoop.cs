// A plain stand-in for the Unity engine (not the engine): the frame loop that a host or a test drives, Time,
// the message calls (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), end-of-frame destroys,
// and a SynchronizationContext that runs posted continuations on the thread that drives the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>Stand-in only (not a Unity API): the host's frame loop.</summary>
    public static class EngineLoop
    {
        static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float at)> s_destroyQueue = new List<(Object, float)>();
        static readonly List<ITick> s_tickers = new List<ITick>();
        static readonly List<AsyncOperation> s_operations = new List<AsyncOperation>();
        internal static float LevelLoadTime;
        internal static event Action BeforeEndOfFrame;

        public const float DefaultDeltaTime = 1f / 60f;

        /// <summary>The context that runs posted continuations during Frame(). Frame() makes it current while it runs.</summary>
        public static EngineSynchronizationContext SynchronizationContext { get; } = new EngineSynchronizationContext();

        /// <summary>Thread that last ran a frame (the engine's main thread).</summary>
        public static Thread MainThread { get; private set; }

        /// <summary>Makes the engine context current on the calling thread (for a host's main thread).</summary>
        public static void InstallSynchronizationContext()
        {
            MainThread = Thread.CurrentThread;
            System.Threading.SynchronizationContext.SetSynchronizationContext(SynchronizationContext);
        }

        /// <summary>Runs one frame: time, async operations, Start, Update, coroutines, posted continuations, LateUpdate, destroys, end of frame.</summary>
        public static void Frame(float deltaTime = DefaultDeltaTime)
        {
            var previous = System.Threading.SynchronizationContext.Current;
            MainThread = Thread.CurrentThread;
            System.Threading.SynchronizationContext.SetSynchronizationContext(SynchronizationContext);
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = deltaTime;
                Time.deltaTime = deltaTime * Time.timeScale;
                Time.unscaledTime += deltaTime;
                Time.realtimeSinceStartup += deltaTime;
                Time.time += Time.deltaTime;

                foreach (var op in s_operations.ToArray()) if (op.TryFinish()) s_operations.Remove(op);
                RunStarts();
                foreach (var mb in s_behaviours.ToArray()) if (mb.isActiveAndEnabled && mb._started) MessageCache.Invoke(mb, "Update");
                foreach (var t in s_tickers.ToArray()) if (!((Object)t)._destroyed) t.Tick(Time.deltaTime, deltaTime);
                Coroutine.RunPhase(false);
                SynchronizationContext.RunPending();
                foreach (var mb in s_behaviours.ToArray()) if (mb.isActiveAndEnabled && mb._started) MessageCache.Invoke(mb, "LateUpdate");
                RunDestroys();
                BeforeEndOfFrame?.Invoke();
                Coroutine.RunPhase(true);
                SynchronizationContext.RunPending();
            }
            finally
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        public static void RunFrames(int count, float deltaTime = DefaultDeltaTime)
        {
            for (var i = 0; i < count; i++) Frame(deltaTime);
        }


        /// <summary>Destroys every object, clears coroutines, operations and posted work, and resets Time (for tests).</summary>
        public static void Reset()
        {
            foreach (var go in s_gameObjects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
            s_gameObjects.Clear(); s_behaviours.Clear(); s_destroyQueue.Clear(); s_tickers.Clear(); s_operations.Clear();
            Coroutine.Clear();
            SynchronizationContext.Clear();
            SceneManager.ResetScenes();
            Time.frameCount = 0; Time.time = 0; Time.unscaledTime = 0; Time.deltaTime = 0; Time.unscaledDeltaTime = 0;
            Time.realtimeSinceStartup = 0; Time.timeScale = 1; LevelLoadTime = 0;
        }

        // ---- bookkeeping used by the other stand-in types ----
        internal static IEnumerable<GameObject> AllGameObjects() => s_gameObjects.Where(g => !g._destroyed).ToArray();
        internal static void Register(GameObject go) => s_gameObjects.Add(go);
        internal static void RegisterTicker(ITick t) { if (!s_tickers.Contains(t)) s_tickers.Add(t); }
        internal static void RegisterOperation(AsyncOperation op) => s_operations.Add(op);
        internal static int RootIndex(Transform t)
        {
            var roots = s_gameObjects.Where(g => !g._destroyed && g.transform.parent == null && g._scene == t.gameObject._scene).ToList();
            return roots.IndexOf(t.gameObject);
        }
        internal static void RegisterBehaviour(MonoBehaviour mb) => s_behaviours.Add(mb);

        internal static void ComponentAdded(MonoBehaviour mb)
        {
            s_behaviours.Add(mb);
            if (mb is ITick t) RegisterTicker(t);
            if (!mb.gameObject.activeInHierarchy) return;
            Awake(mb);
            if (mb.enabled && !mb._destroyed && !mb._enableState) { mb._enableState = true; MessageCache.Invoke(mb, "OnEnable"); }
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb._awoken) return;
            mb._awoken = true;
            MessageCache.Invoke(mb, "Awake");
        }

        static void RunStarts()
        {
            bool any;
            do
            {
                any = false;
                foreach (var mb in s_behaviours.ToArray())
                {
                    if (mb._started || !mb.isActiveAndEnabled || !mb._awoken) continue;
                    mb._started = true;
                    any = true;
                    MessageCache.Invoke(mb, "Start");
                }
            } while (any);
        }

        // Calls Awake/OnEnable or OnDisable on the subtree whose activeInHierarchy changed.
        internal static void HierarchyActiveChanged(GameObject go, bool active) => Propagate(go, active, true);
        static void Propagate(GameObject go, bool active, bool isRoot)
        {
            if (!isRoot && !go._activeSelf) return;
            foreach (var c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb._destroyed) continue;
                if (active)
                {
                    Awake(mb);
                    if (mb.enabled && !mb._enableState && !mb._destroyed && go.activeInHierarchy) { mb._enableState = true; MessageCache.Invoke(mb, "OnEnable"); }
                }
                else if (mb._enableState)
                {
                    mb._enableState = false;
                    MessageCache.Invoke(mb, "OnDisable");
                }
            }
            if (!active) Coroutine.StopOwnedBy(go);
            foreach (var child in go.transform._children.ToArray()) Propagate(child.gameObject, active, false);
        }

        internal static void ActivateNew(GameObject root)
        {
            if (root.activeInHierarchy) Propagate(root, true, true);
        }

        internal static void SendToBehaviours(GameObject go, string message)
        {
            if (go == null) return;
            foreach (var c in go._components.ToArray())
                if (c is MonoBehaviour mb && !mb._destroyed && mb._awoken) MessageCache.Invoke(mb, message);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t <= 0) obj._destroyScheduled = true;
            s_destroyQueue.Add((obj, Time.time + Math.Max(0, t)));
        }

        static void RunDestroys()
        {
            var due = s_destroyQueue.Where(d => d.at <= Time.time).ToList();
            foreach (var d in due) s_destroyQueue.Remove(d);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj._destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyTree(go);
                    go.transform.SetParentRaw(null);
                    break;
                case Transform:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                case Component c:
                    DestroyComponent(c);
                    c._gameObject?._components.Remove(c);
                    break;
                default:
                    obj._destroyed = true;
                    obj.OnDestroyedByEngine();
                    break;
            }
        }

        // As Unity does: the whole hierarchy gets OnDisable, then OnDestroy, while all of it is alive; only then is it dropped.
        static void DestroyTree(GameObject go)
        {
            var tree = go.transform.DepthFirst().ToList();
            var parts = tree.SelectMany(g => g._components.Where(c => !(c is Transform))).ToList();
            HierarchyActiveChanged(go, false);
            foreach (var c in parts) SendDestroy(c);
            foreach (var c in parts) if (!c._destroyed) MarkDestroyed(c);
            foreach (var g in tree)
            {
                Coroutine.StopOwnedBy(g);
                g.transform._destroyed = true;
                g._destroyed = true;
                s_gameObjects.Remove(g);
            }
        }

        static void DestroyComponent(Component c) { SendDestroy(c); MarkDestroyed(c); }

        static void SendDestroy(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb._destroyed) return;
            if (mb._enableState) { mb._enableState = false; MessageCache.Invoke(mb, "OnDisable"); }
            Coroutine.StopWhere(x => x._owner == mb);
            if (mb._awoken) MessageCache.Invoke(mb, "OnDestroy");
        }

        static void MarkDestroyed(Component c)
        {
            if (c is MonoBehaviour mb) s_behaviours.Remove(mb);
            if (c is ITick t) s_tickers.Remove(t);
            c._destroyed = true;
            c.OnDestroyedByEngine();
        }
    }

    internal interface ITick { void Tick(float deltaTime, float unscaledDeltaTime); }

    /// <summary>Stand-in only: like Unity's main-thread context; work posted to it runs inside EngineLoop.Frame().</summary>
    public sealed class EngineSynchronizationContext : SynchronizationContext
    {
        readonly Queue<(SendOrPostCallback cb, object state)> _queue = new Queue<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (_queue) _queue.Enqueue((d, state));
        }
        public override void Send(SendOrPostCallback d, object state)
        {
            if (EngineLoop.MainThread == null || Thread.CurrentThread == EngineLoop.MainThread) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Exception error = null;
            Post(_ => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
            done.Wait();
            if (error != null) throw error;
        }


        /// <summary>Runs what was posted before this call on the calling thread; what those post runs at the next call, as in Unity.</summary>
        public void RunPending()
        {
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                int count;
                lock (_queue) count = _queue.Count;
                for (var i = 0; i < count; i++)
                {
                    (SendOrPostCallback cb, object state) item;
                    lock (_queue) { if (_queue.Count == 0) return; item = _queue.Dequeue(); }
                    try { item.cb(item.state); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
            finally { SetSynchronizationContext(previous); }
        }
        internal void Clear() { lock (_queue) _queue.Clear(); }
    }
}
