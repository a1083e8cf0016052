/*
 * Stream over a MemoryStream that mirrors one PlayerPrefs string entry. The constructor decodes
 * the stored base64 value into memory, every read, write and seek works only on that buffer, and
 * Flush encodes the whole buffer back into the entry. Disposing the stream flushes it, so data
 * written and then disposed is saved, while data never flushed or disposed is lost. Every flush
 * rewrites the full value, not just the changed bytes.
 */
using System;
using System.IO;
using UnityEngine;

namespace WelneLio.Storage
{
    public class PlayerPrefsStream : Stream
    {
        /// <summary>
        /// PlayerPrefs key that holds this stream's contents.
        /// </summary>
        string Key;
        /// <summary>
        /// In-memory copy of the data; everything works on it between load and save.
        /// </summary>
        MemoryStream Stream;

        public PlayerPrefsStream(string key)
        {
            this.Key = key;
            this.Load();
        }

        void Load()
        {
            // A fresh buffer is always made, so a missing key yields an empty, writable stream.
            this.Stream = new MemoryStream();
            if (PlayerPrefs.HasKey(this.Key))
            {
                string base64 = PlayerPrefs.GetString(this.Key);
                // A stored value that is not valid base64 makes FromBase64String throw
                // FormatException in the constructor.
                byte[] bytes = Convert.FromBase64String(base64);
                this.Stream.Write(bytes, 0, bytes.Length);
                // Writing the bytes leaves Position at the end, so it is reset for reads to start
                // at the first byte.
                this.Stream.Position = 0;
            }
        }

        void Save()
        {
            // ToArray copies the whole buffer whatever Position is; the bytes {1,2,3} are stored
            // as "AQID".
            byte[] bytes = this.Stream.ToArray();
            var base64 = Convert.ToBase64String(bytes);

            try
            {
                PlayerPrefs.SetString(this.Key, base64);
            }
            catch (Exception ex)
            {
                // A failing SetString is only logged, so Flush and Dispose return normally even
                // when nothing was saved.
                Debug.Log(ex.ToString());
            }
        }

        public override bool CanRead { get { return this.Stream.CanRead; } }
       
        public override bool CanSeek { get { return this.Stream.CanSeek; } }
       
        public override bool CanWrite { get { return this.Stream.CanWrite; } }

        /// <summary>
        /// Flush persists the data; disposing the stream flushes it.
        /// </summary>
        public override void Flush()
        {
            this.Stream.Flush();
            this.Save();
        }

        protected override void Dispose(bool disposing)
        {
            // Saves only on an explicit Dispose, not from a finalizer, where disposing is false.
            if (disposing) this.Flush();
            base.Dispose(disposing);
        }

        public override long Length { get { return this.Stream.Length; } }

        public override long Position
        {
            get
            {
                return this.Stream.Position;
            }
            set
            {
                this.Stream.Position = value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return this.Stream.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return this.Stream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            // A shorter length cuts off data; the next Flush stores only what remains.
            this.Stream.SetLength(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            this.Stream.Write(buffer, offset, count);
        }
    }
}
