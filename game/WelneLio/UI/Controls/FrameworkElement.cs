/*
 * Base element that forwards the Unity lifecycle callbacks to virtual *Internal hooks, wrapping
 * each hook so its exceptions are passed to the application's unhandled-exception reporter rather
 * than propagated. It also implements IComposite: the DataBag comes from a CompositeContext
 * component, and the parents come from the transform hierarchy.
 */
using WelneLio.Support.Unity;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WelneLio.UI.Controls
{
    public class FrameworkElement : BindingTarget, IComposite
    {
        Dictionary<string, object> IComposite.DataBag => GetCustomComponent<CompositeContext>().DataBag;
        /// <summary>
        /// When the checks fail, the element reports no parents, so DataBag lookups stop here
        /// instead of reading the transform.
        /// </summary>
        IComposite[] IComposite.Parents => this != null && gameObject != null ? transform.GetVisualParent() : Array.Empty<IComposite>();

        protected void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                GeneratedCommon.ApplicationModel.Application.Current.ReportUnhandledException(e);
            }
        }

        protected override void Awake()
        {
            // base.Awake runs outside the try, so its exceptions propagate; only AwakeInternal is
            // guarded.
            base.Awake();
            Invoke(AwakeInternal);
        }
        protected virtual void AwakeInternal() { }

        protected override void OnDestroy()
        {
            try
            {
                // Both calls share one try block, so if OnDestroyInternal throws, base.OnDestroy
                // is skipped.
                OnDestroyInternal();
                base.OnDestroy();
            }
            catch (Exception e)
            {
                GeneratedCommon.ApplicationModel.Application.Current.ReportUnhandledException(e);
            }
        }
        protected virtual void OnDestroyInternal() { }

        protected override void Start()
        {
            base.Start();
            Invoke(StartInternal);
        }
        protected virtual void StartInternal() { }

        protected override void OnEnable()
        {
            // OnEnable and OnDisable do not call the base implementations; they only run the
            // guarded hooks.
            Invoke(OnEnableInternal);
        }
        protected virtual void OnEnableInternal() { }

        protected override void OnDisable()
        {
            Invoke(OnDisableInternal);
        }
        protected virtual void OnDisableInternal() { }

        protected void Trace(string message = null, [CallerMemberName]string methodName = null)
        {
            // Debug.WriteLine is conditional on the DEBUG symbol, so this produces no output in
            // builds without it.
            System.Diagnostics.Debug.WriteLine($"Trace: {message} in {GetType().Name}.{methodName}");
        }
    }
}
