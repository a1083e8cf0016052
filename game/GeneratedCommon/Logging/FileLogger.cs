/*
 * Appends log lines to the file at path plus ".log". Each line is the level name, a space, the
 * message and a newline, in UTF-8, flushed under a lock on the stream.
 */
using System;
using System.IO;

namespace GeneratedCommon.Logging
{
    public class FileLogger : ILogger, IDisposable
    {
        private readonly FileStream _writer;

        public FileLogger(string path)
        {
            // OpenOrCreate keeps existing content, and seeking to the end makes new lines follow
            // it. FileShare.Read lets others read the file while it is open.
            _writer = File.Open(path + ".log", FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);
            _writer.Seek(0, SeekOrigin.End);
        }

        public void Log(LogLevel level, string message)
        {
            lock (_writer)
            {
                var bytes = System.Text.Encoding.UTF8.GetBytes(level.ToString() + " " + message + Environment.NewLine);
                _writer.Write(bytes, 0, bytes.Length);
                Flush(_writer);
            }
        }

        protected virtual void Flush(FileStream writer) => writer.Flush();

        public void Dispose() => _writer.Dispose();
    }
}
