/*
 * Routes log lines into separate files, one per pair of level and key. The key is the message text
 * before its first space, and only the rest of the text is written. Log splits the message, and
 * GetWriter finds or opens the stream under a lock on the shared map. The write and flush then
 * happen under a lock on that stream alone, so different files can be written at the same time.
 * Dispose closes every stream opened so far.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace GeneratedCommon.Logging
{
    public class FilteredFileLogger : ILogger, IDisposable
    {
        private readonly string _path;
        private Dictionary<LogLevel, Dictionary<string, FileStream>> _writers = new Dictionary<LogLevel, Dictionary<string, FileStream>>();

        public FilteredFileLogger(string path)
        {
            _path = path;
        }

        public void Log(LogLevel level, string message)
        {
            var m = SplitMessage(message);
            var stream = GetWriter(level, m.Key);
            var bytes = System.Text.Encoding.UTF8.GetBytes(m.Body + Environment.NewLine);
            lock (stream)
            {
                stream.Write(bytes, 0, bytes.Length);
                Flush(stream);
            }
        }

        protected virtual void Flush(FileStream writer)
        {
            writer.Flush();
        }

        struct Message
        {
            public string Key;
            public string Body;
        }

        private Message SplitMessage(string message)
        {
            // Counts the characters before the first space. Example: "Net connected" gives 3, so
            // the key is "Net" and the body is "connected". A message that starts with a space
            // gives key "", which shares the file used by keyless messages.
            var key = message.TakeWhile(c => c != ' ').Count();
            // With no space at all, including an empty message, the whole text becomes the body
            // and there is no key.
            if (key == message.Length)
                return new Message {Key = null, Body = message};
            
            return new Message
            {
                Key = message.Substring(0, key),
                Body = message.Substring(key + 1)
            };
        }

        private FileStream GetWriter(LogLevel level, string key)
        {
            if (key == null) key = string.Empty;

            lock (_writers)
            {
                if (!_writers.TryGetValue(level, out var dict))
                {
                    dict = new Dictionary<string, FileStream>();
                    _writers[level] = dict;
                }
                
                if (!dict.TryGetValue(key, out var stream))
                {
                    // Example: path "game", a level whose name is Info and key "Net" give
                    // "game.Info.Net.log"; an empty key gives "game.Info..log".
                    var name = _path + "." + level.ToString() + "." + key + ".log";
                    stream = File.Open(name, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);
                    stream.Seek(0, SeekOrigin.End);
                    dict[key] = stream;
                }
                
                return stream;
            }
        }

        public void Dispose()
        {
            lock (_writers)
            {
                foreach (var dict in _writers.Values)
                foreach (var stream in dict.Values)
                    stream.Dispose();
            }
        }
    }
}
