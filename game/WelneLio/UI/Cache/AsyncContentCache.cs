/*
 * Lazily builds one pool of instances of a single prefab and hands the instances out
 * asynchronously. The first request, or PreloadContentAsync, runs the prefab loader once and
 * stores the pool-building task in _cache, so every later caller awaits that same task.
 * ReleaseContent returns an instance to the pool. While the pool is still loading it defers the
 * return, and when no pool exists it destroys the instance. DisposeAsync waits for the pool,
 * empties it and blocks further requests.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using SystemAsync;
using UnityEngine;

namespace WelneLio.UI.Cache
{
    public class AsyncContentCache<TComponent> : IAsyncDisposable where TComponent : Component
    {
        private readonly int _initialCount;
        /// <summary>
        /// Kept only until the first load starts, then set to null. A null loader together with a
        /// null _cache marks a disposed instance.
        /// </summary>
        private AsyncFunc<TComponent> _prefabLoader;
        private readonly Transform _cacheLayer;

        /// <summary>
        /// Null until the first request. After that it is the one shared pool task, and it stays
        /// faulted if the load failed.
        /// </summary>
        private Task<ContentCache<TComponent>> _cache;
        private readonly ContentCacheReleaseMode _releaseMode;

        public AsyncContentCache(int initialCount, AsyncFunc<TComponent> prefabLoader, Transform cacheLayer,
            ContentCacheReleaseMode releaseMode = ContentCacheReleaseMode.ClearDataContextRecursive)
        {
            _initialCount = initialCount;
            _prefabLoader = prefabLoader;
            _cacheLayer = cacheLayer;
            _releaseMode = releaseMode;
        }

        public async ValueTask<TComponent> GetContentAsync(GameObject parent, CancellationToken ct)
        {
            var cache = await GetContentCache();
            // The token is checked only once the pool is ready. It does not stop the shared load,
            // which other callers may be awaiting.
            ct.ThrowIfCancellationRequested();

            return cache.GetContent(parent);
        }

        public async ValueTask<TComponent> GetContentAsync(Transform parent, CancellationToken ct, int? layer = null)
        {
            var cache = await GetContentCache();
            ct.ThrowIfCancellationRequested();

            return cache.GetContent(parent, layer);
        }

        public void ReleaseContent(TComponent content)
        {

            // With no pool (never requested, or already disposed) there is nowhere to return the
            // instance, so its GameObject is destroyed.
            if (_cache == null)
            {
                ContentCache<TComponent>.DestroyCache(content);
                return;
            }
            
            var cache = _cache;
            if (cache == null)
            {
                throw new InvalidOperationException("ContentCache not constructed");
            }
            
            if (cache.IsCompleted)
            {
                cache.Result.ReleaseContent(content);
            }
            else
            {
                // While the pool is still loading, the release is attached to the pool task
                // instead of waiting for it.
                cache
                    .OnSuccess(x => x.ReleaseContent(content))
                    .FireAndForget();
            }
        }


        public async ValueTask DisposeAsync()
        {
            if (_cache == null)
                return;

            // Clearing the loader makes GetContentCache throw ObjectDisposedException on any later
            // request.
            _prefabLoader = null;
            var cache = _cache;
            // _cache is cleared before the await, so releases that arrive during the wait destroy
            // their instances rather than returning them to a pool that is being emptied.
            _cache = null;

            (await cache).ClearCache();
        }

        private Task<ContentCache<TComponent>> GetContentCache()
        {
            if (_cache != null)
                return _cache;
            
            var currentCreator = _prefabLoader ?? throw new ObjectDisposedException("AsyncContentCache");
            
            // Allow GC
            _prefabLoader = null;

            // The loader gets a default token, so the load cannot be cancelled. If the load
            // failed, t.Result rethrows its exception wrapped in an AggregateException.
            return _cache =
                currentCreator(default)
                    .ContinueWith(t =>
                    {
                        var result = t.Result;
                        
                        // A null prefab faults the stored task, and because _cache is never reset,
                        // every later request rethrows that fault.
                        if(result == null) throw new FileNotFoundException("prefab not found");

                        return (new ContentCache<TComponent>(_initialCount, result.gameObject, _cacheLayer.gameObject, _releaseMode));
                    }, TaskContinuationOptions.ExecuteSynchronously);
        }

        /// <summary>
        /// Starts loading and building the pool ahead of time without taking an instance.
        /// </summary>
        public async Task PreloadContentAsync()
        {
            await GetContentCache();
        }
    }
}
