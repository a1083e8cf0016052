/*
 * File-system-like storage contract: open subfolders, read and write streams, delete, test, move
 * and copy by path, and list files and folders. The local form also reports its base path.
 */
using System.Collections.Generic;
using System.IO;

#nullable enable

namespace WelneLio.Storage
{
    public interface IStorage
    {
        IStorage OpenFolder(string path);
        Stream OpenRead(string path);
        Stream OpenWrite(string path);
        void Delete();
        void Delete(string path);
        bool Exists(string path);
        void Move(string sourceFileName, string destFileName);
        void Copy(string sourceFileName, string destFileName, bool overwrite);
        IEnumerable<string> GetFiles();
        IEnumerable<string> GetFolders();
    }

    public interface ILocalStorage : IStorage
    {
        string BasePath { get; }
    }
}
