using System.IO;
using WelneLio.Storage;
using GeneratedCommon;

namespace WelneLio.Loader
{
    public static class ResourceInfoExtensions
    {
        public static string ToFolderPath (this IResourceInfo resourceInfo) {
            var fileName = Path.GetFileName (resourceInfo.Url);
            // Query strings are cut from the URL's last segment, e.g. "a/b.bin?v=2" gives "b.bin".
            var queryIndex = fileName.IndexOf ('?');
            if (queryIndex < 0) return fileName;
            return fileName.Remove (queryIndex);
        }

        public static string ToFilePath(this IResourceInfo resourceInfo)
        {
            // Cache file lives in a folder named after the URL file, named by hash, e.g.
            // "b.bin/<hash>.cache".
            var fileName = resourceInfo.Hash + ".cache";
            var filePath = Path.Combine(resourceInfo.ToFolderPath(), fileName);
            return filePath;
        }

        public static bool IsCached(this IResourceInfo info, IStorage storage)
        {
            return storage.Exists(info.ToFilePath());
        }
    }
}
