/*
 * Binds a Unity component to a data context object. Assigning DataContext unhooks the old context,
 * hooks the new one, then notifies subclasses and DataContextChanged observers. Per-context
 * resources are released whenever the context changes or the object is destroyed: the
 * CompositeDisposable of interval updaters and the CancelOnUnsubscribed token. PropertyChanged
 * events from the context are posted to the synchronization context captured in Start and
 * republished through SourcePropertyChangedEvent. The SetProperty helpers write a backing field
 * and call the OnPropertyChanged hook only when the value differs.
 */
namespace WelneLio.UI.Controls
{
    using WelneLio.ComponentModel;
    using WelneLio.Timer;
    using System;
    using System.ComponentModel;
    using System.Reactive.Disposables;
    using System.Reactive.Subjects;
    using System.Threading;
    using SystemAsync;
    using UnityEngine;
    using Unity = UnityEngine.Object;
#pragma warning disable 618
    using UniRx;
#pragma warning restore 618

    public class BindingTarget : TypedMonoBehaviour, IBindingTarget, IBindingTargetInternal
    {
        #region DataContextDispatch

        private readonly Subject<object> _DataContextChanged = new Subject<object>();
        public IObservable<object> DataContextChanged => _DataContextChanged;

        #region DataContextDisposables
        private CompositeDisposable _dataContextDisposables;
        protected CompositeDisposable DataContextDisposables
        {
            // Created lazily and dropped in Unsubscribe, so anything added is disposed at the next
            // context change or on destroy, and a fresh set is made afterwards.
            get { return _dataContextDisposables ?? (_dataContextDisposables = new CompositeDisposable()); }
        }

        protected void AddIntervalUpdateForDataContext(Action update, TimeSpan interval, bool isUpdatingFirst = true)
        {
            var t = IntervalUpdater.Start(update, interval, isUpdatingFirst: isUpdatingFirst);
            // The updater is disposed together with the other per-context resources when the
            // context changes.
            DataContextDisposables.Add(t);
        }

        // Live from the start, so a view whose context was never set has a token too.
        private CancellationTokenSource _cancelOnUnsubscribed = new CancellationTokenSource();
        /// <summary>
        /// Throws a NullReferenceException once the object is destroyed, because the source is
        /// null then.
        /// </summary>
        public CancellationToken CancelOnUnsubscribed => _cancelOnUnsubscribed.Token;
        #endregion

        private object _dataContext;
        private bool _isDestroyed;
        public virtual object DataContext
        {
            get
            {
                return _dataContext;
            }
            set
            {
                // This is reference equality, so assigning the same instance again does nothing,
                // while an equal but different instance still rebinds.
                if (_dataContext == value) return;

                SetDataContextInternal(value);
            }
        }
        private void SetDataContextInternal(object dataContext)
        {
            // The barrier pairs with the one in OnDestroy, so a set after destroy sees the flag
            // and leaves the context untouched.
            System.Threading.Thread.MemoryBarrier();
            if (_isDestroyed)
                return;
            // Unsubscribe reads _dataContext as the old context, so the field is updated only
            // after the new context is hooked and passed to SetData.
            Unsubscribe();
            Subscribe(dataContext);
            SetData(dataContext);
            _dataContext = dataContext;
            OnDataContextChanged();
        }

        private void Subscribe(object value)
        {
            // A new source is made even for a null context, so CancelOnUnsubscribed is live again
            // after any assignment.
            _cancelOnUnsubscribed = new CancellationTokenSource();
            (value as IAttachable)?.OnAttaching();

            if (value is INotifyPropertyChanged notify)
            {
                notify.PropertyChanged += SourcePropertyChangedPrivate;
            }
        }

        private void Unsubscribe()
        {
            if (_dataContext != null)
            {
                if (_dataContext is INotifyPropertyChanged notify)
                    notify.PropertyChanged -= SourcePropertyChangedPrivate;
            }
            (_dataContext as IAttachable)?.OnDetaching();

            // Cancelling before nulling lets work tied to the old context observe cancellation.
            // After destroy the field stays null.
            _cancelOnUnsubscribed?.Cancel();
            _cancelOnUnsubscribed = null;

            _dataContextDisposables?.Dispose();
            _dataContextDisposables = null;
        }

