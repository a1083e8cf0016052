using System.IO;
using System.Text;

#nullable enable

namespace WelneLio.Storage
{
    /// <summary>
    /// Whole-file text reads and writes in UTF-8.
    /// </summary>
    public static class StorageExtensions
    {
        public static string ReadString(this IStorage storage, string path)
        {
            using (var reader = new StreamReader(storage.OpenRead(path), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        public static void Write(this IStorage storage, string path, string value)
        {
            using (var writer = new StreamWriter(storage.OpenWrite(path), new UTF8Encoding(false)))
                writer.Write(value);
        }
    }
}
