/*
 * Builds the page factory for main scenes that cache their pages, handing it the cache panel, the
 * page panel and the camera.
 */
using WelneLio.Resource.Unity;
using UnityEngine;

namespace TaskNavigation.Behaviours
{
    public abstract class CachedPageMainSceneBase : MainSceneBase
    {
        [SerializeField]
        private bool _isPreferPrefab = false;

        [SerializeField]
        private Transform _pagePanel = null;

        [SerializeField]
        private Transform _pageCachePanel = null;

        [SerializeField]
        protected Camera _camera = null;

        protected Transform PagePanel => _pagePanel;

        /// <summary>
        /// With _isPreferPrefab off the provider argument is null; with it on, pages load through a
        /// Resources provider rooted at "Pages/".
        /// </summary>
        protected override IPageFactory<PageViewBase> CreatePageFactory()
            => new CachedPageFactory<PageViewBase>(_pageCachePanel, _pagePanel, _camera,
                                                  _isPreferPrefab ? new UnityResourcesResourceProvider {RootPath = "Pages/"} : null);
    }
}
