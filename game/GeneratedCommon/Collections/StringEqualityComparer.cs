namespace GeneratedCommon.Collections;

using System;
using System.Collections.Generic;

/// <summary>
/// 序数で比べる文字列の比較子です。
/// </summary>
public struct StringEqualityComparer : IEqualityComparer<string>
{
    public bool Equals(string x, string y) => string.Equals(x, y, StringComparison.Ordinal);

    public int GetHashCode(string obj) => StringComparer.Ordinal.GetHashCode(obj);
}
