/*
 * Copies one stream into another, or gathers a stream's remaining bytes into an array, either
 * synchronously or asynchronously.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace GeneratedCommon.Serialization
{
    public static class StreamExtensions
    {
        public static void CopyTo(this Stream source, Stream destination)
        {
            byte[] buffer = new byte[4096];
            int length;
            // Copies in 4096-byte chunks until Read returns 0, which marks the end of the source.
            while ((length = source.Read(buffer, 0, 4096)) > 0)
            {
                destination.Write(buffer, 0, length);
            }
        }

        public static byte[] ReadToEnd(this Stream source)
        {
            using (var ms = new MemoryStream())
            {
                // Blocks on the async copy, and takes bytes from the source's current position
                // onward.
                source.CopyToAsync(ms).GetAwaiter().GetResult();
                return ms.ToArray();
            }
        }

        public static async ValueTask<byte[]> ReadToEndAsync(this Stream source)
        {
            using (var ms = new MemoryStream())
            {
                await source.CopyToAsync(ms);
                return ms.ToArray();
            }
        }
    }
}
