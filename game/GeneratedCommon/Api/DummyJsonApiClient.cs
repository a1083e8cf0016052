/*
 * Serves canned POST responses read from one or more JSON texts, and falls back to the wrapped
 * client for method names that have no entry. On first use, the texts are scanned by a small
 * character state machine. It pairs the string of each object's "key" property with the raw text
 * of a later property in that object. Each raw text is kept in a DummyRecord. When asked, the
 * record deserializes the text on the thread pool into the type registered under the method name
 * plus "Response". GetDummy offers a blocking form of the same lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Json;
using NotSupportedException = System.NotSupportedException;
using FormatException = System.FormatException;

#nullable enable

namespace GeneratedCommon.Api
{
    public class DummyJsonApiClient : RecursiveApiClient
    {
        /// <summary>
        /// Raw JSON texts given to the constructor; they are parsed lazily by the first
        /// PostInternal or GetDummy call.
        /// </summary>
        private readonly string[] _dummySources;
        /// <summary>
        /// Maps each "key" string to its record; null until the first call, then filled by
        /// AddDummySource.
        /// </summary>
        private Dictionary<string, DummyRecord>? _dummyData;
        private Task? _dummyLoading;

        public DummyJsonApiClient(string json, ApiClientBase? inner = null) : base(inner)
        {
            _dummySources = new[] { json };
        }

        public DummyJsonApiClient(IEnumerable<string> jsons, ApiClientBase? inner = null) : base(inner)
        {
            _dummySources = jsons.ToArray();
        }

        protected override async Task<object> PostInternal(string methodName, string url, object request, Type requestType, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress)
        {
            // Sources are parsed only once, on the first call, and the parsing runs on the thread
            // pool. Calls that come while it runs wait for it.
            if (_dummyData == null)
            {
                _dummyData = new Dictionary<string, DummyRecord>();
                // The empty dictionary is assigned before the task starts, so a second call skips
                // this branch and waits on _dummyLoading instead.
                _dummyLoading = Task.Run(() => AddDummySource(_dummySources));
            }
            if (_dummyLoading != null)
                await _dummyLoading.ConfigureAwait(false);
            var t = GetDummyOrNull(methodName);
            if (t != null)
                return await t;
            return await base.PostInternal(methodName, url, request, requestType, responseType, isSecure, headers, ct, progress);
        }

        private void AddDummySource(params string[] jsons)
        {
            foreach (var json in jsons)
            {
                foreach (var kv in ParseMockJson(json))
                {
                    // A later property under the same key, or a later source with the same key,
                    // overwrites the earlier text.
                    _dummyData![kv.Key] = new DummyRecord(kv.Value);
                }
            }
        }

        /// <summary>
        /// States: 0 waits for the first '{'; 1 waits for a property name; 2 reads it; 10 to 13
        /// read the "key" string; 20 and 21 read a raw value. For {"key":"Login","data":{"id":1}}
        /// it yields Login paired with {"id":1}. A value read before any "key" property is paired
        /// with the last key seen, or with null at the start.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> ParseMockJson(string json)
        {
            var state = 0;
            StringBuilder? sb = null;
            string? key = null;
            var nest = 0;
            foreach (var c in json)
            {
                switch (state)
                {
                    case 0:
                        if (c == '{') state = 1;
                        break;
                    case 1:
                        if (c == '"') { sb = new StringBuilder(); state = 2; }
                        break;
                    case 2:
                        if (c == '"')
                        {
                            var jsonkey = sb!.ToString();
                            // Only a property named exactly "key" supplies the lookup name; every
                            // other property name is treated as a response value.
                            if (jsonkey == "key")
                                state = 10;
                            else
                                state = 20;
                        }
                        else
                            sb!.Append(c);
                        break;
                    case 10:
                        if (c == ':') state = 11;
                        break;
                    case 11:
                        if (c == '"')
                        {
                            sb = new StringBuilder();
                            state = 12;
                        }
                        break;
                    case 12:
                        if (c == '"')
                        {
                            key = sb!.ToString();
                            state = 13;
                        }
                        else
                            sb!.Append(c);
                        break;
                    case 13:
                        if (c == ',') state = 1;
                        break;
                    case 20:
                        if (c == ':')
                        {
                            sb = new StringBuilder();
                            state = 21;
                        }
                        break;
                    case 21:
                        // nest counts { and [ against } and ] inside the value, so commas and
                        // closing braces in nested objects or arrays stay in the text. The value
                        // ends at the next , or } at depth zero, and any whitespace after the
                        // colon is kept.
                        if (nest == 0 && (c == ',' || c == '}'))
                        {
                            var response = sb!.ToString();
                            yield return new KeyValuePair<string, string>(key!, response);
                            state = 1;
                        }
                        else
                        {
                            sb!.Append(c);
                            if (c == '}' || c == ']') nest--;
                            if (c == '{' || c == '[') nest++;
                        }
                        break;
                }
            }
            if (sb != null)
            {
                // Runs after the scan when any property was read. It yields whatever sb holds
                // under the last key. If the input ended inside a value, that is the unfinished
                // text. Otherwise it repeats the last pair, and storing it rewrites the same text.
                var response = sb!.ToString();
                yield return new KeyValuePair<string, string>(key!, response);
            }
        }

        /// <summary>
        /// Reads _dummyData without a null check, so it needs a prior PostInternal or GetDummy
        /// call. A miss returns null, which PostInternal turns into a call to the wrapped client.
        /// </summary>
        public Task<object>? GetDummyOrNull(string methodName)
        {
            if (_dummyData!.TryGetValue(methodName, out var record))
                return record.GetObjectAsync(JsonSerializerFactory.Instance, methodName);
            return null;
        }

        /// <summary>
        /// Synchronous form. It parses the sources on the calling thread if needed, waits for a
        /// parse that a call started, and blocks on Result. It returns default(T) when there is no
        /// entry.
        /// </summary>
        public T GetDummy<T>(string methodName)
        {
            if (_dummyData == null)
            {
                _dummyData = new Dictionary<string, DummyRecord>();
                AddDummySource(_dummySources);
            }
            _dummyLoading?.Wait();

            var t = GetDummyOrNull(methodName);
            return t == null ? default! : (T)t.Result;
        }

        /// <summary>
        /// Holds one entry's JSON text in _cache. Within this struct value, GetObjectAsync replaces
        /// the text with the task that deserializes it.
        /// </summary>
        private struct DummyRecord
        {
            private object? _cache;

            public DummyRecord(string json)
            {
                _cache = json;
            }

            public Task<object> GetObjectAsync(ISerializerFactory serializer, string methodName)
            {
                if (_cache is string json)
                {
                    var info = TypeRepository.Find(methodName + "Response");
                    // When no type is registered for the name, the returned task is already
                    // faulted, so awaiting it in PostInternal throws NotSupportedException.
                    if (info == null) return Task.FromException<object>(new NotSupportedException());
                    var t = Task.Run(() => serializer.DeserializeFromString(json, info.Type));
                    _cache = t;
                    return t;
                }
                else
                {
                    return (Task<object>)_cache!;
                }
            }
        }
    }
}
