using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game
{
    /// <summary>
    /// One kind of save data in a storage: serialized with the factory, optionally compressed, and
    /// AES-encrypted when a key is given (a null key stores plain bytes).
    /// </summary>
    public class SaveDataStorage<T> where T : class
    {
        protected IStorage Storage { get; }
        private readonly ISerializerFactory _serializer;
        private readonly byte[] _key;
        private readonly bool _compress;

        public SaveDataStorage(IStorage storage, ISerializerFactory serializer, string aesKey, bool compress)
        {
            Storage = storage;
            _serializer = serializer;
            // AES-256 takes 32 bytes: the key string's SHA-256 hash.
            _key = aesKey == null ? null : SHA256.HashData(Encoding.UTF8.GetBytes(aesKey));
            _compress = compress;
        }

        /// <summary>Null when nothing is stored under the path.</summary>
        protected T LoadStorage(string path)
        {
            if (!Storage.Exists(path)) return null;
            using var stream = Storage.OpenRead(path);
            var data = new MemoryStream();
            stream.CopyTo(data);
            return DeserializeStorage(data.ToArray());
        }

        protected void SaveStorage(string path, T data)
        {
            var bytes = SerializeStorage(data);
            using var stream = Storage.OpenWrite(path);
            stream.Write(bytes, 0, bytes.Length);
        }

        protected void DeleteStorage(string path) => Storage.Delete(path);

        protected byte[] SerializeStorage(T data)
        {
            var bytes = _serializer.SerializeToBytes(data);
            if (_compress)
            {
                var packed = new MemoryStream();
                using (var gzip = new GZipStream(packed, CompressionLevel.Optimal)) gzip.Write(bytes, 0, bytes.Length);
                bytes = packed.ToArray();
            }
            if (_key == null) return bytes;
            // A fresh IV per save, written in front of the cipher text.
            using var aes = Aes.Create();
            aes.Key = _key;
            var iv = aes.IV;
            var cipher = aes.EncryptCbc(bytes, iv);
            var result = new byte[iv.Length + cipher.Length];
            iv.CopyTo(result, 0);
            cipher.CopyTo(result, iv.Length);
            return result;
        }

        /// <summary>Data saved with another key fails to decrypt and throws.</summary>
        protected T DeserializeStorage(byte[] data)
        {
            if (_key != null)
            {
                using var aes = Aes.Create();
                aes.Key = _key;
                data = aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16));
            }
            if (_compress)
            {
                var plain = new MemoryStream();
                using (var gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress)) gzip.CopyTo(plain);
                data = plain.ToArray();
            }
            return _serializer.DeserializeFromBytes<T>(data);
        }
    }
}
