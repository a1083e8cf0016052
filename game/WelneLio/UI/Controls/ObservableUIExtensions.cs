/*
 * Shortcuts for subscribing to item and press event streams by their payload, and for publishing
 * view and press events on subjects with a sender.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public static class ObservableUIExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<ItemEventPattern> source, Action<T> onNext)
            => source.Select(x => (T)x.EventArgs.Item).Subscribe(onNext);

        public static IDisposable Subscribe(this IObservable<PressEventPattern> source, Action<bool> onNext)
            => source.Select(x => x.EventArgs.IsPressed).Subscribe(onNext);
        
        public static void OnNext(this Subject<ViewEventPattern> subject, object sender)
        {
            subject.OnNext(new ViewEventPattern(sender));
        }
        
        public static void OnNext(this Subject<PressEventPattern> subject, object sender, bool press)
        {
            subject.OnNext(new PressEventPattern(sender, press));
        }
    }
}
