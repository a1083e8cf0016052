/*
 * Base MonoBehaviour that ties repeating updates to the component's life. Interval updates started
 * through it are collected in a lazily created CompositeDisposable, which OnDestroy disposes. It
 * also offers get-or-add for components, error reporting through the application, and empty
 * virtual Unity lifecycle methods for subclasses to override.
 */
namespace WelneLio.UI.Controls
{
    using GeneratedCommon.ApplicationModel;

    using WelneLio.Timer;

    using System;
    using System.Reactive.Disposables;

    using UnityEngine;

    public abstract class TypedMonoBehaviour : MonoBehaviour
    {
        private CompositeDisposable _disposables;
        protected CompositeDisposable Disposables => this._disposables ?? (this._disposables = new CompositeDisposable());

        protected void AddIntervalUpdate(Action update, TimeSpan interval)
        {
            var disposable = IntervalUpdater.Start(update, interval);
            this.Disposables.Add(disposable);
        }

        protected void SetInterval(Func<IntervalUpdateOptions> update, TimeSpan interval, bool isUpdatingFirst = true)
        {
            // isUpdatingFirst is passed straight through to IntervalUpdater.
            var disposable = IntervalUpdater.Start(update, interval, isUpdatingFirst: isUpdatingFirst);
            this.Disposables.Add(disposable);
        }

        /// <summary>
        /// The component of this GameObject, added when it has none.
        /// </summary>
        protected T GetCustomComponent<T>() where T : Component
        {
            var c = GetComponent<T>();
            // Unity's overloaded null check also treats a destroyed component as missing, so it
            // gets re-added.
            return c != null ? c : gameObject.AddComponent<T>();
        }

        protected void ReportError(Exception ex)
        {
            GeneratedCommon.ApplicationModel.Application.Current.ReportUnhandledException(ex);
        }

        #region Lifecycle

        protected virtual void Awake() { }

        protected virtual void OnDestroy()
        {
            // Overrides must call base.OnDestroy, or the interval updates keep running. Setting
            // the field to null lets a later access create a fresh collection instead of using the
            // disposed one.
            this._disposables?.Dispose();
            this._disposables = null;
        }

        protected virtual void Start() { }

        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        #endregion
    }
}
