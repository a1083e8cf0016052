/*
 * Loads assets synchronously from Unity's Resources folders and wraps them in an already-completed
 * task. A missing asset, or an empty LoadAll result, gives a null task instead of a task holding
 * null. This matches the not-found convention the wrapping providers rely on when they check for
 * null.
 */
using GeneratedCommon.Tasks;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio.Resource.Unity
{
    public class UnityResourcesResourceProvider : IResourceProvider
    {
        /// <summary>
        /// Assets/Resources が RootPath の代わりになる。
        /// </summary>
        public string RootPath { get; set; }

        /// <summary>
        /// Path.Combine may insert a platform separator, so every separator is turned into the '/'
        /// that Resources expects.
        /// </summary>
        string GetFullPath(string path) => this.RootPath != null ? System.IO.Path.Combine(this.RootPath, path).Replace('\\', '/') : path;

        private Task<object> LoadAsyncInternal(string path, Type type)
        {
            var p = GetFullPath(path);
            // Resources.Load blocks until the asset is read, so the returned task is always
            // already complete.
            var asset = UnityEngine.Resources.Load(p, type);

            // Unity's null check also treats a destroyed object as missing.
            return asset != null ? Task.FromResult((object) asset) : null;
        }

        public Task<T> LoadAsync<T>(string path)
        {
            var r = LoadAsyncInternal(path, typeof(T));
            // OnSuccess runs only when a task exists; the cast to T fails if the loaded object is
            // not a T.
            return r?.OnSuccess(x => (T)x);
        }

        private Task<IEnumerable<object>> LoadAllAsyncInternal(string path, Type type)
        {
            var p = GetFullPath(path);
            // Resources.LoadAll returns an array, never null, so the length decides whether
            // anything was found.
            var asset = UnityEngine.Resources.LoadAll(p, type);

            return asset.Length != 0 ? Task.FromResult((IEnumerable<object>) asset) : null;
        }

        public Task<IEnumerable<T>> LoadAllAsync<T>(string path)
        {
            var r = LoadAllAsyncInternal(path, typeof(T));
            // Each element is cast to T, so an element of another type throws when the sequence is
            // enumerated.
            return r?.OnSuccess(x => x.Cast<T>());
        }

        public void Dispose()
        {
        }
    }
}
