/*
 * Defines the general-purpose dialog used when no specific prefab applies. Both factory overloads
 * load the "CommonDialog" prefab, one from a resource provider and one from the dialog content
 * cache. The view passes its data context on as a CommonDialogModel.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WelneLio.Resource;
using WelneLio.UI.Cache;
using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
    public class CommonDialog : CommonDialogBase
    {
        protected override void OnDataContextChanged()
        {
            base.OnDataContextChanged();

            // The as-cast yields null when the context is some other type, and that null goes to
            // OnDataContextChangedInternal unchanged.
            var dataBag = DataContext as CommonDialogModel;
            OnDataContextChangedInternal(dataBag);
        }

        internal static Task<CommonDialog> CreateAsync(GameObject parent, bool canCloseExternally, IResourceProvider provider)
        {
            return CreateAsync<CommonDialog>(
                parent, 
                "CommonDialog", 
                canCloseExternally, 
                provider);
        }

        internal static Task<CommonDialog> CreateAsync(GameObject parent, bool canCloseExternally, ContentCacheMap<string, DialogBase> contentCacheMap)
        {
            return CreateAsync<CommonDialog>(
                parent, 
                "CommonDialog", 
                canCloseExternally, 
                contentCacheMap);
        }

        /// <summary>
        /// Lets callers build a model by going through the dialog type instead of the model's
        /// constructor; every argument is passed through as given.
        /// </summary>
        public static CommonDialogModel CreateCommonDialogModel(
            string title, 
            string description, 
            CommonDialogMode mode, 
            IEnumerable<string> buttonLabels, 
            TextAlignment alignment)
        {
            return new CommonDialogModel(title, description, mode, buttonLabels, alignment);
        }
    }
}