        protected override void OnDestroy()
        {
            // Set before base.OnDestroy and the unsubscribe, so a later DataContext set is ignored
            // rather than hooking a context again.
            _isDestroyed = true;
            System.Threading.Thread.MemoryBarrier();
            base.OnDestroy();
            Unsubscribe();
        }
        #endregion

        protected System.Threading.SynchronizationContext SynchronizationContext { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            // Only subclasses that implement INotifyPropertyChanged have their own change events
            // routed to the OnPropertyChanged hook.
            if (this is INotifyPropertyChanged notify)
                notify.PropertyChanged += OnPropertyChanged;
        }

        protected override void Start()
        {
            base.Start();
            SynchronizationContext = SynchronizationContext.Current;
        }

        public virtual void OnDataContextChanging() { }

        void IBindingTargetInternal.OnDataContextChanging()
        {
            OnDataContextChanging();
        }

        protected virtual void OnDataContextChanged()
        {
            try
            {
                _DataContextChanged.OnNext(DataContext);
            }
            catch (Exception ex)
            {
                // Errors from DataContextChanged observers are reported and still rethrown to the
                // setter.
                ReportError(ex);
                throw;
            }
        }

        protected virtual void SetData(object data) { }

        public IObservable<EventPattern<PropertyChangedEventArgs>> SourcePropertyChangedEvent => _sourcePropertyChanged;

        private readonly Subject<EventPattern<PropertyChangedEventArgs>> _sourcePropertyChanged = new Subject<EventPattern<PropertyChangedEventArgs>>();

        public readonly struct EventPattern<TEventArgs>
        {
            public object Sender { get; }
            public TEventArgs EventArgs { get; }
            public EventPattern(object sender, TEventArgs e)
            {
                Sender = sender;
                EventArgs = e;
            }
        }

        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        private void SourcePropertyChangedPrivate(object sender, PropertyChangedEventArgs e)
        {
            // The republish runs through the context captured in Start, so observers are called
            // there whatever thread raised the event.
            SynchronizationContext.PostIfNotCurrent(() => SourcePropertyChanged(sender, e));
        }
        protected virtual void SourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Nothing is built or sent when there are no observers.
            if (_sourcePropertyChanged.HasObservers)
                _sourcePropertyChanged.OnNext(new EventPattern<PropertyChangedEventArgs>(sender, e));
        }

        #region NotifyPropertyChanged
        protected void OnPropertyChanged(string propertyName)
        {
            // Calls the virtual (sender, args) overload with this as the sender; that overload
            // does nothing unless overridden.
            OnPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, string propertyName)
        {
            // Equals boxes value types and treats double.NaN as equal to itself, so NaN over NaN
            // counts as no change here.
            if (Equals(storage, value))
                return false;

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual bool SetProperty(ref bool storage, bool value, string propertyName)
        {
            if (storage == value) return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual bool SetProperty(ref int storage, int value, string propertyName)
        {
            if (storage == value) return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        protected virtual bool SetProperty(ref float storage, float value, string propertyName)
        {
            // With ==, NaN never equals itself, so writing NaN over NaN reports a change on every
            // call, unlike the generic overload.
            if (storage == value) return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        protected virtual bool SetProperty(ref double storage, double value, string propertyName)
        {
            if (storage == value) return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual bool SetProperty(ref bool? storage, bool? value, string propertyName)
        {
            // Lifted == treats two nulls as equal and a null against a value as different.
            if (storage == value) return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual bool SetProperty(ref int? storage, int? value, string propertyName)
        {
            if (storage == value) return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        protected virtual bool SetProperty(ref float? storage, float? value, string propertyName)
        {
            if (storage == value) return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        protected virtual bool SetProperty(ref double? storage, double? value, string propertyName)
        {
            if (storage == value) return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion
    }
}
