/*
 * Keeps one ContentCache per key, each built from a prefab that an async loader returns for that
 * key. GetContentCacheAsync stores each build task in _cacheDictionary so concurrent requests
 * share it. It rebuilds a task that failed or was cancelled, and it retries when another caller's
 * token cancelled the shared build. A key whose loader returns null gets a null cache, so
 * GetContentAsync returns null content for it. DisposeAsync clears every pool and sets the
 * dictionary to null. After that, requests throw TaskCanceledException and releases destroy the
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using SystemAsync;
using UnityEngine;

namespace WelneLio.UI.Cache
{
    public class ContentCacheMap<TKey, TContentType> : IAsyncDisposable where TContentType : Component
    {
        private readonly AsyncFunc<TKey, TContentType> _prefabLoader;
        private readonly ContentCacheReleaseMode _releaseMode;
        public Transform CacheLayer { get; }

        /// <summary>
        /// Null after disposal, and every public method checks this first.
        /// </summary>
        private Dictionary<TKey, Task<ContentCache<TContentType>>> _cacheDictionary =
            new Dictionary<TKey, Task<ContentCache<TContentType>>>();

        public ContentCacheMap(AsyncFunc<TKey, TContentType> prefabLoader, Transform cacheLayer,
            ContentCacheReleaseMode releaseMode = ContentCacheReleaseMode.ClearDataContextRecursive)
        {
            _prefabLoader = prefabLoader;
            CacheLayer = cacheLayer;
            _releaseMode = releaseMode;
        }

        public async ValueTask<TContentType> GetContentAsync(TKey key, GameObject parent, CancellationToken ct)
        {
            // The null-conditional covers a key whose prefab was missing.
            return (await GetContentCacheAsync(key, 1, ct))?.GetContent(parent);
        }

        public async ValueTask<TContentType> GetContentAsync(TKey key, Transform parent, CancellationToken ct,
            int? layer = null)
        {
            return (await GetContentCacheAsync(key, 1, ct))?.GetContent(parent, layer);
        }

        private async ValueTask<ContentCache<TContentType>> GetContentCacheAsync(TKey key, int initialCount,
            CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                if (_cacheDictionary == null)
                {
                    throw new TaskCanceledException();
                }

                // A stored task that finished without a result (faulted or cancelled) is replaced,
                // while a pending or successful one is reused. initialCount only matters for the
                // request that creates the task.
                if (!_cacheDictionary.TryGetValue(key, out var task) ||
                    task.IsCompleted && task.Status != TaskStatus.RanToCompletion)
                {
                    // The build uses this caller's token, so if this caller cancels, the shared
                    // task is cancelled for everyone awaiting it.
                    task = CreateContentCacheAsync(key, initialCount, ct);
                    _cacheDictionary[key] = task;
                }

                if (!task.IsCompleted)
                {
                    // A cancellation caused by another caller's token is swallowed here and
                    // retried by the loop. Any other exception, including a faulted load,
                    // propagates.
                    try
                    {
                        await task.ConfigureAwait(false);
                    }
                    catch (OperationCanceledException) when (task.IsCanceled && !ct.IsCancellationRequested)
                    {
                    }
                }

                // The shared task was cancelled but this caller was not, so the next pass creates
                // a fresh task.
                if (!ct.IsCancellationRequested && task.IsCanceled)
                    continue;

                return task.Result;
            }
            
            // Reached when the caller's token is cancelled before or between attempts.
            throw new TaskCanceledException();
        }

        private async Task<ContentCache<TContentType>> CreateContentCacheAsync(TKey key, int initialCount,
            CancellationToken ct)
        {
            // The load can be cancelled through the caller's token. A cancellation that arrives
            // after the load still discards the prefab.
            var prefab = await _prefabLoader.Invoke(key, ct);
            ct.ThrowIfCancellationRequested();
            // A missing prefab gives no cache, so the caller gets no content.
            return prefab == null ? null : new ContentCache<TContentType>(initialCount, prefab.gameObject, CacheLayer.gameObject, _releaseMode);
        }

        public void ReleaseContent(TKey key, TContentType content)
        {
            if (_cacheDictionary == null)
            {
                ContentCache<TContentType>.DestroyCache(content);
                return;
            }

            // Releasing under a key that was never requested throws, because there is no pool to
            // return the instance to.
            if (!_cacheDictionary.TryGetValue(key, out var cache))
                throw new System.InvalidOperationException("Not construct ContentCache : " + key?.ToString());

            // If the build is pending or unsuccessful, the release is deferred through OnSuccess
            // instead of running now.
            if (cache.Status == TaskStatus.RanToCompletion)
            {
                cache.Result.ReleaseContent(content);
            }
            else
            {
                cache
                    .OnSuccess(x => x.ReleaseContent(content))
                    .FireAndForget();
            }
        }

        public async ValueTask DisposeAsync()
        {
            if (_cacheDictionary == null)
                return;

            // The clear tasks start before the dictionary is emptied and nulled, so releases that
            // arrive while they finish destroy their instances instead of pooling them.
            var task = Task.WhenAll(_cacheDictionary.Values.Select(x => ClearCache(x)).ToArray());
            _cacheDictionary.Clear();
            _cacheDictionary = null;
            await task;
        }

        /// <summary>
        /// A completed build is cleared at once, and a failed one is skipped. A pending build is
        /// awaited, and a cancellation is ignored. A missing prefab yields a null cache, which is
        /// skipped.
        /// </summary>
        private static async Task ClearCache(Task<ContentCache<TContentType>> task)
        {
            if (task.IsCompleted)
            {
                if (task.Status == TaskStatus.RanToCompletion)
                {
                    task.Result?.ClearCache();
                }
            }
            else
            {
                try
                {
                    (await task)?.ClearCache();
                }
                catch (OperationCanceledException)
                {
                }
            }
        }

        /// <summary>
        /// Builds the pools one key after another, each prewarmed with one instance. A key that
        /// already has a task keeps it.
        /// </summary>
        public async ValueTask PreloadContentsAsync(TKey[] keys, CancellationToken ct)
        {
            foreach (var key in keys)
                await GetContentCacheAsync(key, 1, ct);
        }
        /// <summary>
        /// Each pair's ChildCount becomes the prewarm count, but only when that key has no task
        /// yet.
        /// </summary>
        public async ValueTask PreloadContentsAsync((TKey Siblings, int ChildCount)[] pairs, CancellationToken ct)
        {
            foreach (var pair in pairs)
                await GetContentCacheAsync(pair.Siblings, pair.ChildCount, ct);
        }
    }
}
