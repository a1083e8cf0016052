/*
 * Forwards a CommonView's Click, Press, Hold and ShortClick streams to the given callbacks. All
 * four subscriptions are kept in one CompositeDisposable, so a single Dispose ends them together.
 */
using System;
using System.Reactive.Disposables;

namespace WelneLio.UI.Controls
{
    // Viewからイベントを受け取るラッパー
    // Dispose 時、指定したViewからの購読をすべて解除する
    internal class ViewEventWrapper : IDisposable
    {
        private CompositeDisposable _disposables;

        public ViewEventWrapper(CommonView view, Action<ViewEventPattern> click, Action<PressEventPattern> press, Action<ViewEventPattern> hold, Action<ViewEventPattern> shortClick)
        {
            this._disposables = new CompositeDisposable();
            // Each callback is invoked through a lambda, so a null callback throws only when its
            // event actually fires.
            this._disposables.Add(view.Click.Subscribe(x => click(x)));
            this._disposables.Add(view.Press.Subscribe(x => press(x)));
            this._disposables.Add(view.Hold.Subscribe(x => hold(x)));
            this._disposables.Add(view.ShortClick.Subscribe(x => shortClick(x)));
        }

        public void Dispose()
        {
            this._disposables.Dispose();
        }
    }
}
