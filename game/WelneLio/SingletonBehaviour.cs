/*
 * Base class for a MonoBehaviour of which one instance is kept, surviving scene loads. Instance
 * returns the registered object, otherwise finds one in the scene or creates a GameObject carrying
 * the component. Awake registers the first instance and disables later duplicates, and only a
 * registered instance runs AwakeInternal.
 */
using UnityEngine;
using System;

namespace WelneLio
{
    // Unityだが、汎用的に利用可能、Runtimeに置く
    public class SingletonBehaviour<T> : MonoBehaviour
        where T : SingletonBehaviour<T>
    {
        private static T _instance;

        protected void Awake()
        {
            // Unity's == treats a destroyed instance as null, so a replacement can take over.
            if (_instance == null || _instance == this)
            {
                _instance = (T)this;
                DontDestroyOnLoad(this);
            }
            else
            {
                enabled = false;
            }

            // A duplicate disabled above never runs AwakeInternal.
            if (enabled)
                Invoke(AwakeInternal);
        }

        protected virtual void AwakeInternal()
        {
        }

        protected void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // Exceptions from the action are reported here instead of leaving Awake.
                GeneratedCommon.ApplicationModel.Application.Current.ReportUnhandledException(e);
            }
        }

        public static T Instance => _instance != null ? _instance : (_instance = FindOrCreateInstance());
        static readonly string SingletonName = typeof(T).Name + " Singleton";

        static T FindOrCreateInstance()
        {
            var value = FindObjectOfType<T>();
            return value != null
                ? value
                : new GameObject(SingletonName).AddComponent<T>();
        }
    }
}
