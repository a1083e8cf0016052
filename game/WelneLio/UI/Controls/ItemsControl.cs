/*
 * Mirrors an IList data source as child views. Each non-null item gets a view, which is reused
 * from a pool or created from a prefab chosen by the item's type name (walking up its base types)
 * or from the default prefab. ItemViewHolder tracks which view is enabled for which item and keeps
 * disabled views for reuse. Setting the data rebuilds every view and subscribes to
 * INotifyCollectionChanged, whose events become add, remove, replace or rebuild steps. Selection
 * in an ISelectableCollection is mirrored onto IToggleContent views, and the recycling mode
 * decides when pooled views are destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using WelneLio.Inventories;
using WelneLio.Support.Unity;
using SystemAsync;
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public class ItemsControl : CommonPanel, IContentFactory, IEditorContentFactory, IReusableView
    {
        /// <summary>
        /// Parent object that CreateViewInternal passes to prefab.Create for new views.
        /// </summary>
        [SerializeField]
        protected GameObject _itemsContainer = null;
        /// <summary>
        /// Fallback prefab used when no entry in the prefab table matches the item's type or its
        /// base types.
        /// </summary>
        [SerializeField]
        protected GameObject _itemPrefab = null;
        /// <summary>
        /// DataContextとして指定するオブジェクトからプレハブを検索するためのテーブルが生成される
        /// </summary>
        [SerializeField]
        protected GameObject[] _itemPrefabs = null;
        /// <summary>
        /// Clear destroys pooled views after every change; ClearWhenEmpty does so only when the
        /// source is null or empty; any other value keeps them for reuse.
        /// </summary>
        [SerializeField]
        ItemRecyclingMode _itemRecyclingMode = ItemRecyclingMode.Recycling;
        /// <summary>
        /// Chooses how a Reset event is handled: ResetAll rebuilds every view, while
        /// ResetIfDataContextChanged keeps the views of items that are still present.
        /// </summary>
        [SerializeField]
        CollectionResetMode _collectionResetMode = CollectionResetMode.ResetAll;
        Dictionary<string, GameObject> _prefabTable; // 型名からプレハブを引くためのテーブル
        /// <summary>
        /// Emits once per full rebuild in OnItemsChanged, including when the source is set to null.
        /// </summary>
        Subject<Null> _itemsSourceChanged = new Subject<Null>();
        ItemViewHolder _viewHolder;
        /// <summary>
        /// Disposed and replaced each time a new source is set, so only the current
        /// ISelectableCollection drives toggles.
        /// </summary>
        IDisposable _selectionChangedSubscription;
        /// <summary>
        /// The fields are assigned after AddComponent returns. Awake and OnEnable, which Unity runs
        /// inside AddComponent on an active object, therefore see them unset. The reset mode keeps
        /// its default.
        /// </summary>
        public static ItemsControl AddComponent(GameObject target,
                                              GameObject itemsContainer,
                                              GameObject itemPrefab = null,
                                              GameObject[] itemPrefabs = null,
                                              ItemRecyclingMode itemRecyclingMode = ItemRecyclingMode.Recycling) {
            var result = target.AddComponent<ItemsControl>();
            result._itemsContainer = itemsContainer;
            result._itemPrefab = itemPrefab;
            result._itemPrefabs = itemPrefabs;
            result._itemRecyclingMode = itemRecyclingMode;
            return result;
        }

        public GameObject ItemsContainer {
            get => _itemsContainer;
            set => _itemsContainer = value;
        }

        public GameObject ContentPrefab => _itemPrefab;
        public GameObject[] ContentPrefabs => _itemPrefabs;
        public IObservable<Null> ItemsSourceChanged => _itemsSourceChanged;

        #region implements IEditorContentFactory

        void IEditorContentFactory.AddPrefab(GameObject prefab)
        {
            // The first prefab added becomes the default; later ones go into the type-table array.
            if (_itemPrefab == null) _itemPrefab = prefab;
            else _itemPrefabs = _itemPrefabs.Append(prefab).ToArray();
        }

        /// <summary>
        /// 登録済みのプレハブを上書きする
        /// </summary>
        public void ReplacePrefabs(GameObject prefab = null, GameObject[] prefabs = null)
        {
            _itemPrefab = prefab;
            _itemPrefabs = prefabs;
            // Dropping the cached table makes PrefabTable rebuild from the new prefabs on its next
            // use. Views that already exist are not re-created.
            _prefabTable = null;
        }

        #endregion

        /// <summary>
        /// Built on first use. When _itemPrefabs is null, the result is null, so every access tries
        /// again and FindPrefab returns null.
        /// </summary>
        Dictionary<string, GameObject> PrefabTable => _prefabTable ?? (_prefabTable = this.CreatePrefabTables());

        /// <summary>
        /// Created lazily, with CreateViewInternal as its factory, so new views are built from this
        /// control's prefabs and container.
        /// </summary>
        protected ItemViewHolder ViewHolder => _viewHolder ?? (_viewHolder = new ItemViewHolder(CreateViewInternal));

        /// <summary>
        /// ビューのイテレーター
        /// </summary>
        public IEnumerable<GameObject> Items => ViewHolder.Views;

        IList _itemsSource;
        public IList ItemsSource => _itemsSource;

        public override object DataContext {
            get => base.DataContext;
            set {
                // Assigning the current value again skips the base setter and rebuilds the views
                // directly. A non-null value that is not an IList fails the cast.
                if(DataContext == value)
                    SetItemsSourceInternal((IList) value);
                else
                    base.DataContext = value;
            }
        }

        protected override void SetData(object data) => SetItemsSourceInternal((IList) data);
        INotifyCollectionChanged _itemsSourceAsNotifyCollectionChanged;
        void SetItemsSourceInternal(IList value) {
            // The old source is unhooked before the swap so its events can no longer touch the new
            // views. The new source is hooked only after the rebuild, so the rebuild enumerates a
            // list nothing else is reacting to yet.
            if(_itemsSourceAsNotifyCollectionChanged != null) {
                _itemsSourceAsNotifyCollectionChanged.CollectionChanged -= Items_CollectionChanged;
            }

            _selectionChangedSubscription?.Dispose();

            _itemsSource = value;
            OnItemsChanged();

            _itemsSourceAsNotifyCollectionChanged = value as INotifyCollectionChanged;
            if(_itemsSourceAsNotifyCollectionChanged != null) {
                _itemsSourceAsNotifyCollectionChanged.CollectionChanged += Items_CollectionChanged;
            }

            if(_itemsSource is ISelectableCollection sc) {
                _selectionChangedSubscription = sc.SelectionChanged.Subscribe(x => OnSelectionChanged(sc, x));
            }

            // Runs after the rebuild so views pooled by ClearItemViews and not reused can be
            // destroyed.
            if(CanClearItems) {
                ViewHolder.TrimExcess();
            }
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // The handling goes through PostIfNotCurrent instead of running inline. The event args
            // are captured, so they stay available if the work runs later.
            SynchronizationContext.PostIfNotCurrent(() => OnItems_CollectionChanged(e));
        }

        private void OnItems_CollectionChanged(NotifyCollectionChangedEventArgs e) {
            switch(e.Action) {
                // NewStartingIndex is ignored: views are enabled for the new items without being
                // repositioned.
                case NotifyCollectionChangedAction.Add:
                    if(e.NewItems != null) {
                        AddItemViews(e.NewItems);
                    }
                    break;
                // Removed items' views go back to the pool instead of being destroyed; TrimExcess
                // below may then destroy them.
                case NotifyCollectionChangedAction.Remove:
                    if(e.OldItems != null) {
                        RemoveItemViews(e.OldItems);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // When the new items are IIdentifiable and keep the Ids of the old items,
                    // views are swapped in place by Id. Otherwise the list is rebuilt from the
                    // current source.
                    if(e.NewItems != null && e.NewItems.Count > 0 && e.NewItems[0] is IIdentifiable && HasSameIds(e.OldItems, e.NewItems)) {
                        ReplaceItemViews(e.NewItems);
                    }
                    else {
                        ClearItemViews();
                        AddItemViews(_itemsSource);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    switch(_collectionResetMode) {
                        case CollectionResetMode.ResetAll:
                            ClearItemViews();
                            AddItemViews(_itemsSource);
                            break;
                        case CollectionResetMode.ResetIfDataContextChanged:
                            // Views of items that are gone are pooled, and views are enabled only
                            // for items that lack one, so surviving items keep their views and
                            // state.
                            ViewHolder.ResetIfDataContextChanged(_itemsSource);
                            OnItemsUpdated();
                            break;
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    // Moves are not applied in place; the whole list is rebuilt from the source in
                    // its current order.
                    ClearItemViews();
                    AddItemViews(_itemsSource);
                    break;
            }
            // Applies the recycling mode after each change, whatever its action.
            if(CanClearItems) {
                ViewHolder.TrimExcess();
            }
        }

        private static bool HasSameIds(IList oldItems, IList newItems) {
            // Items are compared pairwise by index, so the same Ids in a different order count as
            // different.
            if(oldItems == null || oldItems.Count != newItems.Count) return false;
            for(int i = 0; i < newItems.Count; i++) {
                if(!(oldItems[i] is IIdentifiable o) || !(newItems[i] is IIdentifiable n) || o.Id != n.Id) return false;
            }
            return true;
        }

        // ISelectableCollection と同期する
        private void OnSelectionChanged(ISelectableCollection selectableCollection, int? selectedIndex) {
            // Toggles that should be on are switched on during the loop. A toggle that is on but
            // no longer matches the selection is remembered and switched off after the loop, so
            // the new selection is on before the old one goes off.
            IToggleContent selectedView = null;
            foreach(var c in Items) {
                var toggle = c.GetComponent<IToggleContent>();
                if(toggle != null) {
                    var bindingTaget = c.GetComponent<IBindingTarget>();
                    bool isOn = selectableCollection.SelectedItem == bindingTaget.DataContext;

                    if(isOn != toggle.IsOn) {
                        if(isOn) toggle.IsOn = true;
                        else selectedView = toggle;
                    }
                }
            }

            // 選択が外れたビューは最後にOffにする
            if(selectedView != null && selectedView.IsOn) {
                selectedView.IsOn = false;
            }
        }

        /// <summary>
        /// Example: ClearWhenEmpty with three items gives false, so pooled views stay for reuse;
        /// after the source empties it gives true, and TrimExcess destroys them.
        /// </summary>
        private bool CanClearItems => _itemRecyclingMode == ItemRecyclingMode.Clear ||
                                      (_itemRecyclingMode == ItemRecyclingMode.ClearWhenEmpty && (_itemsSource is null || _itemsSource.Count == 0));

        protected virtual void OnItemsChanged() {
            // Every view is pooled first; AddItemViews then reuses pooled views whose type
            // matches, so a rebuild need not instantiate new objects.
            ClearItemViews();

            if(_itemsSource != null) {
                AddItemViews(_itemsSource);
            }

            _itemsSourceChanged.OnNext(null);
        }

        private void AddItemViews(IList items) {
            foreach(var item in items) {
                OnItemAdded(item);
            }
            OnItemsUpdated();
        }

        private void RemoveItemViews(IList items) {
            foreach(var item in items) {
                OnItemRemoved(item);
            }
            OnItemsUpdated();
        }

        private void ReplaceItemViews(IList items) {
            // Cast is safe here only because HasSameIds has already checked that every new item is
            // IIdentifiable.
            foreach(var item in items.Cast<IIdentifiable>()) {
                OnItemReplaced(item);
            }
            OnItemsUpdated();
        }

        /// <summary>
        /// 現在のDataContextに対応したビューを作る。
        /// </summary>
        protected virtual GameObject CreateViewInternal(object dataContext) {
            // Null items get no view; GetView then adds nothing to its lists, and Enable records
            // nothing.
            if(dataContext is null)
                return null;
            // A prefab found by type, including through base types, takes precedence over the
            // single ContentPrefab.
            var prefab = FindPrefab(dataContext.GetType()) ?? ContentPrefab;
            var newItem = prefab.Create(ItemsContainer);
            var t = newItem.transform;
            // Resets the position and scale relative to the container, so the view does not keep
            // offsets from the prefab root.
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            OnViewCreated(newItem);

            // Sets the initial toggle state here because OnSelectionChanged only runs when the
            // selection changes later.
            if(_itemsSource is ISelectableCollection sc) {
                var toggle = newItem.GetComponent<IToggleContent>();
                if(toggle != null) {
                    toggle.IsOn = sc.SelectedItem == dataContext;
                }
            }

            return newItem;
        }

        /// <summary>
        /// Example: for Derived : Base : object with the table holding only "Base", the lookup
        /// misses "Derived", steps to Base and returns that prefab. Value types are matched only by
        /// their exact name. The walk stops before object, so no entry keyed by object's name is
        /// ever matched.
        /// </summary>
        private GameObject FindPrefab(Type dcType) {
            if(PrefabTable == null)
                return null;
            var name = dcType.Name;
            GameObject prefab = null;
            if(PrefabTable.TryGetValue(name, out prefab))
                return prefab;
            if(dcType.IsValueType)
                return null;
            var baseType = dcType.BaseType;
            if(baseType == typeof(System.Object))
                return null;
            return FindPrefab(baseType);
        }

        /// <summary>
        /// These virtual methods are the only path from ItemsControl into the holder, so an
        /// override that skips the base call leaves the holder's enabled and pooled lists
        /// unchanged.
        /// </summary>
        protected virtual void OnViewCreated(GameObject view) { }
        protected virtual void OnItemsUpdated() { }
        protected virtual void OnItemAdded(object item) {
            ViewHolder.Enable(item);
        }

        protected virtual void OnItemRemoved(object item) {
            ViewHolder.Disable(item);
        }

        protected virtual void OnItemReplaced(IIdentifiable item) {
            ViewHolder.Replace(item);
        }
        protected virtual void ClearItemViews() {
            ViewHolder.Clear();
        }

        protected override void OnDestroyInternal() {
            // Sets the data source to null before destruction, through the DataContext setter.
            DataContext = null;
            base.OnDestroyInternal();
        }

        public void Reset() {
            // Items covers every created view, including pooled disabled ones, so those are reset
            // too.
            foreach(var r in Items.Select(x=>x.GetComponent<IReusableView>()).Where(x=>x != null))
                r.Reset();
        }
    }

    /// <summary>
    /// ViewModelとViewを紐づけて状態管理を行い、ビューの作成・リサイクルを行う。
    /// </summary>
    public class ItemViewHolder
    {
        /// <summary>
        /// _views holds every created view, _disableViews holds the reusable pool, and _enableViews
        /// maps each shown item to its view. A view is in exactly one of the last two once Enable
        /// or Disable has handled it.
        /// </summary>
        List<GameObject> _views;
        List<GameObject> _disableViews;
        /// <summary>
        /// The keys use the items' own equality, so items that compare equal share one entry.
        /// </summary>
        Dictionary<object, GameObject> _enableViews;
        Func<object, GameObject> _createView;
        /// <summary>
        /// 生成された全てのビュー
        /// </summary>
        public IEnumerable<GameObject> Views => _views;
        public IEnumerable<GameObject> DisabledViews => _disableViews;
        public ItemViewHolder(Func<object, GameObject> createView) {
            _views = new List<GameObject>();
            _disableViews = new List<GameObject>();
            _enableViews = new Dictionary<object, GameObject>();
            _createView = createView;
        }
        /// <summary>
        /// DataContextに対応するビューがあれば返す、ない場合は新規作成して返す。
        /// </summary>
        GameObject GetView(object dataContext) {
            // Destroyed views are filtered out by Unity's null check. The pool is searched first
            // for an exact type match, then for a view whose declared type is a base of the item's
            // type. Example: a pooled view declared for Base misses a Derived item in the first
            // pass and matches it in the second.
            var views = DisabledViews.Where(x=>x != null).ToArray();
            var view = views.FirstOrDefault(x => Predicate(x, dataContext, false));
            if(view == null)
                view = views.FirstOrDefault(x => Predicate(x, dataContext, true));
            if(view == null) {
                // A newly created view goes into _views but not into the pool or the map; Enable
                // records it.
                view = _createView(dataContext);
                if(view != null) {
                    _views.Add(view);
                }
            }
            return view;
        }

        bool Predicate(GameObject x, object dataContext, bool isIncludeSubclass) {
            var target = x.GetComponent<BindingTarget>() as IDataContextType;
            // A view without IDataContextType accepts any item.
            if(target == null) return true;
            if(target.DataContextType == dataContext.GetType()) return true;
            if(isIncludeSubclass && target.DataContextType.IsAssignableFrom(dataContext.GetType())) return true;
            return false;
        }

        /// <summary>
        /// アイテムに紐づいているviewを返す
        /// </summary>
        internal GameObject GetViewByViewModel(object vm) {
            GameObject view = null;
            if(_enableViews.TryGetValue(vm, out view))
                return view;
            return null;
        }
        /// <summary>
        /// idで指定されるviewを返す。
        /// </summary>
        GameObject GetViewById(IIdentifiable vm, out IIdentifiable oldVm) {
            // Linear search by Id over the shown items; the first match wins.
            var oldKey = _enableViews.Keys.OfType<IIdentifiable>().FirstOrDefault(x => x.Id == vm.Id);
            if(oldKey != null) {
                oldVm = oldKey;
                return _enableViews[oldKey];
            } else {
                oldVm = null;
                return null;
            }
        }

        /// <summary>
        /// アイテムに対応するビューを一つ返して有効化する
        /// </summary>
        public GameObject Enable(object item) {
            var view = GetView(item);
            if(view != null) {
                // The view leaves the pool and is mapped to the item before view.Enable receives
                // the item.
                _enableViews[item] = view;
                _disableViews.Remove(view);

                view.Enable(item);
            }
            return view;
        }
        /// <summary>
        /// アイテムに対応するビューを無効化する
        /// </summary>
        public void Disable(object item) {
            var view = GetViewByViewModel(item);
            // Unknown items and views already pooled are ignored, so a repeated Disable does not
            // add the view to the pool twice.
            if(view != null && !_disableViews.Contains(view)) {
                _enableViews.Remove(item);
                _disableViews.Add(view);

                view.Disable();
            }
        }
        /// <summary>
        /// idを持つアイテムを別のアイテムに置き換える
        /// </summary>
        public void Replace(IIdentifiable item) {
            IIdentifiable oldItem;
            var view = GetViewById(item, out oldItem);
            if(view != null) {
                // The view stays where it is: only its map key moves from the old item to the new
                // one before it is re-enabled. If no shown item has the Id, nothing happens.
                _enableViews.Remove(oldItem);
                _enableViews[item] = view;
                view.Enable(item);
            }
        }

        public void ResetIfDataContextChanged(IList newItems) {
            // まず存在していないデータをdisableしていく
            var removedItems = _enableViews.Keys.Except(newItems.Cast<object>()).ToArray();
            foreach(var removedItem in removedItems) {
                GameObject view;
                if(_enableViews.TryGetValue(removedItem, out view)) {
                    _enableViews.Remove(removedItem);
                    _disableViews.Add(view);

                    view.Disable();
                }
            }

            // ビューのないデータを有効化する
            foreach(var newItem in newItems) {
                // Items that already have a view are left alone, so only new items take views from
                // the pool or get new ones.
                var view = GetViewByViewModel(newItem);
                if(view == null) Enable(newItem);
            }
        }

        /// <summary>
        /// すべてのビューを無効化する
        /// </summary>
        public void Clear() {
            // The lists are emptied first so that adding every view afterwards cannot duplicate a
            // view that was already pooled.
            _disableViews.Clear();
            _enableViews.Clear();
            foreach(var view in Views)
                view.Disable();
            _disableViews.AddRange(Views);
        }

        /// <summary>
        /// 無効化されているオブジェクトをすべて削除する。
        /// </summary>
        public void TrimExcess() {
            // Iterates over a copy because the list is modified in the loop. Destroy is deferred
            // by Unity, so the objects remain until the end of the frame.
            var removes = _disableViews.ToArray();
            foreach(var remove in removes) {
                _disableViews.Remove(remove);
                _views.Remove(remove);
                GameObject.Destroy(remove);
            }
        }
    }
}
