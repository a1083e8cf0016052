/*
 * Holds items in memory keyed by Id for lookups, filled either from a fixed array or from a
 * LocalCache that reads and writes storage under a version check. Load starts one load task per
 * version and lets later callers for that version await the same task. A finished load replaces
 * the lookup table and Items. ClearStorage removes the stored files only, while ClearMemory
 * cancels any pending load and drops the in-memory data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Collections;
using GeneratedCommon.Serialization;
using GeneratedCommon.Tasks;
using WelneLio.Inventories;
using SystemAsync;

namespace WelneLio.Storage
{
    public class CacheManager<T> : IInventory<T> where T : class, IIdentifiable
    {
        private readonly IStorage _storage;
        private readonly string _localPath;
        private readonly AsyncFunc<string, T[]> _getAsync;
        private CompactDictionary<Identity, T, IdEqualityComparer> _table;
        private Task _loadTask;
        private CancellationTokenSource _loadTaskCts;
        private string _loadedVersion;

        public CacheManager(T[] data)
        {
            // The version and token are ignored, and with no storage set ClearStorage does
            // nothing.
            _getAsync = (_1, _2) => Task.FromResult(data);
        }

        public CacheManager(AsyncFunc<string, T[]> loader, ISerializerFactory serializer, Action<T[]> onDeserialize, IStorage storage, string localPath)
        {
            _storage = storage;
            _localPath = localPath;

            // A new LocalCache is made for each load, so its per-instance task memo never carries
            // over between loads; noCache is false, so the stored version is checked before any
            // read.
            _getAsync = (version, ct) => new LocalCache<T[]>(loader, _storage, serializer, onDeserialize, _localPath).GetAsync(version, false, ct);
        }

        public T GetItem(Identity id) => TryGetItem(id, out var item) ? item : default(T);
        public T GetItem(int id) => GetItem(IdentityExtensions.ToIdentity(id));

        public bool TryGetItem(Identity id, out T item)
        {
            item = null;
            // The IsNull check comes first, so a table that was never loaded reports "not found"
            // instead of being searched.
            return !_table.IsNull && _table.TryGet(id, out item);
        }

        public IEnumerable<T> Items { get; private set; }

        public async Task Load(string version, CancellationToken ct = default(CancellationToken))
        {
            // A different version cancels the in-flight load and forces a new one; the same
            // version reuses the existing task.
            if (version != _loadedVersion)
            {
                _loadTaskCts?.Cancel();
                _loadTask = null;
            }
            
            if (_loadTask == null)
            {
                _loadTaskCts = ct.ToCancellationTokenSourceOneWay();
                _loadTask = LoadInternalAsync(version, _loadTaskCts.Token);
                _loadedVersion = version;
            }

            Exception exception = null;
            var task = _loadTask;
            try
            {
                await task;
            }
            catch (Exception e)
            {
                // State is reset only if no newer Load has replaced the task, so a failed old load
                // cannot wipe a newer one's bookkeeping.
                if (_loadTask == task)
                {
                    _loadTask = null;
                    _loadedVersion = null;
                }
                exception = e;
            }
            if( exception != null ) {
                // Every failure, including cancellation, reaches the caller wrapped together with
                // the version and path.
                throw new System.AggregateException("Load has Exception version:"+version+" localPath:"+_localPath, exception);
            }
        }

        private async Task LoadInternalAsync(string version, CancellationToken ct)
        {
            var data = await _getAsync(version, ct);
            // Checked after the fetch so that a cancelled load never replaces the table or Items.
            ct.ThrowIfCancellationRequested();
            
            _table = new CompactDictionary<Identity, T, IdEqualityComparer>(data.Select(x => new KeyValuePair<Identity, T>(x.Id, x)));
            Items = data;
        }

        /// <summary>
        /// ストレージ上のキャッシュファイルを削除します。メモリ上には残ります
        /// </summary>
        public void ClearStorage()
        {
            if (_storage == null) return;
            var cache = new LocalCache<T[]>(null, _storage, null, null, _localPath);
            cache.Clear();
        }

        /// <summary>
        /// Viewに紐づいたメモリのデータを削除する。ストレージ上には残るので、再度Load()するとデータを取得できます。
        /// </summary>
        public void ClearMemory()
        {
            _loadTaskCts?.Cancel();
            _loadTaskCts = null;
            Items = null;
            _table = new CompactDictionary<Identity, T, IdEqualityComparer>();
            _loadTask = null;
            _loadedVersion = null;
        }
    }
}
