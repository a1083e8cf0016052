// A plain stand-in for the Unity engine (not the engine): MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _enableState, _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!", this);
                return null;
            }
            return Coroutine.Start(this, routine);
        }
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopCoroutine(IEnumerator routine) => Coroutine.StopWhere(c => c._owner == this && c._root == routine);

        internal void EnabledChanged()
        {
            if (_destroyed || gameObject == null || !gameObject.activeInHierarchy || !_awoken) return;
            if (enabled && !_enableState) { _enableState = true; MessageCache.Invoke(this, "OnEnable"); }
            else if (!enabled && _enableState) { _enableState = false; MessageCache.Invoke(this, "OnDisable"); }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A CustomYieldInstruction is an IEnumerator: the coroutine runner keeps it on its stack while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float _until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (_until < 0) _until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < _until) return true;
                _until = -1;
                return false;
            }
        }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting => !_predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;
        public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting => _predicate();
    }

    // A running coroutine: a stack of nested enumerators and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> s_running = new List<Coroutine>();
        internal MonoBehaviour _owner;
        internal IEnumerator _root;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        object _wait;
        int _resumeFrame;
        float _resumeTime;
        internal bool _done;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { _owner = owner, _root = routine };
            c._stack.Push(routine);
            s_running.Add(c);
            c.Step();
            return c;
        }

        internal void Stop() { _done = true; s_running.Remove(this); }
        internal static void StopWhere(Predicate<Coroutine> match)
        {
            foreach (var c in s_running.ToArray()) if (match(c)) c.Stop();
        }
        internal static void StopOwnedBy(GameObject go) => StopWhere(c => ReferenceEquals(c._owner?._gameObject, go));
        internal static void Clear() { foreach (var c in s_running.ToArray()) c.Stop(); }

        // Runs the enumerators until one yields something to wait for.
        void Step()
        {
            while (!_done)
            {
                if (_stack.Count == 0) { Stop(); return; }
                var top = _stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Stop(); Debug.LogException(e, _owner); return; }
                if (!moved) { _stack.Pop(); continue; }
                if (top is CustomYieldInstruction) { SetWait(null); return; }
                var cur = top.Current;
                if (cur is IEnumerator nested) { _stack.Push(nested); continue; }
                SetWait(cur);
                return;
            }
        }

        void SetWait(object w)
        {
            _wait = w;
            _resumeFrame = Time.frameCount + 1;
            if (w is WaitForSeconds ws) _resumeTime = Time.time + ws.m_Seconds;
            if (w is WaitForEndOfFrame) _resumeFrame = Time.frameCount;
        }

        bool Ready(bool endOfFrame)
        {
            if (_owner is null || _owner._destroyed || _owner._gameObject == null || !_owner._gameObject.activeInHierarchy) { Stop(); return false; }
            switch (_wait)
            {
                case WaitForEndOfFrame: return endOfFrame && Time.frameCount >= _resumeFrame;
                case WaitForSeconds: return !endOfFrame && Time.time >= _resumeTime;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                case Coroutine co: return !endOfFrame && co._done;
                default: return !endOfFrame && Time.frameCount >= _resumeFrame;
            }
        }

        internal static void RunPhase(bool endOfFrame)
        {
            foreach (var c in s_running.ToArray())
                if (!c._done && c.Ready(endOfFrame)) c.Step();
        }
    }
}
