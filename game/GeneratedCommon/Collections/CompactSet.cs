/*
 * Builds a read-only hash set from a sequence of keys and answers membership by open addressing.
 * The constructor sizes a power-of-two bucket array to at least twice the key count. It puts each
 * key at its comparer hash masked to that size, and on a collision steps forward by a fixed odd
 * amount. Contains follows the same probe sequence until it finds the key or reaches an empty
 * bucket.
 */
namespace GeneratedCommon.Collections;

using System.Collections.Generic;
using System.Linq;

/// <summary>
/// HashSetに類似した動きをしますが、スレッドセーフでなく、かつメモリが切り詰められた状態であり読み取り専用です。
/// </summary>
public struct CompactSet<TKey, TComparer> where TComparer : struct, IEqualityComparer<TKey>
{
    public bool IsNull => this._buckets == null;

    /// <summary>
    /// The step is odd, so adding it modulo a power-of-two capacity visits every bucket before
    /// repeating.
    /// </summary>
    private const int Skip = 655883;

    private Bucket[] _buckets;

    public CompactSet(IEnumerable<TKey> values)
    {
        // 負荷率0.5以下に収め、CPU時間を削減する
        var size = values.Count() * 2;
        // The sequence is enumerated twice, once for the count and once to insert. Example: 3 keys
        // give size 6, capacity 8 and mask 7; with no keys the capacity is 1 and Contains finds an
        // empty bucket at once.
        var capacity = PowerOf2(size);
        this._buckets = new Bucket[capacity];

        var powerOf2Mask = capacity - 1;
        foreach (var key in values)
        {
            // 空きを探す
            var hashIndex = default(TComparer).GetHashCode(key) & powerOf2Mask;
            while (true)
            {
                ref var bucket = ref this._buckets[hashIndex];
                if (!bucket.HasValue)
                {
                    // 発見
                    bucket.HasValue = true;
                    bucket.Key = key;
                    break;
                }

                // スキップ用素数を足して、容量分割の余剰を切り捨てる
                hashIndex = (hashIndex + Skip) & powerOf2Mask;
            }
        }
    }

    private static int PowerOf2(int x)
    {
        var power = 1;
        while (power < x)
            power <<= 1;
        return power;
    }

    public bool Contains(TKey key)
    {
        var powerOf2Mask = this._buckets.Length - 1;
        var hashIndex = default(TComparer).GetHashCode(key) & powerOf2Mask;
        while (true)
        {
            ref var bucket = ref this._buckets[hashIndex];
            if (!bucket.HasValue)
            {
                // 空きがあった場合はvalueは無い
                return false;
            }
            else if (default(TComparer).Equals(bucket.Key, key))
            {
                // 発見
                return true;
            }

            // スキップ用素数を足して、容量分割の余剰を切り捨てる
            hashIndex = (hashIndex + Skip) & powerOf2Mask;
        }
    }

    private struct Bucket
    {
        public bool HasValue;
        public TKey Key;
    }
}
