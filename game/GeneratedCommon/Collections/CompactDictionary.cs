namespace GeneratedCommon.Collections;

using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Dictionaryに類似した開番地法のハッシュ表です。書き込みは呼び出し側で直列化し、読み取りはロックなしで行えます。
/// </summary>
public struct CompactDictionary<TKey, TValue, TComparer> where TComparer : struct, IEqualityComparer<TKey>
{
    public bool IsNull => this._buckets == null;

    /// <summary>
    /// CompactSetと同じ奇数の飛び幅です。2の累乗の表ならすべての枠を巡ります。
    /// </summary>
    private const int Skip = 655883;

    private Bucket[] _buckets;
    private int _count;

    public CompactDictionary(int capacity)
    {
        this._buckets = new Bucket[PowerOf2(capacity * 2)];
        this._count = 0;
    }

    public CompactDictionary(IEnumerable<KeyValuePair<TKey, TValue>> values) : this(0)
    {
        foreach (var pair in values) this.Add(pair.Key, pair.Value);
    }

    private static int PowerOf2(int x)
    {
        var power = 1;
        while (power < x)
            power <<= 1;
        return power;
    }

    /// <summary>
    /// 既にあるキーは値を置き換えます。負荷率が0.5を超える前に、新しい表を作り終えてから差し替えるので、
    /// 同時に読む側は古い表か新しい表のどちらかを見ます。
    /// </summary>
    public void Add(TKey key, TValue value)
    {
        if (this._buckets == null || (this._count + 1) * 2 > this._buckets.Length)
        {
            var next = new Bucket[PowerOf2(System.Math.Max((this._count + 1) * 2, 2) * 2)];
            if (this._buckets != null)
                foreach (var bucket in this._buckets)
                    if (bucket.HasValue) Insert(next, bucket.Key, bucket.Value);
            Volatile.Write(ref this._buckets, next);
        }

        if (Insert(this._buckets, key, value)) this._count++;
    }

    /// <summary>
    /// キーと値を書いてから最後に印を立てるので、読む側が書きかけの枠を見ることはありません。
    /// </summary>
    private static bool Insert(Bucket[] buckets, TKey key, TValue value)
    {
        var powerOf2Mask = buckets.Length - 1;
        var hashIndex = default(TComparer).GetHashCode(key) & powerOf2Mask;
        while (true)
        {
            ref var bucket = ref buckets[hashIndex];
            if (!bucket.HasValue)
            {
                bucket.Key = key;
                bucket.Value = value;
                Volatile.Write(ref bucket.HasValue, true);
                return true;
            }

            if (default(TComparer).Equals(bucket.Key, key))
            {
                bucket.Value = value;
                return false;
            }

            hashIndex = (hashIndex + Skip) & powerOf2Mask;
        }
    }

    public bool TryGet(TKey key, out TValue value)
    {
        var buckets = Volatile.Read(ref this._buckets);
        if (buckets != null)
        {
            var powerOf2Mask = buckets.Length - 1;
            var hashIndex = default(TComparer).GetHashCode(key) & powerOf2Mask;
            while (Volatile.Read(ref buckets[hashIndex].HasValue))
            {
                ref var bucket = ref buckets[hashIndex];
                if (default(TComparer).Equals(bucket.Key, key))
                {
                    value = bucket.Value;
                    return true;
                }

                hashIndex = (hashIndex + Skip) & powerOf2Mask;
            }
        }

        value = default;
        return false;
    }

    /// <summary>
    /// 別の型のキーで引きます。TAsymmetricComparerのハッシュはTComparerのハッシュと一致している必要があります。
    /// </summary>
    public bool TryGet<TKey2, TAsymmetricComparer>(TKey2 key, out TValue value)
        where TAsymmetricComparer : struct, IAsymmetricEqualityComparer<TKey, TKey2>
    {
        var buckets = Volatile.Read(ref this._buckets);
        if (buckets != null)
        {
            var powerOf2Mask = buckets.Length - 1;
            var hashIndex = default(TAsymmetricComparer).GetHashCode2(key) & powerOf2Mask;
            while (Volatile.Read(ref buckets[hashIndex].HasValue))
            {
                ref var bucket = ref buckets[hashIndex];
                if (default(TAsymmetricComparer).Equals(bucket.Key, key))
                {
                    value = bucket.Value;
                    return true;
                }

                hashIndex = (hashIndex + Skip) & powerOf2Mask;
            }
        }

        value = default;
        return false;
    }

    private struct Bucket
    {
        public bool HasValue;
        public TKey Key;
        public TValue Value;
    }
}
