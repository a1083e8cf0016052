// A small replacement of the UniRx members the game's scripts call, built on System.Reactive (not UniRx itself).
// Frame-based operators run on UnityEngine's frame loop through a hidden dispatcher behaviour.
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using UnityEngine;

namespace UniRx
{
    public static class UniRxObservableExtensions
    {
        /// <summary>Emits the latest value once frameCount frames (at least one) passed without a new one; on completion the pending value is emitted first.</summary>
        public static IObservable<T> ThrottleFrame<T>(this IObservable<T> source, int frameCount)
        {
            return Observable.Create<T>(observer =>
            {
                var gate = new object();
                var hasValue = false;
                T latest = default;
                var dueFrame = 0;
                IDisposable tick = null;

                void Stop() { tick?.Dispose(); tick = null; }
                void Check()
                {
                    lock (gate)
                    {
                        if (!hasValue || Time.frameCount < dueFrame) return;
                        hasValue = false;
                        Stop();
                    }
                    observer.OnNext(latest);
                }

                var sub = source.Subscribe(
                    x =>
                    {
                        lock (gate)
                        {
                            latest = x;
                            hasValue = true;
                            dueFrame = Time.frameCount + Math.Max(1, frameCount);
                            tick ??= MainThreadDispatcher.OnUpdate(Check);
                        }
                    },
                    e => { lock (gate) { hasValue = false; Stop(); } observer.OnError(e); },
                    () =>
                    {
                        bool emit;
                        lock (gate) { emit = hasValue; hasValue = false; Stop(); }
                        if (emit) observer.OnNext(latest);
                        observer.OnCompleted();
                    });
                return () => { sub.Dispose(); lock (gate) Stop(); };
            });
        }

        /// <summary>Subscribes with an action that ignores the value.</summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action onNext) => source.Subscribe(_ => onNext());
    }

    /// <summary>Hidden behaviour whose Update calls the frame callbacks of the frame-based operators.</summary>
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher s_instance;
        readonly List<Action> _callbacks = new List<Action>();

        static MainThreadDispatcher Instance
        {
            get
            {
                if (s_instance == null)
                {
                    var go = new GameObject("MainThreadDispatcher");
                    DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<MainThreadDispatcher>();
                }
                return s_instance;
            }
        }

        internal static IDisposable OnUpdate(Action callback)
        {
            var d = Instance;
            d._callbacks.Add(callback);
            return System.Reactive.Disposables.Disposable.Create(() => d._callbacks.Remove(callback));
        }

        void Update()
        {
            foreach (var c in _callbacks.ToArray())
            {
                try { c(); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
