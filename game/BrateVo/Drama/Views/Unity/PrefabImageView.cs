/*
 * Extends the image view by loading the source as a prefab, placing an instance under the element
 * root and adding the prefab's state groups to those the base class reports. Requests for state
 * groups wait for the current load, so they include the prefab's groups once the prefab is in
 * place.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using UnityEngine;
using GeneratedCommon.Tasks;

namespace BrateVo.Drama.Views.Unity
{
    public class PrefabImageView : ImageView
    {
        #region Fields

        /// <summary>
        /// Starts completed, so state-group requests made before any source load return at once.
        /// </summary>
        private Task _loadingTask = Task.CompletedTask;

        private IEnumerable<ElementStateGroup> _elementStateGroups;

        #endregion

        #region Methods

        protected override async Task<IEnumerable<ElementStateGroup>> GetElementStateGroupsAsync()
        {
            await _loadingTask;

            var current = _elementStateGroups;
            if (current != null)
            {
                return (await base.GetElementStateGroupsAsync()).Concat(current);
            }
            else
            {
                return await base.GetElementStateGroupsAsync();
            }

        }

        protected override void OnSourceChanged(CompositeDisposable disposable)
        {
            // The task is stored before being fired so that GetElementStateGroupsAsync can await
            // the load in progress.
            _loadingTask = OnSourceChangedAsync(disposable);
            _loadingTask.FireAndForget();
        }

        private async Task OnSourceChangedAsync(CompositeDisposable disposable)
        {
            if (Element?.Source == null)
            {
                return;
            }

            var path = Element.Source.ToString();
            var loader = ResourceProvider?.LoadAsync<GameObject>(path);
            if (loader == null)
            {
                return;
            }
            var prefab = await loader;

            // If the disposable was disposed while loading, the prefab is not instantiated.
            if (!disposable.IsDisposed)
            {
                var go = GameObject.Instantiate<GameObject>(prefab);
                go.transform.SetParent(ElementRoot.GetComponent<RectTransform>(), false);
                var groups = go.GetComponentsInChildren<ElementStateGroup>();
                _elementStateGroups = groups;

                disposable.Add(Disposable.Create(() => 
                {
                    // Clears the groups only if they still belong to this instance, so a later
                    // load's groups are not wiped.
                    if (_elementStateGroups == groups)
                    {
                        _elementStateGroups = null;
                    }
                    GameObject.Destroy(go);
                }));
            }
        }

        #endregion
    }
}
