// A plain stand-in for the Unity engine (not the engine): UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        public abstract int GetListenerCount();
        public abstract void RemoveAllListeners();
    }

    // Listeners are called in the order they were added; an exception in one is logged and the others still run.
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> _listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveListener(UnityAction call) => _listeners.Remove(call);
        public override void RemoveAllListeners() => _listeners.Clear();
        public override int GetListenerCount() => _listeners.Count;
        public void Invoke()
        {
            foreach (var l in _listeners.ToArray())
                try { l(); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => _listeners.Remove(call);
        public override void RemoveAllListeners() => _listeners.Clear();
        public override int GetListenerCount() => _listeners.Count;
        public void Invoke(T0 arg0)
        {
            foreach (var l in _listeners.ToArray())
                try { l(arg0); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
