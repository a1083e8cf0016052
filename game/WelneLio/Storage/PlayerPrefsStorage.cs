/*
 * Stores each file as one PlayerPrefs entry whose key is the base path and the file path joined
 * with '_'. Folders are just longer key prefixes made by OpenFolder, and reads and writes go
 * through a PlayerPrefsStream on that key. Listing returns nothing, the parameterless Delete does
 * nothing, and Move and Copy throw NotImplementedException.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace WelneLio.Storage
{
    public class PlayerPrefsStorage : ILocalStorage
    {
        public string BasePath { get; }

        public PlayerPrefsStorage(string basePath)
        {
            this.BasePath = basePath;
        }

        string CombineWithBasePath(string path)
        {
            // BasePath "save" and path "slot1" give the key "save_slot1"; after
            // OpenFolder("data"), "slot1" gives "save_data_slot1".
            return this.BasePath + "_" + path;
        }

        public IStorage OpenFolder(string path)
        {
            var p = this.CombineWithBasePath(path);
            return new PlayerPrefsStorage(p);
        }

        public void Delete()
        {
        }

        public void Delete(string path)
        {
            PlayerPrefs.DeleteKey(this.CombineWithBasePath(path));
        }

        public bool Exists(string path)
        {
            return PlayerPrefs.HasKey(this.CombineWithBasePath(path));
        }

        public Stream OpenRead(string path)
        {
            // The stream reads any stored value at once, and a missing key gives an empty stream.
            return new PlayerPrefsStream(this.CombineWithBasePath(path));
        }

        public Stream OpenWrite(string path)
        {
            // The key is deleted first so the new stream starts empty rather than with the old
            // value loaded; nothing is stored again until the stream is flushed.
            this.Delete(path);
            return new PlayerPrefsStream(this.CombineWithBasePath(path));
        }

        public IEnumerable<string> GetFiles()
        {
            return Enumerable.Empty<string>();
        }
        public IEnumerable<string> GetFolders()
        {
            return Enumerable.Empty<string>();
        }

        public void Move(string sourceFileName, string destFileName)
        {
            throw new System.NotImplementedException();
        }

        public void Copy(string sourceFileName, string destFileName, bool overwrite)
        {
            throw new System.NotImplementedException();
        }       
    }
}
