/*
 * Lets through at most one value per rendered frame, by Time.frameCount.
 */
using System;
using System.Reactive.Linq;
using UnityEngine;

namespace WelneLio
{
    // Rxが使えるようになる AssemblyDefinitionにUniRx.SystemReactive.Unityの参照を加える
    public static class ObservableUnityExtensions
    {
        public static IObservable<T> ThrottleOnSameFrame<T>(this IObservable<T> x)
        {
            // Starts at int.MinValue so the first value always passes.
            var lastInvokeFrame = int.MinValue;
            return Observable.Create<T>(y => x.Subscribe(arg =>
            {
                var currentFrame = Time.frameCount;
                // Later values in the same frame are dropped, not delayed: values at frames 10, 10
                // and 11 let through the first and third.
                if (currentFrame == lastInvokeFrame)
                    return;

                y.OnNext(arg);
                lastInvokeFrame = currentFrame;
            }));
        }
    }
}
