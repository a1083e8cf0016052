/*
 * Caches a value in storage at localPath, with a companion ".version" file recording which version
 * the data belongs to. GetAsync first either wipes both files (noCache) or checks the version,
 * which deletes stale data and writes the new version. It then reads the data file if one exists,
 * and otherwise calls the loader and writes its result. The read is held in _task, so an instance
 * returns the same result for its whole life, and a loader or write failure clears both files
 * before the error is rethrown wrapped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Serialization;
using SystemAsync;

namespace WelneLio.Storage
{
    public class LocalCache<T>
    {
        private readonly IStorage _storage;
        private readonly string _localPath;
        private readonly AsyncFunc<string, T> _loader;
        private readonly ISerializerFactory _serializer;
        private readonly Action<T> _onDeserialize;

        private const string versionPostfix = ".version";
        private Task<T> _task = null;
        
        public LocalCache(AsyncFunc<string, T> loader, IStorage storage, ISerializerFactory serializer, Action<T> onDeserialize, string localPath)
        {
            _loader = loader;
            _storage = storage;
            _serializer = serializer;
            _onDeserialize = onDeserialize;
            _localPath = localPath;
        }
        
        public void CheckVersion(string version)
        {
            var path = _localPath + versionPostfix;
            CheckVersion(version, path);
        }

        public void CheckVersion(string version, string path)
        {
            try
            {
                // The cached data counts as current only if the version file exists, the requested
                // version is non-empty and the two match; any read error falls through and is
                // treated as stale.
                if (_storage.Exists(path) && !string.IsNullOrEmpty(version))
                {
                    var localVersion = _storage.ReadString(path);
                    if (localVersion == version) return;
                }
            }
            catch
            {
                // ignored
            }

            // For example, if "3" is stored and "4" is requested, the data file is deleted and "4"
            // is written as the new version.
            if (_storage.Exists(_localPath))
            {
                _storage.Delete(_localPath);
            }
            
            _storage.Write(path, version);
        }

        public void Clear()
        {
            if(_storage.Exists(_localPath)) _storage.Delete(_localPath);
            var versionPath = _localPath + versionPostfix;
            if(_storage.Exists(versionPath)) _storage.Delete(versionPath);
        }

        public async Task<T> GetAsync(string version, bool noCache, CancellationToken ct = default)
        {
            if (noCache) Clear(); else CheckVersion(version);
            return await GetAsync(version,ct);
        }
        
        public async Task<T> GetAsync(string version, CancellationToken ct = default)
        {
            // Only the first call's version and token are used; later calls on the same instance
            // get that same task whatever version they pass.
            if(_task == null) _task = GetAsyncInternal(version, ct);
            return await _task;
        }

        private async Task<T> GetAsyncInternal(string version, CancellationToken ct)
        {
            if (_storage.Exists(_localPath))
            {
                try
                {
                    using (var s = _storage.OpenRead(_localPath))
                    {
                        var data = _serializer.Deserialize<T>(s);
                        // The callback runs on both the storage path and the loader path.
                        _onDeserialize?.Invoke(data);
                        return data;
                    }
                }
                catch 
                {
                    // ignored. ssd含めstorageのreadに失敗した場合、loaderにいく
                }
            }
            
            try
            {
                var data = await _loader(version, ct);
                _onDeserialize?.Invoke(data);
                
                // onDeserialize runs before Serialize, so any change it makes to data is included
                // in what is stored.
                using (var s = _storage.OpenWrite(_localPath))
                {
                    _serializer.Serialize(data, s);
                }
                
                return data;
            }
            catch(Exception e)
            {
                // Removing the version file as well means the next attempt will not treat a partly
                // written data file as current.
                Clear();
                throw new System.AggregateException("GetAsyncInternal has Exception Version:" + version + " localPath:" + _localPath, e);
            }
        }
    }
}
