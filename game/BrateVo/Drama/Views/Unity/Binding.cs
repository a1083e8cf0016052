/*
 * Runs a callback once when the Binding is constructed. It runs it again each time the source
 * raises PropertyChanged for the named property. A source that does not implement
 * INotifyPropertyChanged gets only the first call. The second form passes each call a fresh
 * CompositeDisposable and disposes the previous one before calling again. Anything the callback
 * registered for the old property value is therefore released when the value is replaced.
 * Disposing the Binding ends the subscription and the last composite.
 */
using System;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Disposables;
using WelneLio.ComponentModel;

namespace BrateVo.Drama.Views.Unity
{
    internal class Binding : IDisposable
    {
        private IDisposable _propertyChangedDisposable;
        private CompositeDisposable _propertyDisposable;

        public Binding(object source, string propertyName, Action onPropertyChanged)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (propertyName == null) throw new ArgumentNullException(nameof(propertyName));
            if (onPropertyChanged == null) throw new ArgumentNullException(nameof(onPropertyChanged));

            // The first call comes before the subscription, so the target shows the current value
            // at once.
            onPropertyChanged();

            if (!(source is INotifyPropertyChanged notifyPropertyChanged))
                return;

            _propertyChangedDisposable = notifyPropertyChanged
                .PropertyChangedAsObservable()
                .Subscribe(x =>
                {
                    if (x.PropertyName == propertyName)
                    {
                        onPropertyChanged();
                    }
                });
        }

        public Binding(object source, string propertyName, Action<CompositeDisposable> onPropertyChanged)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (propertyName == null) throw new ArgumentNullException(nameof(propertyName));
            if (onPropertyChanged == null) throw new ArgumentNullException(nameof(onPropertyChanged));

            _propertyDisposable = new CompositeDisposable();
            onPropertyChanged(_propertyDisposable);

            if (!(source is INotifyPropertyChanged notifyPropertyChanged))
                return;

            _propertyChangedDisposable = notifyPropertyChanged
                .PropertyChangedAsObservable()
                .Subscribe(x =>
                {
                    if (x.PropertyName == propertyName)
                    {
                        // Disposing first lets work tied to the old value, such as an async load
                        // that checks IsDisposed, see that it is stale.
                        _propertyDisposable.Dispose();

                        _propertyDisposable = new CompositeDisposable();
                        onPropertyChanged(_propertyDisposable);
                    }
                });
        }

        public void Dispose()
        {
            _propertyDisposable?.Dispose();
            _propertyChangedDisposable?.Dispose();
        }
    }
}
