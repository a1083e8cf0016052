/*
 * Carries per-property sync data. A response exposes its Items, and the extension methods read
 * them from one response or flatten them across many in sequence order. SyncDataItem and
 * SyncDifferenceItem each pair a property name with an untyped payload. SyncNotification ties a
 * property name to a set of disposables that are released together.
 */
using GeneratedCommon.Common;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GeneratedCommon.Repository
{
    public static class SyncDifferenceExtensions
    {
        public static IEnumerable<SyncDifferenceItem> GetSyncDifferenceItems(this ISyncDifferenceResponse x) => x.Items;
        /// <summary>
        /// SelectMany is deferred, so the responses' Items are read again each time the result is
        /// enumerated.
        /// </summary>
        public static IEnumerable<SyncDifferenceItem> GetSyncDifferenceItems<T>(this IEnumerable<T> x) where T : ISyncDifferenceResponse => x.SelectMany(y => y.Items);

        public static IEnumerable<SyncDataItem> GetSyncDataItems(this ISyncDataResponse x) => x.Items;
        public static IEnumerable<SyncDataItem> GetSyncDataItems<T>(this IEnumerable<T> x) where T : ISyncDataResponse => x.SelectMany(y => y.Items);
    }

    public readonly struct SyncDataItem
    {
        public string PropertyName { get; }
        public object Item { get; }

        public SyncDataItem(string propertyName, object item)
        {
            PropertyName = propertyName;
            Item = item;
        }
    }

    public readonly struct SyncDifferenceItem
    {
        readonly string _name;
        readonly object _diff;

        public string PropertyName => _name;
        public object Difference => _diff;

        public SyncDifferenceItem(string propertyName, object difference)
        {
            _name = propertyName;
            _diff = difference;
        }
    }

    public readonly struct SyncNotification : System.IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] readonly string _name;
        readonly ActionDisposable[] _disposables;

        public string PropertyName => _name;

        public SyncNotification(string propertyName, ActionDisposable[] disposables)
        {
            _name = propertyName;
            _disposables = disposables;
        }

        public void Dispose()
        {
            // Entries are disposed in array order. Nothing records a prior call, so each Dispose
            // call disposes every entry again.
            for (int i = 0; i < _disposables.Length; i++)
            {
                _disposables[i].Dispose();
            }
        }
    }
}
