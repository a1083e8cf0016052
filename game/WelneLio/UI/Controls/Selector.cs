/*
 * Adds selection and item events to an ItemsControl. When an item view is created, its collider is
 * enabled and its click, hold and toggle events are wired to handlers. A click becomes either a
 * double click, or an ItemClicked event followed by a selection update that follows SelectionMode.
 * The selection is a lazily created observable collection; its change handler checks each added
 * item against ItemsSource and raises SelectionChanged. Item removals, replacements, resets and
 * view clears remove entries from the selection or clear it.
 */
namespace WelneLio.UI.Controls
{
    using GeneratedCommon.Data;

    using WelneLio.Inventories;

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Reactive.Subjects;

    using UnityEngine;

    public abstract class Selector : ItemsControl
    {
        /// <summary>
        /// The largest gap allowed between two clicks on the same view for them to count as a
        /// double click.
        /// </summary>
        private const int DoubleClickThresholdmilliSec = 500;

        [SerializeField]
        private ItemsSelectionMode _selectionMode;

        /// <summary>
        /// 選択モードを設定、取得します
        /// </summary>
        public ItemsSelectionMode SelectionMode
        {
            get { return this._selectionMode; }
            set { this._selectionMode = value; }
        }

        [SerializeField]
        private bool _isHoldEnabled = false;

        [SerializeField]
        private bool _isDoubleClickEnabled = false;

        Subject<SelectionChangedEventPattern> _SelectionChanged = new();

        /// <summary>
        /// 選択が変更された時に発生する
        /// </summary>
        public IObservable<SelectionChangedEventPattern> SelectionChanged => this._SelectionChanged;

        /// <summary>
        /// 選択されているアイテムを取得、設定する
        /// ItemsSource以外のアイテムを設定しようとした場合、例外を発生させます
        /// 複数選択可能時、SelectedItemsの先頭を取得、設定する。
        /// </summary>
        public object SelectedItem
        {
            get
            {
                // With multiple selection this is the first entry; for a selection of [a, b] the
                // getter returns a.
                return SelectedItems.Count == 0 ? null : SelectedItems[0];
            }
            set
            {
                // Reading SelectedItem creates the collection if needed, so RemoveAll below never
                // finds it null. Setting the current first item again changes nothing and raises
                // no event.
                if (SelectedItem != null && SelectedItem.Equals(value)) return;

                if (value == null)
                {
                    this._selectedItems.RemoveAll();
                }
                else
                {
                    // The check runs before anything changes, so a rejected value leaves the
                    // selection as it was.
                    if (!ItemsSource.Contains(value)) throw new ArgumentException("Selected value does not contain ItemsSource.");

                    // Replacing index 0 keeps any other selected items in multiple mode.
                    if (SelectedItems.Count > 0)
                        SelectedItems[0] = value;
                    else
                        SelectedItems.Add(value);
                }
            }
        }

        RangeObservableCollection<object> _selectedItems;

        /// <summary>
        /// 選択された項目を取得する
        /// </summary>
        public IList SelectedItems {
            get
            {
                if (this._selectedItems == null)
                {
                    this._selectedItems = new RangeObservableCollection<object>();
                    // Every later change to the collection goes through
                    // SelectedItems_CollectionChanged, and so raises SelectionChanged.
                    this._selectedItems.CollectionChanged += this.SelectedItems_CollectionChanged;
                }

                return this._selectedItems;
            }

            
        }

        protected override void OnDestroyInternal()
        {
            if (this._selectedItems != null)
            {
                // The handler is only unhooked if the collection was ever created.
                this._selectedItems.CollectionChanged -= this.SelectedItems_CollectionChanged;
            }

            base.OnDestroyInternal();
        }

        protected override void OnItemsChanged()
        {
            // The selection is cleared before the base class handles the new items.
            SelectedItems.Clear();
            base.OnItemsChanged();
        }

        protected override void OnItemRemoved(object item)
        {
            base.OnItemRemoved(item);

            if (this._selectedItems == null) return;

            var removeIndex = this._selectedItems.IndexOf(item);
            if (removeIndex >= 0) this._selectedItems.RemoveAt(removeIndex);
        }

        protected override void OnItemReplaced(IIdentifiable item)
        {
            base.OnItemReplaced(item);

            if (this._selectedItems == null) return;

            // Matched by Id, so the selected entry is found whether or not it is the same object
            // as item. It is dropped, not swapped for the replacement.
            var oldItem = this._selectedItems.OfType<IIdentifiable>().FirstOrDefault(x => x.Id == item.Id);
            if (oldItem == null) return;

            var index = this._selectedItems.IndexOf(oldItem);
            if (index >= 0) this._selectedItems.RemoveAt(index);
        }

        protected override void ClearItemViews()
        {
            // The null-conditional covers a selection that was never created.
            this._selectedItems?.RemoveAll();
            base.ClearItemViews();
        }

        Subject<ViewCreatedEventPattern> _ViewCreated = new();
        public IObservable<ViewCreatedEventPattern> ViewCreated => this._ViewCreated;
        Subject<ItemEventPattern> _ItemClicked = new();

        public IObservable<ItemEventPattern> ItemClicked => this._ItemClicked;

        Subject<ItemEventPattern> _ItemHeld = new();

        public IObservable<ItemEventPattern> ItemHeld => this._ItemHeld;

        Subject<ItemEventPattern> _itemDoubleClicked = new();

        public IObservable<ItemEventPattern> ItemDoubleClicked => this._itemDoubleClicked;

