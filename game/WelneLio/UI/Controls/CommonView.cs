/*
 * Provides the view base that the tangible controls build on, on top of the async lifecycle
 * element. It keeps an enabled flag, ties visibility to the GameObject's own active state, and
 * holds four event subjects (Press, Click, Hold, ShortClick) that derived views raise and outside
 * code observes. The static Subscribe forwards one view's events to another, raising each on the
 * target view's own subject.
 */
namespace WelneLio.UI.Controls
{
    using System;
    using System.Reactive.Subjects;
    using Task = System.Threading.Tasks.Task;
#pragma warning disable 618
    using UniRx;
#pragma warning restore 618
    /// <summary>
    /// Base view. IsEnabled only gates input and is independent of GameObject activity, which
    /// IsVisible controls.
    /// </summary>
    public class CommonView : AsyncFrameworkElement, IView
    {
        #region IViewMixin
        private bool _isEnabled = true;
        /// <summary>
        /// The setter only stores the flag; nothing is raised and no component state changes, so a
        /// derived override is the place to react to it.
        /// </summary>
        public virtual bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
            }
        }

        /// <summary>
        /// Reads activeSelf, so it stays true while an inactive parent hides the object, and
        /// setting true does not activate inactive parents.
        /// </summary>
        public virtual bool IsVisible
        {
            get
            {
                return gameObject.activeSelf;
            }
            set
            {
                // Only calls SetActive when the state actually changes, avoiding repeated enable
                // or disable callbacks.
                if (gameObject.activeSelf != value)
                    gameObject.SetActive(value);
            }
        }
        #endregion

        /// <summary>
        /// Each event keeps its subject in a private field reached through a protected accessor, so
        /// derived views raise events on the same instance that the public observable hands to
        /// subscribers.
        /// </summary>
        private System.Reactive.Subjects.Subject<PressEventPattern> _press = null;
        public IObservable<PressEventPattern> Press
        {
            get { return _Press; }
        }

        protected System.Reactive.Subjects.Subject<PressEventPattern> _Press
        {
            // Subjects are created lazily, so reading the observable for the first time allocates
            // it.
            get { return _press ?? (_press = new System.Reactive.Subjects.Subject<PressEventPattern>()); }
        }

        private System.Reactive.Subjects.Subject<ViewEventPattern> _click = null;
        public IObservable<ViewEventPattern> Click
        {
            get { return _Click; }
        }

        protected System.Reactive.Subjects.Subject<ViewEventPattern> _Click
        {
            get { return _click ?? (_click = new System.Reactive.Subjects.Subject<ViewEventPattern>()); }
        }

        /// <summary>
        /// Hold and ShortClick are raised by CommonTangibleView from the hold helper's timing, not
        /// directly from Unity pointer callbacks.
        /// </summary>
        private System.Reactive.Subjects.Subject<ViewEventPattern> _hold = null;
        public IObservable<ViewEventPattern> Hold
        {
            get { return _Hold; }
        }

        protected System.Reactive.Subjects.Subject<ViewEventPattern> _Hold
        {
            get { return _hold ?? (_hold = new System.Reactive.Subjects.Subject<ViewEventPattern>()); }
        }

        private System.Reactive.Subjects.Subject<ViewEventPattern> _shortClick = null;
        public IObservable<ViewEventPattern> ShortClick
        {
            get { return _ShortClick; }
        }

        protected System.Reactive.Subjects.Subject<ViewEventPattern> _ShortClick
        {
            get { return _shortClick ?? (_shortClick = new System.Reactive.Subjects.Subject<ViewEventPattern>()); }
        }

        #region 公開処理
        /// <summary>CommonViewのイベントを別のCommonViewにリダイレクトします。</summary>
        public static IDisposable Subscribe(CommonView source, CommonView target)
            => new ViewEventWrapper(
                source
                , _ => target._Click.OnNext(target)
                , _ => target._Press.OnNext(target, _.EventArgs.IsPressed)
                , _ => target._Hold.OnNext(target)
                , _ => target._ShortClick.OnNext(target)
                );
        #endregion
    }
}
