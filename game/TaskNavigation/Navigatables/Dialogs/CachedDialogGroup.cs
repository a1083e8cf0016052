/*
 * Supplies dialogs from a content cache that the manager building this group shares. Creation
 * takes instances through the cache map and falls back to the common dialog. Closing hands each
 * instance back to the same map under its prefab name.
 */
using System.Threading;
using System.Threading.Tasks;
using WelneLio.UI.Cache;
using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
    public class CachedDialogGroup : DialogGroup
    {
        /// <summary>
        /// Shared with every group made by the same CachedDialogManager, so a dialog released by
        /// one page can be reused by another.
        /// </summary>
        private ContentCacheMap<string, DialogBase> _contentCacheMap;
        
        internal CachedDialogGroup(GameObject mainObject, GameObject pageObject, ContentCacheMap<string, DialogBase> contentCacheMap,
            CancellationToken pageCt)
            : base(mainObject, pageObject, null, pageCt)
        {
            _contentCacheMap = contentCacheMap;
        }

        protected override async Task<DialogBase> CreateAsyncInternal(GameObject parent, string prefabName,
            bool canCloseExternally, string dialogName, int patternId)
        {
            var dialog = await DialogBase.CreateAsync<DialogBase>(parent, prefabName, canCloseExternally, _contentCacheMap, dialogName, patternId);
            
            // 想定されていないプレハブ名が指定された場合は共通ダイアログを動的に生成
            if (dialog == null)
                dialog = await CommonDialog.CreateAsync(parent, canCloseExternally, _contentCacheMap);
            
            return dialog;
        }

        protected override void OnCloseDialog(DialogBase dialog)
        {
            dialog.OnReleasing();
            // The dialog is notified before the release, while this group still holds it and the
            // cache does not.
            _contentCacheMap.ReleaseContent(dialog.PrefabName, dialog);
        }
    }
}