        /// <summary>
        /// Prefab.Clone後に呼ばれる。このタイミングでイベント登録すること。
        /// </summary>
        /// <param name="go"></param>
        protected override void OnViewCreated(GameObject go)
        {
            if (go == null) return;
            // Raised for every non-null view, whether or not the wiring below runs.
            this._ViewCreated.OnNext(new ViewCreatedEventPattern(this, go));

            // Collider有効化
            if (IsItemColliderEnabled)
            {
                // Every MonoBehaviour on the root object is inspected. Each one looks up the same
                // GameObject's Collider, so the collider is enabled once per component.
                var views = go.GetComponents<MonoBehaviour>();
                foreach (var view in views)
                {
                    var colider = view.GetComponent<Collider>();
                    if (colider != null) colider.enabled = true;

                    if (view is IView iview)
                    {
                        if (view is IBindingTarget vtarget)
                        {
                            // With hold enabled, ShortClick drives clicks and Hold drives
                            // ItemHeld. Otherwise plain Click drives clicks, and this view never
                            // raises ItemHeld.
                            if (this._isHoldEnabled)
                            {
                                iview.ShortClick.Subscribe((args) => this.OnItemViewClick(args.Sender as IBindingTarget));
                                iview.Hold.Subscribe((args) => this.OnItemViewHeld(args.Sender as IBindingTarget));
                            }
                            else iview.Click.Subscribe((args) => this.OnItemViewClick(args.Sender as IBindingTarget));

                        }

                        // In single mode, clicking a toggle view switches every other toggle among
                        // the item views off. The clicked toggle is left as it set itself.
                        if (this.SelectionMode == ItemsSelectionMode.Single && view is IToggleContent toggle) iview.Click.Subscribe((args) =>
                        {
                            foreach (var t in Toggles)
                            {
                                if (toggle != t) t.IsOn = false;
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Collects the IToggleContent of each current item view, skipping views that have none.
        /// </summary>
        IEnumerable<IToggleContent> Toggles => this.Items.Select(v => v.GetComponent<IToggleContent>()).Where(x => x != null);

        /// <summary>
        /// A subclass can return false to skip collider enabling and all event wiring for item
        /// views.
        /// </summary>
        protected virtual bool IsItemColliderEnabled => true;

        /// <summary>
        /// ViewにHoldActionがあったときに実行される
        /// </summary>
        /// <param name="bt"></param>
        private void OnItemViewHeld(IBindingTarget bt)
        {
            // Views with no bound data are ignored.
            var dc = bt.DataContext;
            if (dc == null) return;

            // Unlike ItemClicked, the sender of ItemHeld is this selector, not the view.
            this._ItemHeld.OnNext(new ItemEventPattern(this, dc));
        }

        /// <summary>
        /// MinValue ensures the first click never looks like the second half of a double click.
        /// </summary>
        DateTime _lastClickedTime = DateTime.MinValue;

        IBindingTarget _lastClickedTarget = null;

        /// <summary>
        /// ViewにClickイベントがあったときに実行される
        /// </summary>
        /// <param name="bt"></param>
        private void OnItemViewClick(IBindingTarget bt)
        {
            var dc = bt.DataContext;
            if (dc == null) return;

            if (this._isDoubleClickEnabled)
            {
                var time = DateTime.Now - this._lastClickedTime;
                // Example: clicks on the same view at 0 ms and 300 ms raise ItemClicked, then
                // ItemDoubleClicked. Clicks at 0 ms and 600 ms, or on two different views, each
                // raise ItemClicked.
                if (time.TotalMilliseconds < DoubleClickThresholdmilliSec && this._lastClickedTarget == bt)
                {
                    this._itemDoubleClicked.OnNext(new ItemEventPattern(bt, dc));
                    // Resetting the time makes a third quick click start a new pair instead of
                    // raising another double click.
                    this._lastClickedTime = DateTime.MinValue;

                    // A double click skips ItemClicked and the selection update, so the selection
                    // stays as the first click left it.
                    return;
                }
            }
            // The sender is the clicked view; ViewResultExtensions casts it to IViewResult.
            this._ItemClicked.OnNext(new ItemEventPattern(bt, dc));

            // 全てのイベントを通過して初めて選択を反映させる。
            this._lastClickedTime = DateTime.Now;
            this._lastClickedTarget = bt;
            switch (SelectionMode)
            {
                case ItemsSelectionMode.None:
                    break;

                case ItemsSelectionMode.Single:
                    this.SelectedItem = dc;
                    break;

                case ItemsSelectionMode.Multiple:
                    // Multiple mode toggles membership, so clicking a selected item again
                    // deselects it.
                    if (this.SelectedItems.Contains(dc)) this.SelectedItems.Remove(dc);
                    else this.SelectedItems.Add(dc);
                    break;

                default:
                    break;
            }

            // Observableリストはクリックされたアイテムを記録する
            if (this.ItemsSource is ISelectableCollection list)
            {
                // Recorded for every click that gets this far, including in None mode.
                list.SelectedItem = bt.DataContext;
            }
        }

        /// <summary>
        /// SelectedItemsの変更を監視します。
        /// 抜き出された場合、SelectionChangedを発火させます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // 書き出されたものがItemsSourceに存在するかを確認
            if (e.NewItems != null)
            {
                // NewItems is null for removals and resets, which skip this check.
                foreach (var newItem in e.NewItems)
                {
                    if (!ItemsSource.Contains(newItem))
                    {
                        throw new ArgumentException("Selected value does not contain ItemsSource.");
                    }
                }
            }

            // 選択が変わったよ
            this._SelectionChanged.OnNext(new SelectionChangedEventPattern(this, e.NewItems, e.OldItems));
        }
    }
}
