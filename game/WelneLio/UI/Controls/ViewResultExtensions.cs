/*
 * Turns click events into typed results. A Selector's ItemClicked or a CommonView's Click is
 * filtered to senders that implement IViewResult<TResult>, and their Result is passed on as an
 * observable or to a handler. Clicks from other senders are dropped silently. Each SubscribeResult
 * overload returns the subscription; disposing it stops the handling.
 */
namespace WelneLio.UI.Controls
{
    using System;
    using System.Reactive.Linq;

    public static class ViewResultExtensions
    {
        public static IObservable<TResult> ViewResultAsObservable<TResult>(this Selector list)
        {
            // For a Selector the sender is the clicked item view, so that view itself must
            // implement IViewResult<TResult>.
            return list.ItemClicked
                .Select(args => args.Sender as IViewResult<TResult>)
                .Where(x => x != null)
                .Select(x => x.Result);
        }

        public static IDisposable SubscribeResult<TResult>(this Selector list, Action<object, TResult> handler)
        {
            return list.ItemClicked.Subscribe(args =>
            {
                var sender = args.Sender as IViewResult<TResult>;
                if (sender == null) return;

                // Hands the raw sender to the handler along with its result, for handlers that
                // need the view.
                handler(args.Sender, sender.Result);
            });
        }

        public static IDisposable SubscribeResult<TResult>(this Selector list, Action<TResult> handler)
        {
            // Same filtering as above, with the sender discarded.
            return SubscribeResult<TResult>(list, (sender, arg) => handler(arg));
        }


        public static IObservable<TResult> ViewResultAsObservable<TResult>(this CommonView view)
        {
            return view.Click
                .Select(args => args.Sender as IViewResult<TResult>)
                .Where(x => x != null)
                .Select(x => x.Result);
        }

        public static IDisposable SubscribeResult<TResult>(this CommonView view, Action<object, TResult> handler)
        {
            return view.Click.Subscribe(args =>
            {
                var sender = args.Sender as IViewResult<TResult>;
                if (sender == null) return;

                handler(args.Sender, sender.Result);
            });
        }

        public static IDisposable SubscribeResult<TResult>(this CommonView view, Action<TResult> handler)
        {
            // Same filtering as above, with the sender discarded.
            return SubscribeResult<TResult>(view, (sender, arg) => handler(arg));
        }
    }
}
