/*
 * Maps each key to its own ContentCache, creating it lazily the first time GetContent requests
 * that key. Creation loads the prefab through the supplied loader and pairs it with the cache
 * layer. ReleaseContent hands an instance back to its key's cache. Dispose clears every cache and
 * nulls the dictionary, which the other methods then treat as the disposed state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelneLio.UI.Cache
{
    public class SyncContentCacheMap<TKey, TContentType> : IDisposable
        where TContentType : Component
    {
        private readonly Func<TKey, TContentType> _prefabLoader;
        private readonly Transform _cacheLayer;
        private Dictionary<TKey, ContentCache<TContentType>> _cacheDictionary
            = new Dictionary<TKey, ContentCache<TContentType>>();

        public SyncContentCacheMap(Func<TKey, TContentType> prefabLoader, Transform cacheLayer)
        {
            _prefabLoader = prefabLoader;
            _cacheLayer = cacheLayer;
        }

        public TContentType GetContent(TKey key, GameObject parent)
        {
            // After Dispose the dictionary is null, so requests fail as cancelled.
            if (_cacheDictionary == null) throw new System.Threading.Tasks.TaskCanceledException();

            if (!_cacheDictionary.TryGetValue(key, out var cache))
            {
                cache = GetContentCache(key);
                _cacheDictionary[key] = cache;
            }

            return cache.GetContent(parent);
        }

        ContentCache<TContentType> GetContentCache(TKey key)
        {
            var content = _prefabLoader(key);
            return new ContentCache<TContentType>(1, content.gameObject,
                _cacheLayer.gameObject, ContentCacheReleaseMode.ClearDataContextRecursive);
        }

        public void ReleaseContent(TKey key, TContentType content)
        {
            // After Dispose no cache remains, so the instance is destroyed outright.
            if (_cacheDictionary == null)
            {
                ContentCache<TContentType>.DestroyCache(content);
                return;
            }

            // Releasing under a key never requested through GetContent is an error.
            if (!_cacheDictionary.TryGetValue(key, out var contentCache))
                throw new InvalidOperationException($"Not construct ContentCache : {key}");

            contentCache.ReleaseContent(content);
        }

        public void Dispose()
        {
            if (_cacheDictionary == null) return;
            foreach (var cache in _cacheDictionary.Values)
            {
                cache.ClearCache();
            }

            _cacheDictionary.Clear();
            _cacheDictionary = null;
        }
    }
}
