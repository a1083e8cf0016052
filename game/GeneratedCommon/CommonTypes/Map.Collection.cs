using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes
{
    /// <summary>
    /// A keyed map of generated data. Keys are value types implementing IEquatable. The Perf form
    /// is the count, then each key followed by its value; a null map is the null marker.
    /// </summary>
    public class Map<TKey, TValue> : Dictionary<TKey, TValue> where TKey : struct, IEquatable<TKey>
    {
        /// <summary>
        /// A reference to the value under key, added as default first when the key is absent.
        /// </summary>
        public ref TValue GetOrAddValueRef(TKey key) => ref CollectionsMarshal.GetValueRefOrAddDefault(this, key, out _);

        public struct Shapes : SActivator<Map<TKey, TValue>>, SRead<Map<TKey, TValue>>, SWrite<Map<TKey, TValue>>
        {
            public Map<TKey, TValue> CreateInstance(int discriminator) => new Map<TKey, TValue>();

            public void Write(ref Formatter f, ref Map<TKey, TValue> x, Indexes i = default)
            {
                if (x == null) {
                    f.WriteNull();
                    return;
                }
                f.Write(x.Count);
                foreach (var kv in x) {
                    var (key, value) = kv;
                    f.Write(ref key);
                    f.Write(ref value);
                }
            }

            public bool Read(ref Parser p, ref Map<TKey, TValue> x, Indexes i = default)
            {
                if (p.PeekNull()) {
                    p.ReadNull();
                    x = null;
                    return true;
                }
                if (!p.Read(out int count)) {
                    x = null;
                    return false;
                }
                x = new Map<TKey, TValue>();
                for (int index = 0; index < count; index++) {
                    TKey key = default;
                    if (!p.Read(ref key) || !p.Read(ref x.GetOrAddValueRef(key)))
                        return false;
                }
                return true;
            }
        }
    }
}
