/*
 * Creates dialog groups that all draw from one ContentCacheMap, which is built here from the given
 * prefab loader and cache layer, so instances released by one page's group can serve another
 * page's group.
 */
using System;
using UnityEngine;
using WelneLio.UI.Cache;
using SystemAsync;
using System.Threading;

namespace TaskNavigation.Navigatables.Dialogs
{
    public class CachedDialogManager : DialogManager
    {
        private ContentCacheMap<string, DialogBase> _contentCacheMap;

        public CachedDialogManager(IObservable<Null> externallyClosed, AsyncFunc<string, DialogBase> prefabLoader, Transform cacheLayer)
            : base(externallyClosed)
        {
            _contentCacheMap = new ContentCacheMap<string, DialogBase>(prefabLoader, cacheLayer);
        }
        
        protected override DialogGroup CreateInternal(GameObject mainObject, GameObject pageObject, CancellationToken pageCt)
        {
            return new CachedDialogGroup(mainObject, pageObject, _contentCacheMap, pageCt);
        }
    }
}
