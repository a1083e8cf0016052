/*
 * Describes one change to an inventory as a value: an action plus whichever of a single item, an
 * Id, a previous item or reset sequences that action needs. Every constructor chains to the
 * action-only one, so fields a constructor does not set keep their defaults, and the non-generic
 * static class picks the constructor for each kind of change. GetNewItem and GetOldItem each build
 * an Id-keyed dictionary from the reset sequences on their first call and reuse it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace WelneLio.Inventories
{
    /// <summary>
    /// アイテムの変更を表す値。
    /// </summary>
    public struct InventoryItemChangedArg<T>
        : IInventoryItemChangedArg<T>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly InventoryItemChangedAction _Action;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly T _Item;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Identity _Id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IEnumerable<T> _NewItems;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IEnumerable<T> _OldItems;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IEnumerable<T> _AllItems;

        /// <summary>
        /// Null until GetNewItem first runs with NewItems present; after that it holds NewItems
        /// keyed by Id.
        /// </summary>
        private Dictionary<Identity, T> _newItemMap;
        /// <summary>
        /// Null until GetOldItem first runs with OldItems present; after that it holds OldItems
        /// keyed by Id.
        /// </summary>
        private Dictionary<Identity, T> _oldItemMap;


        /// <summary>
        /// 変更状態を取得する。
        /// </summary>
        public readonly InventoryItemChangedAction Action => _Action;

        /// <summary>
        /// 変更アイテムを取得する。
        /// </summary>
        public readonly T Item => _Item;

        /// <summary>
        /// 変更アイテムのIDを取得する。
        /// </summary>
        public readonly Identity Id => _Id;

        /// <summary>
        /// Reset時の新アイテムリストを取得する。
        /// </summary>
        public readonly IEnumerable<T> NewItems => _NewItems;

        /// <summary>
        /// Reset時の前アイテムリストを取得する。
        /// </summary>
        public readonly IEnumerable<T> OldItems => _OldItems;

        /// <summary>
        /// Reset後の全アイテムリストを取得する。
        /// </summary>
        public readonly IEnumerable<T> AllItems => _AllItems;


        /// <summary>
        /// アイテムの状態があった時の値を作成する。
        /// </summary>
        public InventoryItemChangedArg(InventoryItemChangedAction action)
            : this()
        {
            // The this() initializer has already set every field to its default, so each
            // constructor chained here assigns only the fields its action uses, and the rest stay
            // null or default.
            _Action = action;
        }

        /// <summary>
        /// アイテムの状態があった時の値を作成する。
        /// </summary>
        public InventoryItemChangedArg(InventoryItemChangedAction action, T item)
            : this(action)
        {
            _Item = item;
        }

        /// <summary>
        /// アイテムの更新時の値を作成する。
        /// </summary>
        public InventoryItemChangedArg(T item, T oldItem)
            : this(InventoryItemChangedAction.Update)
        {
            _Item = item;
            // The previous item is stored as a one-element OldItems sequence. Readers such as
            // MappedInventory and ItemHolder.Change take it back with OldItems.First().
            _OldItems = new T[] { oldItem };
        }

        /// <summary>
        /// アイテムの状態があった時の値を作成する。
        /// </summary>
        public InventoryItemChangedArg(InventoryItemChangedAction action, Identity id)
            : this(action)
        {
            _Id = id;
        }

        /// <summary>
        /// アイテムの入れ替え時の値を作成する。
        /// </summary>
        public InventoryItemChangedArg(IEnumerable<T> allItems)
            : this(InventoryItemChangedAction.Reset)
        {
            // With only AllItems set, NewItems and OldItems stay null. ToString then prints just
            // the action name, and GetNewItem and GetOldItem return default(T).
            _AllItems = allItems;
        }

        /// <summary>
        /// Also fills NewItems and OldItems. ItemHolder.Change and MappedInventory build resets
        /// through this overload.
        /// </summary>
        internal InventoryItemChangedArg(IEnumerable<T> allItems, IEnumerable<T> newItems, IEnumerable<T> oldItems)
            : this(allItems)
        {
            _NewItems = newItems;
            _OldItems = oldItems;
        }


        /// 変更アイテムの状態を文字列化する。
        /// <returns>変更アイテムの状態を表す文字列</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            // The action name and a space always come first. Any action without a case below adds
            // nothing more.
            sb.Append(Action.ToString() + " ");
            switch (Action)
            {
                case InventoryItemChangedAction.Add:
                case InventoryItemChangedAction.Update:
                    sb.Append("item:" + Item?.ToString());
                    break;
                case InventoryItemChangedAction.Remove:
                    // A removal created from an Identity leaves Item at default. Its text then
                    // falls back to the Id, for example "Remove id:" followed by the Id's own
                    // string.
                    if (Item != null)
                        sb.Append("item:" + Item?.ToString());
                    else
                        sb.Append("id:" + Id.ToString());
                    break;
                case InventoryItemChangedAction.Reset:
                    if (OldItems != null)
                    {
                        sb.Append("oldItems:");
                        foreach (var item in OldItems)
                        {
                            // Every element is followed by a comma, the last one included. Old
                            // items a, b and new item c give "Reset oldItems:a,b,newItems:c,".
                            sb.Append(item);
                            sb.Append(",");
                        }
                    }
                    if (NewItems != null)
                    {
                        sb.Append("newItems:");
                        foreach (var item in NewItems)
                        {
                            sb.Append(item);
                            sb.Append(",");
                        }
                    }
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// ResetValidate時のIDからNewItemを取得する。
        /// </summary>
        /// <param name="id">Identity object.</param>
        /// <returns>The item.</returns>
        public T GetNewItem(Identity id)
        {
            if (NewItems == null)
                return default(T);
            // T carries no IIdentifiable constraint, so the check runs at run time. For any other
            // T, lookups return default(T).
            if (!typeof(IIdentifiable).IsAssignableFrom(typeof(T)))
                return default(T);

            // ToDictionary throws if two items share an Id.
            if (_newItemMap == null)
                _newItemMap = NewItems.ToDictionary(x => ((IIdentifiable)x).Id);

            // An Id that is not in the map gives default(T).
            return _newItemMap.TryGetValue(id, out var item) ? item : default(T);
        }

        /// <summary>
        /// ResetValidate時のIDからOldItemを取得する。
        /// </summary>
        /// <param name="id">Identity object.</param>
        /// <returns>The item.</returns>
        public T GetOldItem(Identity id)
        {
            if (OldItems == null)
                return default(T);
            if (!typeof(IIdentifiable).IsAssignableFrom(typeof(T)))
                return default(T);

            // Built once in the same way as the new-item map. Duplicate Ids in OldItems make
            // ToDictionary throw.
            if (_oldItemMap == null)
                _oldItemMap = OldItems.ToDictionary(x => ((IIdentifiable)x).Id);

            return _oldItemMap.TryGetValue(id, out T item) ? item : default(T);
        }
    }

    /// <summary>
    /// アイテム変更値のビルダクラス。
    /// </summary>
    public static class InventoryItemChangedArg
    {
        /// <summary>
        /// Addのファクトリ。
        /// </summary>
        public static InventoryItemChangedArg<T> Add<T>(T item)
            => new InventoryItemChangedArg<T>(InventoryItemChangedAction.Add, item);

        /// <summary>
        /// Removeのファクトリ。
        /// </summary>
        public static InventoryItemChangedArg<T> Remove<T>(T item)
            => new InventoryItemChangedArg<T>(InventoryItemChangedAction.Remove, item);

        /// <summary>
        /// Removeのファクトリ。
        /// </summary>
        public static InventoryItemChangedArg<T> Remove<T>(Identity id)
            => new InventoryItemChangedArg<T>(InventoryItemChangedAction.Remove, id);

        /// <summary>
        /// Updateのファクトリ。
        /// </summary>
        public static InventoryItemChangedArg<T> Update<T>(T item)
            => new InventoryItemChangedArg<T>(InventoryItemChangedAction.Update, item);

        /// <summary>
        /// Updateのファクトリ。前状態を指定する。
        /// </summary>
        public static InventoryItemChangedArg<T> Update<T>(T item, T oldItem)
            => new InventoryItemChangedArg<T>(item, oldItem);

        /// <summary>
        /// Resetのファクトリ。
        /// </summary>
        public static InventoryItemChangedArg<T> Reset<T>(IEnumerable<T> allItems)
            => new InventoryItemChangedArg<T>(allItems);

        /// <summary>
        /// Serverで使用するResetのファクトリ。
        /// </summary>
        internal static InventoryItemChangedArg<T> Reset<T>(IEnumerable<T> allItems, IEnumerable<T> newItems, IEnumerable<T> oldItems)
            => new InventoryItemChangedArg<T>(allItems, newItems, oldItems);
    }
}
