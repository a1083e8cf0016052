/*
 * Creates page views for navigation by reusing the page already on screen, taking a parked
 * instance from a per-type cache, or instantiating a prefab or an additively loaded scene.
 * CreateAsync tries those three paths in that order, and each path runs the caller's onDestroying
 * callback before the outgoing page is dismissed. The displayed page is found by searching the
 * container's children. The nearest ancestor named "Page" above a view is the unit that gets
 * reparented between the container and the cache container, deactivated or destroyed. Outgoing
 * pages that implement ICacheablePage are kept in a dictionary keyed by concrete type, and all
 * other outgoing pages are destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using GeneratedCommon.ApplicationModel;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.Diagnostics;
using WelneLio.Resource;
using WelneLio.UI.Controls;
using WelneLio.Support.Unity;
using TaskNavigation.Navigation;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TaskNavigation.Behaviours
{
    /// <summary>
    /// TView bounds every page this factory returns, and both the cache and the lookup of the
    /// displayed page work in terms of it.
    /// </summary>
    public class CachedPageFactory<TView> : IPageFactory<TView> where TView : PageViewBase
    {
        /// <summary>
        /// キャッシュ済みページを収納する場所
        /// </summary>
        private readonly Transform _cacheContainer;

        /// <summary>
        /// Pageを設置する場所
        /// </summary>
        private readonly Transform _container;

        /// <summary>
        /// Assigned as the world camera of the canvases under each page that is newly placed or
        /// brought back from the cache.
        /// </summary>
        private readonly Camera _camera;

        /// <summary>
        /// キャッシュ対象ページ情報
        /// </summary>
        private readonly Dictionary<Type, TView> _cache =
            new Dictionary<Type, TView>();

        /// <summary>
        /// Page以下のGameObject名称
        /// </summary>
        private const string PageObjectName = "Page";

        /// <summary>
        /// 画面遷移に使用するプレハブ群
        /// </summary>
        private readonly IResourceProvider _pagePrefabProvider;

        /// <summary>
        /// 画面工場を生成します
        /// </summary>
        /// <param name="cacheContainer">キャッシュページの設置場所</param>
        /// <param name="container">Pageを設置する場所</param>
        /// <param name="camera"></param>
        /// <param name="pagePrefabProvider">
        /// ページ生成元リソースプロバイダー
        /// エディター実行時 : プレハブプロバイダーを設定する
        /// 実行時 : 不変
        /// </param>
        public CachedPageFactory(Transform cacheContainer,
            Transform container, Camera camera, IResourceProvider pagePrefabProvider = null)
        {
            _cacheContainer = cacheContainer;
            _container = container;
            _camera = camera;
            // When no provider is given, LoadFromPrefabOrSceneAsync skips the prefab attempt and
            // always loads by scene name.
            _pagePrefabProvider = pagePrefabProvider;
        }

        /// <summary>
        /// ページ画面を生成します
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="onDestroying">ページ切り替え前処理</param>
        /// <returns></returns>
        public async Task<T> CreateAsync<T>(Func<Task> onDestroying) where T : TView
        {
            // The `as T` cast yields null when the displayed page is of another type, so switching
            // page types never recycles. Recycling is refused only for a page that is
            // INonrecyclablePage without also being ICacheablePage. For example, a same-type page
            // implementing neither interface is recycled, while one marked only INonrecyclablePage
            // falls through to the cache and then to asset loading.
            var page = GetOldPageView() as T;
            // 表示されているページがある && (リサイクル対象OR同じページなら)..
            if (page != null && (!(page is INonrecyclablePage) || (page is ICacheablePage)))
                return await RecycleOldPageAsync(page, onDestroying);

            // Returns null unless T is cacheable and an instance of it is stored, in which case a
            // fresh load follows.
            page = await LoadFromCacheAsync<T>(onDestroying);
            return page != null ? page : await LoadFromAssetAsync<T>(onDestroying);
        }

        /// <summary>
        /// ページ生成担当に登録されている表示中のシーンを返します
        /// </summary>
        /// <returns></returns>
        private async Task<T> RecycleOldPageAsync<T>(T page, Func<Task> onDestroying) where T : TView
        {
            // シーン切り替え前処理
            await onDestroying();

            // Returns null when no ancestor up to the root is named "Page", and the view is then
            // handed back with its data context left as it is.
            var pageObject = FindPageObject(page.gameObject);
            if (pageObject == null)
            {
                // ページビューごと直接配置されている場合
                return page;
            }

            // データコンテキストとイベントを切り離したページオブジェクトを返す
            pageObject.ClearDataContextRecursive();
            return page;
        }

        /// <summary>
        /// ページ生成担当にビュー生成をゆだねます
        /// </summary>
        /// <param name="onDestroying">ページ切り替え前処理</param>
        /// <returns></returns>
        private async Task<T> LoadFromAssetAsync<T>(Func<Task> onDestroying)
            where T : TView
        {
            // Strips every "Page" from the type name, so a type named "TitlePage" loads scene
            // "Title" or, via LoadFromPrefabAsync, prefab key "TitlePage".
            var sceneName = GetSceneName(typeof(T));
            // Captured before loading starts, because the new page is placed in the same container
            // and a later GetOldPageView call could return it instead.
            var oldPage = GetOldPageView();
            // シーン読み込み
            var tNewPageView = LoadFromPrefabOrSceneAsync<T>(sceneName);

            // シーン切り替え前処理
            var tOldPageDestroying = onDestroying().OnSuccess(() => DestroyOrStoreToCacheOldPage(oldPage));

            // The new page loads while onDestroying runs. The old page is destroyed or cached only
            // once onDestroying completes through the OnSuccess chain. Result is read after
            // WhenAll, so a failure in either task surfaces before it.
            await Task.WhenAll(tNewPageView, tOldPageDestroying);
            return tNewPageView.Result;
        }

        /// <summary>
        /// プレハブまたは標準リソースから画面生成を行います
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sceneName">プレハブ名またはシーン名</param>
        /// <returns></returns>
        private async Task<T> LoadFromPrefabOrSceneAsync<T>(string sceneName)
            where T : TView
        {
            //プレハブからLoad
            if (_pagePrefabProvider != null)
            {
                // Asks the provider for sceneName + "Page". A null task or null instance falls
                // through to the scene load below.
                var pageObj = await LoadFromPrefabAsync(_pagePrefabProvider, sceneName);
                if (pageObj != null)
                {
                    // Renaming the prefab root to "Page" lets FindPageObject locate it later when
                    // the page is recycled, cached or destroyed.
                    pageObj.name = PageObjectName;
                    AttacheWorldCamera(pageObj);
                    // Passing true also finds a view on an inactive child.
                    return pageObj.GetComponentInChildren<T>(true);
                }
            }

            //Sceneからロード
            var tLoad = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            // The AsyncOperation is awaited only when Unity returns one.
            if (tLoad != null) await tLoad;

            // Only the first root object of the loaded scene is searched for the view.
            var root = SceneManager.GetSceneByName(sceneName).GetRootGameObjects().FirstOrDefault();
            if (root == null)
            {
                //ロード失敗
                var dump = HierarchyDumper.Dump();
                // The message carries a dump of the current hierarchy to show what was loaded
                // instead.
                throw new NavigationUnrecoverableException($"{sceneName} not found\n\n{dump}");
            }

            var page = root.GetComponentInChildren<T>(true);
            var obj = FindPageObject(page.gameObject);
            // Moving the Page object into the container takes it out of the loaded scene, so it
            // survives the unload below; false keeps its local transform values.
            obj.transform.SetParent(_container, false);
            AttacheWorldCamera(obj);

            // The unload is started but not awaited, leaving only the moved Page object behind.
            if (SceneManager.GetSceneByName(sceneName).isLoaded) SceneManager.UnloadSceneAsync(sceneName);
            return page;
        }

        /// <summary>
        /// ページの型からシーン名を返します
        /// </summary>
        /// <param name="pageType"></param>
        /// <returns></returns>
        private static string GetSceneName(Type pageType) => pageType.Name.Replace(PageObjectName, "");

        /// <summary>
        /// プレハブから画面を生成します
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="sceneName"></param>
        /// <returns></returns>
        private async Task<GameObject> LoadFromPrefabAsync(IResourceProvider provider, string sceneName)
        {
            var tLoad = provider.LoadAsync<GameObject>(sceneName + PageObjectName);
            if (tLoad == null) return null;

            var prefab = await tLoad;
            // The instance is parented under the page container, which is where GetOldPageView
            // looks.
            return WelneLio.Support.Unity.GameObjectExtensions.Create(prefab, _container.gameObject, false);
        }

        /// <summary>
        /// ページ遷移時間を短縮するためにロード共に配置してキャッシュしておいた遷移先を返します
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="onDestroying"></param>
        /// <returns></returns>
        private async Task<T> LoadFromCacheAsync<T>(Func<Task> onDestroying) where T : TView
        {
            var typeOfT = typeof(T);
            // The cache stores entries under oldPage.GetType(), so a hit needs T to be exactly the
            // stored concrete type.
            if (typeof(ICacheablePage).IsAssignableFrom(typeOfT) == false) return null;

            if (_cache.TryGetValue(typeOfT, out var page) == false) return null;

            // シーン切り替え前処理
            await onDestroying();

            // 表示シーン情報をキャッシュへ移して
            // ページを表示
            DestroyOrStoreToCacheOldPage(GetOldPageView());
            var pageObject = FindPageObject(page.gameObject);

            // ページ用コンテナーへ入れて
            if (pageObject.transform.parent != _container)
            {
                // The camera is set again before the page moves back from the cache container into
                // the page container.
                AttacheWorldCamera(pageObject);
                pageObject.transform.SetParent(_container, false);
            }

            // 反映
            pageObject.SetActive(true);

            var cacheable = (ICacheablePage) page;
            // OnRecycled runs after the object is active again, mirroring OnCaching and OnCached
            // on the way out.
            cacheable.OnRecycled();

            return (T) page;
        }

        /// <summary>
        /// アタッチしたUIがWorldSpaceになっている場合、
        /// ワールドカメラが適切に設定されていないと
        /// 本来描かれるはずの箇所に描画されてしまうので、カメラを設定する
        /// </summary>
        /// <param name="page"></param>
        private void AttacheWorldCamera(GameObject page)
        {
            // Without an argument, GetComponentsInChildren skips inactive objects, so canvases on
            // currently inactive children keep their old camera.
            var canvaes = page.GetComponentsInChildren<Canvas>();
            foreach (var c in canvaes) c.worldCamera = _camera;
        }

        /// <summary>
        /// GameObjectの親を検索し、Pageオブジェクトを探す
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        private static GameObject FindPageObject(GameObject gameObject)
        {
            // Checks the object itself first and then each parent, so the nearest "Page" up to the
            // scene root wins.
            for (var go = gameObject; go != null; go = go.transform.parent != null ? go.transform.parent.gameObject : null)
            {
                if (go.name == PageObjectName)
                {
                    return go;
                }
            }

            return null;
        }

        /// <summary>
        /// 表示中のシーン情報を取得する
        /// </summary>
        /// <returns></returns>
        private TView GetOldPageView()
        {
            // Returns the first active TView in hierarchy order, or null when the container holds
            // none.
            return _container.GetComponentInChildren<TView>();
        }
        
        /// <summary>
        /// ページ遷移で発生した古いシーンはキャッシュします
        /// </summary>
        private void DestroyOrStoreToCacheOldPage(TView oldPage)
        {
            // Stays null when there is no old page, and the final Destroy is then skipped.
            var pageObject = oldPage != null ? FindPageObject(oldPage.gameObject) : null;
            var cacheable = oldPage as ICacheablePage;
            if (cacheable != null)
            {
                // Caching runs in this order: OnCaching, detach data, deactivate, move to the
                // cache container, OnCached, then record. If any step throws, the exception is
                // reported, no entry is written, and the page object is destroyed below.
                try
                {
                    cacheable.OnCaching();

                    // ビューがデータ参照している場合は外す
                    pageObject.ClearDataContextRecursive();

                    // キャッシュ
                    pageObject.gameObject.SetActive(false);
                    if (pageObject.transform.parent != _cacheContainer)
                        pageObject.transform.SetParent(_cacheContainer, false);

                    cacheable.OnCached();

                    // One instance per concrete type: a later cached page of the same type
                    // replaces the earlier entry.
                    _cache[oldPage.GetType()] = oldPage;
                    return;
                }
                catch (Exception ex)
                {
                    GeneratedCommon.ApplicationModel.Application.Current.ReportUnhandledException(ex);
                }
            }

            // Reached for non-cacheable pages and for pages whose caching threw.
            if (pageObject != null) AsyncFrameworkElement.Destroy(pageObject);
        }
    }
}
