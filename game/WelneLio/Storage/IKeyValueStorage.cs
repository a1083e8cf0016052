using System.Collections.Generic;

namespace WelneLio.Storage
{
    /// <summary>
    /// String storage keyed by string, with read, write, delete and key enumeration.
    /// </summary>
    public interface IKeyValueStorage
    {
        string Read(string key);
        void Write(string key, string value);
        void Delete(string key);
        IEnumerable<string> Keys { get; }
    }
}
