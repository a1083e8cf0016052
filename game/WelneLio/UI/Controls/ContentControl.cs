/*
 * Shows one child view that is built from a prefab picked by the runtime type of the data. SetData
 * picks the prefab, clears the current view when the recycling mode or a prefab change calls for
 * it, and builds and enables the new view. It also forwards the child's CommonView events to this
 * control until that view is cleared. Prefab lookup goes through a lazily built table keyed by
 * type name and walks up base classes. ContentPrefab is the fallback when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using WelneLio.Support.Unity;
using WelneLio.UI.Controls;
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public class ContentControl : CommonView, IContentFactory, IEditorContentFactory
    {
        public GameObject ContentPrefab => _contentPrefab;
        public GameObject[] ContentPrefabs => _contentPrefabs;
        /// <summary>
        /// Filled once by PrefabTable on first access and reused after that.
        /// </summary>
        private Dictionary<string, GameObject> _prefabTable;
        /// <summary>
        /// The prefab that Content was built from. CanClear compares against it in Recycle mode,
        /// and ClearView resets it.
        /// </summary>
        private GameObject _currentContentPrefab = null;

        
        [SerializeField]
        protected GameObject _contentContainer = null;
        
        [SerializeField]
        protected GameObject _contentPrefab = null;
        
        [SerializeField]
        protected GameObject[] _contentPrefabs = null;

        /// <summary>
        /// Clear rebuilds the view on every SetData. Recycle keeps the view while the chosen prefab
        /// stays the same.
        /// </summary>
        [SerializeField]
        private ContentRecyclingMode _contentRecyclingMode = ContentRecyclingMode.Clear;

        /// <summary>
        /// Subscription forwarding the child view's events to this control. ClearView disposes it
        /// before the view is destroyed.
        /// </summary>
        private System.IDisposable _viewEventWrapper = null;

        /// <summary>
        /// The first prefab added becomes the default content prefab. Later ones are appended to
        /// the typed list.
        /// </summary>
        void IEditorContentFactory.AddPrefab(GameObject prefab)
        {
            if (_contentPrefab == null)
                _contentPrefab = prefab;
            else
                _contentPrefabs = _contentPrefabs.Append(prefab).ToArray();
        }
        
        private Dictionary<string, GameObject> PrefabTable => _prefabTable ??= ContentFactoryExtensions.CreatePrefabTables(this);

        /// <summary>
        /// Example: in Recycle mode with Content built from prefab A, data that maps to A returns
        /// false and the view is reused. Data that maps to B, or null data, returns true.
        /// </summary>
        private bool CanClear(GameObject prefab) => (_contentRecyclingMode == ContentRecyclingMode.Clear || prefab != _currentContentPrefab) ? true : false;
        
        /// <summary>
        /// Disposes the event forwarding first, so nothing stays subscribed to a view that is being
        /// destroyed. It then disables and destroys Content and clears the prefab record, so the
        /// next SetData builds a fresh view.
        /// </summary>
        private void ClearView()
        {
            if (_viewEventWrapper != null)
            {
                _viewEventWrapper.Dispose();
                _viewEventWrapper = null;
            }
            Content.Disable();
            Object.Destroy(Content);
            Content = null;
            _currentContentPrefab = null;
        }
        
        public GameObject Content { get; private set; } = null;

        /// <summary>
        /// Chooses the prefab for the new data, clears the old view unless it can be kept, creates
        /// the new one with its events redirected to this control, and enables it with the data.
        /// </summary>
        protected override void SetData(object data)
        {
            var prefab = GetPrefab(data);
            if (Content != null && CanClear(prefab))
                ClearView();
            if (Content == null && prefab != null)
            {
                Content = CreateViewInternal(prefab);
                _currentContentPrefab = prefab;
                var view = Content.GetComponent<CommonView>();
                if (view != null)
                    _viewEventWrapper = CommonView.Subscribe(view, this);
            }
            Content.Enable(data);
        }

        protected virtual GameObject CreateViewInternal(GameObject prefab)
        {
            // Resets position and scale so the instance sits at the container's origin at unit
            // size, whatever transform the prefab was saved with.
            var view = prefab.Create(_contentContainer);
            var viewTr = view.transform;
            viewTr.localPosition = Vector3.zero;
            viewTr.localScale = Vector3.one;
            OnViewCreated(view);
            return view;
        }

        private GameObject GetPrefab(object dataContext)
        {
            if (dataContext == null) return null;
            // Null data gives no prefab. Otherwise a type match wins, and ContentPrefab is used
            // when nothing matches.
            return FindPrefab(dataContext.GetType()) ?? ContentPrefab;
        }

        /// <summary>
        /// Looks up the simple type name, so same-named types in different namespaces share a key.
        /// It then recurses into base classes: data of class Derived : Base, with only "Base" in
        /// the table, gets Base's prefab. Value types, and classes deriving directly from object,
        /// stop after their own name.
        /// </summary>
        private GameObject FindPrefab(System.Type dcType)
        {
            if ((PrefabTable?.Count ?? 0) == 0) return null;
            
            var key = dcType.Name;
            GameObject prefab = null;

            if (PrefabTable.TryGetValue(key, out prefab)) return prefab;
            
            if (dcType.IsValueType) return null;
            
            var baseType = dcType.BaseType;
            if (baseType == typeof(object)) return null;
            
            return FindPrefab(baseType);
        }
        
        /// <summary>
        /// Hook for subclasses. It is called after positioning and before the view is returned and
        /// enabled.
        /// </summary>
        protected virtual void OnViewCreated(GameObject view)
        {
        }
        
        public enum ContentRecyclingMode
        {
            Clear,
            Recycle,
        }
    }

    public static class ContentControlExtensions
    {
        /// <summary>
        /// Returns false and leaves DataContext untouched when the current value is a T that the
        /// comparer finds equal. Otherwise it assigns and returns true, including when the current
        /// value is null or not a T.
        /// </summary>
        public static bool TrySetDatacontext<T>(this ContentControl control, T dataContext, IEqualityComparer<T> equalityComparer)
        {
            if (control.DataContext is T current)
            {
                if (equalityComparer.Equals(current, dataContext)) return false;
            }
            control.DataContext = dataContext;
            return true;
        }
    }
}
