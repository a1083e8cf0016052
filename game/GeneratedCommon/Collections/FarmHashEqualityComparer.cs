namespace GeneratedCommon.Collections;

using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// UTF-8のバイト列をキーにする比較子です。三つとも同じバイト列には同じハッシュを返します。
/// </summary>
public struct FarmHashEqualityComparer : IEqualityComparer<byte[]>
{
    public bool Equals(byte[] x, byte[] y) => x.AsSpan().SequenceEqual(y);

    public int GetHashCode(byte[] obj) => Hash(obj);

    /// <summary>
    /// プロセス内で安定したバイト列のハッシュです。
    /// </summary>
    internal static int Hash(ReadOnlySpan<byte> bytes)
    {
        var h = new HashCode();
        h.AddBytes(bytes);
        return h.ToHashCode();
    }
}

/// <summary>
/// バイト列のキーを文字列で引きます。文字列はUTF-8に直して比べます。
/// </summary>
public struct FarmHashStringEqualityComparer : IAsymmetricEqualityComparer<byte[], string>
{
    public bool Equals(byte[] x, string y) => x.AsSpan().SequenceEqual(Encoding.UTF8.GetBytes(y));

    public int GetHashCode1(byte[] obj) => FarmHashEqualityComparer.Hash(obj);

    public int GetHashCode2(string obj) => FarmHashEqualityComparer.Hash(Encoding.UTF8.GetBytes(obj));
}

/// <summary>
/// バイト列のキーを配列の一部分で引きます。
/// </summary>
public struct FarmHashAsymmetricEqualityComparer : IAsymmetricEqualityComparer<byte[], ArraySegment<byte>>
{
    public bool Equals(byte[] x, ArraySegment<byte> y) => x.AsSpan().SequenceEqual(y);

    public int GetHashCode1(byte[] obj) => FarmHashEqualityComparer.Hash(obj);

    public int GetHashCode2(ArraySegment<byte> obj) => FarmHashEqualityComparer.Hash(obj);
}
