/*
 * Keeps a stack of inactive instances of one prefab under a cache layer and reuses them.
 * GetContent pops an instance or instantiates a new one. It then moves the instance under the
 * requested parent, optionally sets its layer, activates it and calls IInitializable.Initialize.
 * ReleaseContent calls IDisposable.Dispose, deactivates the instance, clears its data context
 * according to the release mode and moves it back under the cache layer. ClearCache destroys only
 * the pooled instances and leaves handed-out ones alone.
 */
using System.Collections.Generic;
using WelneLio.UI.Controls;
using WelneLio.Support.Unity;
using UnityEngine;

namespace WelneLio.UI.Cache
{
    public class ContentCache<TComponent> where TComponent : Component
    {
        private readonly GameObject _contentPrefab;
        private readonly Transform _cacheLayer;
        private readonly ContentCacheReleaseMode _releaseMode;
        /// <summary>
        /// Last in, first out, so the most recently released instance is reused first.
        /// </summary>
        private readonly Stack<Cache> _cache = new Stack<Cache>();

        public ContentCache(int initialCount, GameObject contentPrefab, GameObject cacheLayer,
            ContentCacheReleaseMode releaseMode = ContentCacheReleaseMode.ClearDataContextRecursive)
        {
            _cacheLayer = cacheLayer.transform;
            _contentPrefab = contentPrefab;
            _releaseMode = releaseMode;

            // Prewarms initialCount inactive instances under the cache layer. Zero or a negative
            // count creates none.
            for (var i = 0; i < initialCount; i++)
            {
                var obj = CreateContent(_cacheLayer);
                var component = obj.GetComponent<TComponent>();
                obj.SetActive(false);
                _cache.Push(new Cache(component, obj));
            }
        }

        public TComponent GetContent(GameObject parent)
        {
            // Passing the parent's layer gives the content that layer recursively.
            return GetContent(parent.transform, parent.layer);
        }

        public TComponent GetContent(Transform parent, int? layer = null)
        {
            TComponent component;
            GameObject obj;
            //コンテンツキャッシュの親が破棄されている可能性があるので、確認してリリース側でコンテンツの親をはがしたときに対象のキャッシュの親を持ち直す
            bool setParent;
            if (_cache.Count > 0)
            {
                var cache = _cache.Pop();
                component = cache.Component;
                obj = cache.GameObject;
                // A pooled instance sits under the cache layer, so it needs reparenting only when
                // the target is different. A fresh instance is created directly under the parent
                // and needs no move.
                setParent = _cacheLayer != parent;
            }
            else
            {
                obj = CreateContent(parent);
                component = obj.GetComponent<TComponent>();
                setParent = false;
            }

            Activate(obj, parent, setParent, layer);
            (component as IInitializable)?.Initialize();
            return component;
        }

        public void ReleaseContent(TComponent content)
        {
            (content as System.IDisposable)?.Dispose();
            var obj = content.gameObject;
            // Dispose runs before deactivation, so a CacheableMonoBehaviour cancels its token
            // while its object is still active.
            Deactivate(content, obj);
            _cache.Push(new Cache(content, obj));
        }

        public void ClearCache()
        {
            foreach (var item in _cache)
            {
                DestroyCache(item.Component);
            }

            _cache.Clear();
        }

        internal static void DestroyCache(TComponent x)
        {
            DestroyCache(x.gameObject);
        }

        private static void DestroyCache(GameObject x)
        {
            // Unity's overloaded null check is also true for destroyed objects, so an object that
            // is already destroyed is skipped.
            if (x == null) return;
            GameObject o = x.gameObject;
            if (o == null) return;

            GameObject.Destroy(o);
        }

        private GameObject CreateContent(Transform parent) => _contentPrefab.gameObject.Create(parent);

        private void Activate(GameObject obj, Transform parent, bool setParent, int? layer)
        {
            if (setParent)
                obj.transform.SetParent(parent, false);

            if (layer != null)
                obj.SetLayerRecursively(layer.GetValueOrDefault());
            obj.SetActive(true);
        }

        private void Deactivate(TComponent component, GameObject gameObject)
        {
            gameObject.SetActive(false);
            // The recursive mode calls ClearDataContextRecursive on the whole GameObject.
            // ClearDataContext nulls only the component's own DataContext, and only if the
            // component is an IBindingTarget. IgnoreDataContext leaves the bound data in place.
            switch (_releaseMode)
            {
                case ContentCacheReleaseMode.ClearDataContextRecursive:
                    gameObject.ClearDataContextRecursive();
                    break;
                case ContentCacheReleaseMode.ClearDataContext:
                    if (component is IBindingTarget bindingTarget)
                        bindingTarget.DataContext = null;
                    break;
                case ContentCacheReleaseMode.IgnoreDataContext:
                    break;
            }

            // The implicit bool check skips reparenting if the cache layer has been destroyed,
            // leaving the instance where it is.
            if (_cacheLayer && _cacheLayer != gameObject.transform.parent)
                gameObject.transform.SetParent(_cacheLayer, false);
        }

        /// <summary>
        /// Pairs the component with its GameObject, so neither has to be looked up again at
        /// take-out.
        /// </summary>
        private readonly struct Cache
        {
            public readonly TComponent Component;
            public readonly GameObject GameObject;

            public Cache(TComponent component, GameObject gameObject)
            {
                Component = component;
                GameObject = gameObject;
            }
        }
    }
}
